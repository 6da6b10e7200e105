using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RateGamePopup: MonoBehaviour
{
    #region Methods

    public MainMenu1 mainMenu;
    public GameObject buttonParentObject;

    public void Populate()
    {
        SetActive(true);
        NGUITools.SetActive(buttonParentObject.gameObject, true);

        KittyMessageUI ui = KittyMessageUI.MakeHUD();
        ui.position = KittyMessageScreenPosition.Explicit;
        ui.explicitPosition = TopKittyMessage.MiddleCenterPosition + new Vector3(0, 50, 0);

        string message = ConversationData.GetRowFromID("#kittyrategame01", ConversationData.kitty_hud_messages)[2];
        string expression = Top.Kitty.GetHUDExpression("#kittyrategame01");
        Top.Kitty.ShowMessage(message, expression, ui);
    }

    public void RateButton()
    {
        Debug.Log("Rate My Game Pressed: " + Application.platform);
        
        SocialStuff.RateGame();
        mainMenu.PlaySelectionSFX();
    }

    public void RemindLaterButton()
    {
        mainMenu.PlaySelectionSFX();

        Close();
    }

    public void NoButton()
    {
        mainMenu.PlaySelectionSFX();

        Player.ratedGameStatus = -1;

        Close();
    }

    private void SetActive(bool active)
    {
        // The parent is switched as well, so the popup's container shows and hides together with
        // it.
        NGUITools.SetActiveSelf(gameObject.transform.parent.gameObject, active);
        NGUITools.SetActive(gameObject, active);
    }

    private void Close()
    {
        NGUITools.SetActive(buttonParentObject.gameObject, false);
        Top.Kitty.ForceHide(true);
        StartCoroutine(CloseCoroutine());
    }

    private IEnumerator CloseCoroutine()
    {
        yield return new WaitForSeconds(0.55f);

        mainMenu.BackToMainScreen(true);

        SetActive(false);
    }

    void OnApplicationPause(bool pause)
    {
        // Any resume from a pause marks the game as rated and closes the popup, whether or not the
        // rate button was pressed first.
        if (pause == false)
        {
            // user returning from app store
            Player.ratedGameStatus = 1;
            Close();
        }
    }

    #endregion Methods
}
