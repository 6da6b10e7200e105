/*
 * Runs the unlock step for the player's current level. Populate reads column 4 of the
 * type_progression row for Player.level and sends stereotype unlocks through the map, personality
 * unlocks to personalityScreen, and other unlock types to generalUnlockScreen with a fixed
 * progressionIndex. Each path continues through kittyScreen message callbacks, and the stereotype
 * and personality message callbacks end in ReturnToMainMenu. ReturnToMainMenu reports
 * progressionIndex to mainMenu after a short delay, and progressionIndex is the state shared along
 * the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressionSubscreen : MonoBehaviour
{
    #region Fields

    public MainMenu1 mainMenu;

    public GeneralUnlockProgressionSubscreen generalUnlockScreen;
    public PersonalityProgressionSubscreen personalityScreen;
    public MapSubscreen mapScreen;

    public GameObject buttonParent;

    /// <summary>
    /// Created on the first Populate and reused later; ShowKitty shows its messages with this HUD
    /// layout.
    /// </summary>
    private KittyMessageUI kittyMessageUI;

    public UIButton confirmButton;

    /// <summary>
    /// Holds the chosen stereotype index or the fixed number of a general unlock. It is set before
    /// the matching message and passed to mainMenu.ProgressionScreenFinished when the screen
    /// closes.
    /// </summary>
    public int progressionIndex;

    private List<StereotypeButton> stereotypeButtonList = new List<StereotypeButton>();

    #endregion Fields

    #region Methods

    public void Populate()
    {
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(mapScreen.gameObject, false);
        NGUITools.SetActive(generalUnlockScreen.gameObject, false);
        NGUITools.SetActive(personalityScreen.gameObject, false);

        if (kittyMessageUI == null)
        {
            kittyMessageUI = KittyMessageUI.MakeHUD();
            kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
        }

        // A type other than the six checked here does nothing more, which leaves this screen
        // active with every subscreen hidden.
        string type = ConversationData.type_progression[Player.level][4];

        if (type == "stereotype")
        {
            ShowPreMapMessage();
        }
        else if (type == "personality conv")
        {
            personalityScreen.Populate();
        }
        else if (type == "kick clients")
        {
            // Non-stereotype unlocks use fixed progression numbers, which are passed to
            // ShowProgressionMessage and later to generalUnlockScreen.Populate.
            progressionIndex = 17;
            ShowGeneralUnlockMessage();
        }
        else if (type == "radio")
        {
            progressionIndex = 18;
            ShowGeneralUnlockMessage();
        }
        else if (type == "bad habits conv")
        {
            progressionIndex = 16;
            ShowGeneralUnlockMessage();
        }
        else if (type == "guilty pleasures conv")
        {
            progressionIndex = 15;
            ShowGeneralUnlockMessage();
        }
    }

    public void StereotypeSelected(int stereotypeIndex)
    {
        // Called by mapScreen through the handler set in SetupStereotypeUnlock. It stores the
        // chosen stereotype, hides Kitty and starts the bounce-out before the unlock message.
        progressionIndex = stereotypeIndex;
        Top.Kitty.ForceHide(true);
        StartCoroutine(UnlockMapStereotypeCoroutine(progressionIndex));
    }

    public void ReturnToMainMenu()
    {
        // The kitty screen is hidden only if it is still active; the coroutine then closes this
        // screen.
        if (mainMenu.kittyScreen.gameObject.activeSelf)
        {
            mainMenu.kittyScreen.Hide();
        }

        StartCoroutine(ReturnToMainMenuCoroutine());
    }

    private IEnumerator ReturnToMainMenuCoroutine()
    {
        // Waits 0.3 seconds before this screen deactivates and mainMenu is told which unlock
        // finished.
        yield return new WaitForSeconds(0.3f);

        NGUITools.SetActiveSelf(gameObject, false);
        mainMenu.ProgressionScreenFinished(progressionIndex);
    }

    public void ResetButtons()
    {
        for (int i = 0; i < stereotypeButtonList.Count; i++)
        {
            stereotypeButtonList[i].bgSprite.spriteName = "button_pink"; // reset buttons to be non-selected
            NGUITools.SetActive(stereotypeButtonList[i].tick.gameObject, false);
        }
    }

    private void SetupStereotypeUnlock()
    {
        // The map is populated before the selection handler is attached and before the available
        // stereotypes are marked selectable.
        mapScreen.Populate();
        mapScreen.StereotypeSelected = new MapSubscreen.StereotypeHandler(StereotypeSelected);
        SetupSelectableStereotype();
    }

    private void SetupSelectableStereotype()
    {
        List<int> availableStereotypes = GetAvailableStereotypeList();

        for (int i = 0; i < availableStereotypes.Count; i++)
        {
            mapScreen.SetStereotypeSelectable(availableStereotypes[i]);
        }
    }

    private List<int> GetAvailableStereotypeList()
    {
        // Walks type_progression rows 1 to 10 in order, parses column 1 as a StereoType name, and
        // keeps the values not yet unlocked until it has three. For example, if the first two rows
        // are unlocked, rows 3 to 5 supply the choices; if fewer than three remain, all of them
        // are returned. Enum.Parse throws on a name that is not a StereoType member.
        int count = 3;
        List<int> stereotypeList = new List<int>();

        for (int i = 1; i < 11; i++) // starting at 1 to ignore tutorial
        {
            string stereotypeName = ConversationData.type_progression[i][1];
            int stereotypeIndex = (int)System.Enum.Parse(typeof(StereoType), stereotypeName);

            if (Progression.stereotypesUnlocked.Contains(stereotypeIndex) == false)
            {
                stereotypeList.Add(stereotypeIndex);

                if (stereotypeList.Count >= count)
                {
                    break;
                }
            }
        }

        return stereotypeList;
    }

    public void ShowKitty(int lineNumber)
    {
        string expression = ConversationData.kitty_new_player[lineNumber][2];
        string message = ConversationData.kitty_new_player[lineNumber][3];
        Top.Kitty.ShowMessage(message, expression, kittyMessageUI);
    }

    private void ShowPreMapMessage()
    {
        KittyMessageUI kittyMessage = KittyMessageUI.MakeDefault();
        kittyMessage.position = KittyMessageScreenPosition.MiddleCenter;
        // When nothing is unlocked yet, the map opens at once. Otherwise a random Kitty line from
        // columns 4 to 9 of the #kitty_map row is shown with the player's first name filled in,
        // and PreMapMessageFinished opens the map afterwards.
        if (Progression.stereotypesUnlocked.Count == 0) // first play through
        {
            SetupStereotypeUnlock();
        }
        else // not first time, after a month
        {
            string[] row = ConversationData.GetRowFromID("#kitty_map", ConversationData.kitty_introduction);
            string message = row[Random.Range(4, 10)];
            message = message.Replace("@playerfirstname", Player.character.customFirstName);
            mainMenu.kittyScreen.ShowKittyClipboard("#kitty_map", message, PreMapMessageFinished);
        }
    }

    private void ShowStereotypeUnlockMessage(int stereotypeIndex)
    {
        mainMenu.kittyScreen.ShowProgressionMessage(stereotypeIndex, StereotypeMessageFinished);
    }

    public void ShowGeneralUnlockMessage()
    {
        mainMenu.kittyScreen.ShowProgressionMessage(progressionIndex, PreUnlockStoryMessageFinished);
    }

    public void ShowPersonalityUnlockMessage()
    {
        mainMenu.kittyScreen.ShowProgressionMessage(progressionIndex, PersonalityMessageFinished);
    }

    private void PreMapMessageFinished(string hash)
    {
        mainMenu.kittyScreen.Hide();
        SetupStereotypeUnlock();
    }

    private void StereotypeMessageFinished(string hash)
    {
        ReturnToMainMenu();
    }

    private void PreUnlockStoryMessageFinished(string hash)
    {
        // Hides the kitty screen, passing false, and opens the general unlock subscreen for the
        // stored progressionIndex.
        mainMenu.kittyScreen.Hide(false);
        generalUnlockScreen.Populate(progressionIndex);
    }

    private void PersonalityMessageFinished(string hash)
    {
        ReturnToMainMenu();
    }

    private IEnumerator UnlockMapStereotypeCoroutine(int stereotypeIndex)
    {
        // Plays the map's bounce-out, waits half a second, then shows the unlock message; its
        // callback returns to the main menu.
        mapScreen.animation.Play("generalBounceOut");
        yield return new WaitForSeconds(0.5f);
        ShowStereotypeUnlockMessage(stereotypeIndex);
    }

    #endregion Methods
}
