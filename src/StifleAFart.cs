using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Scripts the fart mini-game: a run of higher-or-lower rounds. Any wrong guess moves to the fart
/// branch (100+), and winning every round needed goes to success at 11.
/// </summary>
public class StifleAFart : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	public HigherOrLower higherOrLower;
	public PersonalityIcons candidatePersIcons;
	public AudioSource audioSource;
	
	/*	
		4		You've just got a big fan back there you haven't you?
		Excuse me for a minute, I'll be right back. 
		I was running late getting ready tonight, I missed breakfast and lunch. My stomach's doing summersaults.
		Aren't you going to go check it out?
		
		4		Looks like some sort of construction project. Your stomach doesn't sound too good.
				It sounds like your tummy's not happy.
				It'll pass.

		5		You should go to the bathroom.			
		
		17		I'm sorry I ate these really smelly beans.  Do you mind if I check it out?
				You know, I think my stomach's about to make a real janitorial mess.  Do you mind if I just go to the bathroom?
		18		Oh no, I'll just go to the bathroom.
		
		15		Oh I think it's all passed now.
		16		I've got them roaring pretty bad don't I? *fart*
		
		OPTIONS
		22		I was just joking.
		24		Oh than you should check it out.
		19		...
		20		I have to bail.
		21		But it doesn't smell right?!
		
		12		You'd better get the waiter so you can tell him what going on because you can't
				walk off and just bail on all your furniture.
		11		This is going to be a disaster unless you do something -- you better go find a
				janitor before the whole restaurant starts sneezing.
		10		This is going to be a disaster for me and this restaurant unless we do something -- 
				you better go find a janitor and hop to it.
		13		I'm going to tell the waiter exactly what's going on because it really doesn't look
				like you're going to tell him yourself.
	*/
	
	int[] start = new int[]{ 1, 2, 3, 4 };
	int[] line1 = new int[]{ 5 };
	int[] line2 = new int[]{ 6 };
	int[] line3 = new int[]{ 7 };
	int[] line4 = new int[]{ 8 };
	
	int[] success = new int[]{ 10, 11, 12, 13, 14 };
	int[] fartLine = new int[]{ 15, 16 };
	int choice = 17;
	int[] truth = new int[]{ 18 };
	int[] truthHate = new int[]{ 19 };
	int[] truthDontMind = new int[]{ 26, 27 };
	int[] lie = new int[]{ 20, 21 };
	int[] goodLie = new int[]{ 22, 23 };
	int[] badLie = new int[]{ 24, 25 };

	int lineNumber;
	int dialogueSequence;

	public bool chosenCorrectly;
	bool badLiar;
	public int difficulty = 1;
	
	bool showingPersonalityUI;
	
	public void StartDialogue() {
		NGUITools.SetActive( higherOrLower.gameObject, false );
		dialogueSequence = 0;
		lineNumber = 0;

		chosenCorrectly = false;
		
		difficulty = Top.dateVenueDifficulty;
		
		ConversationTools.NewConversation( ref ConversationData.stifle_the_fart, this.gameObject );
	    NextLine();
	}

	void SayLine( int[] arrayUsed ) {
		if ( lineNumber < arrayUsed.Length ) {
	        ConversationTools.NextLine( arrayUsed[lineNumber] );
			lineNumber++;
		} else {
			NextSequence();
		}
	}
	
	public void JumpToSequence( int sequenceNumber ) {
		dialogueSequence = sequenceNumber;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		switch( dialogueSequence ) 
		{
		case 0:
			// The rumble sound is picked from the line about to be said: lines 0, 1 and 3 of start
			// each have their own clip.
			if ( lineNumber == 0 ) {
				ClientRumble( 0 );
			} else if ( lineNumber == 1 ) {
				ClientRumble( 1 );
			} else if ( lineNumber == 3 ) {
				ClientRumble( 2 );
			}		
			SayLine( start );

			break;	
		case 1: 
			higherOrLower.Populate();
			break;
			
		case 2:
			// Each even case checks the last guess, and each odd case deals the next card. Chosen
			// moves between them after 1.5 seconds.
			if ( chosenCorrectly ) {
				SayLine( line1 );
				ClientRumble( 3 );
			} else {
				Fail();
			}
			break;
		case 3: 
			StartCoroutine( higherOrLower.Next( true ) );
			break;
		case 4:
			if ( chosenCorrectly ) {
				SayLine( line2 );
				ClientRumble( 3 );
			} else {
				Fail();
			}
			break;
		case 5: 
			StartCoroutine( higherOrLower.Next( true ) );
			break;
		case 6:
			if ( chosenCorrectly ) {
				// Difficulty sets the number of rounds: below 2 means 3 guesses, below 3 means 4,
				// otherwise 5, and then success.
				if ( difficulty < 2 ) {
					JumpToSequence( 11 );
				} else {
					SayLine( line3 );
					ClientRumble( 3 );
				}
			} else {
				Fail();
			}
			break;
		case 7: 
			StartCoroutine( higherOrLower.Next( true ) );
			break;
		case 8:
			if ( chosenCorrectly ) {
				if ( difficulty < 3 ) {
					JumpToSequence( 11 );
				} else {
					SayLine( line4 );
					ClientRumble( 3 );
				}
			} else {
				Fail();
			}
			break;
		case 9: 
			StartCoroutine( higherOrLower.Next( true ) );
			break;
		case 10:
			if ( chosenCorrectly ) {
				JumpToSequence( 11 );
			} else {
				Fail();
			}
			break;
		case 11: 
			NGUITools.SetActive( higherOrLower.gameObject, false );
			if ( lineNumber == 0 ) {
				Top.Stats.Analytics.MiniGamePlayed( "Fart Game", true );
			}
			SayLine( success );
			break;
		case 12: 
			EndOfDialogue();
			break;
		// Fail jumps here and also starts ClientAfterFart, which moves on to 101 after 5 seconds.
		// The fart plays after 1 second.
		case 100:
			StartCoroutine( "StartFart" );
			break;
		case 101:		
			if ( lineNumber == 0 ) {
				if ( Top.candidate.AnyPersonalityTraitsRevealed() ) { 
					candidatePersIcons.Fill( Top.candidate );
					candidatePersIcons.TurnOffBackings();
					candidatePersIcons.Enter();
					candidatePersIcons.PulseIcon( 2 );
					showingPersonalityUI = true;			
				}
			}
			
			SayLine( fartLine );
			break;
		case 102:
			string[] choices = new string[2];
			choices[0] = (string)ConversationData.englishText["#stiflefart01"];
			choices[1] = (string)ConversationData.englishText["#stiflefart02"];
		
			bool[] isTruth = new bool[]{ true, false };
		
			// Choice is called with the truthful or lying option. isTruth lines up with choices,
			// so index 0 is the truthful one.
			restaurantFlow.choiceBubble.Populate( ref choices, ref isTruth, this.gameObject, choice );
			break;
		case 110:
			if ( lineNumber == 0 ) {
				if ( showingPersonalityUI ) {
					candidatePersIcons.Exit();				
				}
			}
			SayLine( truth );
			break;
		case 111:
			// pIntro selects the reaction to the truth. This branch logs no analytics and records
			// no failure.
			if ( Top.candidate.pIntro) {
				SayLine( truthHate );
			} else {
				SayLine( truthDontMind );
			}	
			break;
		case 112: 
			EndOfDialogue();
			break;
		case 120:
			if ( lineNumber == 0 ) {
				if ( showingPersonalityUI ) {
					candidatePersIcons.Exit();				
				}
			}
			SayLine( lie );
			break;
		case 121:
			if (!badLiar) {
				SayLine( goodLie );
			} else {
				SayLine( badLie );
			}
			break;		
		case 122: 
			EndOfDialogue();
			break;
		default:
			print( "error in conversation sequence" );
			break;
		}	
	}
	
	public void CancelLie() {
		NGUITools.SetActive( ConversationTools.choiceBubble.gameObject, true );
	}
	
	public void Choice() {
		if ( restaurantFlow.choiceBubble.chosenButtonTruth ) {
			JumpToSequence( 110 );
		} else {
			// Lying goes through the wheel of fortune, which calls back GoodLie, BadLie or
			// CancelLie.
			restaurantFlow.wheelOfFortune.Populate( this.gameObject );
		}
	}
	
	public void GoodLie() {
		badLiar = false;
		JumpToSequence( 120 );
		Top.Stats.Analytics.MiniGamePlayed( "Fart Game", true );
	}
	
	public void BadLie() {
		badLiar = true;
		JumpToSequence( 120 );
		Top.Stats.Analytics.MiniGamePlayed( "Fart Game", false );
		// V3 Progression
		Progression.miniGamesFailed[2] = true; 
		Progression.CheckAndUnlockMiniGameFailedAchievement();
	}
	
	/// <summary>
	/// The wait lets the card reveal show before the result dialogue.
	/// </summary>
	public void Chosen( bool isCorrect ) {
		chosenCorrectly = isCorrect;
		
		StartCoroutine( "ClientSayLine" );
	}
	
	IEnumerator ClientSayLine() {
		yield return new WaitForSeconds( 1.5f );
		higherOrLower.HideKittys();
		NextSequence();
	}
	
	IEnumerator ClientAfterFart() {
		yield return new WaitForSeconds( 5f );
		higherOrLower.HideKittys();
		NextSequence();
	}
	
	/// <summary>
	/// JumpToSequence runs case 100 at once, which starts StartFart; NextSequence comes later from
	/// ClientAfterFart.
	/// </summary>
	public void Fail() {
		JumpToSequence( 100 ); 
		StartCoroutine( "ClientAfterFart" );
		ConversationTools.HideNextButton();
		NGUITools.SetActive( higherOrLower.gameObject, false );
	}
	
	IEnumerator StartFart() {
		yield return new WaitForSeconds( 1f );
		Fart();
	}
	
	void Fart() {
		restaurantFlow.PlaySoundEffect( higherOrLower.failedAudio );
		NGUITools.SetActive( higherOrLower.gameObject, false );
		print( "Fart" );
		Top.Stats.UpdateStat("farts");
		ConversationTools.AnimClient( "characterAnim_farting" );
		ConversationTools.HideNextButton();
	}
	
	void ClientRumble( int number ) {
		if ( number == 0 ) {
			audioSource.clip = higherOrLower.bellyRumblingAudio;
		} else if ( number == 1 ) {
			audioSource.clip = higherOrLower.somethingHappeningAudio;
		} else if ( number == 2 ) {
			audioSource.clip = higherOrLower.andClenchAudio;
		} else if ( number == 3 ) {
			// Random.Range with ints excludes the upper bound, so every clip in generalRumbleAudio
			// is a valid pick.
			audioSource.clip = higherOrLower.generalRumbleAudio[UnityEngine.Random.Range(0,higherOrLower.generalRumbleAudio.Length)];
		}
		audioSource.Play();
	}
	
	public void EndOfDialogue() {
        print( "EndOfDialogue" );
		
        restaurantFlow.MoveFlowOn();
	}
}
