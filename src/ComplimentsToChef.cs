using UnityEngine;
using System.Collections;

/// <summary>
/// Scripts compliments to the chef: the chef comes to the table, then the client must repeat a
/// flashed sequence of compliments (SimonSays, 5 to 7 long by difficulty) and the chef answers
/// the result.
/// </summary>
public class ComplimentsToChef : MonoBehaviour {

	public RestaurantFlow restaurantFlow;
	public SimonSays simonSays;

	int lineNumber;
	int dialogueSequence;

	/// <summary>
	/// Set by SimonSays when the sequence ends: true when every compliment was repeated in order.
	/// </summary>
	public bool winGame;

	/// <summary>
	/// 1 to 3, from the venue; SimonSays reads it for the length of the sequence.
	/// </summary>
	public int difficultyLevel = 1;

	// Rows 1 to 8 of the compliments_to_chef sheet; rows 9 on are the compliment buttons.
	int[] chef = new int[]{ 1, 2, 3, 4 };
	int[] green = new int[]{ 5, 6 };
	int[] red = new int[]{ 7, 8 };

	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActive( simonSays.gameObject, false );
		difficultyLevel = Top.dateVenueDifficulty;
		winGame = false;
		ConversationTools.NewConversation( ref ConversationData.compliments_to_chef, this.gameObject );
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
		switch( dialogueSequence )
		{
		case 0:
			restaurantFlow.waiter.Neutral();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression( "default backward down" );
			restaurantFlow.PlaySoundEffect( simonSays.chefEnterAudio );
			ConversationTools.HideNextButton();
			StartCoroutine( ChefEnteredSequence() );
			break;
		case 1:
			SayLine( chef );
			break;
		case 2:
			// Shows the buttons and the instructions (or the tutorial first); its next button
			// brings case 3.
			dialogueSequence++;
			simonSays.Populate();
			break;
		case 3:
			// Next is pressed once the player is ready: flash the sequence to repeat. SimonSays
			// sets winGame and shows the next button when the player finishes or slips.
			dialogueSequence++;
			simonSays.FlashSequence();
			break;
		case 4:
			NGUITools.SetActive( simonSays.gameObject, false );
			if ( winGame ) {
				SayLine( green );
			} else {
				SayLine( red );
			}
			break;
		case 5:
			ExitChef();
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

	// Waits for the chef's entrance before the first line and the next button.
	IEnumerator ChefEnteredSequence() {
		yield return new WaitForSeconds( 1f );
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive( restaurantFlow.nextButton.gameObject, true );
	}

	void ExitChef() {
		restaurantFlow.waiter.charAnim.ChangeExpression( "default" );
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
}
