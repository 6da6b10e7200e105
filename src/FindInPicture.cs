/*
 * Wraps the find-in-picture mini-game in dialogue: four opening lines, the game, then a success or
 * out-of-time reply before the restaurant flow moves on. The candidate's venue name is looked up
 * once at the start and kept as the conversation's default string. GameResult stores the outcome,
 * hides the game and advances, so the reply starts at once.
 */
using UnityEngine;

public class FindInPicture : MonoBehaviour 
{
    public RestaurantFlow restaurantFlow;
    public FindInPictureGame findInPictureGame;
    private int lineNumber;
    private int dialogueSequence;
    private bool gameSuccess;

    int[] start = new int[4] { 1, 2, 3, 4 };
    int[] goodResult = new int[3] { 5, 6, 7 };
    int[] playerOutOfTime = new int[3] { 8, 9, 10 };

    string candidateVenue = string.Empty;

    // start dialogue
    public void StartDialogue()
    {
        dialogueSequence = 0;
        lineNumber = 0;

        ConversationTools.NewConversation(ref ConversationData.find_in_picture, gameObject);
        // The key uses the stereotype number plus one, padded to two digits: stereotype 0 gives
        // "#findpicvenue01" and 11 gives "#findpicvenue12".
        string candidateVenueVariable = string.Format("#findpicvenue{0:00}", Top.candidate.stereotypeNumber + 1);
        candidateVenue = (string)ConversationData.englishText[candidateVenueVariable];
        ConversationTools.defaultString = candidateVenue;
        NextLine();
    }

    void SayLine(int[] arrayUsed)
    {
        if (lineNumber < arrayUsed.Length)
        {
            ConversationTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
        {
            NextSequence();
        }
    }

    public void NextSequence()
    {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:
                SayLine(start);
                break;
            // Bring up game immediately
            case 1:
                // Stage 1 only populates the game; GameResult is what moves it on to stage 2.
                findInPictureGame.Populate();
                break;
            // Success
            case 2:
                if (gameSuccess)
                    SayLine(goodResult);
                else
                    SayLine(playerOutOfTime);
                break;
            // Finish
            case 3:
                EndOfDialogue();
                break;
        }
    }

    public void EndOfDialogue()
    {
        restaurantFlow.MoveFlowOn();
    }

    public void GameResult(bool success)
    {
        gameSuccess = success;
        NGUITools.SetActive(findInPictureGame.gameObject, false);
        // Advancing before the analytics call means the first result line is said as the game is
        // hidden.
        NextSequence();
        Top.Stats.Analytics.MiniGamePlayed("Find in Picture", gameSuccess);
        if (!gameSuccess) {
          // A failure sets failed slot 8.
          Progression.miniGamesFailed[8] = true;
          Progression.CheckAndUnlockMiniGameFailedAchievement();
        }
    }
}
