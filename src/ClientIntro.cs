/*
 * Drives the hot seat client's dialogue in two modes: a first intro that walks through the bio
 * tabs, and a one-line reaction between dates. Both modes call Populate to set the static
 * MiniConvTools references, then load a conversation and advance with NextLine, which switches on
 * dialogueSequence. Stages 0 to 8 are the intro and stages 20 and 21 are between dates. SayLine
 * speaks the next id from an array and, once the array is used up, calls NextSequence.
 * EndOfDialogue shows tutorial messages whose conditions hold and reveals the database, the kick
 * and back buttons, and the poke button.
 */
using UnityEngine;
using System.Collections;

public class ClientIntro : MonoBehaviour 
{	
	public HotSeatScreen hotSeatScreen;
	public MiniConvTools miniConvTools;
	public AudioClip clientEnter;
	public UIButton skipButton;
	
	/// <summary>
	/// One id per intro stage, indexing ConversationData.new_client_intro.
	/// </summary>
	private int[] clientLines1 = new int[] { 1 };
	private int[] clientLines2 = new int[] { 2 };
	private int[] clientLines3 = new int[] { 3 };
	private int[] clientLines4 = new int[] { 4 };
	private int[] clientLinesPersonality1 = new int[] { 5 };
	private int[] clientLinesPersonality2 = new int[] { 6 };
	private int[] clientLinesPersonality3 = new int[] { 7 };
	private int[] clientLinesPersonality4 = new int[] { 8 };
	private int[] clientLinesPersonality5 = new int[] { 9 };
	private int[] clientLinesGP = new int[] { 10 };
	private int[] clientLinesBH = new int[] { 11 };
	private int[] clientLinesEnd = new int[] { 12 };
	
	/// <summary>
	/// A single-element buffer that ClientReactionToLastDate overwrites with its random pick before
	/// stage 20 reads it.
	/// </summary>
	private int[] betweenDateLine = new int[] { 7 };
	
	/// <summary>
	/// Pools of between_dates line ids, one of which is picked at random per reaction.
	/// clientBackToHotseat has 11 entries and the others have 10.
	/// </summary>
	private int[] clientLikedCandidate = new int[] { 2,3,4,5,6,7,8,9,10,11 };
	private int[] clientDislikedCandidate = new int[] { 13,14,15,16,17,18,19,20,21,22};
	private int[] clientDumpedCandidate = new int[] { 24,25,26,27,28,29,30,31,32,33 };
	private int[] clientRejectedByCandidate = new int[] { 35,36,37,38,39,40,41,42,43,44 };
	private int[] clientOneBrokenHeartLeft = new int[] { 46,47,48,49,50,51,52,53,54,55};
	private int[] clientGenericLines = new int[] { 57,58,59,60,61,62,63,64,65,66 };
	private int[] clientBackToHotseat = new int[] { 68,69,70,71,72,73,74,75,76,77,78 };
	
	int dialogueSequence;
	int lineNumber;
	/// <summary>
	/// Reset in Populate so the bio appears only on the first spoken line of each conversation.
	/// </summary>
	bool animateBio = true;
	
	void Populate ()
	{
		NGUITools.SetActive(skipButton.gameObject, false);
		MiniConvTools.clientBody = hotSeatScreen.clientSprites;
		MiniConvTools.clientBubble = hotSeatScreen.clientBubble;
		MiniConvTools.vocalTools = hotSeatScreen.flowDatingAgency.vocalTools;
		MiniConvTools.nextButton = hotSeatScreen.nextButton;
		MiniConvTools.candidatePresent = false;
		
		animateBio = true; 
	}
	
	public void EnterClient ()
	{
		Populate();
		hotSeatScreen.clientBio.Hide();
		NGUITools.SetActive(hotSeatScreen.kickButton.gameObject, false);
		NGUITools.SetActive(hotSeatScreen.backButton.gameObject, false);
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, false);
		
		MiniConvTools.NewConversation(ref ConversationData.new_client_intro, gameObject);
		
		MiniConvTools.AnimClient("characterAnim_enter02");
		MiniConvTools.AnimClientQueued("characterAnim_idle02_player");
		
		hotSeatScreen.audioSource.clip = clientEnter;
		hotSeatScreen.audioSource.PlayDelayed(0.45f);
		
		MiniConvTools.HideNextButton();
		
		float animTime = hotSeatScreen.clientSprites.charAnim.anim["characterAnim_enter02"].length;
		StartCoroutine(FirstLine(animTime));
	}
	
	IEnumerator FirstLine ( float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		// A client with kitty powers skips all intro dialogue; the bio is shown and EndOfDialogue
		// runs at once.
		if (Top.client.IsKittyPowers())
		{
			hotSeatScreen.clientBio.Show();
			EndOfDialogue();
		}
		else
		{
			NextLine();
		}
	}
	
	public void ClientReactionToLastDate ()
	{
		Populate();
		
		int[] LinesToPlay = clientGenericLines;
		
		// if they have one life left, play those dialogues
		if (Top.client.clientStrikes >= 2)
		{
			LinesToPlay = clientOneBrokenHeartLeft;
		}
		else
		{
			switch (Top.lastDateType)
			{
			case DateType.LikedCandidate:
				LinesToPlay = clientLikedCandidate;
				break;
			case DateType.DislikedCandidate:
				LinesToPlay = clientDislikedCandidate;
				break;
			case DateType.Failed:
				LinesToPlay = clientRejectedByCandidate;
				break;
			case DateType.Rejected:
				LinesToPlay = clientDumpedCandidate;
				break;
			case DateType.ReturnFromAreYouSure:
				LinesToPlay = clientBackToHotseat;
				break;
			default:
				LinesToPlay = clientGenericLines;
				break;
			}
		}
		
		// shuffle for variety
		ToolBox.ShuffleThisArray(ref LinesToPlay);
		// Example: for DateType.Failed the shuffled rejected pool might begin with 38, so 38 is
		// stored here. Stage 20 then says 38, and the next NextLine call finds lineNumber 1 and
		// ends the conversation.
		betweenDateLine[0] = LinesToPlay[0];
		
		// Jumps into the between-dates range of the NextLine switch.
		dialogueSequence = 20;
		lineNumber = 0;
		NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, false);
		
		MiniConvTools.NewConversation(ref ConversationData.between_dates, gameObject);
		NextLine();
	}
	
	void SayLine (int[] arrayUsed)
	{
		if (lineNumber < arrayUsed.Length)
		{
			MiniConvTools.NextLine(arrayUsed[lineNumber]);
			lineNumber ++;
		}
		else
		{
			NextSequence();
		}
	}
	
	void NextSequence ()
	{
		dialogueSequence ++;
		lineNumber = 0;
		NextLine();
	}

	
	
	public void NextLine ()
	{
		switch (dialogueSequence)
		{	
		// intro
		case 0:
			NGUITools.SetActive(skipButton.gameObject, true);
			SayLine(clientLines1);
			// Shows the bio and plays its sound on the first stage-0 call only.
			if (animateBio)
			{
				hotSeatScreen.clientBio.Show();
				hotSeatScreen.audioSource.PlayOneShot(hotSeatScreen.bioAppearAudio);
				animateBio = false;
			}
			break;
		case 1:
			hotSeatScreen.clientBio.ScaleJobSexuality();
			hotSeatScreen.BioTabOne();
			SayLine(clientLines2);
			break;
		case 2:
			hotSeatScreen.BioTabTwo();
			hotSeatScreen.clientBio.FlashBackings(1);
			SayLine(clientLines3);
			break;
		case 3:
			hotSeatScreen.BioTabTwo();
			hotSeatScreen.clientBio.FlashBackings(2);
			SayLine(clientLines4);
			break;
		case 4:
			// A locked feature calls NextSequence, so the next stage runs within the same NextLine
			// call.
			if (Progression.personalityConversationsUnlocked)
			{
				hotSeatScreen.clientBio.FlashBackings(3);
				hotSeatScreen.BioTabThree();
				// Counts unlocked conversations 8 to 12. For example, if 8, 9 and 11 are unlocked,
				// the count is 3 and line id 7 is said.
				int howManyPersonalityFeatures = 0;
				if (Progression.conversationsUnlocked.Contains(8))
				{
					howManyPersonalityFeatures++;
				}
				if (Progression.conversationsUnlocked.Contains(9))
				{
					howManyPersonalityFeatures++;
				}
				if (Progression.conversationsUnlocked.Contains(10))
				{
					howManyPersonalityFeatures++;
				}
				if (Progression.conversationsUnlocked.Contains(11))
				{
					howManyPersonalityFeatures++;
				}
				if (Progression.conversationsUnlocked.Contains(12))
				{
					howManyPersonalityFeatures++;
				}
				switch (howManyPersonalityFeatures)
				{
				case 1:
					SayLine(clientLinesPersonality1);
					break;
				case 2:
					SayLine(clientLinesPersonality2);
					break;
				case 3:
					SayLine(clientLinesPersonality3);
					break;
				case 4:
					SayLine(clientLinesPersonality4);
					break;
				case 5:
					SayLine(clientLinesPersonality5);
					break;
				}
			}
			else
			{
				NextSequence();
			}
			break;
		case 5:
			if (Progression.badHabitsUnlocked)
			{
				hotSeatScreen.clientBio.FlashBackings(4);
				hotSeatScreen.BioTabFour();
				SayLine(clientLinesBH);
			}
			else
			{
				NextSequence();
			}
			break;
		case 6:
			if (Progression.guiltyPleasuresUnlocked)
			{
				hotSeatScreen.clientBio.FlashBackings(5);
				hotSeatScreen.BioTabFour();
				SayLine(clientLinesGP);
			}
			else
			{
				NextSequence();
			}
			break;
		case 7:
			// Stops the bio flashing left by stages 2 to 6 before the closing line.
			hotSeatScreen.clientBio.StopFlashing();
			hotSeatScreen.BioTabOne();
			NGUITools.SetActive(skipButton.gameObject, false);
			SayLine(clientLinesEnd);
			break;
		case 8:
			EndOfDialogue();
			break;
			
		// between dates	
		case 20:
			SayLine(betweenDateLine);
			if (animateBio)
			{
				hotSeatScreen.clientBio.Show();
			}
			animateBio = false;
			break;
		case 21:
			EndOfDialogue();
			break;
		default:
			print ("error in conversation sequence");
			break;
			
		}
	}
	
	/// <summary>
	/// Goes to stage 7 rather than 8, so the closing line still plays, flashing stops and the skip
	/// button hides.
	/// </summary>
	public void SkipToEnd ()
	{
		dialogueSequence = 7;
		lineNumber = 0;
		NextLine();
	}
	
	public void EndOfDialogue ()
	{
		Top.ShowTutorialMessage("#tutorial12");
		
		// #tutorial48 needs #tutorial12 already seen and at least one match made.
		if(!Player.tutorial.HasSeenMessage("#tutorial48") &&  Player.tutorial.HasSeenMessage("#tutorial12") && 
			Top.Stats.GetStatValue("Matches Made") > 0f)
		{
			Top.ShowTutorialMessage("#tutorial48");
		}
		

		// #tutorial63 needs a combined level above 1 and a real avatar on the client or on any
		// database entry.
		if( !Player.tutorial.HasSeenMessage("#tutorial63") && Player.CombinedLevel() > 1)
		{
			bool realAvatarInDB = false;
			
			for (int i=0; i < Top.databaseList.Count; i++)
			{
				if (Top.databaseList[i].realAvatar)
				{
					realAvatarInDB = true;
					break;
				}
			}
			
			if (Top.client.realAvatar || realAvatarInDB)
			{
				Top.ShowTutorialMessage("#tutorial63");
			}
		}

		MiniConvTools.HideNextButton();
		hotSeatScreen.BioTabOne();
		hotSeatScreen.database.Show();
		hotSeatScreen.KickAndBackButton();
		NGUITools.SetActive(hotSeatScreen.pokeButton.gameObject, true);
	}
}
