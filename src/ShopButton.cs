/*
 * Drives one shop item button. Populate reads the item's row from the unlock table, shows its
 * name, cost, level and icon, then styles it as purchased, unlocked or locked. UpdateState
 * restyles the button from Progression.shopItemState, and BuyItem passes the button and its index
 * to the shop screen.
 */
using UnityEngine;





using UnityEngine.SocialPlatforms;




public class ShopButton : MonoBehaviour {
	public ShopScreen shopScreen;
	public UISprite background;
	public UISprite itemIcon;
	public UISprite unlockIcon;
	public UILabel buttonText;
	public UILabel costLabel;
	public UILabel levelLabel;
	public GameObject newIconGameObject;

	private int itemIndex;
	private int levelUnlock;

	public string itemName;
	public string itemDescription;
	public int itemCost;

	public void Populate(int itemNumber, ShopItemState shopItemState)
	{
		bool itemPurchased = shopItemState == ShopItemState.Purchased;

		itemIndex = itemNumber;
		// Rows are read at itemNumber+1; the columns used are 0 unlock level, 1 name, 3
		// description, 4 cost, 5 icon sprite and 7 an optional prerequisite item index.
		levelUnlock = int.Parse(ConversationData.progression_unlocks[itemNumber+1][0]);		
		itemName = ConversationData.progression_unlocks[itemNumber+1][1];
		itemDescription = ConversationData.progression_unlocks[itemNumber+1][3];
		itemCost = int.Parse(ConversationData.progression_unlocks[itemNumber+1][4]);

		buttonText.text = itemName;
		costLabel.text = itemCost+string.Empty;
		levelLabel.text = levelUnlock+string.Empty;


		itemIcon.spriteName = string.Empty + ConversationData.progression_unlocks[itemNumber+1][5];
		itemIcon.MakePixelPerfect();

		NGUITools.SetActive(newIconGameObject, false);

		bool dependsLocked = CheckDependencyLocked(itemNumber);

		// An unpurchased item opens when its prerequisite is bought and either the player's level
		// reaches the unlock level or the game has been completed at least once; a level 5 item
		// opens at level 3 after one completion.
		if (itemPurchased) {
			ItemPurchased();
		} else if(!dependsLocked && (levelUnlock <= Player.level || Player.gameCompletedCount > 0))
		{
			ItemUnlocked(shopItemState == ShopItemState.UnlockedNew);
		}
		else
		{
			ItemLocked(levelUnlock > Player.level);
		}
	}
	
	public void BuyItem(){
		shopScreen.BuyScreen(this, itemIndex);
	}
	
	public void UpdateState()
	{
		ShopItemState shopItemState = Progression.shopItemState[itemIndex];
		if(shopItemState == ShopItemState.Purchased)
		{
			ItemPurchased();
		}
		else if(shopItemState == ShopItemState.Locked)
		{
			ItemLocked(levelUnlock > Player.level);
		}
		else
		{
			ItemUnlocked(shopItemState == ShopItemState.UnlockedNew);
		}
	}
	
	void ItemPurchased(){
		background.spriteName = "button_green";
		unlockIcon.spriteName = "accept";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject,false);
		NGUITools.SetActive(levelLabel.gameObject,false);
		NGUITools.SetActive(newIconGameObject, false);
	}	
	
	void ItemUnlocked(bool isNew){
		background.spriteName = "button_pink";
		unlockIcon.spriteName = "coin";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject,true);
		NGUITools.SetActive(levelLabel.gameObject,false);
		
		if(isNew)
		{
			NGUITools.SetActive(newIconGameObject, true);
		}
		else
		{
			NGUITools.SetActive(newIconGameObject, false);
		}
	}
	
	void ItemLocked(bool levelLocked){
		background.spriteName = "button_grey";
		unlockIcon.spriteName = "locked_icon";
		unlockIcon.MakePixelPerfect();
		NGUITools.SetActive(costLabel.gameObject,false);
		// levelLocked is true only when the player is below the unlock level, so an item locked
		// solely by its prerequisite shows no level.
		NGUITools.SetActive(levelLabel.gameObject,levelLocked);
	}

	private bool CheckDependencyLocked(int itemNumber)
	{
		// Rows shorter than eight columns have no prerequisite and are never dependency-locked.
		if(ConversationData.progression_unlocks[itemNumber+1].Length >= 8)
		{
			int dependentIndex = int.Parse(ConversationData.progression_unlocks[itemNumber+1][7]);
			if(Progression.shopItemState[dependentIndex] != ShopItemState.Purchased)
			{
				return true;
			}
		}
		return false;
	}
}
