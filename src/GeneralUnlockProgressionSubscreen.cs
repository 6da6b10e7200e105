/*
 * Shows a popup for an unlock, chosen by progression index. Indices 15 to 18 set a shop icon and
 * start a kitty tutorial, and the continue button appears 0.2 seconds after that message finishes.
 * Any other index leaves the icon as it was and shows continue after 2 seconds. ContinuePressed
 * passes the index back to progressionSubscreen and returns to the main menu.
 */
#region Using Directives

using UnityEngine;
using System.Collections;

#endregion //Using Directives

public class GeneralUnlockProgressionSubscreen : MonoBehaviour
{
	public ProgressionSubscreen progressionSubscreen;
	public UISprite iconSprite;
	public GameObject itemObject;
	public GameObject continueButtonObject;
	
	private int progressionIndex;

    public void Populate(int progressionUnlock)
	{
		NGUITools.SetActive(gameObject, true);

		progressionIndex = progressionUnlock;

        KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
        kittyMessageUI.position = KittyMessageScreenPosition.BottomCenter;

        bool showKittyMessage = false;

		switch(progressionUnlock)
		{
		case 17: 
            iconSprite.spriteName = "shop_security";
            Top.Kitty.ShowTutorial("#tutorial35", kittyMessageUI );
            showKittyMessage = true;
			break;
		case 18: 
			iconSprite.spriteName = "shop_radio";
			Top.Kitty.ShowTutorial("#tutorial36", kittyMessageUI );
			showKittyMessage = true;
			break;
		case 15: 
			iconSprite.spriteName = "shop_pleasure";
			Top.Kitty.ShowTutorial("#tutorial37", kittyMessageUI );
			showKittyMessage = true;
			break;
		case 16: 
			iconSprite.spriteName = "shop_bad_habits";
			Top.Kitty.ShowTutorial("#tutorial38", kittyMessageUI );
			showKittyMessage = true;
			break;
		}

		if (showKittyMessage)
		{
			// OnKittyMessageFinished clears this callback again, so it runs only once for this
			// popup.
			Top.Kitty.MessageFinished = OnKittyMessageFinished;
		}
		else
		{
			StartCoroutine(ShowContinueButtonAfterDelay(2.0f));
		}

		// This runs after the coroutine has started, but the coroutine waits before showing
		// continue, so continue is hidden now and shown later.
		NGUITools.SetActive(continueButtonObject, false);
		itemObject.animation.Play("generalBounceIn");
	}
	
	public void ContinuePressed()
	{
		animation.Play("generalBounceOut");
		// The index is handed back before ReturnToMainMenu is called, so the main menu side can
		// read it.
		progressionSubscreen.progressionIndex = progressionIndex;
		progressionSubscreen.ReturnToMainMenu();
		progressionSubscreen.mainMenu.PlayContinueSFX();
	}

	private void OnKittyMessageFinished(string hash)
	{
		Top.Kitty.MessageFinished = null;
		StartCoroutine(ShowContinueButtonAfterDelay(0.2f));
	}

	private void ShowContinueButton()
	{
		NGUITools.SetActive(continueButtonObject, true);
		continueButtonObject.animation.Play("generalBounceIn");
	}

	/// <summary>
	/// Used by both paths: 2 seconds with no tutorial, and 0.2 seconds after the kitty message
	/// ends.
	/// </summary>
	private IEnumerator ShowContinueButtonAfterDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowContinueButton();
	}
}
