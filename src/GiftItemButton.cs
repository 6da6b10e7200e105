/*
 * Shows one gift in a list. Populate reads the gift's icon, rotation and price category from its
 * spreadsheet row, then UpdateState picks one of three looks. Owned gifts show their count on
 * green, unlocked unowned gifts show their cost on pink, and all others show locked on grey.
 * Selecting the button passes it and its gift to the gift screen.
 */
using UnityEngine;

public class GiftItemButton : MonoBehaviour {

	public GiftScreen giftScreen;
	
	public UISprite background;
	public UISprite itemIcon;
	public UIGiftImageController imageController;
	public UILabel titleLabel;
	public UILabel amountOwnedLabel;
	public UILabel costLabel;
	
	public GameObject lockedParentGO;
	public GameObject costParentGO;
	public GameObject ownedParentGO;
	
	private GiftItemInformation giftInfo;
	private int priceCategory;
	private int spreadsheetIndex;
	
	public GiftItemInformation GiftInfo {
		get {
			return giftInfo;
		}
	}
	
	public void Populate (GiftItemInformation itemInfo) {
		giftInfo = itemInfo;
		
		spreadsheetIndex = giftInfo.itemNumber + 1; // speadsheet is 1 indexed so we have to add 1
		
		string icon = ConversationData.gift_information[spreadsheetIndex][4];
		
		titleLabel.text = giftInfo.name;
		itemIcon.spriteName = icon;
		imageController.ForceUpdate();
		
		float rotation = 0.0f;
		// A missing or non-numeric rotation leaves the icon upright rather than keeping an earlier
		// rotation.
		if (float.TryParse (ConversationData.gift_information[spreadsheetIndex][5], out rotation)) {
			imageController.transform.rotation = Quaternion.Euler (0, 0, rotation);
		} else {
			imageController.transform.rotation = Quaternion.identity;
		}
		
		// Categories 1 and 2 map to the cheap and expensive progression unlocks in UpdateState;
		// any other value stays locked.
		priceCategory = int.Parse (ConversationData.gift_information[spreadsheetIndex][6]);
		
		UpdateState ();
	}
	
	public void UpdateState () {
		// All three groups are hidden first so that exactly one is shown afterwards.
		NGUITools.SetActive (lockedParentGO, false);
		NGUITools.SetActive (costParentGO, false);
		NGUITools.SetActive (ownedParentGO, false);
		
		int amountOwned = giftInfo.owned;
		if (amountOwned > 0) {
			NGUITools.SetActive (ownedParentGO, true);
			amountOwnedLabel.text = amountOwned.ToString();
			background.spriteName = "button_green";
		} else {
			bool progressionUnlocked = false;
			
			if ((priceCategory == 1 && Progression.salonCheapGiftsUnlocked) || (priceCategory == 2 && Progression.salonExpensiveGiftsUnlocked)) {
				progressionUnlocked = true;
			}
			
			if (progressionUnlocked) {
				NGUITools.SetActive (costParentGO, true);
				costLabel.text = giftInfo.cost.ToString ();
				background.spriteName = "button_pink";
			} else {
				NGUITools.SetActive (lockedParentGO, true);
				background.spriteName = "button_grey";
			}
		}
	}
	
	public void Selected () {
		giftScreen.GoToDetailScreen (this, giftInfo);
	}
}
