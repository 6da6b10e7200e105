/*
 * Drives the tip-the-waiter screen for a TipTheWaiter instance. Populate resets the screen and
 * fills the meal labels. The setter methods receive the bill, the percentage and the tip amounts,
 * and each button press forwards its zero-based choice to TipTheWaiter.Choice. A paid cheat greys
 * out wrong answers, at most two per round.
 */
using UnityEngine;

public class TipTheWaiterUI : MonoBehaviour
{
	public TipTheWaiter tipTheWaiter;
	public Animation tipGuiAnim;
	
	public UILabel percentageLabel;
	public UILabel billTotalLabel;
	public UILabel button1Label;
	public UILabel button2Label;
	public UILabel button3Label;
	public UILabel button4Label;
	public UILabel foodLabel;
	public UILabel dessertLabel;
	public UILabel cheatCostLabel;
	
	public UIButton[] buttons;
	public UIButton cheatButton;

	private int correctButtonIndex;

	private uint cheatCost;
	private int cheatsUsed;

	public void Populate ()
	{
		Top.ShowTutorialMessage("#tutorial58");

		// cheatsUsed is reset and every button is re-enabled, so each round starts with two cheats
		// and all choices active.
		cheatsUsed = 0;

		foodLabel.text = ConversationTools.selectedFood;

		// The dessert line is shown only when the trolley game recorded an eaten dessert.
		if (tipTheWaiter.restaurantFlow.trolleyGame.ateDessert)
		{
			dessertLabel.text = tipTheWaiter.restaurantFlow.trolleyGame.dessertName;
			NGUITools.SetActive (dessertLabel.gameObject, true);
		}
		else
		{
			NGUITools.SetActive (dessertLabel.gameObject, false);
		}

		NGUITools.SetActive (gameObject, true);
		NGUITools.SetActive (cheatButton.gameObject, true);

		cheatCost = PriceHelper.GetPriceFromHash ("#price_tip_waiter_cheat");
		cheatCostLabel.text = cheatCost.ToString ();

		for (int i = 0; i < buttons.Length; i++)
		{
			EnableButton (i);
		}

		tipGuiAnim.Play ();

        tipTheWaiter.restaurantFlow.PlayGenericHUDAppearSoundEffect();
	}

	public void SetPercentage (int percentage, float total)
	{
		percentageLabel.text = percentage + "% of";
	}
	
	public void SetBillTotal (float total)
	{
		// F2 always shows two decimals, so 12.5 becomes £12.50.
		billTotalLabel.text = "£" + total.ToString ("F2");
	}
	
	public void SetButtonTotal (int button, float total)
	{
		string buttonText = "£" + total.ToString ("F2");
		
		// Button numbers here run 1 to 4, unlike the zero-based indices used by SetCorrectButton
		// and Choice; any other number is ignored.
		if (button == 1)
		{
			button1Label.text = buttonText;
		}
		else if (button == 2)
		{
			button2Label.text = buttonText;
		}
		else if (button == 3)
		{
			button3Label.text = buttonText;
		}
		else if (button == 4)
		{
			button4Label.text = buttonText;
		}
	}
	
	public void SetCorrectButton (int index)
	{
		correctButtonIndex = index;
	}
	
	public void Button1Press ()
	{
		if (tipTheWaiter != null)
		{
			tipTheWaiter.Choice (0);

            tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();

            tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}
	
	public void Button2Press ()
	{
		if (tipTheWaiter != null)
		{
			tipTheWaiter.Choice (1);

            tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();

            tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}
	
	public void Button3Press ()
	{
		if (tipTheWaiter != null)
		{
			tipTheWaiter.Choice (2);

            tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();

            tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}
	
	public void Button4Press ()
	{
		if (tipTheWaiter != null)
		{
			tipTheWaiter.Choice (3);

            tipTheWaiter.restaurantFlow.PlayGenericSelectSoundEffect();

            tipTheWaiter.restaurantFlow.earpiece.Play();
		}
	}

	public void CheatButtonClicked ()
	{
		if (Player.HasEnoughCoins ((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer (cheatCost);

            tipTheWaiter.restaurantFlow.PlayMoneySoundEffect();

			Top.Stats.Analytics.CheatUsed ("Tip the Waiter");
			Top.Stats.UpdateStat ("Times Cheated");
			Top.Stats.UpdateStat ("Coins spent on Cheating", cheatCost);

			// Starting at the correct index forces the loop to run. A draw that hits the correct
			// button or an already disabled one becomes the correct index again, so another draw
			// follows. An earlier cheat's button is recognised by its disabled collider.
			int disableIndex = correctButtonIndex;

			while (disableIndex == correctButtonIndex)
			{
				disableIndex = Random.Range (0, buttons.Length);

				if (!buttons[disableIndex].collider.enabled)
				{
					disableIndex = correctButtonIndex;
				}
			}

			DisableButton (disableIndex);
			cheatsUsed++;

			// With four buttons and one correct answer, two cheats leave the correct answer and
			// one wrong one, so the cheat button is hidden after the second.
			if (cheatsUsed == 2)
			{
				NGUITools.SetActive (cheatButton.gameObject, false);
			}
		}
		else
		{
			KittyMessageUI message = KittyMessageUI.MakeDefault ();
			message.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment ("#kitty_not_enough_coins", message);
		}
	}

	/// <summary>
	/// The collider decides whether a button can be clicked, and the cheat loop also uses it to
	/// spot buttons already removed.
	/// </summary>
	void EnableButton (int index)
	{
		buttons[index].normalSprite = "button_pink";
		buttons[index].collider.enabled = true;
	}

	void DisableButton (int index)
	{
		buttons[index].normalSprite = "button_grey";
		buttons[index].collider.enabled = false;
	}
}
