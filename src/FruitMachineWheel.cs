/*
 * Runs a vertical reel of twelve reusable topic items for the fruit machine. FirstRun builds the
 * items once and loads the shuffled icon list. Populate resets every item to off, and the next
 * Update places each off item at the next sequenceNumber slot and gives it an icon through
 * AssignData. MoveUp and MoveDown charge coins for each nudge, at most three per round, and set a
 * target one cell away for the parent. Update glides the parent there and then activates the
 * neighbouring item's button, with selectedItem, sequenceNumber and iconNumber shared across these
 * steps.
 */
using UnityEngine;

public class FruitMachineWheel : MonoBehaviour {	
	
	/// <summary>
	/// Number of reusable item objects; both item arrays and the loops in Update and
	/// CreateReusableItems are sized by it, and AddItem rejects indices outside it.
	/// </summary>
	private const int maxItems = 12;
	public FruitMachine fruitMachine;
	public Transform parentObject;
	public GameObject itemPrefab;
	public float posY;
	public UIPanel panel;
	public int total = 100;
	/// <summary>
	/// Multiplied by cellHeight to give each item's min and max, which is -306 to 306 with the
	/// default values.
	/// </summary>
	public int bundle = 3;
	public float cellWidth = 102.0f;
	public float cellHeight = 102.0f;
	public UIButton upButton;
	public UIButton downButton;
	public UILabel upButtonCostLabel;
	public UILabel downButtonCostLabel;
	
	public string buttonSubject = string.Empty;
	
	private GameObject[] itemList;
	private FruitMachineItem[] itemsInList;
	public int selectedItem = 0;
	/// <summary>
	/// Next reel slot. AddItem places the item at sequenceNumber × cellHeight, AssignData uses it
	/// as buttonNumber, and it is then incremented; Populate resets it to 0.
	/// </summary>
	private int sequenceNumber = 0;
	private int[] iconArray;
	/// <summary>
	/// Read position in iconArray. Populate does not reset it, so a new round continues where the
	/// last one stopped, wrapping to 0 at the end of the array.
	/// </summary>
	private int iconNumber = 0;
	private bool firstRun = false;
	private ShiftDirection shiftDirection = ShiftDirection.None;
	private float shiftSpeed = 15.0f;
	private Vector3 targetShiftPosition = Vector3.zero;
	private uint nudgeCost = 5;
	/// <summary>
	/// Nudges left this round. Populate restores 3, each paid nudge removes one, and the buttons
	/// are hidden at 0.
	/// </summary>
	private int nudges = 3;

	public enum ShiftDirection {
		None,
		Up,
		Down
	}

	public void FirstRun () {
		if (!firstRun) {
			firstRun = true;
			// get the right icons for the cards
			
			TurnOffButtons();
			
			itemList = new GameObject [maxItems];
			itemsInList = new FruitMachineItem [maxItems];
			
			iconArray = FruitMachineTopicSetup.GetIconArray();
			// randomise them
			ToolBox.ShuffleThisArray(ref iconArray);
			
			// Deactivate the prefab
			NGUITools.SetActive(itemPrefab, false);
			
			CreateReusableItems ();	
			
			// set the price
			nudgeCost = PriceHelper.GetPriceFromHash ("#price_fruit_machine_nudge");
			upButtonCostLabel.text = nudgeCost.ToString ();
			downButtonCostLabel.text = nudgeCost.ToString ();
		}
	}

	public void Populate () {
		if (!firstRun) {
			FirstRun();
		}
		TurnOffButtons();
		nudges = 3;
		
		// randomise them
		ToolBox.ShuffleThisArray(ref iconArray);
		
		// deactivate the currently selected button
		DeactivateSelectedButton ();
		// change all the positions back to 0
		for (int i = 0; i < itemsInList.Length; i++) {
			// Marking every item off makes the next Update re-place all twelve from sequence 0
			// with fresh icons.
			itemsInList[i].transform.localPosition = Vector3.zero;
			itemsInList[i].on = false;
		}
		
		sequenceNumber = 0;
		// Reset only after the previous round's selection has been deactivated above.
		selectedItem = 0;
	}
		
	private void CreateReusableItems () {
		for (int i=0; i<maxItems; i++) {
			GameObject item = NGUITools.AddChild(this.gameObject, itemPrefab);
			
			FruitMachineItem itemForList = item.GetComponent<FruitMachineItem>();
			
			NGUITools.SetActive(itemForList.background, false);
			
			item.GetComponent<UIButtonMessage>().target = fruitMachine.gameObject;
			
			// These bounds are ±bundle × cellHeight; with the defaults of 3 and 102 they span -306
			// to 306.
			itemForList.min = -(bundle * cellHeight);
			itemForList.max = bundle * cellHeight;
			
			itemList[i] = item;
			itemsInList[i] = itemForList;
		}
	}
	
	/// <summary>
	/// Places one item in the next reel slot. seq refers to sequenceNumber, so the position and
	/// name use its value from before the increment at the end.
	/// </summary>
	private void AddItem (ref int seq, int arrayItemIndexToUse) {

		if (arrayItemIndexToUse < 0 || arrayItemIndexToUse >= maxItems) {
			return;
		}
		
		GameObject obj = itemList[arrayItemIndexToUse];
		FruitMachineItem id = itemsInList[arrayItemIndexToUse];
		
		NGUITools.SetActive (obj, true);

		AssignData (id);
		
		// Example: with cellHeight 102, the fourth item placed after a reset has seq 3, so it sits
		// at y 306, is named Item_3 and gets buttonNumber 3.
		obj.transform.localPosition = Vector3.up * (float)seq * cellHeight;

		obj.name = "Item_" + seq;
		
		id.on = true;
		
		sequenceNumber += 1;
	}
	
	private void Update () {
					
		// Any item whose on flag is false is re-placed in this frame, so after Populate all items
		// are filled in index order within one frame.
		for (int i=0; i<maxItems; i++) {
			if (itemsInList[i] != null) {
				if (!itemsInList[i].on) {
					AddItem (ref sequenceNumber, i);
				}				
			}
		}
		
		if (shiftDirection != ShiftDirection.None) {
			// Each frame covers shiftSpeed × deltaTime of the remaining distance, about 0.25 at 60
			// fps, and the parent snaps to the target once it is within 10 units.
			parentObject.localPosition = Vector3.Lerp (parentObject.localPosition, targetShiftPosition, shiftSpeed * Time.deltaTime);	
			if (Vector3.Distance (parentObject.localPosition, targetShiftPosition) < 10) {
				parentObject.localPosition = targetShiftPosition;
				
				// Moving the parent down one cell brings the item with the next higher
				// buttonNumber into place, so Up selects selectedItem + 1 and Down selects
				// selectedItem - 1.
				if (shiftDirection == ShiftDirection.Up) {
					ActivateButton (selectedItem + 1);
				} else if (shiftDirection == ShiftDirection.Down) {
					ActivateButton (selectedItem - 1);
				}
				shiftDirection = ShiftDirection.None;
			}
		}
	}
	
	public void TurnOffButtons () {
		NGUITools.SetActive(upButton.gameObject, false);
		NGUITools.SetActive(downButton.gameObject, false);
	}
	
	public void TurnOnButtons () {
		NGUITools.SetActive(upButton.gameObject, true);
		NGUITools.SetActive(downButton.gameObject, true);
	}
	
	/// <summary>
	/// Records the selection and its topic without activating the item's button.
	/// </summary>
	public void SetSelectedItem (int buttonNumber) {
		selectedItem = buttonNumber;
		
		int index = GetItemIndex(selectedItem);
		buttonSubject = itemsInList[index].buttonTopic;
	}
	
	public void ActivateButton () {
		int index = GetItemIndex (selectedItem);
		itemsInList[index].ActivateButton (true);
		buttonSubject = itemsInList[index].buttonTopic;
	}
	
	public void ActivateButton (int buttonNumber) {
		// This is the selected item
		selectedItem = buttonNumber;
		ActivateButton();
	}
	private void DeactivateSelectedButton () {
		int index = GetItemIndex (selectedItem);
		itemsInList[index].DeactivateButton ();
	}
	
	/// <summary>
	/// Pays for one nudge and moves the reel down one cell. The direction is recorded as Up because
	/// Update then selects the next higher buttonNumber. If the player lacks coins, a message is
	/// shown instead, and the post-game view follows when it finishes.
	/// </summary>
	public void MoveDown () {
		if (Player.HasEnoughCoins ((int) nudgeCost)) {
			Vector3 start = GetShiftStartPosition ();
			shiftDirection = ShiftDirection.Up;
			targetShiftPosition = new Vector3(start.x, start.y - cellHeight, start.z);
			nudges -= 1;
			if (nudges <= 0) {
				TurnOffButtons();
			}
			// deactivate the currently selected button
			DeactivateSelectedButton();
			Top.RemoveCoinsFromPlayer (nudgeCost);
			fruitMachine.restaurantFlow.PlayMoneySoundEffect ();
			Top.Stats.UpdateStat ("Nudges used in Fruit Machine");
		} else {
			KittyMessageUI ui = KittyMessageUI.MakeDefault ();
			ui.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment ("#kitty_not_enough_coins", ui);			
		}
	}
	
	/// <summary>
	/// If a shift is still running, its selection step is applied now and the new shift starts from
	/// its target, so quick nudges add up: two taps before arrival move two cells and advance
	/// selectedItem by two.
	/// </summary>
	private Vector3 GetShiftStartPosition () {
		if (shiftDirection == ShiftDirection.None) {
			return parentObject.localPosition;
		}
		selectedItem += (shiftDirection == ShiftDirection.Up) ? 1 : -1;
		return targetShiftPosition;
	}
	
	/// <summary>
	/// Mirror of MoveDown: the reel moves up one cell, and Update then selects selectedItem - 1.
	/// </summary>
	public void MoveUp () {
		if (Player.HasEnoughCoins ((int) nudgeCost)) {
			Vector3 start = GetShiftStartPosition ();
			shiftDirection = ShiftDirection.Down;
			targetShiftPosition = new Vector3(start.x, start.y + cellHeight, start.z);
			nudges -= 1;
			if (nudges <= 0) {
				TurnOffButtons();
			}
			// deactivate the currently selected button
			DeactivateSelectedButton();
			Top.RemoveCoinsFromPlayer (nudgeCost);
			fruitMachine.restaurantFlow.PlayMoneySoundEffect ();
			Top.Stats.UpdateStat ("Nudges used in Fruit Machine");
		} else {
			KittyMessageUI ui = KittyMessageUI.MakeDefault ();
			ui.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment ("#kitty_not_enough_coins", ui);			
		}
	}
	
	/// <summary>
	/// Returns the buttonNumber of the item whose world y is nearest the panel's world y. Only y is
	/// compared, and on a tie the lower index wins.
	/// </summary>
	public int GetSelectedButtonOnWheelStop () {
		Vector3 convertedPosition = new Vector3(parentObject.transform.position.x, panel.transform.position.y, 0); 
		
        float smallestDistanceFromPanel = float.MaxValue; 
        int closestPossibleDistanceIndex = -1; 
        for (int i = 0; i < itemList.Length; i++) { 
			float thisDistance = Mathf.Abs(convertedPosition.y - itemList[i].transform.position.y); 
            if (thisDistance < smallestDistanceFromPanel) { 
                smallestDistanceFromPanel = thisDistance; 
                closestPossibleDistanceIndex = i; 
            } 
        }
		return itemsInList[closestPossibleDistanceIndex].buttonNumber;
   }
	
	/// <summary>
	/// Linear search by buttonNumber; when no item matches it returns 0, so callers act on the
	/// first item.
	/// </summary>
	private int GetItemIndex (int buttonNumber) {
		for (int i = 0; i < itemList.Length; i++) {
			if (itemsInList[i].buttonNumber == buttonNumber) {
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Fills an item from the next iconArray entry. topicNumber receives the position in iconArray,
	/// not the entry's value. Values 3 to 16 each set the sprite, the localized label and the
	/// topic, while any other value logs an error and leaves the item's previous display.
	/// </summary>
	private void AssignData (FruitMachineItem item) {
		if (iconNumber >= iconArray.Length) {
			iconNumber = 0;
		}
		item.topicNumber = iconNumber;
		item.buttonNumber = sequenceNumber;
		switch (iconArray[iconNumber]) {
		case 3:
			item.sprite.spriteName = "Icons/interest";
			item.label.text = (string) ConversationData.englishText["#convname04"];
			item.buttonTopic = "Interest";
			break;
		case 4:
			item.sprite.spriteName = "Icons/occupation";
			item.label.text = (string) ConversationData.englishText["#convname05"];
			item.buttonTopic = "Occupation";
			break;
		case 5:
			item.sprite.spriteName = "Icons/horoscope";
			item.label.text = (string) ConversationData.englishText["#convname06"];
			item.buttonTopic = "Horoscope";
			break;
		case 6:
			item.sprite.spriteName = "Icons/pleasure";
			item.label.text = (string) ConversationData.englishText["#convname07"];
			item.buttonTopic = "Guilty Pleasure";
			break;
		case 7:
			item.sprite.spriteName = "Icons/bad_habits";
			item.label.text = (string) ConversationData.englishText["#convname08"];
			item.buttonTopic = "Bad Habit";
			break;
		case 8:
			item.sprite.spriteName = "Icons/activity";
			item.label.text = (string) ConversationData.englishText["#convname09"];
			item.buttonTopic = "Active/Relaxed";
			break;
		case 9:
			item.sprite.spriteName = "Icons/controlled";
			item.label.text = (string) ConversationData.englishText["#convname10"];
			item.buttonTopic = "Controlling/CareFree";
			break;
		case 10:
			item.sprite.spriteName = "Icons/extrovert";
			item.label.text = (string) ConversationData.englishText["#convname11"];
			item.buttonTopic = "Introvert/Extrovert";
			break;
		case 11:
			item.sprite.spriteName = "Icons/experimental";
			item.label.text = (string) ConversationData.englishText["#convname12"];
			item.buttonTopic = "OldSchool/NewSchool";
			break;
		case 12:
			item.sprite.spriteName = "Icons/spicy";
			item.label.text = (string) ConversationData.englishText["#convname13"];
			item.buttonTopic = "Romantic/Spicy";
			break;
		case 13:
			item.sprite.spriteName = "Icons/facial_hair";
			item.label.text = (string) ConversationData.englishText["#convname01"];
			item.buttonTopic = "Face";
			break;
		case 14:
			item.sprite.spriteName = "Icons/hair_style";
			item.label.text = (string) ConversationData.englishText["#convname02"];
			item.buttonTopic = "Hairstyle";
			break;
		case 15:
			item.sprite.spriteName = "Icons/clothing";
			item.label.text = (string) ConversationData.englishText["#convname03"];
			item.buttonTopic = "Clothes";
			break;
		case 16:
			item.sprite.spriteName = "Icons/weather";
			item.label.text = (string) ConversationData.englishText["#convname14"];
			item.buttonTopic = "Weather";
			break;
		default:
			Debug.LogError ("Error with number");
			break;
		}
		item.sprite.MarkAsChanged ();
		iconNumber++;
	}
	
	/// <summary>
	/// Callback for the not-enough-coins message; it unregisters itself first so that later
	/// messages don't reach it.
	/// </summary>
	private void OnMessageFinished (string hash) {
		Top.Kitty.MessageFinished = null;
		
		if (hash == "#kitty_not_enough_coins") {
			fruitMachine.ShowPostGameKitty ();
		}
	}
}
