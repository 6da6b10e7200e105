/*
 * Runs the remember-the-name conversation: StartDialogue dresses the ex-partner body as a freshly
 * generated venue manager, who enters and asks the client for the candidate's name. Step 3 offers
 * a shuffled list of names through the choice bubble. RemoveName shrinks that list by one wrong
 * name and redraws it, and Choice judges the pick against the candidate's shown name. The result
 * selects good or bad lines before and after the manager's exit. EndOfDialogue hides the manager
 * and UI and moves the restaurant flow on.
 */
using System.Collections;
using UnityEngine;

public class RememberName : MonoBehaviour {
  public RestaurantFlow         restaurantFlow;
  public RememberNameUI         rememberNameUI;

  private int                   lineNumber;
  private int                   dialogueSequence;

  private int[]                 start   = { 1 };
  private int[]                 normalEnquireLine   = { 2 };
  private int[]                 kittyClientEnquireLine   = { 3 };
  private int                   choice  = 5;
  private int[] clientResponse          = { 6 };
  private int[] goodResultPart1         = { 7 };
  private int[] goodResultPart2         = { 8, 9 };
  private int[] badResultPart1          = { 10, 11 };
  private int[] badResultPart2          = { 12, 13 };

  /// <summary>
  /// Null until the first list is built; CreateNames uses that to choose between a fresh build and
  /// a shrink of the previous list.
  /// </summary>
  private string[]              nameChoiceArray;
  private int                   numberOfNames     = 5;
  private bool                  saidCorrectName   = true;
  private const int             startingNumberOfNames = 5;

  public void StartDialogue() {
    dialogueSequence  = 0;
    lineNumber        = 0;
    saidCorrectName   = true;
    numberOfNames     = 5;
    nameChoiceArray   = null;
    ConversationTools.NewConversation(ref ConversationData.remember_name, gameObject);
    MakeNewManager();
    // Read after MakeNewManager, so the name comes from the newly generated manager character.
    ConversationTools.exName = restaurantFlow.exBody.character.firstName;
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

  public void NextSequence() {
    dialogueSequence++;
    lineNumber = 0;
    NextLine();
  }

  public void NextLine() {
    switch (dialogueSequence) {
    case 0:
      NGUITools.SetActive(restaurantFlow.exBody.gameObject, true);
      ConversationTools.AnimExPartner("characterAnim_enter_ex");
      ConversationTools.HideNextButton();
      restaurantFlow.PlaySoundEffect(rememberNameUI.managerEnterAudio);
      // The coroutine moves to step 1 after two seconds and shows the next button again.
      StartCoroutine(ManagerEnterSequence());
      break;

    case 1:
      SayLine(start);
      break;

    case 2:
      if (Top.client.IsKittyPowers()) SayLine(kittyClientEnquireLine);
      else SayLine(normalEnquireLine);
      break;

    case 3:
      nameChoiceArray = CreateNames();
      restaurantFlow.choiceBubble.Populate(ref nameChoiceArray, gameObject, choice);

      // rememberNameUI.Populate runs only while more than three names are offered: from the
      // starting 5, it runs at 5 and 4 names but not after shrinking to 3.
      if (numberOfNames > 3) {
        rememberNameUI.Populate();
      }
      break;

    case 4:
      SayLine(clientResponse);
      break;

    case 5:
      if (saidCorrectName) {
        SayLine(goodResultPart1);
      } else {
        SayLine(badResultPart1);
      }
      break;

    case 6:
      if(saidCorrectName) {
        ConversationTools.AnimExPartner("characterAnim_exit_ex");
      } else {
        ConversationTools.AnimExPartner("characterAnim_exit_ex_sad");
      }
      ConversationTools.HideNextButton();
      // After one second the coroutine advances to step 7 and stops the manager's idle animation.
      StartCoroutine(ManagerExitSequence());
      break;

    case 7:
      if (saidCorrectName) {
        SayLine(goodResultPart2);
      } else {
        SayLine(badResultPart2);
      }
      break;

    case 8:
      EndOfDialogue();
      break;
    }
  }

  public void EndOfDialogue() {
    // turn off minigame
    NGUITools.SetActive(restaurantFlow.exBody.gameObject, false);
    NGUITools.SetActive(rememberNameUI.gameObject, false);
    print("EndOfDialogue");
    restaurantFlow.MoveFlowOn();
  }

  /// <summary>
  /// The button name is compared with the candidate's shown name, which is customFirstName for a
  /// Facebook friend.
  /// </summary>
  public void Choice() {
    string chosenButtonName = restaurantFlow.choiceBubble.chosenButtonName;

    if (chosenButtonName == CandidateShownName()) {
      saidCorrectName = true;
      Top.Stats.Analytics.MiniGamePlayed("Remember Name", true);
    } else {
      saidCorrectName = false;
      Top.Stats.Analytics.MiniGamePlayed("Remember Name", false);
      Progression.miniGamesFailed[(int)MiniGamesFailed.RememberName] = true;
      Progression.CheckAndUnlockMiniGameFailedAchievement();
    }
    // Stored before NextSequence, so the chosen name is set when step 4's client response is
    // spoken.
    ConversationTools.defaultString = chosenButtonName;

    rememberNameUI.HideButton();

    NextSequence();
  }

  public void RemoveName() {
    // NextLine reruns the current step; during step 3 that rebuilds the list with one random wrong
    // name dropped.
    numberOfNames--;
    NextLine();
  }

  private string[] CreateNames() {
    // Slot 0 always holds the right name; later slots hold wrong ones.
    string[] nameArray = new string[numberOfNames];

    nameArray[0] = CandidateShownName();

    if(nameChoiceArray == null) {
      // get candidate info
      string firstNameFirstLetter = Top.candidate.firstName.Substring(0, 1);
      int nameSex = 0;
      // genderNumber 1 reads column 1 of each first_names row; any other value reads column 0.
      if(Top.candidate.genderNumber == 1) {
        nameSex = 1;
      }

      int posOfName = 1;

      // From difficulty 2 up, wrong slots are filled first from first_names entries, starting at
      // row 1, that share the candidate's initial; the real first name is removed from that pool.
      if (Top.dateVenueDifficulty >= 2) {
        System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
        for (int n = 1; n < CharacterData.first_names.Length; n++) {
          if (CharacterData.first_names[n][nameSex].StartsWith(firstNameFirstLetter)) {
            names.Add(CharacterData.first_names[n][nameSex]);
          }
        }
        names.Remove(Top.candidate.firstName);
        // With more look-alikes than wrong slots, distinct ones are drawn at random; otherwise all
        // are used. For example, 5 names and 2 look-alikes fill slots 1 and 2, leaving slots 3 and
        // 4 for the loop below.
        if (names.Count > numberOfNames - 1) {
          while (posOfName < numberOfNames) {
            string nameToAdd = names[Random.Range(1, names.Count)];
            if (!CheckArrayContainsName(nameArray, nameToAdd)) {
              nameArray[posOfName++] = nameToAdd;
            }
          }
        } else {
          for (int n = 0; n < names.Count; n++) {
            nameArray[posOfName++] = names[n];
          }
        }
      }

      // Remaining slots take random names from any row that neither share the initial nor repeat a
      // name already listed.
      while (posOfName < numberOfNames) {
        string nameToAdd = CharacterData.first_names[Random.Range(0, CharacterData.first_names.Length)][nameSex];
        if (!nameToAdd.StartsWith(firstNameFirstLetter) && !CheckArrayContainsName(nameArray, nameToAdd)) {
          nameArray[posOfName] = nameToAdd;
          posOfName++;
        }
      }
    } else {
      // Shrink path: the new array is already one shorter, because RemoveName decremented
      // numberOfNames before this call.
      string shownName = CandidateShownName();
      string fakeName = shownName;
      // Keeps drawing until it hits a wrong name; that name is the one dropped.
      while (fakeName == shownName) {
        fakeName = nameChoiceArray[Random.Range(0, nameChoiceArray.Length)];
      }
      int arrayPos = 1;
      // Copies every name except the right one, already in slot 0, and the dropped one. For
      // example, [A, B, C, D, E] with A right and C dropped gives [A, B, D, E] before shuffling.
      for (int i = 0; i < nameChoiceArray.Length; i++) {
        print("Char Name " + i + " = " + nameChoiceArray[i]);
        if (nameChoiceArray[i] != shownName && nameChoiceArray[i] != fakeName) {
          nameArray[arrayPos++] = nameChoiceArray[i];
        }
      }
    }
    ToolBox.ShuffleThisArray(ref nameArray);
    return nameArray;
  }

  /// <summary>
  /// Both the slot 0 entry and the Choice check use this, so they always match.
  /// </summary>
  private string CandidateShownName() {
    return Top.candidate.facebookFriend ? Top.candidate.customFirstName : Top.candidate.firstName;
  }

  private bool CheckArrayContainsName(string[] array, string name) {
    for (int i = 0; i < array.Length; i++) {
      if (array[i] == name) {
        return true;
      }
    }
    return false;
  }

  private void MakeNewManager() {
    // A new Character instance replaces the one on exBody, so the manager's look is rebuilt on
    // each dialogue.
    restaurantFlow.exBody.character = ScriptableObject.CreateInstance<Character>();

    // The integer Range excludes 2, giving 0 or 1; the same value picks the outfit below.
    int newGender = UnityEngine.Random.Range(0, 2);
    restaurantFlow.exBody.character.NewGenderCharacter((Gender)newGender);

    // Venue tweaks run before the clothing and formal randomising; any field set again later keeps
    // the later value.
    VenueSpecificManager(restaurantFlow.exBody, Top.dateVenue);

    if(newGender == 0) {
      restaurantFlow.exBody.character.clothing_outer = 16;
      restaurantFlow.exBody.character.clothing_inner = 11;
      restaurantFlow.exBody.character.accessories_body = 15;
    } else {
      restaurantFlow.exBody.character.clothing_outer = 19;
      restaurantFlow.exBody.character.clothing_inner = 12;
      restaurantFlow.exBody.character.accessories_body = 18;
    }

    restaurantFlow.exBody.character.colour_clothes_outer = 3;
    restaurantFlow.exBody.character.colour_clothes_inner = 5;
    CharacterAssets.RandomiseCharacterAssets(CharacterAssetsCategories.Formal,restaurantFlow.exBody.character);
    // Assigned after RandomiseCharacterAssets, so that call cannot replace it.
    restaurantFlow.exBody.character.accessories_hair = 1;
    restaurantFlow.exBody.GenerateCharacter();
    restaurantFlow.exBody.charAnim.idleAnimate = true;
  }

  private void VenueSpecificManager(CharacterBody body, int restaurantNumber) {
    // Each pair is shuffled so element 0 is a random pick of the two; only venues 5 and 10 use it.
    int[] maleEyes    = { 3, 5 };
    int[] femaleEyes  = new []{ 11, 13 };
    ToolBox.ShuffleThisArray(ref maleEyes);
    ToolBox.ShuffleThisArray(ref femaleEyes);

    switch (restaurantNumber) {
    // Venues 1 to 3 keep the appearance from the gender generation.
    case 1:
      // nothing
      break;
    case 2:
      // nothing
      break;
    case 3:
      // nothing
      break;
    case 4:
      // The integer Range excludes its upper bound: Range(4, 6) gives 4 or 5.
      body.character.colour_skin = Random.Range(4, 6);
      body.character.colour_hair = Random.Range(1, 4);
      body.character.make_up = Random.Range(2, CharacterData.make_up.Length);
      body.character.colour_eyes = Random.Range(1, 4);
      break;
    case 5:
      int[] skinTones = new int[3];
      skinTones[0] = 1;
      skinTones[1] = 3;
      skinTones[2] = 4;
      ToolBox.ShuffleThisArray(ref skinTones);
      body.character.colour_skin = skinTones[0];
      body.character.colour_hair = Random.Range(1,3);
      body.character.facial_hair = 1;
      body.character.make_up = 1;
      body.character.colour_eyes = 1;
      // eyes
      if (body.character.genderNumber == 0) {
        body.character.eyes = maleEyes[0];
      } else {
        body.character.eyes = femaleEyes[0];
      }
      break;
    case 6:
      // skin tone
      body.character.colour_skin = Random.Range(5,7);
      body.character.colour_hair = Random.Range(1,3);
      body.character.colour_eyes = 1;;
      break;
    case 7:
      body.character.colour_skin = Random.Range(4,6);
      body.character.colour_hair = Random.Range(1,4);
      body.character.colour_eyes = Random.Range(1,3);
      break;
    case 8:
      body.character.colour_skin = Random.Range(4,6);
      body.character.colour_hair = Random.Range(1,3);
      body.character.facial_hair = Random.Range(2,11);
      body.character.make_up = 1;
      body.character.colour_eyes = Random.Range(1,3);
      break;
    case 9:
      // skintones
      body.character.colour_skin = Random.Range(1,3);
      body.character.colour_hair = Random.Range(2,5);
      break;
    case 10:
      int[] skinTonesJapanese = new int[2];
      skinTonesJapanese[0] = 1;
      skinTonesJapanese[1] = 3;
      ToolBox.ShuffleThisArray(ref skinTonesJapanese);
      body.character.colour_skin = skinTonesJapanese[0];
      body.character.colour_hair = Random.Range(1,3);
      body.character.facial_hair = 1;
      body.character.make_up = 1;
      body.character.colour_eyes = 1;
      // eyes
      if (body.character.genderNumber == 0) {
        body.character.eyes = maleEyes[0];
      } else {
        body.character.eyes = femaleEyes[0];
      }
      break;
    case 11:
      body.character.colour_skin = Random.Range(4,6);
      body.character.colour_hair = Random.Range(1,4);
      body.character.facial_hair = Random.Range(2, CharacterData.facial_hair.Length);
      body.character.make_up = Random.Range(2, CharacterData.make_up.Length);
      break;
    case 12:
      body.character.colour_skin = Random.Range(1,3);
      body.character.colour_hair = Random.Range(3,5);
      body.character.make_up = 1;
      body.character.colour_eyes = Random.Range(3,6);
      break;
    // Unknown venue numbers log an error and leave the generated look untouched.
    default: 
      Debug.LogError("Wrong Venue Number");
      break;
    }
  }

  private IEnumerator ManagerEnterSequence(){
    yield return new WaitForSeconds(2f);

    NextSequence();
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
  }

  private IEnumerator ManagerExitSequence(){
    yield return new WaitForSeconds(1f);

    NextSequence();
    restaurantFlow.exBody.charAnim.idleAnimate = false;
    NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
  }
}
