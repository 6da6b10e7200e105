/*
 * Runs the menu-ordering conversation as a numbered sequence: the waiter enters, and opening lines
 * play. Vegetarian and fussy-eater lines follow only when the candidate has those traits, then
 * step 5 shows the venue's menu and waits. ClientOrder records how well the choice suits the
 * candidate and resumes at the order lines. After them the waiter leaves, and a reaction set
 * chosen by likeFood plays before the restaurant flow moves on. Food temperature, meat type and
 * the venue's menu preferences are pushed into ConversationTools and the Menu before the first
 * line.
 */
using System.Collections;
using UnityEngine;

public class MenuGame : MonoBehaviour {
  public RestaurantFlow restaurantFlow;
  public Menu           menu;

  private int           lineNumber;
  private int           dialogueSequence;
  private bool          akwardSilence;
  private bool          waiterGone;

  /// <summary>
  /// Expected to be 1, 0 or -1, which selects the reactionG, reactionY or reactionR lines in step
  /// 7.
  /// </summary>
  public int            likeFood;
  public int            hotOrCold, meatType;
  public string         chosenFood = "";

  private int[]         waiter  = { 1 };
  private int[]         start   = { 2, 3, 4 };
  public  int[]         fussyConv  = { 0 };
  private int[]         vegetarian  = { 5 };
  private int[]         order   = { 14, 15 };
  private int[]         reactionR  = { 16 };
  private int[]         reactionY  = { 17 };
  private int[]         reactionG  = { 18, 19 };

  public void StartDialogue() {
    dialogueSequence    = 0;
    lineNumber          = 0;
    akwardSilence       = false;
    waiterGone          = false;
    ConversationTools.NewConversation(ref ConversationData.menuGame, gameObject);
    NGUITools.SetActive(menu.gameObject, false);
    SwitchRestaurantMenu(Top.dateVenue);
    // Only 1 yields the hot text; any other value yields the cold text.
    if(hotOrCold == 1) {
      ConversationTools.foodTemperature = (string)ConversationData.englishText["#menugame01"]; // "hot";
    } else {
      ConversationTools.foodTemperature = (string)ConversationData.englishText["#menugame02"]; // "cold";
    }
    switch(meatType) {
      case 3 :  ConversationTools.meatType = (string)ConversationData.englishText["#menugame03"]; break; // "meat";
      case 4 :  ConversationTools.meatType = (string)ConversationData.englishText["#menugame04"]; break; // "fish";
      case 5 :  ConversationTools.meatType = (string)ConversationData.englishText["#menugame05"]; break; // "chicken";
      case 6 :  ConversationTools.meatType = (string)ConversationData.englishText["#menugame06"]; break; // "vegetarian";
      // An unknown meat type leaves ConversationTools.meatType as it was.
      default:  Debug.LogError("error with meat type"); break;
    }
    NextLine();
  }

  private void SayLine(int[] arrayUsed) {
    if (lineNumber < arrayUsed.Length) {
      ConversationTools.NextLine(arrayUsed[lineNumber]);
      lineNumber++;
    } else {
      if (akwardSilence) {
        // Step 75 lies outside the normal 0 to 8 run, so this branch replaces the usual advance
        // with the awkward-silence handoff.
        dialogueSequence = 75;
        lineNumber = 0;
        NextLine();
      } else {
        NextSequence();
      }
    }
  }

  private void NextSequence() {
    dialogueSequence++;
    lineNumber = 0;
    NextLine();
  }

  public void NextLine() {
    switch (dialogueSequence) {
    case 0:
      // No line is said here; the coroutine started by EnterWaiter advances to step 1 after one
      // second.
      EnterWaiter();
      break;

    case 1:
      SayLine(waiter);
      break;

    case 2:
      restaurantFlow.waiter.charAnim.ChangeExpression("default forward down");
      SayLine(start);
      break;

    case 3:
      // Each optional step passes straight on through NextSequence when its trait is absent, so
      // the chain needs no extra click.
      if (Top.candidate.vegetarian) SayLine(vegetarian);
      else NextSequence();
      break;

    case 4:
      if (Top.candidate.fussyEater) SayLine(fussyConv);
      else NextSequence();
      break;

    case 5:
      // The flow stops here until ClientOrder calls NextSequence to reach step 6.
      menu.ShowMenu();
      Top.ShowTutorialMessage("#tutorial49");
      break;

    case 6:
      restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
      SayLine(order);      
      break;
      
    case 7:
      // Runs on every click through step 7; the waiterGone flag makes only the first call animate
      // the exit.
      ExitWaiter();
      switch (likeFood) {
      case 1:
        SayLine(reactionG);
        break;
      case 0:
        SayLine(reactionY);
        break;
      case -1:
        SayLine(reactionR);
        break;
      default:
        print("error in food score");
        break;
      }
      break;

    case 8:
      EndOfDialogue();
      break;

    case 75:
      AkwardSilence();
      break;

    default:
      print("error in conversation sequence");
      break;
    }
  }

  public void EndOfDialogue() {
    // move restaurantFlow forward
    restaurantFlow.MoveFlowOn();
  }

  public void AkwardSilence() {
    print("Akward");

    restaurantFlow.AkwardSilence();
  }

  private void EnterWaiter() {
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
    restaurantFlow.waiter.Note(); 
    restaurantFlow.waiter.Enter();
    restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
    StartCoroutine(WaiterEnteredSequence());
  }

  private void ExitWaiter() {
    if (!waiterGone) {
      waiterGone = true;

      restaurantFlow.waiter.charAnim.ChangeExpression("default");

      restaurantFlow.waiter.Neutral();
      restaurantFlow.waiter.Exit();
    }
  }

  public void ClientOrder(int like) {
    likeFood = like;
    // Only a positive score counts as a win for analytics; 0 and -1 both report a loss.
    if (likeFood > 0) {
      Top.Stats.Analytics.MiniGamePlayed("Menu", true);
    } else {
      Top.Stats.Analytics.MiniGamePlayed("Menu", false);
    }
    
    // Stored before NextSequence, so the chosen food is in place when the order lines of step 6
    // are spoken.
    ConversationTools.selectedFood = chosenFood;
    restaurantFlow.earpiece.Play();
    NextSequence();
  }

  IEnumerator WaiterEnteredSequence() {
    yield return new WaitForSeconds(1f);

    // Moves from step 0 to step 1 and says the waiter's line; EnterWaiter kept the next button
    // hidden until now.
    dialogueSequence++;
    NextLine();
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
  }

  /// <summary>
  /// Maps venue numbers 1 to 12 to a cuisine's preference data and matching flag sprite; for
  /// example, 4 loads the Italian preferences and flag_italian.
  /// </summary>
  private void SwitchRestaurantMenu(int restaurantNumber) {
    switch (restaurantNumber) {
    case 1:
      menu.CandidatePreferences(ref ConversationData.british);
      menu.flagSprite.spriteName = "flag_british";
      break;
    case 2:
      menu.CandidatePreferences(ref ConversationData.french);
      menu.flagSprite.spriteName = "flag_french";
      break;
    case 3:
      menu.CandidatePreferences(ref ConversationData.american);
      menu.flagSprite.spriteName = "flag_american";
      break;
    case 4:
      menu.CandidatePreferences(ref ConversationData.italian);
      menu.flagSprite.spriteName = "flag_italian";
      break;
    case 5:
      menu.CandidatePreferences(ref ConversationData.chinese);
      menu.flagSprite.spriteName = "flag_chinese";
      break;
    case 6:
      menu.CandidatePreferences(ref ConversationData.caribbean);
      menu.flagSprite.spriteName = "flag_jamacian";
      break;
    case 7:
      menu.CandidatePreferences(ref ConversationData.spanish);
      menu.flagSprite.spriteName = "flag_spanish";
      break;
    case 8:
      menu.CandidatePreferences(ref ConversationData.indian);
      menu.flagSprite.spriteName = "flag_indian";
      break;
    case 9:
      menu.CandidatePreferences(ref ConversationData.german);
      menu.flagSprite.spriteName = "flag_german";
      break;
    case 10:
      menu.CandidatePreferences(ref ConversationData.japanese);
      menu.flagSprite.spriteName = "flag_japanese";
      break;
    case 11:
      menu.CandidatePreferences(ref ConversationData.greek);
      menu.flagSprite.spriteName = "flag_greek";
      break;
    case 12:
      menu.CandidatePreferences(ref ConversationData.swedish);
      menu.flagSprite.spriteName = "flag_swedish";
      break;
    default: 
      Debug.LogError("Wrong Venue Number");
      break;
    }
    // Runs even for an unknown venue, resizing whatever sprite is already set.
    menu.flagSprite.MakePixelPerfect();
  }
}
