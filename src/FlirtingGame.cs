/*
 * Presents a rock-paper-scissors exchange as flirting: opening lines, game setup, two rounds, a
 * finish, then a reply chosen by gameScore. Stages 1 to 3 advance dialogueSequence without saying
 * a line, so each later NextLine call triggers one game step.
 */
using UnityEngine;

public class FlirtingGame : MonoBehaviour 
{
    public RestaurantFlow restaurantFlow;
    public RockPaperScissors rockPaperScissors;
	private int lineNumber;
	private int dialogueSequence;

	
	// variables
	public int gameScore;
	
	// dialogue numbers	
	private int[] start = new int[5] {1,2,3,4,5};
	
	private int[] dGreen = new int[2] {6,7};
	private int[] lGreen = new int[2] {8,9};
	private int[] green = new int[2] {10,11};
	private int[] yellow = new int[2] {12,13};
	private int[] red = new int[2] {14,15};
	private int[] lRed = new int[2] {16,17};
	private int[] dRed = new int[2] {18,19};

    public int difficultyLevel = 1;
	
	// start dialogue
	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		NGUITools.SetActive(rockPaperScissors.gameObject, false);
        // difficultyLevel is copied from the venue difficulty on every start.
        difficultyLevel = Top.dateVenueDifficulty;
		ConversationTools.NewConversation(ref ConversationData.flirting_game, gameObject);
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
	
	public void NextLine() {
		switch (dialogueSequence) {
		// describes what happens
		case 0:
			// The sound plays only with the first opening line, not with each later one.
			if (lineNumber == 0)
			{
				restaurantFlow.PlaySoundEffect(rockPaperScissors.somethingInEyeAudio);
			}
			SayLine(start);
			break;
		// start game and just wait
		case 1:
			rockPaperScissors.Populate();
			// Incrementing without calling NextLine leaves round one for the next call.
			dialogueSequence++;
			break;
		// first round
		case 2:
			rockPaperScissors.NextTurn();
			dialogueSequence++;
			break;
		// second round
		case 3:
			rockPaperScissors.NextTurn();
			dialogueSequence++;
			break;
		// summary of game
		case 4:
			rockPaperScissors.FinishedGame();
			// Once the game finishes, stage 5 begins in the same call and says the first line of
			// the matching reply.
			NextSequence();
			break;
		case 5:
			// Scores 3 down to -3 map in order onto dGreen, lGreen, green, yellow, red, lRed and
			// dRed, so a score of 2 picks lGreen. Any other value only logs the score.
			switch (gameScore) {
			case 3:
				SayLine(dGreen);
				break;
			case 2:
				SayLine(lGreen);
				break;
			case 1:
				SayLine(green);
				break;
			case 0:
				SayLine(yellow);
				break;
			case -1:
				SayLine(red);
				break;
			case -2:
				SayLine(lRed);
				break;
			case -3:
				SayLine(dRed);
				break;
			default:
				Debug.Log("Error with RPS score: " + gameScore);
				break;
			}
			break;
			
		case 6:
			EndOfDialogue();
			break;
		default:
			print("error in conversation sequence");
			break;
		}
	}
    
    public void EndOfDialogue()
    {
        print("EndOfDialogue");
        restaurantFlow.MoveFlowOn();
    }
    
}
