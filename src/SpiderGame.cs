/*
 * Runs the spider mini-game's dialogue as numbered steps, each a list of line IDs passed to
 * ConversationTools. NextLine picks the step from dialogueSequence. SayLine speaks the line at
 * lineNumber and, once the list runs out, NextSequence moves to the next step. Step 1 drops the
 * spider, after which SpiderJump or SpiderSquash jump straight to step 3 or 4. The outcome there
 * depends on the candidate's pControl flag and on squashed, and step 5 hides the game and hands
 * control back to restaurantFlow.
 */
using UnityEngine;
using System.Collections;

public class SpiderGame : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	public Spider spider;
	public GameObject spiderGameParentObject;
	public PersonalityIcons candidatePersIcons;
	public float timeTillSquashedLine = 3f;
	/// <summary>
	/// Read at step 4 to choose the outcome; StartDialogue clears it.
	/// </summary>
	public bool squashed;
	
	/// <summary>
	/// Position within the current line list; it is reset to 0 on every step change.
	/// </summary>
	int lineNumber;
	int dialogueSequence;
	/// <summary>
	/// Set when personality icons were shown, so that step 4 can dismiss them.
	/// </summary>
	bool showingPersonalityUI;

/*	SPIDER-DROP
		Hey, look at the spider!
		
	SQUASH OR LEAVE-BEING
		So what are you gonna do?
*/	
	int[] start1 = new int[]{ 1, 2 };
	
	int[] dropped1 = new int[]{ 3 };
	int[] dropped2 = new int[]{ 4 };
	int[] spotted = new int[]{ 5 };

	
	int[] seenPos = new int[]{ 6 }; // no spider - like them
	int[] seenNeg = new int[]{ 7 }; // no spider - hate them
	int[] safeLike = new int[]{ 8, 9 }; // like them - didn't squash it
	int[] squishHate = new int[]{ 10, 11 }; // hate them - squished it
	int[] squishLike = new int[]{ 12, 13 }; // like them - squished it
	int[] safeHate = new int[]{ 14, 15 }; // hate them - didn't squash it
	
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActiveSelf(spiderGameParentObject.gameObject, true );
		spider.Reset();
		spider.SetDifficultyLevel( Top.dateVenueDifficulty );
		squashed = false;		
		
		if ( Top.candidate.AnyPersonalityTraitsRevealed() ) { 
			candidatePersIcons.Fill( Top.candidate );
			candidatePersIcons.TurnOffBackings();
			candidatePersIcons.Enter();
			candidatePersIcons.PulseIcon( 1 );
			showingPersonalityUI = true;			
		}
		
		ConversationTools.NewConversation( ref ConversationData.spider, this.gameObject );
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
	
	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	public void NextLine()
	{
		int sequence = dialogueSequence;
		
		switch( sequence ) 
		{
		case 0:
			SayLine( start1 );
			restaurantFlow.candidateBody.charAnim.idleAnimate = false;
			break;
		case 1: 
			DropSpider();
			break;
		case 3:
			bool turnedOn = Top.candidate.pControl;
			if ( !turnedOn ) {
				SayLine( seenPos  );
			} else if ( turnedOn ) {
				SayLine( seenNeg );
				ConversationTools.HideNextButton();
				// On this branch the next button stays hidden for two seconds; SpiderSquash stops
				// this coroutine if it runs first.
				StartCoroutine( EnableNextInput( 2f ) );
			}
			break;
		case 4:
		
			// lineNumber 0 marks the first pass through step 4, so the icons are dismissed and the
			// result is logged once rather than on every line.
			if ( lineNumber == 0 ) {
				if ( showingPersonalityUI ) {
					candidatePersIcons.Exit();				
				}
			}
			
			bool turnedOnAgain = Top.candidate.pControl;
			if ( turnedOnAgain == false ) {
				bool hasSquashed = squashed;
				if ( hasSquashed == false ) {
					// turn on, left the spider (positive outcome)
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Spider", true );
					}
					SayLine( safeLike );
				} else if ( hasSquashed == true ) {	
					// turn on, squashed the spider (negative outcome)
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Spider", false );
						// V3 Progression
						Progression.miniGamesFailed[1] = true;
						Progression.CheckAndUnlockMiniGameFailedAchievement();
					}					
					SayLine( squishLike );				
				}
				break;
			} else if ( turnedOnAgain == true ) {
				bool hasSquashed = squashed;
				if ( hasSquashed == false ) {
					// turn off, left the spider (negative outcome)
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Spider", false );
						// V3 Progression
						Progression.miniGamesFailed[1] = true;
						Progression.CheckAndUnlockMiniGameFailedAchievement();
					}					
					SayLine( safeHate  );
				} else if ( hasSquashed == true ) {	
					// turn off, squashed the spider (positive outcome)
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Spider", true );
					}					
					SayLine( squishHate );				
				}
				break;
			}
			
			break;
		case 5: 
			EndOfDialogue();
			break;
		default:
			print( "error in conversation sequence" );
			break;
		}	
	}
	
	public void EndOfDialogue() {
		NGUITools.SetActiveSelf( spiderGameParentObject.gameObject, false );
		spider.Reset();
        print( "EndOfDialogue");

        restaurantFlow.MoveFlowOn();
	}
	
	/// <summary>
	/// Resets lineNumber so the single dropped1 line is spoken even if an earlier list was part way
	/// through. The next button is hidden, so the dialogue waits for a call such as SpiderJump or
	/// SpiderSquash.
	/// </summary>
	public void DropSpider() {
		lineNumber = 0;
		SayLine( dropped1 );
		spider.Drop();
		ConversationTools.HideNextButton();
	}
	
	public void DropSpiderLine2() {
		lineNumber = 0;
		SayLine( dropped2 );
		ConversationTools.HideNextButton();
	}

	public void Spotted() {
		lineNumber = 0;
		SayLine( spotted );
		ConversationTools.HideNextButton();
	}	
	
	public void SpiderJump() {
		restaurantFlow.HideAll();
		restaurantFlow.clientBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.LookForwardsDown();
		
		restaurantFlow.candidateBody.charAnim.idleAnimate = true;
		// Jumps directly to step 3, the reaction line, which moves on to step 4 once its single
		// line has been spoken.
		dialogueSequence = 3;
		lineNumber = 0;
		
		NextLine();
	}
	
	public void SpiderSquash() {
		// Cancels a pending EnableNextInput, so the next button hidden at step 3 is not shown
		// again after the squash.
		StopAllCoroutines();
		restaurantFlow.HideAll();
		restaurantFlow.clientBody.charAnim.LookForwardsDown();
		restaurantFlow.candidateBody.charAnim.LookForwardsDown();

		restaurantFlow.candidateBody.charAnim.idleAnimate = true;
		dialogueSequence = 4;
		lineNumber = 0;
		
		NextLine();
	}
	
		//Wait for a few additional seconds before showing the next button.
	IEnumerator EnableNextInput( float delay ) {
		yield return new WaitForSeconds(delay);
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
}
