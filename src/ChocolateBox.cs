/*
 * Drives the chocolate-box conversation. The waiter brings the box, the date names a disliked and
 * a favourite chocolate, and the mini-game runs. The result and the favourite are then remarked on
 * before the restaurant flow moves on. Stages advance through dialogueSequence, one line per
 * NextLine call, with lineNumber indexing the current line array. GameResult is where control
 * returns after the game: it stores the score and favourite flag and moves to the stage that
 * dismisses the waiter.
 */
using UnityEngine;
using System.Collections;

public class ChocolateBox : MonoBehaviour 
{
    public RestaurantFlow restaurantFlow;
	public ChocolateBoxGame chocolateBoxGame;
	/// <summary>
	/// Both numbers lie in 0..11 and always differ; SetCandidatePreferences picks them on each
	/// StartDialogue.
	/// </summary>
	public int candidateDislikeNumber;
	public int candidateFavouriteNumber;
	
	private int lineNumber;
	private int dialogueSequence;
	private int gameSuccessLevel;
	private bool foundFavourite;
	
	private int[] start = new int[5] {1,2,3,4,5};
	
	private int[] candidateFavourite = new int[1] {6};
	
	private int[] goodResult1 = new int[2] {20,21};
	private int[] goodResult2 = new int[2] {22,23};
	private int[] goodResult3 = new int[2] {24,25};
	
	private int[] badResult = new int[2] {26,27};
	
	private int[] favourite = new int[1] {28};
	
	
	// start dialogue
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
        gameSuccessLevel = 0;

		SetCandidatePreferences();
		
        ConversationTools.NewConversation(ref ConversationData.chocolate_box, gameObject);
		NextLine();
	}
	
	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else {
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
		switch (dialogueSequence) {
		// waiter enters
		case 0:
			restaurantFlow.waiter.Bill();
			restaurantFlow.waiter.Enter();
			restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
			ConversationTools.HideNextButton();
			// The next button stays hidden for the one-second wait, after which the coroutine
			// shows it and advances to stage 1.
			StartCoroutine(WaiterEnteredSequence());
			break;
		// talking about dislike
		case 1:
			// The name lookup offsets the index by one, so dislike number 0 reads row 1. The name
			// is put in defaultString before the lines are said.
			ConversationTools.defaultString = ConversationData.chocolate_names[candidateDislikeNumber + 1][1];
			SayLine(start);
			break;
		// favourite
		case 2:
			ConversationTools.defaultString = ConversationData.chocolate_names[candidateFavouriteNumber + 1][1];
			SayLine(candidateFavourite);
			break;
		// start game
		case 3:
			chocolateBoxGame.Populate();
			break;
		// after game finished, waiter exits
		case 4:
			// The waiter leaves and stage 5 starts in the same call, so the first result line is
			// said without another NextLine call.
			ExitWaiter();
			NextSequence();
			break;
		// results of game
		case 5:
			// Levels 1 to 3 pick a good-result pair; 0 and any other value take the bad result.
			switch (gameSuccessLevel) {
			case 1:
				SayLine(goodResult1);
				break;
			case 2:
				SayLine(goodResult2);
				break;
			case 3:
				SayLine(goodResult3);
				break;
			case 0:
			default:
				SayLine(badResult);
				break;
			}
			break;
		// favourite
		case 6:
			// When the favourite was not found, this stage passes straight on to the end.
			if (foundFavourite) {
				ConversationTools.defaultString = ConversationData.chocolate_names[candidateFavouriteNumber + 1][1];
				SayLine(favourite);
			}
			else {
				NextSequence();
			}
			break;
		// end of dialogue
		case 7:
			EndOfDialogue();
			break;
		}
    }
	
	public void EndOfDialogue() {
		restaurantFlow.MoveFlowOn();
	}
	
	public void GameResult(int result, bool foundFavourite) {
        gameSuccessLevel = result;
		this.foundFavourite = foundFavourite;
		NGUITools.SetActive(chocolateBoxGame.gameObject, false);
		// NextSequence moves stage 3 to 4, which removes the waiter and says the first result line
		// before the analytics call.
		NextSequence();
        if (gameSuccessLevel > 0)
        {
            Top.Stats.Analytics.MiniGamePlayed("Chocolate Box", true);
        }
        else {
          Top.Stats.Analytics.MiniGamePlayed("Chocolate Box", false);
          // Any result of 0 or below counts as a failure and sets failed slot 14.
          Progression.miniGamesFailed[14] = true;
          Progression.CheckAndUnlockMiniGameFailedAchievement();
        }
	}
	
	void SetCandidatePreferences() {
		// Integer Random.Range excludes the upper bound, so values run from 0 to 11. The loop
		// rerolls the favourite until it differs; for example, a dislike of 4 and a roll of 4
		// forces another roll.
		candidateDislikeNumber = Random.Range(0,12);
		candidateFavouriteNumber = candidateDislikeNumber;
		while (candidateFavouriteNumber == candidateDislikeNumber) {
			candidateFavouriteNumber = Random.Range(0,12);
		}
	}
	
	IEnumerator WaiterEnteredSequence() {
		yield return new WaitForSeconds(1.0f);
		NGUITools.SetActive (restaurantFlow.nextButton.gameObject, true);
		NextSequence();
	}
	
	void ExitWaiter() {
		restaurantFlow.waiter.charAnim.ChangeExpression("default");
		restaurantFlow.waiter.Neutral();
		restaurantFlow.waiter.Exit();
	}
}
