/*
 * Runs the tip-the-waiter mini-game. StartDialogue builds a bill and four tip amounts through
 * SetupGame before any dialogue. Numbered steps then bring the waiter in and out, ask the
 * question, show the tip UI and speak a right or wrong reaction. Choice receives the picked index,
 * sets correctChoice, logs the result and advances to the reaction step.
 */
using UnityEngine;
using System;
using System.Collections;

public class TipTheWaiter : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	public TipTheWaiterUI tipTheWaiterUI;

	int lineNumber;
	int dialogueSequence;
	
	
	/// <summary>
	/// The exact tip, kept so that answers and the correct button can be found by equality with the
	/// value stored in choices.
	/// </summary>
	float correctAmount;
	bool correctChoice;

/*	THE WAITER
		What can I get you?
	
	HOW MUCH
		Snap, late for lunch.	
		Can I offer you a drink before lunch?
		How much should I tip the waiter?
		
	WAITER BACK
		What'll you have?

	YOU WERE RIGHT	
		Thanks for the tip!
		
	YOU WERE WRONG
		Here you go.
*/
	int[] waiter = new int[]{ 1 };
	int[] howMuch = new int[]{ 2, 3 };
	int[] green = new int[]{ 4, 5, 6 };
	int[] red = new int[]{ 7, 8, 9 };

	public int difficultyLevel = 1;
	int[] easyPercentageArray = new int[]{ 5, 10, 20 };
	int[] hardPercentageArray = new int[]{ 5, 8, 12, 15, 22, 25 };
	/// <summary>
	/// One correct amount and three distinct distractors, shuffled before they are shown.
	/// </summary>
	float[] choices = new float[4];
	
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActive( tipTheWaiterUI.gameObject, false );
		difficultyLevel = Top.dateVenueDifficulty;
		correctAmount = 0f;
		correctChoice = false;
		SetupGame();
		ConversationTools.NewConversation( ref ConversationData.tipTheWaiter, this.gameObject );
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
			restaurantFlow.waiter.Bill();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			ConversationTools.HideNextButton();
			StartCoroutine( WaiterEnteredSequence() );
			break;	
		case 1:
			SayLine( waiter );
			break;
		case 2:		

			ExitWaiter();
			NextSequence();
			break;
		case 3:
			SayLine( howMuch );
			break;
		case 4:
			tipTheWaiterUI.Populate();
			break;
		case 5:
			if ( correctChoice ) {
				SayLine( green );
			} else {
				SayLine( red );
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
        restaurantFlow.MoveFlowOn();
	}
	
	public void Choice( int choiceID ) {
		// choiceID indexes the shuffled choices array; exact float equality works because the
		// correct value was stored there unchanged.
		if ( choices[choiceID] == correctAmount ) {
			correctChoice = true;
		} else {
			correctChoice = false;
			// V3 Progression
			Progression.miniGamesFailed[11] = true;
			Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		
		Top.Stats.Analytics.MiniGamePlayed( "Tip the Waiter", correctChoice );
		NGUITools.SetActive( tipTheWaiterUI.gameObject, false );
		NextSequence();
	}
	
		//Wait for a few additional seconds before showing the next buttons.
	IEnumerator WaiterEnteredSequence() {
		yield return new WaitForSeconds(1f);
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
	
	void ExitWaiter() {
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
	
	void SetupGame() {
		
		int percentageResult = 0;
		// Only difficulty 1 draws from the three easy percentages; any other level uses the six
		// hard ones, taking the first entry after a shuffle.
		if ( difficultyLevel == 1) {
			ToolBox.ShuffleThisArray( ref easyPercentageArray);
			percentageResult = easyPercentageArray[0];
		} else {
			ToolBox.ShuffleThisArray( ref hardPercentageArray );
			percentageResult = hardPercentageArray[0];
		}		
		float decimalPercentageResult = (float)percentageResult /100f;
		// Integer Random.Range excludes its upper bound, so the bill runs from 20.00 to 44.99.
		// Example: 15% of 32.40 gives a correct tip of 4.86.
		float totalAmount = (float)UnityEngine.Random.Range( 2000, 4500 )/100;

		correctAmount = decimalPercentageResult * totalAmount;
		choices[0] = correctAmount;
		
		int minOffset = -300;
		int maxOffset = 300;
		
		// The distractor spread, in cents, shrinks as difficulty rises: ±1.00 at level 3, ±2.00 at
		// level 2 and ±3.00 otherwise.
		if ( difficultyLevel == 3 ) {
			minOffset = -100;
			maxOffset = 100;
		} else if ( difficultyLevel == 2 ) {
			minOffset = -200;
			maxOffset = 200;
		} else {
			minOffset = -300;
			maxOffset = 300;
		}
		
		// Each distractor adds a random offset and is floored at 0.25. The loops retry until it
		// differs from every earlier value, which also rejects a zero offset and a repeated 0.25
		// floor for small tips.
		do {
			choices[1] = Mathf.Max( choices[0] + (float)(UnityEngine.Random.Range( minOffset, maxOffset ))/100f, 0.25f );
		} while ( choices[1] == choices[0] );
		
		do {
			choices[2] = Mathf.Max( choices[0] + (float)(UnityEngine.Random.Range( minOffset, maxOffset ))/100f, 0.25f );
		} while ( choices[2] == choices[0] || choices[2] == choices[1] );
		
		do {
			choices[3] = Mathf.Max( choices[0] + (float)(UnityEngine.Random.Range( minOffset, maxOffset ))/100f, 0.25f );
		} while ( choices[3] == choices[0] || choices[3] == choices[1] || choices[3] == choices[2] );
		
		// After the shuffle the correct answer can sit at any index, so UpdateUI has to search for
		// it.
		ToolBox.ShuffleThisArray( ref choices );
		
		ConversationTools.tipPercentage = percentageResult + "%";
		
		UpdateUI( totalAmount, percentageResult );
	}	
	
	void UpdateUI( float billTotal, int tipPerc ) {
		tipTheWaiterUI.SetBillTotal( billTotal );
		tipTheWaiterUI.SetPercentage( tipPerc, billTotal );
		
		tipTheWaiterUI.SetButtonTotal( 1, choices[0] );
		tipTheWaiterUI.SetButtonTotal( 2, choices[1] );
		tipTheWaiterUI.SetButtonTotal( 3, choices[2] );
		tipTheWaiterUI.SetButtonTotal( 4, choices[3] );
		
		// Holds the first index whose value equals correctAmount, and stays 0 if there is no exact
		// match.
		int correctButton = 0;
		for ( int j = 0; j < choices.Length; j++ ) {
			if ( choices[j] == correctAmount ) {
				correctButton = j;
				break;
			}
		}
		tipTheWaiterUI.SetCorrectButton( correctButton );
	}
}
