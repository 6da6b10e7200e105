using UnityEngine;
using System.Collections.Generic;

public class ShopScreen : MonoBehaviour {
	public MainMenu1 mainMenu;
	public GameObject shopItems;
	public GameObject buyScreen;
	public ShopCategoryScreen categoryScreen;
	public GameObject shopButtonPrefab;				// Prefab of ShopButton.
	public List<ShopButton> shopButtonList;			// The list of shop buttons.
	public UIGrid grid;
	public UIScrollBar scrollBar;
	public UIScrollView scrollView;
	// Buy screen references.
	public UILabel buyScreenTitle;
	public UILabel buyScreenBodyText;
	public UILabel buyScreenCostLabel;
	public UILabel buyScreenLevelLabel;
	public UISprite buyScreenCostIcon;
	public UISprite buyScreenBigIcon;
	public UIButton buyScreenButton;
	public UISprite buyScreenButtonBackground;
	public UILabel buyScreenButtonLabel;
	public UILabel buyScreenRestaurantLabel;
	private int buyScreenItemNumber;
	public int buyScreenItemCost;
	// Audio
	public AudioClip[] selectionAudio;
	private int shopStart = 0;
	private int shopEnd = 1;
	private ShopButton selectedShopButton;
	private bool initialPopulate = true;

	public void Populate(){
		NGUITools.SetActive(this.gameObject, true);
		NGUITools.SetActive(shopButtonPrefab.gameObject, false);
		// BackToCategories plays the back sound unless this flag is set, and it then clears the
		// flag itself.
		initialPopulate = true; // Don't play sound on first populate.
		BackToCategories();
		grid.Reposition();
		scrollView.ResetPosition();
		// Setting value alone leaves the bar stale, so ForceUpdate is needed as well.
		scrollBar.value = 0; // Force the scrollbar to update as well, or it won't be at the top until you change something.
		scrollBar.ForceUpdate();
		scrollView.UpdateScrollbars();
	}

	public void FillRestaurantButtons(){
		Top.ShowTutorialMessage("#tutorial45");
		shopStart = 11;
		shopEnd = 19;
		ShowShopItemsImpl();
	}

	public void FillSalonButtons(){
		Top.ShowTutorialMessage("#tutorial47");
		shopStart = 23;
		shopEnd = 29;
		ShowShopItemsImpl();
	}

	public void FillUtilityButtons(){
		ShowShopItems(58, 62);
	}

	public void FillBlackBookButtons(){
		Top.ShowTutorialMessage("#tutorial46");
		shopStart = 31;
		shopEnd = 36;
		ShowShopItemsImpl();
	}

	/// <summary>
	/// Shows the shop items, using the values set in the
	/// shopStart and shopEnd variables.
	/// </summary>
	private void ShowShopItemsImpl(){
		ShowShopItems(shopStart, shopEnd);
	}
	
	/// <summary>
	/// Shows the shop items.
	/// </summary>
	/// <param name="start">The start index of the progression unlocks array.</param>
	/// <param name="end">The end index of the progression unlocks array.</param>
	private void ShowShopItems(int start, int end){
		MakeShopButtons(start, end);
		UpdateShopItemStates(start, end);
		NGUITools.SetActive(shopItems.gameObject, true);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, false);
		grid.Reposition();
		scrollView.ResetPosition();
		scrollBar.value = 0; // Force the scrollbar to update as well, or it won't be at the top until you change something.
		scrollBar.ForceUpdate();
		scrollView.UpdateScrollbars();
		PlaySelectionAudio();
	}
	
	public void BackToCategories(){
		// Destroy all shop buttons.
		foreach (Transform child in shopButtonPrefab.transform.parent) {
			if(child.gameObject.name != shopButtonPrefab.name){
				Destroy(child.gameObject);
			}
		}
		shopButtonList.Clear();
		
		NGUITools.SetActive(shopItems.gameObject, false);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, true);
		
		categoryScreen.SetRestaurantNewIconVisible(CheckForNewItem(11, 19));
		categoryScreen.SetBlackBookNewIconVisible(CheckForNewItem(31, 36));
		categoryScreen.SetSalonNewIconVisible(CheckForNewItem(23, 29));
		categoryScreen.SetUtilityNewIconVisible(CheckForNewItem(58, 62));
		
		if(!initialPopulate){
			mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
		}else{
			initialPopulate = false;
		}
	}
	
	/// <summary>
	/// Checks whether any item in the range is newly unlocked.
	/// </summary>
	/// <returns><c>true</c>, if a new item was found, <c>false</c> otherwise.</returns>
	/// <param name="startIndex">Start index.</param>
	/// <param name="endIndex">End index.</param>
	private bool CheckForNewItem(int startIndex, int endIndex){
		// The range is inclusive of endIndex, matching the ranges passed to MakeShopButtons and
		// UpdateShopItemStates, so 11 to 19 checks nine items.
		for (int i = startIndex; i < (endIndex+1); i++) {
			if(Progression.shopItemState[i] == ShopItemState.UnlockedNew){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Makes the shop buttons.
	/// </summary>
	/// <param name="startIndex">The start index from the progression unlocks.</param>
	/// <param name="endIndex">The end index from the progression unlocks.</param>
	public void MakeShopButtons(int startIndex, int endIndex){
		for (int i = startIndex; i < (endIndex+1); i++) {
			int buttonIndex = i - startIndex;
			GameObject clone = Instantiate(shopButtonPrefab) as GameObject;
			clone.transform.parent = shopButtonPrefab.transform.parent;
			clone.transform.localScale = new Vector3(1,1,1);
			clone.transform.localPosition = new Vector3(0,0,0);
			shopButtonList.Add(clone.GetComponent<ShopButton>());
			
	
			// Each button is named by its position within the category, starting at 0, so
			// shopButtonList indices line up with buttonIndex.
			clone.name = buttonIndex.ToString();
			shopButtonList[buttonIndex].Populate(i, Progression.shopItemState[i]);
			NGUITools.SetActive(clone, true);
		}	
	}
	
	/// <summary>
	/// Displays the buy screen of a shop item.
	/// </summary>
	/// <param name="sender">
	/// The ShopButton that called this function.
	/// </param>
	/// <param name="itemNumber">
	/// The number coresponding to which shop item to display.
	/// </param>
	public void BuyScreen(ShopButton sender, int itemNumber){
		buyScreenItemNumber = itemNumber;
		
		// Display the right item.
		int requiredLevel = int.Parse(ConversationData.progression_unlocks[itemNumber+1][0]);
		buyScreenTitle.text = ConversationData.progression_unlocks[itemNumber+1][1];
		buyScreenBodyText.text = ConversationData.progression_unlocks[itemNumber+1][3];
		buyScreenItemCost = int.Parse(ConversationData.progression_unlocks[itemNumber+1][4]);
		buyScreenBigIcon.spriteName = ""+ConversationData.progression_unlocks[itemNumber+1][5];
		buyScreenBigIcon.MakePixelPerfect();
		buyScreenCostLabel.text = ""+buyScreenItemCost;
		buyScreenLevelLabel.text = ""+requiredLevel;
		bool hasDependancy = false;
		// Only rows with at least eight columns carry a dependency. The dependency value is a shop
		// item number, not a row index.
		if(ConversationData.progression_unlocks[itemNumber+1].Length >= 8){
			int dependancy = int.Parse(ConversationData.progression_unlocks[itemNumber+1][7]);
			if(Progression.shopItemState[dependancy] != ShopItemState.Purchased){
				hasDependancy = true;
			}
		}
		if(ConversationData.progression_unlocks[itemNumber+1][2] == "Restaurants"){
			SetupRestaurantLabel(itemNumber);
		}else{
			NGUITools.SetActive(buyScreenRestaurantLabel.gameObject, false);
		}
		// Reset the button to default state.
		if(Progression.shopItemState[itemNumber] == ShopItemState.Purchased){ // Item has been bought.
			buyScreenButtonBackground.spriteName = "button_green";
			buyScreenButtonLabel.text = "Owned";
			NGUITools.SetActive(buyScreenCostIcon.gameObject, false);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, false);
			NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			NGUITools.SetActive(buyScreenButton.gameObject, true);
			buyScreenButton.collider.enabled = false;
		}else if((Player.level < requiredLevel && Player.gameCompletedCount == 0) || hasDependancy){ // Lock it if the level isn't high enough or dependencies are not met.
			buyScreenButtonBackground.spriteName = "button_grey";
			buyScreenButtonLabel.text = "Locked";
			buyScreenCostLabel.text = ""+requiredLevel;
			buyScreenCostIcon.spriteName = "locked_icon";
			buyScreenCostIcon.MakePixelPerfect();
			NGUITools.SetActive(buyScreenCostIcon.gameObject, true);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, false);
			// When the lock comes from a dependency, the level number would be misleading, so only
			// the lock icon is shown.
			if(hasDependancy){ // Hide level if it's from a dependancy. Level and "locked" text are the same.
				NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			}else{
				NGUITools.SetActive(buyScreenLevelLabel.gameObject, true);
			}
			NGUITools.SetActive(buyScreenButton.gameObject, true);
			buyScreenButton.collider.enabled = false;
		}else{ // Set it to available to buy.
			buyScreenButtonBackground.spriteName = "button_pink";
			buyScreenButtonLabel.text = "Buy";
			buyScreenCostIcon.spriteName = "coin";
			buyScreenCostIcon.MakePixelPerfect();
			NGUITools.SetActive(buyScreenCostIcon.gameObject, true);
			NGUITools.SetActive(buyScreenCostLabel.gameObject, true);
			NGUITools.SetActive(buyScreenLevelLabel.gameObject, false);
			NGUITools.SetActive(buyScreenButton.gameObject, true);
			buyScreenButton.collider.enabled = true;
			sender.UpdateState();
		}
		selectedShopButton = sender;
		
		NGUITools.SetActive(shopItems.gameObject, false);
		NGUITools.SetActive(buyScreen.gameObject, true);
		PlaySelectionAudio();
	}
	
	/// <summary>
	/// Buys the item.
	/// </summary>
	public void BuyItem(){
		// Unlocking happens before coins are removed and before dependencies are recomputed, so an
		// item that depends on this purchase sees it as Purchased in the same pass.
		if(Player.HasEnoughCoins(buyScreenItemCost)){
			UnlockItem(buyScreenItemNumber);
			Top.RemoveCoinsFromPlayer((uint)buyScreenItemCost);
			mainMenu.audioSource.PlayOneShot(mainMenu.moneyAudio);
			UpdateDependencyUnlocks();
			if(selectedShopButton != null){
				for (int i = 0; i < shopButtonList.Count; i++) {
					shopButtonList[i].UpdateState();
				}
				selectedShopButton = null;
			}
			Top.Stats.UpdateStat("Coins spent in Shop", buyScreenItemCost);
			Top.Stats.Analytics.ShopItemPurchased(buyScreenTitle.text, Player.CombinedLevel());
			// This uses the range of the last category opened through shopStart and shopEnd. The
			// utility category passes its range directly, so it does not update these fields.
			UpdateShopItemStates(shopStart, shopEnd);
			CloseBuyItem();
		}else{
			KittyMessageUI customKittyMessageUI = KittyMessageUI.MakeDefault();
			customKittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", customKittyMessageUI);
		}
	}
	
	/// <summary>
	/// Closes the buy item.
	/// </summary>
	public void CloseBuyItem(){
		NGUITools.SetActive(shopItems.gameObject, true);
		NGUITools.SetActive(buyScreen.gameObject, false);
		NGUITools.SetActive(categoryScreen.gameObject, false);
		mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
	}
	
	/// <summary>
	/// Updates the state of the shop items.
	/// </summary>
	/// <param name="start">The start index of the progression unlocks array.</param>
	/// <param name="end">The end index of the progression unlocks array.</param>
	public void UpdateShopItemStates(int start, int end){
		// Viewing a category clears its "new" markers, which removes the category's new icon the
		// next time BackToCategories runs.
		for (int i = start; i < (end+1); i++) { // shopItemState == ShopItemState.UnlockedNew
			if(Progression.shopItemState[i] == ShopItemState.UnlockedNew){
				Progression.shopItemState[i] = ShopItemState.Unlocked;
			}
		}
	}
	
	/// <summary>
	/// Updates the dependency unlocks from what has been unlocked.
	/// This built in to save time. If I make a custom script to go through
	/// The dependancy chains then I need another script to work out which
	/// items to add to the progression checker list.  The issue is that
	/// it will cause a crash otherwise. Using this function also allows
	/// for the shop to be changed whenever I want without having to update
	/// the several existing files (Progression).
	/// Just remember when modding the shop button to set the dependant item.
	/// </summary>
	public void UpdateDependencyUnlocks(){
		for (int i = 0; i < ConversationData.progression_unlocks.Length; i++) {
			int requiredLevel;
			if(int.TryParse(ConversationData.progression_unlocks[i][0], out requiredLevel) && Player.level >= requiredLevel){ // Check to see if you've got the required level.
				// Row i describes shop item i - 1, the same one-row offset used in BuyScreen. Rows
				// whose level column does not parse as an integer are skipped.
				int position = i - 1;
				if(Progression.shopItemState[position] == ShopItemState.Locked){ // Check to see if item is unlocked.
					// Rows without a dependency column are never unlocked here, only items gated
					// by a purchase.
					if(ConversationData.progression_unlocks[i].Length >= 8){ // Check to see if there is a dependancy for it.
						int dependancy = int.Parse(ConversationData.progression_unlocks[i][7]);
						if(Progression.shopItemState[dependancy] == ShopItemState.Purchased){ // If dependancy has been bought, unlock it.
							Progression.shopItemState[position] = ShopItemState.UnlockedNew;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlocks the item.
	/// </summary>
	/// <param name="itemNumber">
	/// The number coresponding to which item to unlock.
	/// </param>
	public static void UnlockItem(int itemNumber){
		// Buying an item twice leaves its effects unchanged, but the restaurant mini-game recount
		// below still runs.
		if(Progression.shopItemState[itemNumber] != ShopItemState.Purchased){
			Progression.shopItemState[itemNumber] = ShopItemState.Purchased;
			switch (itemNumber) {
				case 11: // French Restaurant 
					Progression.restaurantsUnlocked.Add(2);
					print("french");
					break;
				case 12: // Italian Restaurant
					Progression.restaurantsUnlocked.Add(4);
					print("italian");
					break;
				case 13: // Spanish Restaurant
					Progression.restaurantsUnlocked.Add(7);
					print("spanish");
					break;
				case 14: // German Restaurant
					Progression.restaurantsUnlocked.Add(9);
					print("german");
					break;
				case 15: // Greek Restaurant
					Progression.restaurantsUnlocked.Add(11);
					print("greek");
					break;
				case 16: // Indian Restaurant
					Progression.restaurantsUnlocked.Add(8);
					print("indian");
					break;
				case 17: // Japanese Restaurant
					Progression.restaurantsUnlocked.Add(10);
					print("japanese");
					break;
				case 18: // Chinese Restaurant
					Progression.restaurantsUnlocked.Add(5);
					print("chinese");
					break;
				case 19: // Swedish Restaurant
					Progression.restaurantsUnlocked.Add(12);
					print("swedish");
					break;
				case 23: // Salon: Hair Stylist
					Progression.salonUnlocked = true;
					Progression.salonHairStylistUnlocked = true;
					print("salon: hair stylist");
					break;
				case 24: // Salon: Stylist
					Progression.salonUnlocked = true;
					Progression.salonStylistUnlocked = true;
					print("salon: stylist");
					break;
				case 25: // Salon: Colourist
					Progression.salonUnlocked = true;
					Progression.salonColouristUnlocked = true;
					print("salon: colourist");
					break;
				case 26: // Salon: Facial Hair Stylist
					Progression.salonUnlocked = true;
					Progression.salonBarberUnlocked = true;
					print("salon: facial hair");
					break;
				case 27: // Salon: Makeup Artist
					Progression.salonUnlocked = true;
					Progression.salonMakeupArtistUnlocked = true;
					print("salon: makeup");
					break;
				case 28: // Salon: Clothing Bargain Hunter
					Progression.salonUnlocked = true;
					Progression.salonCheapGiftsUnlocked = true;
					print("salon: cheap gifts");
					break;
				case 29: // Salon: Clothing High Roller
					Progression.salonUnlocked = true;
					Progression.salonExpensiveGiftsUnlocked = true;
					print("salon: expensive gifts");
					break;
				case 31: // Black Book contacts
				case 32:
				case 33:
				case 34:
				case 35:
				case 36:
					// Each Black Book purchase adds six contacts and rebuilds the character
					// database.
					Progression.databaseSize+=6;
					CreateCharacters.MakeDatabase(false);
					print("black book");
					break;
				case 58: // Utility: Kick Out Clients
					Progression.canKickClients = true;
					print("kick clients");
					break;
				case 59: // Utility: Radio Ads
					Progression.radioAdsUnlocked = true;
					print("Radio ads");
					break;
				case 60: // Utility: Uncover clues: Personality Traits feature.
					Progression.personalityConversationsUnlocked = true;
					Progression.conversationsUnlocked.Add(8);
					Progression.conversationsUnlocked.Add(9);
					Progression.conversationsUnlocked.Add(10);
					Progression.conversationsUnlocked.Add(11);
					Progression.conversationsUnlocked.Add(12);
					print("Personality");
					break;
				case 61: // Utility: Uncover clues: Guilty Pleasure Trait feature.
					Progression.characterSecretsUnlocked = true;
					Progression.guiltyPleasuresUnlocked = true;
					Progression.conversationsUnlocked.Add(6);
					print("Guilty Pleasure");
					break;
				case 62: // Utility: Uncover clues: Bad Habit Trait feature.
					Progression.characterSecretsUnlocked = true;
					Progression.badHabitsUnlocked = true;
					Progression.conversationsUnlocked.Add(7);
					print("Bad Habit");
					break;
				default:
					Debug.LogWarning("Error with item number");
					break;
			}
		}
		// Unlock mini games according to how many restaurant categories are unlocked.
		if(itemNumber >= 11 && itemNumber <= 19){
			// Three restaurants are already counted before any shop purchase, so buying the first
			// one gives a tier of 2.
			int resCat = Progression.restaurantsUnlocked.Count - 3 + 1;
			Progression.UnlockMiniGames(resCat);
		}
	}
	
	/// <summary>
	/// Plays the selection audio.
	/// </summary>
	private void PlaySelectionAudio(){
		mainMenu.PlaySelectionSFX();
	}

	/// <summary>
	/// Sets the restaurant label.
	/// </summary>
	/// <param name="itemNumber">Item number.</param>
	private void SetupRestaurantLabel(int itemNumber){
		NGUITools.SetActive(buyScreenRestaurantLabel.gameObject, true);
		int restaurantIndex = 0;
		// These indices must stay in step with the restaurantsUnlocked values added in UnlockItem.
		// They index rows of restaurant_names, where column 2 holds the difficulty.
		switch (itemNumber) {
		case 11: // French Restaurant
			restaurantIndex = 2;
			break;
		case 12: // Italian Restaurant
			restaurantIndex = 4;
			break;
		case 13: // Spanish Restaurant
			restaurantIndex = 7;
			break;
		case 14: // German Restaurant
			restaurantIndex = 9;
			break;
		case 15: // Greek Restaurant
			restaurantIndex = 11;
			break;
		case 16: // Indian Restaurant
			restaurantIndex = 8;
			break;
		case 17: // Japanese Restaurant
			restaurantIndex = 10;
			break;
		case 18: // Chinese Restaurant
			restaurantIndex = 5;
			break;
		case 19: // Swedish Restaurant
			restaurantIndex = 12;
			break;
		default:
			break;
		}
		string difficulty = ConversationData.restaurant_names[restaurantIndex][2];
		buyScreenRestaurantLabel.text = difficulty;
		// Difficulty strings other than these three leave the label's colour as it was.
		if(difficulty == "Easy"){
			buyScreenRestaurantLabel.color = Color.green;
		}else if(difficulty == "Medium"){
			buyScreenRestaurantLabel.color = Color.yellow;
		}else if(difficulty == "Hard"){
			buyScreenRestaurantLabel.color = Color.red;
		}
	}
}
