/*
 * Runs the spot-the-waiter conversation as a numbered sequence: NextLine speaks the current step's
 * lines, and each line array that runs out advances the sequence. Step 1 hands control to the
 * lineup, and control comes back through the HideLineUp and WaiterEnteredSequence coroutines. A
 * correct spot jumps from the answer lines straight to the end. A wrong spot first plays the wrong
 * line and a two-line reaction; EndOfDialogue then exits the waiter and moves the restaurant flow
 * on.
 */
using System.Collections;
using UnityEngine;

public class GetTheBill : MonoBehaviour {
  public RestaurantFlow restaurantFlow;
  public LineUp         lineUp;

  private int   lineNumber;
  private int   dialogueSequence;
  public bool   spottedCorrectly;
  private bool  waiterGone;

  private int[] start = { 1, 2, 3 };
  private int[] correct = { 4, 5, 6, 7 };
  private int[] wrong = { 8 };

  private int[] possibleWrongReactionLines = { 9, 10, 11, 12, 13, 14, 15 };
  /// <summary>
  /// StartDialogue overwrites slot 0 with one line picked at random from the list above, and 16
  /// always follows it.
  /// </summary>
  private int[] wrongReaction              = { 0, 16 };

  public void StartDialogue() {
    // lineNumber briefly holds a random index from 0 to 6, because the integer Range excludes its
    // upper bound; it is reset to 0 below.
    lineNumber          = UnityEngine.Random.Range(0, possibleWrongReactionLines.Length);
    wrongReaction[0]    = possibleWrongReactionLines[lineNumber];
    NGUITools.SetActive(lineUp.gameObject, false);
    dialogueSequence    = 0;
    lineNumber          = 0;
    waiterGone          = false;
    spottedCorrectly    = false;
    lineUp.difficulty   = Top.dateVenueDifficulty;
    ConversationTools.NewConversation(ref ConversationData.spotTheWaiter, gameObject);
    NextLine();
  }

  private void SayLine(int[] arrayUsed) {
    if (lineNumber < arrayUsed.Length) {
      ConversationTools.NextLine(arrayUsed[lineNumber]);
      lineNumber++;
    } else {
      if (spottedCorrectly) {
        // Setting step 4 skips the wrong-reaction step 3; lineNumber is not reset because step 4
        // speaks no lines.
        dialogueSequence = 4;
        NextLine();
      } else {
        NextSequence();
      }
    }
  }

  public void NextSequence() {
    dialogueSequence++;
    lineNumber = 0;
    NextLine();
  }

  public void NextLine() {
    switch (dialogueSequence) {
    case 0:
      SayLine(start);
      break;

    case 1:
      // Nothing advances here; the sequence waits until HideLineUp runs and its follow-up
      // coroutine moves it to step 2.
      lineUp.Populate();
      NGUITools.SetActive(restaurantFlow.waiter.gameObject, false);
      break;

    case 2:
      if (spottedCorrectly) {
        SayLine(correct);
      } else {
        SayLine(wrong);
      }
      break;

    case 3:
      SayLine(wrongReaction);
      break;

    case 4:
      EndOfDialogue();
      break;

    default:
      print("error in conversation sequence");
      break;
    }
  }

  public void EndOfDialogue() {
    print("EndOfDialogue");

    ExitWaiter();

    // move restaurantFlow forward
    restaurantFlow.MoveFlowOn();
  }

  public IEnumerator HideLineUp(float waitTime) {
    yield return new WaitForSeconds(waitTime);

    NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
    NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
    NGUITools.SetActive(restaurantFlow.waiter.gameObject, true);
    NGUITools.SetActive(lineUp.gameObject, false);

    restaurantFlow.waiter.Bill();
    restaurantFlow.waiter.Enter();
    restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
    StartCoroutine(WaiterEnteredSequence());
  }

  IEnumerator WaiterEnteredSequence() {
    yield return new WaitForSeconds(1f);

    dialogueSequence++;
    NextLine();
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
  }

  private void ExitWaiter() {
    if (!waiterGone) {
      waiterGone = true;

      restaurantFlow.waiter.charAnim.ChangeExpression("default");
      restaurantFlow.waiter.Neutral();
      restaurantFlow.waiter.Exit();
    }
  }
}
