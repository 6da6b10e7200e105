using UnityEngine;


/// <summary>
/// Kitty tip generator. Shows "Kitty Tips" or general gameplay-related tips on a random
/// basis.
/// </summary>
public class KittyTipGenerator
{
	
	/// <summary>
	/// Shows a randomised tip.
	/// </summary>
	/// <param name='smallKitty'>
	/// Small kitty.
	/// </param>
	public void ShowTip(SmallKitty smallKitty)
	{
		// Kitty Tips
		int lengthOfKittyTips = ConversationData.kitty_tips.Length;
		// -1 marks "no row chosen yet". The loop keeps drawing until CanShowRow accepts a row, so
		// if no row qualifies it never ends.
		int randomLineNumber = -1;
		
		while(randomLineNumber < 0)
		{
			// Random.Range(int, int) excludes its upper bound, so this picks from 2 to Length-1.
			// For example, with Length 10 it picks rows 2..9, which skips rows 0 and 1. The sheet
			// needs at least 3 rows, or the loop finds nothing to pick.
			randomLineNumber = 1 + Random.Range(1, lengthOfKittyTips-1);
			if (!CanShowRow(randomLineNumber))
			{
				randomLineNumber = -1;
				continue;
			}
		}
		
		ShowTip(smallKitty, randomLineNumber);
	}
	
	/// <summary>
	/// Shows a tip.
	/// </summary>
	/// <param name='smallKitty'>
	/// Small kitty.
	/// </param>
	/// <param name='rowNumber'>
	/// Row from ConversationData.kitty_tips. This is an index but we don't want a direct reference to this
	/// variable number because the sheet can change
	/// </param>
	public void ShowTip(SmallKitty smallKitty, int rowNumber)
	{
		// Column 2 holds the tip text and column 3 holds the face name.
		string textToDisplay = ConversationData.kitty_tips[rowNumber][2];
		string kittyFace = ConversationData.kitty_tips[rowNumber][3];
		smallKitty.TipTween(textToDisplay, kittyFace);
		// Resets the face scale, which other code may have changed, so each tip shows at normal
		// size.
		smallKitty.kittyFace.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public void ShowTip(SmallKitty smallKitty, string text, string kittyFace)
	{
		smallKitty.TipTween(text, kittyFace);
		smallKitty.kittyFace.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Checks to see whether or not the player has permission to see the tip at the given index
	/// </summary>
	/// <returns>
	/// True if the tip can be shown.
	/// </returns>
	/// <param name='rowNumber'>
	/// Row in the tips sheet
	/// </param>
	public bool CanShowRow(int rowNumber)
	{
		// Column 4 must parse as an int, otherwise int.Parse throws. Once the game has been
		// completed at least once, the level gate no longer applies.
		int requiredLevel = int.Parse(ConversationData.kitty_tips[rowNumber][4]);
		if (Player.level >= requiredLevel || Player.gameCompletedCount > 0)
		{
			// We have the appropriate level! Check for other requirements now
			if(ConversationData.kitty_tips[rowNumber].Length >= 8)
			{
				// Only rows with 8 or more columns carry an unlock category (column 6) and a
				// comma-separated list of item ids (column 7).
				string unlockCategory = ConversationData.kitty_tips[rowNumber][6];
				
				// Check if there are other unlock conditions to take into account
				if(!string.IsNullOrEmpty(unlockCategory))
				{
					// Shop items count
					string[] idItems = ConversationData.kitty_tips[rowNumber][7].Split(',');
					// Split always returns at least one element, so this check always passes. An
					// empty column gives [""], which then fails in int.Parse.
					if(idItems.Length > 0)
					{
						if(!CheckUnlockRequirements(unlockCategory, idItems))
						{
							return false;
						}
					}
				}
			}
			
			return true;
		}
		else
		{
			// We don't have the level or the some other requirement
			return false;
		}
	}

	/// <summary>
	/// An event handler. Used when checking individual unlock requirements
	/// </summary>
	private delegate bool CheckUnlockHandler(string idString);
	
	/// <summary>
	/// Checks the specific unlock requirements
	/// </summary>
	/// <returns>
	/// True if unlocked, otherwise false.
	/// </returns>
	/// <param name='unlockCategory'>
	/// Category of unlock, either 'Shop', 'Unlocked', or a combination of the two
	/// </param>
	/// <param name='idArray'>
	/// Array of IDs of item(s)
	/// </param>
	private bool CheckUnlockRequirements(string unlockCategory, string[] idArray)
	{
		// Setup the check
		CheckUnlockHandler handler = null;
		// Only categories that contain "Shop" get a handler. For any other category the item loop
		// is skipped.
		if(unlockCategory.Contains("Shop"))
		{
			handler = CheckShopPurchased;
		}
		
		// With "Unlocked", at least one listed item must be purchased. Without it, none of the
		// listed items may be purchased.
		bool requirePositiveOutcomes = unlockCategory.Contains("Unlocked");
		
		if(handler != null)
		{
			for(int i = 0; i < idArray.Length; i++)
			{
				// This calls CheckShopPurchased directly, so the handler only decides whether the
				// loop runs at all.
				bool purchased = CheckShopPurchased(idArray[i]);
				if(requirePositiveOutcomes == true)
				{
					if(purchased == true)
					{
						// Only one item has to be unlocked for requirements to be met
						return true;
					}
				}
				else
				{
					if(purchased == true)
					{
						// All items have to be decomissioned for requirements to be met
						return false;
					}
				}
			}
		}

		// A non-"Unlocked" category passes when no item was purchased, and also when the loop
		// never ran. An "Unlocked" category with no purchased item falls through to false.
		if(requirePositiveOutcomes == false) return true; // If all items nullified, return true
		
		return false; // Other
	}
	
	/// <summary>
	/// Checks to see if the given shop ID is purchased
	/// </summary>
	/// <returns>
	/// True if item is purchased, otherwise false.
	/// </returns>
	/// <param name='idString'>
	/// ID string of shop item
	/// </param>
	private bool CheckShopPurchased(string idString)
	{
		// The id has to parse as an int and be a valid index into shopItemState.
		int id = int.Parse(idString);
		return Progression.shopItemState[id] == ShopItemState.Purchased;
	}
}
