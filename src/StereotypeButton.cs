/*
 * Represents one stereotype choice on the progression subscreen. Populate stores the index and
 * sets the matching icon and label, and a click makes this button the subscreen's selection.
 */
using UnityEngine;

public class StereotypeButton : MonoBehaviour
{
	public ProgressionSubscreen progressionSubscreen;
	public UISprite bgSprite;
	public UISprite iconSprite;
	public UILabel label;
	public UISprite tick;

	public int stereotypeIndex;

	public void Populate (int index)
	{
		stereotypeIndex = index;
		SetupForIndex (index);
	}

	/// <summary>
	/// Indices 0 to 9 are handled; any other index leaves the icon and label as they were.
	/// </summary>
	void SetupForIndex (int index)
	{
		switch (index)
		{
			case 0:
				iconSprite.spriteName = "Shop Items/shop_edgy";
				label.text = "Edgy";
				break;
			case 1:
				iconSprite.spriteName = "Shop Items/shop_practical";
				label.text = "Vintage";
				break;
			case 2:
				iconSprite.spriteName = "Shop Items/shop_hippy";
				label.text = "Hippy";
				break;
			case 3:
				iconSprite.spriteName = "Shop Items/shop_chic";
				label.text = "Chic";
				break;
			case 4:
				iconSprite.spriteName = "Shop Items/shop_arty";
				label.text = "Arty";
				break;
			case 5:
				iconSprite.spriteName = "Shop Items/shop_practical";
				label.text = "Practical";
				break;
			case 6:
				iconSprite.spriteName = "Shop Items/shop_sporty";
				label.text = "Sporty";
				break;
			case 7:
				iconSprite.spriteName = "Shop Items/shop_glam";
				label.text = "Glam";
				break;
			case 8:
				iconSprite.spriteName = "Shop Items/shop_comic";
				label.text = "Geek";
				break;
			case 9:
				iconSprite.spriteName = "Shop Items/shop_hipster";
				label.text = "Hipster";
				break;
		}
	}

	void OnClick ()
	{
		// ResetButtons runs before this button turns green and shows its tick, and then the
		// confirm button is shown. The kitty message number is the index plus 24, so index 3 gives
		// 27.
		progressionSubscreen.progressionIndex = stereotypeIndex;
		progressionSubscreen.ResetButtons ();
		bgSprite.spriteName = "button_green";
		NGUITools.SetActive (tick.gameObject, true);
		NGUITools.SetActive (progressionSubscreen.confirmButton.gameObject, true);
		progressionSubscreen.ShowKitty (stereotypeIndex + 24);
	}
}
