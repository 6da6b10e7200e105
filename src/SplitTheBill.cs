/*
 * Drives the split-the-bill mini-game as numbered dialogue steps. The waiter brings the bill, the
 * candidate and client talk, the game UI runs, and a reaction that matches the result is spoken
 * before control returns to restaurantFlow. The step in dialogueSequence is advanced in three
 * ways: by SayLine when a line list runs out, by the waiter coroutine after one second, and by
 * GameResult once the game reports who pays.
 */
using UnityEngine;
using System.Collections;

public class SplitTheBill : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;

	public SplitTheBillGame game;
	public PersonalityIcons candidatePersIcons;
	
	int lineNumber;
	int dialogueSequence;

	/// <summary>
	/// Set only by GameResult just before step 5 reads it.
	/// </summary>
	int gameResult;
	bool showingPersonalityUI;
	
/*	JUST PAY CORRECT AMOUNT
		I've put in more than my half.
	JUST PAY RANDOM AMOUNT 
		So you think I should pay for your meal?
	SHALL WE SPLIT THE BILL
		Do you think I should go halves with you?	
*/		
	int[] waiter = new int[]{ 1 };
	
	int[] candidateClient = new int[]{ 2, 3 };
	int[] clientHappy = new int[]{ 4, 5 };
	
	int[] candidateHappy = new int[]{ 8, 9, 10 };
	int[] candidateUnhappy = new int[]{ 11, 12, 13 };
	
	int[] split = new int[]{ 14, 15 };
	
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		
		gameResult = 0; // 0 = client, 1 = youCandidate, 2 = nobody
		
		ConversationTools.NewConversation( ref ConversationData.splitTheBill, this.gameObject );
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
		int sequence = dialogueSequence;
		
		switch( sequence ) 
		{
		case 0:
			restaurantFlow.waiter.Bill();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			ConversationTools.HideNextButton();
			// The next button stays hidden until this coroutine moves to step 1 and speaks the
			// waiter's line.
			StartCoroutine( WaiterEnteredSequence() );
			break;	
		case 1:
			SayLine( waiter );
			break;
		case 2:
			ExitWaiter();
			if ( Top.candidate.AnyPersonalityTraitsRevealed() ) { 
				candidatePersIcons.Fill( Top.candidate );
				candidatePersIcons.TurnOffBackings();
				candidatePersIcons.Enter();
				candidatePersIcons.PulseIcon( 3 );
				showingPersonalityUI = true;			
			}
			// Step 2 speaks nothing, so it advances at once to the candidate and client lines.
			NextSequence();
			break;
		case 3:
			SayLine( candidateClient );
			break;

		case 4:
			if ( showingPersonalityUI ) {
				candidatePersIcons.Exit();				
			}
			// The dialogue stops here until the game calls GameResult, which stores the result and
			// advances to step 5.
			game.Populate();
			break;

		case 5:
			if ( gameResult == 0 ) { // client pays, always positive response for candidate
				if ( lineNumber == 0 ) {
					Top.Stats.Analytics.MiniGamePlayed( "Split the Bill", true );
				}
				SayLine( clientHappy );
			} else if ( gameResult == 1 ) { // candidate pays, desirability response
				// When the candidate pays, the response depends on pOld. False gives the happy
				// lines and a win; true gives the unhappy lines, a loss and the failure flag.
				if ( !Top.candidate.pOld ) {
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Split the Bill", true );
					}
					SayLine( candidateHappy );				
				} else {
					if ( lineNumber == 0 ) {
						Top.Stats.Analytics.MiniGamePlayed( "Split the Bill", false );
						// V3 Progression
						Progression.miniGamesFailed[12] = true;
						Progression.CheckAndUnlockMiniGameFailedAchievement();
					}					
					SayLine( candidateUnhappy );
				}
			} else if ( gameResult == 2 ) { // split the bill
				if ( lineNumber == 0 ) {
					Top.Stats.Analytics.MiniGamePlayed( "Split the Bill", true );
				}
				SayLine( split );
			}
			break;
		case 6: 
			EndOfDialogue();
			break;
		default:
			print( "error in conversation sequence" );
			break;
		}	
	}
	
	public void EndOfDialogue() {
        print( "EndOfDialogue" );
        restaurantFlow.MoveFlowOn();
	}
	
	public void GameResult( int resultNumber ) {
		gameResult = resultNumber;
		NextSequence();
	}
	
		//Wait for a few additional seconds before showing the next buttons.
	IEnumerator WaiterEnteredSequence() {
		yield return new WaitForSeconds(1f);
		// Advances the step directly rather than through NextSequence; lineNumber is still 0 from
		// StartDialogue, so the waiter's line is spoken.
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
	
	void ExitWaiter() {
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
	
}
