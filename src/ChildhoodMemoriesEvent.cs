/*
 * Runs a scripted guessing-game conversation: an opening, a mini-game phase, then a success or
 * failure ending before control returns to the restaurant flow. dialogueSequence selects the stage
 * and lineNumber the next line within it. Each NextLine call says one line, and running out of
 * lines moves to the next stage. CorrectOutcome and IncorrectOutcome set the stage directly to 2
 * or 3, so which of them runs decides the ending. A topic must be set through
 * SetTopicAndPlayFirstLine before either outcome method, since both read currentTopicArray.
 */
using UnityEngine;

public class ChildhoodMemoriesEvent : MonoBehaviour 
{
	
	public RestaurantFlow restaurantFlow;
	public ChildhoodMemories childhoodMemories;
	
	// variables
	private int lineNumber;
	private int dialogueSequence;
	
	/// <summary>
	/// Holds the chosen topic's three line numbers: index 0 is said when the topic is set, 1 when
	/// the guesses run out, and 2 on a correct guess.
	/// </summary>
	private int[] currentTopicArray;
	private int retries;
	
	private int[] start = new int[2] {1,2};
	private int[] interrupt1 = new int[1] {33};
	private int[] interrupt2 = new int[1] {34};
	private int[] badOutcome = new int[2] {35,36};
	private int[] goodOutcome = new int[2] {37,38};
	
	private int[] petTopic = new int[3] {3,4,5};
	private int[] vehicleTopic = new int[3] {6,7,8};
	private int[] talentTopic = new int[3] {9,10,11};
	private int[] natureTopic = new int[3] {12,13,14};
	private int[] musicTopic = new int[3] {15,16,17};
	private int[] adventureTopic = new int[3] {18,19,20};
	private int[] schoolTopic = new int[3] {21,22,23};
	private int[] sportTopic = new int[3] {24,25,26};
	private int[] spookyTopic = new int[3] {27,28,29};
	private int[] holidayTopic = new int[3] {30,31,32};
	
	/// <summary>
	/// The number of misses allowed; StartDialogue resets it to 3 and AddAnotherGuess raises it.
	/// </summary>
	private int guessesAllowed = 3;
    public int GuessesRemaining {
        get {
            // For example, 3 allowed with 1 retry leaves 2.
            return guessesAllowed - retries;
        }
    }
	
	// start dialogue
	public void StartDialogue() {
		retries = 0;
		// The game object is kept hidden while the opening lines play.
		NGUITools.SetActive(childhoodMemories.gameObject, false);
		guessesAllowed = 3;
		childhoodMemories.SetRemainingGuesses(guessesAllowed);
		dialogueSequence = 0;
		lineNumber = 0;
		ConversationTools.NewConversation(ref ConversationData.childhood_memories, gameObject);
		NextLine();
		childhoodMemories.difficultyLevel = Top.dateVenueDifficulty;
	}
	
	public void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}

	void SayLine(int[] arrayUsed) {
		if (lineNumber < arrayUsed.Length) {
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		// after a good outcome, skip the bad outcome
		else if (dialogueSequence == 2) {
			// A plain NextSequence would step from stage 2 into stage 3, so setting 4 ends the
			// dialogue instead.
			dialogueSequence = 4;
			NextLine();
		}
		else {
			NextSequence();
		}
	}

    public void NextLine()
    {
		switch (dialogueSequence) {
		// opening, stating the topic
		case 0:
			SayLine(start);
			break;
		// game sequence
		case 1:
			childhoodMemories.Populate();
			break;
		// good result
		case 2:
			SayLine(goodOutcome);
			break;
		// bad result
		case 3:
			SayLine(badOutcome);
			break;
		// end of sequence
		case 4:
			EndOfDialogue();
			break;
		case 50:
			childhoodMemories.EnableGame();
			break;
		}
    }

	public void EndOfDialogue() {
		print ("EndOfDialogue");
		restaurantFlow.MoveFlowOn();
	}
	
	public void SetTopicAndPlayFirstLine(ChildhoodMemoriesTopic topic) {
		switch (topic) {
		case ChildhoodMemoriesTopic.Pets:
			currentTopicArray = petTopic;
			break;
		case ChildhoodMemoriesTopic.Vehicles:
			currentTopicArray = vehicleTopic;
			break;
		case ChildhoodMemoriesTopic.Talent:
			currentTopicArray = talentTopic;
			break;
		case ChildhoodMemoriesTopic.Nature:
			currentTopicArray = natureTopic;
			break;
		case ChildhoodMemoriesTopic.Music:
			currentTopicArray = musicTopic;
			break;
		case ChildhoodMemoriesTopic.Adventures:
			currentTopicArray = adventureTopic;
			break;
		case ChildhoodMemoriesTopic.School:
			currentTopicArray = schoolTopic;
			break;
		case ChildhoodMemoriesTopic.Sport:
			currentTopicArray = sportTopic;
			break;
		case ChildhoodMemoriesTopic.Spooky:
			currentTopicArray = spookyTopic;
			break;
		case ChildhoodMemoriesTopic.Holiday:
			currentTopicArray = holidayTopic;
			break;
		}
		// The topic's opening line is said with the next button hidden, so the player cannot
		// advance the dialogue from the button at this point.
		ConversationTools.NextLine(currentTopicArray[0]);
		ConversationTools.HideNextButton();
		
		
	}
	
	public void CorrectOutcome() {
		ConversationTools.NextLine(currentTopicArray[2]);
		// lineNumber is reset so the next NextLine call starts goodOutcome at its first line,
		// after the topic's success line has already been shown.
		lineNumber = 0;
		dialogueSequence = 2;
		NGUITools.SetActive(childhoodMemories.gameObject, false);
		Top.Stats.Analytics.MiniGamePlayed("Childhood Memories", true);
	}
	
	public void IncorrectOutcome() {
		retries++;
		// The count is checked after every increment. With 3 allowed, the third miss fails; if
		// AddAnotherGuess raised the limit to 4, misses 1 and 2 play interrupt1 and interrupt2,
		// miss 3 plays interrupt2 again, and miss 4 fails.
		if (retries == guessesAllowed) {
			ConversationTools.NextLine(currentTopicArray[1]);
			lineNumber = 0;
			dialogueSequence = 3;
			NGUITools.SetActive(childhoodMemories.gameObject, false);
			Top.Stats.Analytics.MiniGamePlayed("Childhood Memories", false);
            // Marks this game's slot, 3, in the shared failed-mini-game flags; the other games
            // here use slots 0, 8 and 14.
            Progression.miniGamesFailed[3] = true;
            Progression.CheckAndUnlockMiniGameFailedAchievement();
		}
		else {
			// The first miss plays interrupt1, and every later miss that is not the last plays
			// interrupt2.
			if (retries == 1) {
				ConversationTools.NextLine(interrupt1[0]);
			}
			else {
				ConversationTools.NextLine(interrupt2[0]);
			}
			ConversationTools.HideNextButton();
			childhoodMemories.ReplayOnFailure();
            // Refreshes the shown count after retries went up; for example, 3 allowed and 1 retry
            // shows 2.
            childhoodMemories.SetRemainingGuesses(GuessesRemaining);
		}
	}

    public void AddAnotherGuess()
    {
        // retries is left unchanged, so this adds one to GuessesRemaining and also moves the
        // failing miss one later.
        guessesAllowed++;
        childhoodMemories.SetRemainingGuesses(GuessesRemaining);
    }
}
