/*
 * Runs one restaurant date as a numbered stage machine. Populate resets per-date state, builds the
 * client, candidate and waiter, picks the mid and end mini-games, and then calls Flow at the
 * current stageNumber. Each stage starts a conversation, mini-game, fade or screen change, and the
 * flow advances when MoveFlowOn (or FinishedFade) is called. MoveFlowOn abandons the date once the
 * candidate has three strikes, and may slip a flying item event between stages. Stage components
 * also reach shared scene objects and sound helpers through this class.
 */
using UnityEngine;
using System.Collections;

public class RestaurantFlow : MonoBehaviour
{
    public FlowDate flowDate;
	public ConversationTools conversationTools;
	
	public UIPanel backgroundPanel, chairPanel, foregroundPanel;
	public UISprite tableSprite;
	public UISprite[] placeMat;
	
	public CharacterBody clientBody, candidateBody, exBody;
    public MakeWaiter waiter;
	
	public SpeechBubble clientBubble, candidateBubble, waiterBubble, exBubble;
	
	public FadeAnim fadeAnim;
	public DateScoring dateScoring;
	
	public UIButton nextButton;
	
	public FruitMachine fruitMachine;
    public WheelOfFortune wheelOfFortune;

	public ChoiceBubble choiceBubble;
	public Earpiece earpiece;
	public VocalTools vocalTools;
	
	public StartOfDate startOfDate;
	public EndOfDate endOfDate;
	public AkwardSilence akwardSilence;
	public AbandonDate abandonDate;
	
	public OccupationConversation occupationConversation;
	public InterestConversation interestConversation;
	public GuiltyPleasureConversation guiltyPleasureConversation;
	public BadHabitConversation badHabitConversation;
	public HoroscopeConversation horoscopeConversation;
	public PersonalityConversation personalityConversation;
    public PhysicalAppearanceConversation physicalAppearanceConversation;
    public RestaurantConversation restaurantConversation;
	public GiftConversation giftConversation;
	public WeatherConversation weatherConversation;
	public PhysicalPreferencesConversation physicalPreferencesConversation;
	public PunctualityConversation punctualityConversation;
	
	public MenuGame menuGame;
	public GetTheBill getTheBill;
	public SpiderGame spiderGame;
	public ExPartner exPartner;
	public SplitTheBill splitTheBill;
	public TipTheWaiter tipTheWaiter;
	public StifleAFart stifleAFart;
	public PhoneATaxi phoneATaxi;
	public ChildhoodMemoriesEvent childhoodMemoriesEvent;
	public FlirtingGame flirtingGame;
	public SpotTheDifference spotTheDifference;
	public ComplimentsToChef complimentsToTheChef;
	public DessertTrolley trolleyGame;
	public RememberName rememberName;
	public ChocolateBox chocolateBox;
    public FindInPicture findInPicture;
	public FlyingDateItemEvent flyingDateItemEvent;
	
	/// <summary>
	/// Plates puts this sprite name on both food sprites; onPlate picks plate or bowl and whether a
	/// spoon is used.
	/// </summary>
	public string foodAssetName = string.Empty;
	public bool onPlate = true;	
	public bool rainingOutside;
	
	/// <summary>
	/// StartOfDate compares the client's minutes late with extremelyLateTimeMins; at or above it,
	/// the date opens with the candidate gone.
	/// </summary>
	public int slightlyLateTimeMins = 10;
	public int extremelyLateTimeMins = 30;
	
	/// <summary>
	/// Current stage for Flow, 0 to 15. AbandonDate and ChooseDateEvent also read it to know which
	/// event is running.
	/// </summary>
	public int stageNumber;
	
	public AudioClip moneyAudioClip;
	public AudioClip[] generalSelectAudioClips;
	public AudioClip genericHUDAppearAudioClip;
	public AudioClip[] positiveResultAudioClip;
	public AudioClip[] negativeResultAudioClip;
	public AudioClip[] waiterEnterAudioClip;
	
	/// <summary>
	/// Counts fruit-machine conversations within a date, giving analytics keys "Convo 1", "Convo 2"
	/// and so on.
	/// </summary>
	private int conversationNumber = 1;
	
	/// <summary>
	/// Picked once per date in Populate. ChooseDateEvent maps mid values 0–8 and end values 9–14 to
	/// events.
	/// </summary>
	private int middleMiniGame = 0;
	private int endMiniGame = 0;
	
	public void Populate()
	{
		// Reset so analytics labels restart at "Convo 1" each date.
		conversationNumber = 1;
		if (Top.client.clientUsedSalon) Top.Stats.UpdateStat("Salon used");
		if (Top.client.clientMinutesLate > 0) Top.Stats.UpdateStat("Late for date");
		
		// The characters are assigned before GenerateCharacter, which builds each body from its
		// character.
		clientBody.character = Top.client;
		candidateBody.character = Top.candidate;
		
		clientBody.GenerateCharacter();
		clientBody.charAnim.idleAnimate = true;
		candidateBody.GenerateCharacter();
		candidateBody.charAnim.idleAnimate = true;
        waiter.NewWaiter();
        // Top.waiter is taken from the freshly generated waiter so later reads of Top see this
        // date's waiter.
        Top.waiter = waiter.characterBody.character;
		
		// turn ex off for now.
		NGUITools.SetActive(exBody.gameObject, false);
		
		// The static back-reference is set before conversationTools.Populate so the conversation
		// helpers can reach this flow.
		ConversationTools.restaurantFlow = this;
		conversationTools.Populate();
		
		HideAll();
		
		fadeAnim.plates.HideAll();
		// Cleared each date because Plates branches on it when hiding food and laying cutlery.
		trolleyGame.ateDessert = false;
		
		dateScoring.Reset();

		// Records the venue in the candidate's history at the index of the current date count, so
		// the array needs a slot for that index.
		Top.candidate.candidateVisitedRestaurants[Top.candidate.candidateNoOfDates] = Top.dateVenue;
		
		// Passing true selects the mid-date game and false the end-date game; Progression is
		// advanced later in ChooseDateEvent, not here.
		middleMiniGame = Progression.GetMiniGame(true);
		endMiniGame = Progression.GetMiniGame(false);
		
		// Starts at whatever stageNumber already holds, not necessarily 0.
		Flow(stageNumber);
	}
	
	public void HideAll()
	{
		conversationTools.HideAll();
		NGUITools.SetActive(nextButton.gameObject, false);
		NGUITools.SetActive(fruitMachine.gameObject, false);
	}
	
	public void MoveFlowOn()
	{
            // Three or more strikes end the date instead of advancing.
            if (dateScoring.candidateStrikes >= 3)
        {
            AbandonDate();
        }
        else
        {
            ConversationTools.inConversation = false;

            // A flying item can appear only in stages 4–12, never during stage 7, and then in 1 of
            // 10 tries, because Random.Range(0, 10) gives 0–9. When it fires, stageNumber is left
            // unchanged here.
            if (flyingDateItemEvent.CanSpawn() && stageNumber > 3 && stageNumber < 13 && stageNumber != 7)
            {
                int rand2 = Random.Range(0, 10);
                if (rand2 == 0) // 10 percent
                {
                    flyingDateItemEvent.Populate();
                }
                else
                {
                    MoveFlowOnToNextStage();
                } 
            }
            else
            {
                MoveFlowOnToNextStage();
            }
        }

    }

    public void MoveFlowOnToNextStage()
    {
        // Increments first; Flow then writes the same value back into stageNumber.
        stageNumber++;
        Flow(stageNumber);
    }
	
	/// <summary>
	/// Stores inner as the stage and dispatches it. Stages 6, 9 and 12 run the fruit machine, which
	/// leads to ConversationChoice; stages 10 and 13 run the chosen mini-games. A value outside
	/// 0–15 only logs an error, and no stage starts.
	/// </summary>
	public void Flow (int inner)
	{
		stageNumber = inner;
		
		switch(stageNumber)
		{
			case 0: //@Intro
				startOfDate.StartDialogue();
				break;
			case 1: //@Punctuality Conversation
				punctualityConversation.StartDialogue();
				break;
			case 2: //@Restaurant Choice Conversation
				restaurantConversation.StartDialogue();
				break;
			case 3: //@Veg Conversation
				physicalPreferencesConversation.StartDialogue();
				break;
			case 4: //@Gift Conversation
				giftConversation.StartDialogue();
				break;
            case 5: //@MenuGame
                menuGame.StartDialogue();
                break;
			case 6: //@Conversation Choice with fruit machine
				fruitMachine.Populate();
				break;
			case 7: //@Waiter Entrance
				EnterWaiterWithDinner();
				break;
			case 8: //@Have a wonderful time: Going for a walk
				fadeAnim.target = this.gameObject;
				// The fade text is looked up by key in the English text table and cast to string.
				string fadeLine1 = (string)ConversationData.englishText["#restaurant08"];
				fadeAnim.Fade( fadeLine1 );
				break;
			case 9: //@Conversation Choice with fruit machine
				fruitMachine.Populate();
				break;		
			case 10:	//@Mid Date Event
				ChooseDateEvent();
				break;
			case 11: //@Restaurant Home time
				fadeAnim.target = this.gameObject;
				string fadeLine2 = (string)ConversationData.englishText["#restaurant09"];
				fadeAnim.Fade( fadeLine2 );
				break;
			case 12: //@Conversation Choice with fruit machine
				fruitMachine.Populate();
				break;
			case 13:	//@Mid Date Event
                ChooseDateEvent();
                break;
            case 14:	//@End of date conversation
                endOfDate.StartDialogue();
                break;
			case 15:	//@swap screens
				// Pending coroutines such as WaiterLine are stopped before the screen changes.
				StopAllCoroutines();
				flowDate.NextScreen();
				break;				
			default: //@ERROR
				Debug.LogError("Incorrect innerStage: " + inner);
				break;
		}
	}
	
	/// <summary>
	/// Hides the conversation UI and brings the waiter in with a cloche; WaiterLine then speaks
	/// after a delay, and the next button carries the flow on.
	/// </summary>
	private void EnterWaiterWithDinner()
	{
		conversationTools.HideAll();
		waiter.Cloche();
        waiter.Enter();
		waiter.charAnim.ChangeExpression("default backward down");
		StartCoroutine(WaiterLine());
	}
	
	/// <summary>
	/// The 1.2-second wait lets the waiter's entrance play before the line and the next button
	/// appear.
	/// </summary>
	private IEnumerator WaiterLine()
	{
		yield return new WaitForSeconds(1.2f);
		
		AnimWaiter("characterAnim_questioning_waiter");
		
        waiter.bubble.NextLine( "Dinner is served" );
		NGUITools.SetActive(nextButton.gameObject, true);
	}
	
	/// <summary>
	/// Hides the next button at once, so nothing can advance during the waitTime-second pause
	/// before the fade starts.
	/// </summary>
	private IEnumerator StartFade(string fadeText, float waitTime)
	{
		ConversationTools.HideNextButton();
		yield return new WaitForSeconds(waitTime);
		fadeAnim.target = this.gameObject;
		fadeAnim.Fade(fadeText);
	}
	
	public void FinishedFade()
	{
		MoveFlowOn();
	}
	
	/// <summary>
	/// Uses the topic string the fruit machine last produced for analytics, stats and dispatch.
	/// Personality topics share one conversation with variants 1–5, and appearance topics share one
	/// with variants 1–3. A topic not listed starts no dialogue, but the counter still increases.
	/// </summary>
	public void ConversationChoice()
	{		
		earpiece.Play();
		string topic = fruitMachine.conversationTopic;
		
		Top.Stats.Analytics.AddDateCompleteParameter("Convo " + conversationNumber, topic);
		Top.Stats.UpdateStat( fruitMachine.conversationTopic );
		
		if( topic == "Interest" ){interestConversation.StartDialogue();}
		else if(topic == "Occupation"){occupationConversation.StartDialogue();}
		else if(topic == "Guilty Pleasure"){guiltyPleasureConversation.StartDialogue();}
		else if(topic == "Bad Habit"){badHabitConversation.StartDialogue();}
		else if(topic == "Horoscope"){horoscopeConversation.StartDialogue();}
		else if(topic == "Weather"){weatherConversation.StartDialogue();}
		else if(topic == "Active/Relaxed"){personalityConversation.StartDialogue(1);}
		else if(topic == "Controlling/CareFree"){personalityConversation.StartDialogue(2);}
		else if(topic == "Introvert/Extrovert"){personalityConversation.StartDialogue(3);}
		else if(topic == "OldSchool/NewSchool"){personalityConversation.StartDialogue(4);}
		else if(topic == "Romantic/Spicy"){personalityConversation.StartDialogue(5);}
		else if(topic == "Hairstyle"){physicalAppearanceConversation.StartDialogue(1);}
		else if(topic == "Face"){physicalAppearanceConversation.StartDialogue(2);}
		else if(topic == "Clothes"){physicalAppearanceConversation.StartDialogue(3);}
		
		conversationNumber++;
	}
	
	// Decides which mid or end date event to start
	private void ChooseDateEvent()
	{
		string eventName;
		switch(stageNumber)
		{
			case 10:
		        // The name table is read one row past the index, in column 1; for example,
		        // middleMiniGame 2 reads row 3. Analytics and stats record the planned game, even
		        // when a debug override runs another one.
		        eventName = ConversationData.minigame_names[middleMiniGame+1][1];
		        Top.Stats.Analytics.AddDateCompleteParameter("Mid Mini Game", eventName);
                Top.Stats.UpdateStat(eventName);
				
				int miniGameIndex;
				
				// Normally the planned index is used and Progression is advanced for the next
				// date; the debug index leaves Progression untouched.
				if (!DebugPauseScreen.useDebugMidEvent)
				{
					miniGameIndex = middleMiniGame;
					Progression.AdvanceMiniGame(true);
				}
				else
				{
					miniGameIndex = DebugPauseScreen.midDateEvent;
				}
				
				switch(miniGameIndex)
				{
					case 0: //@Ex Partner
						exPartner.StartDialogue();
						break;
					case 1: //@Work Call - Spider
						spiderGame.StartDialogue();
						break;
					case 2: //@Stifle a Fart
						stifleAFart.StartDialogue();
						break;
					case 3: //@Childhood Memories
						childhoodMemoriesEvent.StartDialogue();
						break;
					case 4: //@Flirting Game v1
						flirtingGame.StartDialogue();
						break;
					case 5: //@Spot the Difference - v1
						spotTheDifference.StartDialogue();
						break;
					case 6: //@Remember Name
						rememberName.StartDialogue();
						break;
					case 7: //@Dessert Trolley - v1
						trolleyGame.StartDialogue();
						break;
					case 8: //@Find in the picture
						findInPicture.StartDialogue();
						break;
					default: 
						Debug.LogError("Wrong Event1:"+miniGameIndex);
						break;
				}
				break;
			case 13:
		        // Uses the same offset-by-one name lookup as the mid-date event, with the end-date
		        // index.
		        eventName = ConversationData.minigame_names[endMiniGame+1][1];
		        Top.Stats.Analytics.AddDateCompleteParameter("End Mini Game", eventName);
                Top.Stats.UpdateStat(eventName);
				
				int endMiniGameIndex;
				
				// As with the mid-date event, only the non-debug path advances the end-date
				// progression.
				if (!DebugPauseScreen.useDebugEndEvent)
				{
					endMiniGameIndex = endMiniGame;
					Progression.AdvanceMiniGame(false);
				}
				else
				{
					endMiniGameIndex = DebugPauseScreen.endDateEvent;
				}

				switch(endMiniGameIndex)
				{
					case 9: //@Get the Bill
						getTheBill.StartDialogue();
						break;
					case 10: //@Phone a Taxi
					    phoneATaxi.StartDialogue();
					    break;
					case 11: //@Tip the Waiter
					    tipTheWaiter.StartDialogue();
					    break;
					case 12: //@Split the Bill
					    splitTheBill.StartDialogue();
						break;
					case 13: //@Compliments to the Chef - v1
						complimentsToTheChef.StartDialogue();
						break;
					case 14: //@Chocolate Box
					    chocolateBox.StartDialogue();
						break;
					default: 
						Debug.LogError("Wrong Event2:"+endMiniGameIndex);
						break;
				}
				break;
			default:
				Debug.LogError("Error with stage number: " + stageNumber);
				break;
		}
	}
	
	public void AkwardSilence()
	{
		print("Akward Silence");
		akwardSilence.StartDialogue();
	}
	
	/// <summary>
	/// Starts the abandon dialogue, then reports to analytics the event that was running, worked
	/// out from stageNumber. Stage 5 reports the menu, stages 6, 9 and 12 the fruit-machine topic,
	/// and 10 or 13 the mini-game name; anything else reports "Unknown".
	/// </summary>
	public void AbandonDate()
	{
		abandonDate.StartDialogue();
		
		string currentEvent = null;

		switch( stageNumber ) 
		{
			case 5:
				currentEvent = "Menu";
				break;
			case 6:
			case 9:
			case 12:
				currentEvent = fruitMachine.conversationTopic;
				break;
			case 10:
				currentEvent = ConversationData.minigame_names[middleMiniGame+1][1];
				break;
			case 13:
				currentEvent = ConversationData.minigame_names[endMiniGame+1][1];
				break;
			default:
				currentEvent = "Unknown";
				break;
		}
		
		// Only a null or empty fruit-machine topic skips the report.
		if (!string.IsNullOrEmpty( currentEvent ))
		{
			Top.Stats.Analytics.DateFailed(currentEvent);
		}
	}
	
	/// <summary>
	/// Forwards to the static ConversationTools so components holding only this flow can animate
	/// characters.
	/// </summary>
	public void AnimClient( string animation )
	{
		ConversationTools.AnimClient( animation );
	}
	
	public void AnimCandidate( string animation )
	{
		ConversationTools.AnimCandidate( animation );
	}
	
	public void AnimWaiter( string animation )
	{
		ConversationTools.AnimWaiter( animation );
	}
	
	public void AnimExPartner( string animation )
	{
		ConversationTools.AnimExPartner( animation );
	}
	
	public void PlayMoneySoundEffect()
	{
		audio.PlayOneShot(moneyAudioClip);
	}	
	
	public void PlayGenericSelectSoundEffect()
	{
		// The int overload of Random.Range excludes the upper bound, so every clip index can be
		// picked; an empty array makes the index throw.
		audio.PlayOneShot(generalSelectAudioClips[Random.Range(0,generalSelectAudioClips.Length)]);
	}
	
	public void PlayGenericHUDAppearSoundEffect()
	{
		audio.PlayOneShot(genericHUDAppearAudioClip);
	}
	
	public void PlayPositiveResultSoundEffect()
	{
		audio.PlayOneShot(positiveResultAudioClip[Random.Range(0,positiveResultAudioClip.Length)]);
	}
	
	public void PlayNegativeResultSoundEffect()
	{
		audio.PlayOneShot(negativeResultAudioClip[Random.Range(0,negativeResultAudioClip.Length)]);
	}
	
	public void PlaySoundEffect(AudioClip clip)
	{
		audio.PlayOneShot(clip);
	}
	
	public void PlaySoundEffectStoppable(AudioClip clip)
	{
        // Playing through the source's main clip, rather than PlayOneShot, lets StopSoundEffect
        // end it. It also replaces any clip previously started this way.
        audio.clip = clip;
		audio.Play();
	}
	
	public void StopSoundEffect()
	{
        audio.Stop();
	}
	
	public void PlayWaiterEnterSoundEffect()
	{
		// genderNumber 0 picks clip 0 or 1, and any other value picks clip 2 or 3, so the array
		// needs at least four clips.
		if(waiter.characterBody.character.genderNumber == 0)
		{
			audio.PlayOneShot(waiterEnterAudioClip[Random.Range(0,2)]);//male voice
		}
		else
		{
			audio.PlayOneShot(waiterEnterAudioClip[Random.Range(2,4)]);//female voice
		}
	}
}
