/*
 * Drives the dessert-picking panel of the dessert trolley mini game. Populate fills up to six
 * buttons from the trolley's shuffled dessert ids, Selected records the player's pick, Cheat
 * spends coins to hide a wrong option, and Confirm hands control back to DessertTrolley through
 * NextSequence. Dessert ids index rows of ConversationData.dessert_names, whose columns give the
 * name, icon sprite, icon scale and an "x,y" icon offset. The desserts array maps button index to
 * dessert id, so Populate must run before Selected or Cheat read it. On the player's first date
 * the panel acts as a tutorial: a pointer marks the candidate's dessert, cheating is hidden and
 * only that dessert can be chosen.
 */
using System;
using UnityEngine;


public class DessertChoice : MonoBehaviour {
	
	
	public DessertTrolley dessertTrolley;

	KittyMessageUI kittyMessageNormalUI;

	public Animation anim;
	public GameObject buttonParent;
	public GameObject handPointerObject;
	public UIButton[] dessertButton;	
	public UILabel[] dessertLabel;
	public UISprite[] dessertIcon;
	public UISprite[] dessertTick;
	public UISprite[] dessertBackground;
	public UISprite buttonBacking;
	public UIButton confirmButton;
	public UIButton cheatButton;
	public UILabel cheatCostLabel;
	/// <summary>
	/// Dessert ids in on-screen order; entry i belongs to dessertButton[i] and to the same index of
	/// every other per-button array, which must be at least as long.
	/// </summary>
	public int[] desserts;
	public int dessertSelected = 0;	
	uint cheatCost = 0;
	/// <summary>
	/// Starts at the number of desserts and drops by one per cheat; at 2 or below the cheat button
	/// is hidden, so with 4 desserts it goes away after the second cheat.
	/// </summary>
	int numberOfCheats = 0;
	
	
	public void Populate()
	{
		// The price is looked up once per Populate and shown as plain digits on the cheat label.
		cheatCost = PriceHelper.GetPriceFromHash("#price_dessertTrolley_cheat");
		cheatCostLabel.text = cheatCost+"";
		
		NGUITools.SetActive(confirmButton.gameObject, false);
		NGUITools.SetActive(cheatButton.gameObject, true);
		
		desserts = dessertTrolley.trolley.desserts;
		numberOfCheats = desserts.Length;
		
		// Layout runs before the buttons are filled, so buttons 4 and 5 are already hidden or
		// shown for the current difficulty.
		ButtonDifficulty();
		
		// After this shuffle the candidate's dessert is not tied to one button, and every later
		// lookup by button index uses the shuffled order.
		ToolBox.ShuffleThisArray(ref desserts);
		
		UIButton buttonCandidate = null;
				
		for (int i=0; i<desserts.Length; i++)
		{	
			NGUITools.SetActive(dessertTick[i].gameObject, false);
			dessertBackground[i].spriteName = "button_pink";
			// Column 1 of the row is the display name, shown with its first letter upper-cased.
			dessertLabel[i].text = ToolBox.UpperCaseFirst(ConversationData.dessert_names[desserts[i]][1]);			
			dessertIcon[i].spriteName = ConversationData.dessert_names[desserts[i]][2];
			// Column 4 is a uniform icon scale and column 5 an "x,y" local offset; "0.8" and
			// "10,-5" give scale (0.8, 0.8, 1) and position (10, -5, 0).
			float scaleX = float.Parse(ConversationData.dessert_names[desserts[i]][4]);
			dessertIcon[i].transform.localScale = new Vector3(scaleX, scaleX, 1);
			string[] pos = ConversationData.dessert_names[desserts[i]][5].Split(',');
			dessertIcon[i].transform.localPosition = new Vector3(float.Parse(pos[0]), float.Parse(pos[1]), 0);
			
			// Records which button holds the candidate's dessert so the tutorial pointer can be
			// placed over it.
			if (desserts[i] == dessertTrolley.trolley.candidateDessert)
				buttonCandidate = dessertButton[i];
		}
		
		NGUITools.SetActive(this.gameObject, true);
		anim.Play("enterButtons");
		ConversationTools.HideNextButton();
		dessertTrolley.restaurantFlow.PlayGenericHUDAppearSoundEffect();
		
		// First date only: the pointer sits 100 units above the candidate's button and cheating is
		// not offered.
		if (Player.DatesCompleted() == 0)
		{
			NGUITools.SetActive(handPointerObject, true);
			NGUITools.SetActive(cheatButton.gameObject, false);
			handPointerObject.transform.localPosition = buttonCandidate.transform.localPosition + new Vector3(0, 100, 0);
		}
		else
		{
			NGUITools.SetActive(handPointerObject, false);
		}
			
	}
	
	void ButtonDifficulty()
	{
		// Difficulty 1 shows buttons 0 to 3 on a 475-wide backing, 2 adds button 4 and 3 adds
		// button 5, both on a 625-wide backing. Buttons 1 and 3 are repositioned on the y -90 row
		// for every level. Any other level only logs an error and leaves the layout unchanged.
		switch (dessertTrolley.difficultyLevel)
		{
		case 1:
			NGUITools.SetActive(dessertButton[4].gameObject, false);
			NGUITools.SetActive(dessertButton[5].gameObject, false);
			dessertButton[1].transform.localPosition = new Vector3(-150, -90, 0);
			dessertButton[3].transform.localPosition = new Vector3(0, -90, 0);
			buttonBacking.width = 475;
			buttonParent.transform.localPosition = new Vector3(250, buttonParent.transform.localPosition.y, 0);
			break;
		case 2:
			NGUITools.SetActive(dessertButton[4].gameObject, true);
			NGUITools.SetActive(dessertButton[5].gameObject, false);
			dessertButton[1].transform.localPosition = new Vector3(-75, -90, 0);
			dessertButton[3].transform.localPosition = new Vector3(75, -90, 0);
			buttonBacking.width = 625;
			buttonParent.transform.localPosition = new Vector3(115, buttonParent.transform.localPosition.y, 0);
			break;
		case 3:
			NGUITools.SetActive(dessertButton[4].gameObject, true);
			NGUITools.SetActive(dessertButton[5].gameObject, true);
			dessertButton[1].transform.localPosition = new Vector3(-150, -90, 0);
			dessertButton[3].transform.localPosition = new Vector3(0, -90, 0);
			buttonBacking.width = 625;
			buttonParent.transform.localPosition = new Vector3(115, buttonParent.transform.localPosition.y, 0);
			break;
		default :
			Debug.LogError("Error with difficulty level : "+dessertTrolley.difficultyLevel);
			break;
			
		}
	}
	
	
	public void Selected(GameObject go)
	{
		// True only on the first date, when every dessert except the candidate's is refused.
		bool candidateSelected = false;
		if (Player.DatesCompleted() == 0)
			candidateSelected = true;
		
		dessertTrolley.restaurantFlow.PlayGenericSelectSoundEffect();
		
		// Button objects are named "Button1", "Button2" and so on, so "Button3" maps to index 2 in
		// desserts.
		int buttonPressed = int.Parse(go.name.Replace("Button","")) -1;
		int candidateSelection = desserts[buttonPressed];

		// After the first date any pick is accepted; on the first date only the candidate's
		// dessert is.
		if ((!candidateSelected) || (candidateSelection == dessertTrolley.trolley.candidateDessert))
		{
			//	reset previous selection
			for (int i=0; i<desserts.Length; i++)
			{
				NGUITools.SetActive(dessertTick[i].gameObject, false);
				dessertBackground[i].spriteName = "button_pink";
			}
			//	set new selection
			dessertBackground[buttonPressed].spriteName = "button_green";
			dessertSelected = candidateSelection;
			// The chosen dessert's name is stored both in ConversationTools and on DessertTrolley.
			ConversationTools.clientDessert = ConversationData.dessert_names[dessertSelected][1];
			dessertTrolley.dessertName = ConversationData.dessert_names[dessertSelected][1];
			NGUITools.SetActive(confirmButton.gameObject, true);
		}
		else
		{
			// A refused first-date pick shows a centred Kitty message and leaves the current
			// selection as it was.
			KittyMessageUI kittyMessageHUD = KittyMessageUI.MakeDefault();
			kittyMessageHUD.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowHUD("#kittytrolleygame03", kittyMessageHUD);
			
		}
	}
	
	public void Confirm()
	{	
		Top.Stats.UpdateStat("desserts eaten");
		
		NGUITools.SetActive(handPointerObject, false);
		anim.Play("exitButtons");
		dessertTrolley.restaurantFlow.HideAll();
		// Moves DessertTrolley past the choice stage so its dialogue carries on.
		dessertTrolley.NextSequence();
		dessertTrolley.restaurantFlow.PlayGenericSelectSoundEffect();
	}
	
	public void Cheat()
	{
		// Coins are checked before anything changes, so an unaffordable cheat leaves buttons,
		// coins and stats untouched.
		if (Player.HasEnoughCoins((int)cheatCost))
		{
			// Hides only the first still-visible button whose dessert is not the candidate's, so
			// each cheat removes one wrong option and the right one stays.
			for (int i=0; i<desserts.Length; i++)
			{
				if (NGUITools.GetActive(dessertButton[i].gameObject) 
					&& (desserts[i] != dessertTrolley.trolley.candidateDessert))
				{
					NGUITools.SetActive(dessertButton[i].gameObject, false);
					break;
				}
			}
			
			//	reset previous selection
			for (int i=0; i<desserts.Length; i++)
			{
				NGUITools.SetActive(dessertTick[i].gameObject, false);
				dessertBackground[i].spriteName = "button_pink";
			}
			
			// The hidden button may have been the selected one, so the selection is cleared,
			// Confirm is hidden and the player must pick again.
			NGUITools.SetActive(confirmButton.gameObject, false);
			Top.RemoveCoinsFromPlayer(cheatCost);
			dessertTrolley.restaurantFlow.PlayMoneySoundEffect();
			Top.Stats.Analytics.CheatUsed("Dessert Trolley");
			Top.Stats.UpdateStat("Times Cheated");
			Top.Stats.UpdateStat("Coins spent on Cheating", (float)cheatCost);
			numberOfCheats--;
			if (numberOfCheats <= 2)
				NGUITools.SetActive(cheatButton.gameObject, false);
		}
		else
		{
			KittyMessageUI kittyMessageHUD = KittyMessageUI.MakeDefault();
			kittyMessageHUD.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageHUD);	
		}
	}
	
}
