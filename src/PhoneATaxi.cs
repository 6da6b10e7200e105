/*
 * Runs the phone-a-taxi conversation as a numbered sequence: intro lines, the waiter entering,
 * then a phone minigame during which ConversationTools speaks through the phone's waiter and
 * bubble. While the phone is up, each Wrong call advances one step through the phone lines. Win or
 * Lose pause four seconds, restore the restaurant waiter and jump to the win run (20 to 23) or the
 * lose run (10 to 13). Each run says its lines, sends the waiter off and ends by moving the
 * restaurant flow on.
 */
using System.Collections;
using UnityEngine;

public class PhoneATaxi : MonoBehaviour {
  public RestaurantFlow restaurantFlow;
  public Phone          phone;

  private int           lineNumber;
  private int           dialogueSequence;

  private int[]         intro   = { 1, 2 };
  private int[]         waiter  = { 3 };
  private int[]         phone1  = { 4 };
  private int[]         phone2  = { 5 };
  private int[]         phone3  = { 6 };
  private int[]         lose1   = { 7, 8 };
  private int[]         lose2   = { 9 };
  private int[]         win1    = { 10, 11 };
  private int[]         win2    = { 12 };

  public void StartDialogue() {
    NGUITools.SetActive(phone.gameObject, false);
    dialogueSequence    = 0;
    lineNumber          = 0;
    phone.difficulty    = Top.dateVenueDifficulty;
    ConversationTools.NewConversation(ref ConversationData.ring_taxi, gameObject);
    NextLine();
  }

  private void SayLine(int[] arrayUsed) {
    if (lineNumber < arrayUsed.Length) {
      ConversationTools.NextLine(arrayUsed[lineNumber]);
      lineNumber++;
    } else {
      NextSequence();
    }
  }

  public void JumpToSequence(int sequenceNumber) {
    dialogueSequence = sequenceNumber;
    lineNumber = 0;
    NextLine();
  }

  public void NextSequence() {
    dialogueSequence++;
    lineNumber = 0;
    NextLine();
  }

  public void NextLine() {
    switch (dialogueSequence) {
    case 0:
      SayLine(intro);
      break;

    case 1:
      restaurantFlow.waiter.Neutral();
      restaurantFlow.waiter.Enter();
      restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
      ConversationTools.HideNextButton();
      // WaiterEnteredSequence moves to step 2 after one second and shows the next button again.
      StartCoroutine(WaiterEnteredSequence());
      break;

    case 2:
      SayLine(waiter);
      break;

    case 3:
      phone.Populate();
      NGUITools.SetActive(restaurantFlow.waiter.gameObject, false);
      // set tools to phone
      ConversationTools.waiter = phone.waiter;
      ConversationTools.waiterBubble = phone.waiterBubble;
      // On first play the tutorial callback advances to step 4 once the message closes; otherwise
      // step 4 starts at once.
      if(!Player.tutorial.HasSeenMessage("#tutorial57")) {
        Top.ShowTutorialMessage("#tutorial57");
        Top.SetTutorialCallback(OnTutorialComplete);
      } else {
        NextSequence();
      }
      break;

    case 4:
      SayLine(phone1);
      // The next button is hidden after each phone line; these steps advance through Wrong, Win or
      // Lose.
      ConversationTools.HideNextButton();
      break;

    case 5:
      SayLine(phone2);
      ConversationTools.HideNextButton();
      break;

    case 6:
      SayLine(phone3);
      ConversationTools.HideNextButton();
      break;

    case 10: 
      SayLine(lose1); 
      break;

    case 11: 
      // This step has no line of its own and continues straight to the next lose line.
      ExitWaiter();
      NextSequence();
      break;

    case 12:
      SayLine(lose2);
      break;

    case 13:
      EndOfDialogue();
      break;

    // win sequence
    case 20: 
      SayLine(win1); 
      break;

    case 21: 
      ExitWaiter();
      NextSequence();
      break;

    case 22:
      SayLine(win2); 
      break;

    case 23:
      EndOfDialogue();
      break;

    default:
      print("error in conversation sequence");
      break;
    }
  }

  public void EndOfDialogue() {
    restaurantFlow.MoveFlowOn();
  }

  public void Win() {
    StartCoroutine(EndOfPhoneGame(20));
    Top.Stats.Analytics.MiniGamePlayed("Phone a Taxi", true);
  }

  public void Lose() {
    StartCoroutine(EndOfPhoneGame(10));
    Top.Stats.Analytics.MiniGamePlayed("Phone a Taxi", false);
    // Only Lose marks this minigame as failed and checks the related achievement.
    Progression.miniGamesFailed[(int)MiniGamesFailed.PhoneATaxi] = true;
    Progression.CheckAndUnlockMiniGameFailedAchievement();
  }

  private IEnumerator EndOfPhoneGame(int sequenceNumber){
    yield return new WaitForSeconds(4f);
    NGUITools.SetActive(restaurantFlow.waiter.gameObject, true);
    NGUITools.SetActive(phone.gameObject, false);
    // set tools to waiter
    ConversationTools.waiter = restaurantFlow.waiter;
    ConversationTools.waiterBubble = restaurantFlow.waiterBubble;
    restaurantFlow.waiter.EnterUp();
    // JumpToSequence resets lineNumber, so the chosen run starts from its first line.
    JumpToSequence(sequenceNumber);
  }

  public void Wrong() {
    NextSequence();
  }

  private IEnumerator WaiterEnteredSequence(){
    yield return new WaitForSeconds(1f);

    dialogueSequence++;
    NextLine();
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
  }

  /// <summary>
  /// There is no guard flag here; each end run reaches its exit step once.
  /// </summary>
  private void ExitWaiter() {
    restaurantFlow.waiter.charAnim.ChangeExpression("default");
    restaurantFlow.waiter.Neutral();
    restaurantFlow.waiter.Exit();
  }

  private void OnTutorialComplete(string hash) {
    NextSequence();
  }
}
