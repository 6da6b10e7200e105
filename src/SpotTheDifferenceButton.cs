/*
 * Drives one category button in the spot-the-difference game. A click goes to
 * SpotTheDifferenceGame.SelectAppearance, and the game calls back SetSelected or SetDisabled to
 * recolour it. canClick and selected stop a disabled or already selected button from being picked.
 */
using UnityEngine;

public class SpotTheDifferenceButton : MonoBehaviour
{
	public SpotTheDifferenceGame game;
	public SpotTheDifferenceGame.AppearanceType appearance = SpotTheDifferenceGame.AppearanceType.Clothes;
	public UISprite backgroundSprite;
	public UISprite iconSprite;

	bool selected;
	bool canClick = true;

	public void SetSelected (bool isSelected)
	{
		canClick = true;
		selected = isSelected;

		if (selected)
		{
			backgroundSprite.spriteName = "button_green";
			game.tickObject.transform.localPosition = transform.localPosition;
		}
		else
		{
			backgroundSprite.spriteName = "button_pink";
		}
	}

	public void SetDisabled (bool gameOver)
	{
		canClick = false;
		backgroundSprite.spriteName = "button_grey";

		// With gameOver true the game has already hidden its controls, so the callback is skipped.
		if (selected && !gameOver)
		{
			game.SelectedButtonDisabled ();
			selected = false;
		}
	}

	void OnClick ()
	{
		if (canClick && !selected)
		{
			game.SelectAppearance (this);
		}
	}
}
