/*
 * Runs one round of the spot-the-difference minigame on a character body. DoFadeAndCharacterRegen
 * fades the screen and alters one random feature through SpotTheDifferenceAppearanceHelper,
 * keeping the before and after values in previousPartInfo and newPartInfo. Populate then shows the
 * category buttons, which call SelectAppearance. ConfirmAppearance compares the chosen category
 * with changedAppearanceType. Two coroutines then show the result, flash the old and new feature
 * three times and report through spotTheDifference.GameResult. A paid cheat greys out one wrong
 * category.
 */
using UnityEngine;
using System.Collections;

public class SpotTheDifferenceGame : MonoBehaviour
{
	public enum AppearanceType
	{
		HairAccessory,
		Hair,
		HairColour,
		GlassesEarring,
		MakeupFaceHair,
		Clothes
	}

	public SpotTheDifference spotTheDifference;
	public FadeAnim fadeAnim;
	public GameObject uiParent;
	public GameObject partParent;
	public GameObject tickObject;

	public SpotTheDifferenceButton[] buttons;

	public CharacterBody characterBody;

	public UIButton confirmButton;
	public UIButton cheatButton;
	public UILabel partLabel;
	public UILabel resultLabel;
	public UILabel cheatCostLabel;

	public AudioClip candidateLeaveAudio;
	public AudioClip candidateReturnAudio;
	public AudioClip kittyAppearAudio;

	/// <summary>
	/// Result of the last confirmation; it also chooses the expression reapplied while the parts
	/// flash.
	/// </summary>
	bool correctDecision;

	/// <summary>
	/// The wrong category greyed out by the cheat, or null. Populate clears it each round so the
	/// cheat can pick again.
	/// </summary>
	SpotTheDifferenceButton disabledButton;

	/// <summary>
	/// The category the player has highlighted and the category actually altered; the round is won
	/// when they are equal.
	/// </summary>
	SpotTheDifferenceGame.AppearanceType selectedAppearanceType = AppearanceType.Clothes;
	SpotTheDifferenceGame.AppearanceType changedAppearanceType = AppearanceType.Clothes;
	SpotTheDifferenceAppearanceHelper appearanceHelper = new SpotTheDifferenceAppearanceHelper ();

	AppearancePartInfo newPartInfo;
	AppearancePartInfo previousPartInfo;

	uint cheatCost;

	public void Populate ()
	{
		NGUITools.SetActive (gameObject, true);
		NGUITools.SetActiveSelf (uiParent, true);
		NGUITools.SetActive (cheatButton.gameObject, true);
		NGUITools.SetActive (partParent, false);
		NGUITools.SetActive (resultLabel.gameObject, false);
		NGUITools.SetActive (tickObject, false);
		NGUITools.SetActive (confirmButton.gameObject, false);
		characterBody.charAnim.idleAnimate = false;

		disabledButton = null;

		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetSelected (false);
		}

		cheatCost = PriceHelper.GetPriceFromHash ("#price_spot_difference_cheat");
		cheatCostLabel.text = cheatCost.ToString ();

		correctDecision = false;

		// First-time players see tutorial 54, and the kitty title message waits for
		// OnTutorialComplete; otherwise the message appears straight away.
		if (!Player.tutorial.HasSeenMessage ("#tutorial54"))
		{
			Top.ShowTutorialMessage ("#tutorial54");
			Top.SetTutorialCallback (OnTutorialComplete);
		}
		else 
		{
			ShowKitty ();
		}

		spotTheDifference.restaurantFlow.PlayGenericHUDAppearSoundEffect ();
	}

	public void DoFadeAndCharacterRegen ()
	{
		// The helper needs the body before MakeCharacterDifferent runs at the end of this method.
		appearanceHelper.characterBody = characterBody;

		NGUITools.SetActive (gameObject, true);
		NGUITools.SetActive (uiParent, false);
		fadeAnim.target = gameObject;

		string stringToDisplay = (string)ConversationData.englishText["#spotdiff08"];
		fadeAnim.Fade (stringToDisplay);

		MakeCharacterDifferent ();
	}

	public void FinishedFade ()
	{
		spotTheDifference.GameFinishedFade ();
	}

	public void SelectAppearance (SpotTheDifferenceButton button)
	{
		// The cheat-disabled button is skipped because SetSelected would make it pink and
		// clickable again.
		for (int i = 0; i < buttons.Length; i++)
		{
			if (buttons[i] != disabledButton)
			{
				buttons[i].SetSelected (false);
			}
		}

		button.SetSelected (true);

		// An open kitty message is hidden once a category is picked. OnMessageFinished checks
		// partParent so it does not bring the message back.
		if (Top.IsKittyMessageOpen ())
		{
			Top.Kitty.ForceHide (true);
		}

		NGUITools.SetActive (partParent, true);
		NGUITools.SetActive (tickObject, true);
		partParent.animation.Play ("generalBounceIn");

		// The confirm button bounces in only the first time it appears in a round.
		if (!confirmButton.gameObject.activeSelf)
		{
			NGUITools.SetActive (confirmButton.gameObject, true);
			confirmButton.gameObject.animation.Play ("generalBounceIn");
		}

		partLabel.text = GetNameFromAppearanceType (button.appearance);

		selectedAppearanceType = button.appearance;

		spotTheDifference.restaurantFlow.PlayGenericSelectSoundEffect ();
	}

	public void ConfirmAppearance ()
	{
		spotTheDifference.restaurantFlow.PlayGenericSelectSoundEffect ();

		if (selectedAppearanceType == changedAppearanceType)
		{
			correctDecision = true;
			resultLabel.text = "Correct!";
			resultLabel.color = Color.green;
			resultLabel.effectColor = new Color (0.0f, 0.35f, 0.07f);
		}
		else
		{
			correctDecision = false;
			resultLabel.text = "Wrong!";
			resultLabel.color = Color.red;
			resultLabel.effectColor = new Color (0.35f, 0.0f, 0.0f);
		}

		NGUITools.SetActive (cheatButton.gameObject, false);

		StartCoroutine (AnimateResultLabelAndContinue ());
	}

	public void CheatButtonClicked ()
	{
		if (Player.HasEnoughCoins ((int)cheatCost))
		{
			Top.RemoveCoinsFromPlayer (cheatCost);
			// Draws random buttons until one is not the changed category, so the correct answer is
			// never greyed out. The cheat button is hidden afterwards, so it cannot be clicked
			// again until Populate shows it.
			while (disabledButton == null)
			{
				int randomButton = Random.Range (0, buttons.Length);
				if (buttons[randomButton].appearance != changedAppearanceType)
				{
					disabledButton = buttons[randomButton];
				}
			}

			// With gameOver false, the button calls SelectedButtonDisabled if it was the one
			// highlighted.
			disabledButton.SetDisabled (false);
			NGUITools.SetActive (cheatButton.gameObject, false);

			spotTheDifference.restaurantFlow.PlayMoneySoundEffect ();

			Top.Stats.Analytics.CheatUsed ("Spot the Difference");
			Top.Stats.UpdateStat ("Times Cheated");
			Top.Stats.UpdateStat ("Coins spent on Cheating", cheatCost);
		}
		else
		{
			KittyMessageUI message = KittyMessageUI.MakeDefault ();
			message.position = KittyMessageScreenPosition.MiddleCenter;
			// When this comment closes, OnMessageFinished shows the title message again if no
			// category is selected.
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowComment ("#kitty_not_enough_coins", message);
		}
	}

	/// <summary>
	/// Runs when the cheat greys out the highlighted button. The selection UI is withdrawn and the
	/// kitty prompt is shown again.
	/// </summary>
	public void SelectedButtonDisabled ()
	{
		NGUITools.SetActive (confirmButton.gameObject, false);
		NGUITools.SetActive (partParent, false);
		NGUITools.SetActive (tickObject, false);
		ShowKitty ();
	}

	/// <summary>
	/// The make-up or facial hair text follows Top.candidate's gender, matching the helper, which
	/// changes facial hair for gender 0.
	/// </summary>
	string GetNameFromAppearanceType (SpotTheDifferenceGame.AppearanceType appearanceType)
	{
		switch (appearanceType)
		{
			case SpotTheDifferenceGame.AppearanceType.HairAccessory:
				return (string)ConversationData.englishText["#spotdiff01"];
			case SpotTheDifferenceGame.AppearanceType.Hair:
				return (string)ConversationData.englishText["#spotdiff02"];
			case SpotTheDifferenceGame.AppearanceType.HairColour:
				return (string)ConversationData.englishText["#spotdiff03"];
			case SpotTheDifferenceGame.AppearanceType.GlassesEarring:
				return (string)ConversationData.englishText["#spotdiff06"];
			case SpotTheDifferenceGame.AppearanceType.MakeupFaceHair:
				if (Top.candidate.genderNumber == 0)
				{
					return (string)ConversationData.englishText["#spotdiff04"];
				}
				else
				{
					return (string)ConversationData.englishText["#spotdiff05"];
				}
			case SpotTheDifferenceGame.AppearanceType.Clothes:
				return (string)ConversationData.englishText["#spotdiff07"];

			default:
				return string.Empty;
		}
	}

	IEnumerator AnimateResultLabelAndContinue ()
	{
		NGUITools.SetActive (confirmButton.gameObject, false);
		NGUITools.SetActive (partParent, false);

		// With gameOver true, every button turns grey without calling SelectedButtonDisabled.
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetDisabled (true);
		}

		characterBody.charAnim.ChangeExpression ("worried player");

		// Timeline: 1.1 s of suspense, then the result label fades and moves in. After 1.25 s it
		// fades out, and after another 0.5 s the changed category is named and the flashing
		// starts.
		yield return new WaitForSeconds (1.1f);

		NGUITools.SetActive (resultLabel.gameObject, true);

		TweenAlpha resultAlpha = resultLabel.GetComponent<TweenAlpha> ();

		if (resultAlpha != null)
		{
			// Restarts the alpha tween from its beginning; the position tween is restarted the
			// same way.
			resultAlpha.PlayForward ();
			resultAlpha.ResetToBeginning ();
			resultAlpha.PlayForward ();
		}

		TweenPosition resultPosition = resultLabel.GetComponent<TweenPosition> ();

		if (resultPosition != null)
		{
			resultPosition.ResetToBeginning ();
			resultPosition.PlayForward ();
		}

		if (correctDecision)
		{
			characterBody.charAnim.ChangeExpression ("ecstatic player");
			spotTheDifference.restaurantFlow.PlayPositiveResultSoundEffect ();
		}
		else
		{
			characterBody.charAnim.ChangeExpression ("distraught player");
			spotTheDifference.restaurantFlow.PlayNegativeResultSoundEffect ();
		}

		yield return new WaitForSeconds (1.25f);

		resultAlpha.PlayReverse ();

		yield return new WaitForSeconds (0.5f);

		NGUITools.SetActive (resultLabel.gameObject, false);
		NGUITools.SetActive (partParent, true);
		partParent.animation.Play ("generalBounceIn");

		// The label now names the category that really changed, which may differ from the player's
		// pick.
		partLabel.text = GetNameFromAppearanceType (changedAppearanceType);

		StartCoroutine (FlashParts ());
	}

	IEnumerator FlashParts ()
	{
		// Three cycles of previous then new, at 0.45 s each, take 2.7 s and end on the new look. A
		// 0.8 s pause follows before the result is reported.
		int timesToAlternate = 3;
		int count = 0;

		while (count < timesToAlternate)
		{
			ChangeParts (true);
			yield return new WaitForSeconds (0.45f);
			ChangeParts (false);
			yield return new WaitForSeconds (0.45f);
			count += 1;
		}

		yield return new WaitForSeconds (0.8f);

		NGUITools.SetActiveSelf (gameObject, false);
		spotTheDifference.GameResult (correctDecision);
	}

	/// <summary>
	/// Points the body at Top.candidate and calls the helper with random categories until
	/// newPartInfo.partID is non-negative. A category that cannot change for the current gender or
	/// difficulty, such as glasses at difficulty 1, simply leaves partID unchanged and another is
	/// drawn. The restaurant's candidate body and this body are then regenerated.
	/// </summary>
	void MakeCharacterDifferent ()
	{
		characterBody.character = Top.candidate;

		newPartInfo = new AppearancePartInfo ();
		previousPartInfo = new AppearancePartInfo ();

		AppearanceType appearanceType = AppearanceType.Clothes;

		while (newPartInfo.partID < 0)
		{
			// The int overload of Random.Range gives 0 to 5, one value per AppearanceType in
			// declaration order.
			appearanceType = (AppearanceType)Random.Range (0, 6);

			appearanceHelper.ChangeAppearanceForType (appearanceType, newPartInfo, previousPartInfo);
		}

		changedAppearanceType = appearanceType;

		spotTheDifference.restaurantFlow.candidateBody.GenerateCharacter ();
		characterBody.GenerateCharacter ();
	}

	/// <summary>
	/// Writes either the previous or the new values for the changed part onto the character. Both
	/// cases switch on newPartInfo.part, since only newPartInfo records which part changed.
	/// </summary>
	void ChangeParts (bool usePrevious)
	{
		AppearancePartInfo changePart = newPartInfo;

		if (usePrevious)
		{
			changePart = previousPartInfo;
		}

		switch (newPartInfo.part)
		{
			case ChangedAppearancePart.HairAccessory:
				characterBody.character.accessories_hair = changePart.partID;
				characterBody.character.colour_hair_accessory = changePart.partColourID;
				break;

			case ChangedAppearancePart.Hair:
				characterBody.character.hairstyle = changePart.partID;
				characterBody.character.colour_hair = changePart.partColourID;
				break;

			// Hair colour, facial hair and make-up store their value in partID only.
			case ChangedAppearancePart.HairColour:
				characterBody.character.colour_hair = changePart.partID;
				break;

			case ChangedAppearancePart.FacialHair:
				characterBody.character.facial_hair = changePart.partID;
				break;

			case ChangedAppearancePart.MakeUp:
				characterBody.character.make_up = changePart.partID;
				break;

			case ChangedAppearancePart.Glasses:
				characterBody.character.glasses = changePart.partID;
				characterBody.character.colour_glasses = changePart.partColourID;
				break;

			case ChangedAppearancePart.Earring:
				characterBody.character.earring = changePart.partID;
				characterBody.character.colour_earring = changePart.partColourID;
				break;

			case ChangedAppearancePart.InnerClothes:
				characterBody.character.clothing_inner = changePart.partID;
				characterBody.character.colour_clothes_inner = changePart.partColourID;
				break;

			case ChangedAppearancePart.OuterClothes:
				characterBody.character.clothing_outer = changePart.partID;
				characterBody.character.colour_clothes_outer = changePart.partColourID;
				break;
		}

		// After regenerating, the expression for correctDecision is applied again and the animator
		// is snapped.
		characterBody.GenerateCharacter ();

		if (correctDecision)
		{
			characterBody.charAnim.ChangeExpression ("ecstatic player");
		}
		else
		{
			characterBody.charAnim.ChangeExpression ("distraught player");
		}

		characterBody.charAnim.SnapPlayer ();
	}

	/// <summary>
	/// Shows the kitty's spot-the-difference title message at a fixed offset and 0.85 scale, with
	/// its appear sound.
	/// </summary>
	void ShowKitty ()
	{
		Vector3 messageOffset = new Vector3 (-114, 280, 0);

		string eventHash = (string)ConversationData.englishText["#kittyspot01"];
		string expression = Top.Kitty.GetHUDExpression ("#kittyspot01");

		Top.Kitty.ShowTitleMessage (eventHash, expression, messageOffset);
		Top.Kitty.SetScale (0.85f);
		Top.Kitty.MakeCurrentMessageGlitzy ();

		spotTheDifference.restaurantFlow.PlaySoundEffect (kittyAppearAudio);
	}

	/// <summary>
	/// Clears the callback first so it fires only once.
	/// </summary>
	void OnTutorialComplete (string hash)
	{
		Top.SetTutorialCallback (null);
		ShowKitty ();
	}

	/// <summary>
	/// The kitty is shown again only after the not-enough-coins comment and only while no category
	/// is selected. SelectAppearance hides kitty messages once a category is picked.
	/// </summary>
	void OnMessageFinished (string hash)
	{
		Top.Kitty.MessageFinished = null;

		if (hash == "#kitty_not_enough_coins" && !partParent.activeSelf)
		{
			ShowKitty ();
		}
	}
}
