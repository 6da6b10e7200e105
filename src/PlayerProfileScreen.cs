/*
 * Shows the player's profile. Populate builds a separate Character for characterBody from
 * Player.character's export, fills the repeated name, gender, birthday and horoscope widgets, the
 * personality icons, the level bar and the reputation arrow, then syncs the online toggle. Panels
 * are swapped by activating one GameObject and hiding the others. Two flags drive the online flow:
 * doingToggleSetup makes the toggle callback ignore changes made by SetupOnlineStatus, and
 * createAvatarOnClose makes BackToMainMenu add an OnlineCharacter after the player opts in.
 * Turning online off goes through disableOnlineGUI and needs a confirm or cancel call.
 */
using UnityEngine;

public class PlayerProfileScreen : MonoBehaviour
{
    #region Fields

    public MainMenu1 mainMenu;
    public SwapProfileScreen swapProfileScreen;

    public GameObject homeGUI;
    public GameObject deleteGUI;
    public GameObject editGUI;
    public GameObject disableOnlineGUI;
    public CharacterBody characterBody;
    public UISprite questionMark;

    /// <summary>
    /// Populate writes name, birthday, horoscope and gender at indexes 0 to 2, so each of these
    /// arrays needs at least three elements; personality and personalityLabels need five, and
    /// levelNumberText and arrowRotate need two.
    /// </summary>
    public UILabel[] characterName;
    public UILabel[] birthday;
    public UILabel[] horoscopeLabel;
    public UISprite[] genderSprite;
    public UISprite sexualitySprite;
    public UISprite[] horoscopeSprite;
    public UISprite[] personality;
    public UILabel[] personalityLabels;
    public UISprite hairColourSprite;
    public UISprite eyeColourSprite;
    public UISlider levelSlider;
    public GameObject[] arrowRotate;
    public UILabel[] levelNumberText;
    public UILabel jobTitle;
    public UILabel reputationText;
    /// <summary>
    /// Read at indexes 0 to 4 by GetReputationColourFromLevel, so it needs five entries.
    /// </summary>
    public Color[] levelColour;

    public UIToggle onlineToggle;
    public UILabel onlineLabel;

    /// <summary>
    /// Raised by SetupOnlineStatus just before it changes onlineToggle.value from code, so the
    /// resulting OnOnlineToggleChanged call skips its user handling once and then clears the flag.
    /// </summary>
    private bool doingToggleSetup;
    /// <summary>
    /// True only after the player switches online from off to on during this visit; it is cleared
    /// by SetupOnlineStatus and ConfirmOnlineDisabled, and read by BackToMainMenu.
    /// </summary>
    private bool createAvatarOnClose;

    public AudioSource audioSource;
    public AudioClip[] openAudio;
    public AudioClip editProfileAudio;
    public AudioClip kittyDisapproveAudio;

    #endregion Fields

    #region Methods

    public void Populate()
    {
        Debug.Log("Player Online ID = " + Player.onlineID);
        
        // Resets to the home panel and hides the delete, edit, disable-online and profile-swap
        // panels, whichever was left open.
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(homeGUI, true);
        NGUITools.SetActive(deleteGUI, false);
        NGUITools.SetActive(editGUI, false);
        NGUITools.SetActive(disableOnlineGUI, false);
        NGUITools.SetActive(swapProfileScreen.gameObject, false);

        // characterBody gets a new Character filled from the export of Player.character instead of
        // the player's own object, and it is then rebuilt and shown in place of the question mark.
        characterBody.character = ScriptableObject.CreateInstance<Character>();
        characterBody.character.CharacterImport(Player.character.CharacterExport());
        characterBody.GenerateCharacter();
        NGUITools.SetActive(characterBody.gameObject, true);
        NGUITools.SetActive(questionMark.gameObject, false);

        characterName[0].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
        characterName[1].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
        characterName[2].text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;

        // genderNumber 0 selects the male sprite; any other value selects female.
        if (characterBody.character.genderNumber == 0) // male
        {
            genderSprite[0].spriteName = "male";
            genderSprite[1].spriteName = "male";
            genderSprite[2].spriteName = "male";
        }
        else // female
        {
            genderSprite[0].spriteName = "female";
            genderSprite[1].spriteName = "female";
            genderSprite[2].spriteName = "female";
        }

        // likesNumber 0 is male, 1 is female, and any other value shows both.
        if (characterBody.character.likesNumber == 0) // male
        {
            sexualitySprite.spriteName = "male";
        }
        else if (characterBody.character.likesNumber == 1) // female
        {
            sexualitySprite.spriteName = "female";
        }
        else // both
        {
            sexualitySprite.spriteName = "both_gender";
        }

        // Sprite names have just changed, so each sprite is resized to its new image's native
        // size.
        genderSprite[0].MakePixelPerfect();
        sexualitySprite.MakePixelPerfect();
        genderSprite[1].MakePixelPerfect();
        genderSprite[2].MakePixelPerfect();

        // Column 1 of the eye colour row is a slash-separated red/green/blue string in 0–255, and
        // each part is divided by 255 to fit Unity's 0–1 Color; for example "255/128/0" gives (1,
        // about 0.5, 0). float.Parse throws if a part is not a number.
        string[] eyesStrings = CharacterData.colour_eyes[characterBody.character.eyeColourPreference][1].Split("/"[0]);
        float eyesRed = float.Parse(eyesStrings[0]) / 255;
        float eyesGreen = float.Parse(eyesStrings[1]) / 255;
        float eyesBlue = float.Parse(eyesStrings[2]) / 255;
        eyeColourSprite.color = new Color(eyesRed, eyesGreen, eyesBlue);

        // Hair colour is read from colour_hair_female by hairColourPreference and converted in the
        // same way as the eye colour.
        string[] hairStrings = CharacterData.colour_hair_female[characterBody.character.hairColourPreference][1].Split("/"[0]);
        float hairRed = float.Parse(hairStrings[0]) / 255;
        float hairGreen = float.Parse(hairStrings[1]) / 255;
        float hairBlue = float.Parse(hairStrings[2]) / 255;
        hairColourSprite.color = new Color(hairRed, hairGreen, hairBlue);

        FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[0]);
        FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[1]);
        FillHoroscope(characterBody.character.horoscopeNumber, horoscopeSprite[2]);

        // The month name comes from the text key "#months" followed by the month number, so month
        // 3 reads "#months3"; the day number follows after a space.
        birthday[0].text = ConversationData.englishText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
        birthday[1].text = ConversationData.englishText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
        birthday[2].text = ConversationData.englishText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;

        horoscopeLabel[0].text = characterBody.character.horoscopeText;
        horoscopeLabel[1].text = characterBody.character.horoscopeText;
        horoscopeLabel[2].text = characterBody.character.horoscopeText;

        FillPersonality(characterBody.character);

        // Column 2 of the level_thresholds row for the current level is parsed as the XP base. The
        // slider shows (xpTotal - base) / (nextLevelXP - base); for example, base 100, next 200
        // and total 150 give 0.5.
        int nextThreshhold = int.Parse(ConversationData.level_thresholds[Player.level][2]);
        levelNumberText[0].text = Player.level + "";
        levelNumberText[1].text = Player.level + "";
        jobTitle.text = ConversationData.level_thresholds[Player.level][1];
        levelSlider.value = (float)(Player.xpTotal - nextThreshhold) / (float)(Player.nextLevelXP - nextThreshhold);

        UpdateReputationTextFromLevel(Player.reputationLevel);

        // Arrow:
        arrowRotate[0].transform.localEulerAngles = new Vector3(0, 0, Player.reputationTotal * -1.8f);
        // Each reputation point turns both arrows by -1.8 degrees about Z, so 100 points give -180
        // degrees, a half turn.
        arrowRotate[1].transform.localEulerAngles = new Vector3(0, 0, Player.reputationTotal * -1.8f);

        // SetupOnlineStatus runs last before the sound, so any pending createAvatarOnClose from an
        // earlier visit is dropped when the screen reopens.
        CharacterExpressionFromLevel(Player.reputationLevel);
        SetupOnlineStatus();
        // Random.Range with ints excludes the upper bound, so any clip from index 0 to Length-1
        // can play; an empty openAudio array makes index 0 out of range.
        audioSource.PlayOneShot(openAudio[Random.Range(0, openAudio.Length)]);
    }

    public void EditCharacter()
    {
        // Hides this whole screen and hands over to the character creation screen through
        // mainMenu, moving the menu animations offscreen.
        NGUITools.SetActive(gameObject, false);
        mainMenu.createCharacter.Populate();
        mainMenu.menuAnimation.SetAllOffscreen();
        mainMenu.flowMainMenu.flowTop.sfxAudioSource.PlayOneShot(editProfileAudio);
    }

    public void SwitchProfile()
    {
        // The screen stays active but the home panel is hidden, so the populated swapProfileScreen
        // shows in its place.
        NGUITools.SetActive(gameObject, true);
        NGUITools.SetActive(homeGUI, false);
        swapProfileScreen.Populate();
    }

    public void BackToMainMenu()
    {
        // An OnlineCharacter component is added to Top.go only when online was switched on during
        // this visit; each such return adds another component.
        if (createAvatarOnClose)
        {
            OnlineCharacter onlineCharacter = Top.go.AddComponent<OnlineCharacter>();
            onlineCharacter.UpdateLocalPlayer();
        }


        mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
        mainMenu.BackToMainScreen(false);
    }

    public void DeleteProfileGUI()
    {
        // Shows the delete confirmation panel with a distraught face; NewGame holds the deletion
        // steps.
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(deleteGUI, true);
        NGUITools.SetActive(editGUI, false);
        characterBody.charAnim.ChangeExpression("distraught player");
        mainMenu.PlaySelectionSFX();
    }

    public void EditCharacterGUI()
    {
        // Shows the edit confirmation panel with a worried face; EditCharacter performs the switch
        // to character creation.
        NGUITools.SetActive(homeGUI, false);
        NGUITools.SetActive(deleteGUI, false);
        NGUITools.SetActive(editGUI, true);
        characterBody.charAnim.ChangeExpression("worried player");
        mainMenu.PlaySelectionSFX();
    }

    public void NewGame()
    {
        // Deletes the saved "GameA" player slot, the online high score entry and the online
        // character for Player.character, then goes back to the title screen.
        SwapProfileScreen.DeletePlayer("GameA");
        OnlineHighScores.Instance.DeletePlayer();
        OnlineCharacter onlineCharacter = Top.go.AddComponent<OnlineCharacter>();
        onlineCharacter.DeleteCharacter(Player.character);
        mainMenu.flowMainMenu.flowTop.BackToTitleScreen();
    }

    private void UpdateReputationTextFromLevel(int reputationLevel)
    {
        reputationText.text = GetReputationTextFromLevel(reputationLevel);
        reputationText.color = GetReputationColourFromLevel(reputationLevel);
    }

    public string GetReputationTextFromLevel(int reputationLevel)
    {
        // Levels 0 and 1 share #title01, and any value outside 0–5 falls back to it; levels 2 to 5
        // map to #title02 to #title05. The cast expects the text table entry to be a string.
        switch (reputationLevel)
        {
            case 0:
                return (string)ConversationData.englishText["#title01"];
            case 1:
                return (string)ConversationData.englishText["#title01"];
            case 2:
                return (string)ConversationData.englishText["#title02"];
            case 3:
                return (string)ConversationData.englishText["#title03"];
            case 4:
                return (string)ConversationData.englishText["#title04"];
            case 5:
                return (string)ConversationData.englishText["#title05"];
            default:
                return (string)ConversationData.englishText["#title01"];
        }
    }

    public Color GetReputationColourFromLevel(int reputationLevel)
    {
        // Uses the same grouping as GetReputationTextFromLevel: levels 2 to 5 take entries 1 to 4,
        // and every other value takes entry 0.
        switch (reputationLevel)
        {
            case 0:
                return levelColour[0];
            case 1:
                return levelColour[0];
            case 2:
                return levelColour[1];
            case 3:
                return levelColour[2];
            case 4:
                return levelColour[3];
            case 5:
                return levelColour[4];
            default:
                return levelColour[0];
        }
    }

    private void FillHoroscope(int horoscopeNumber, UISprite sprite)
    {
        // Numbers 0 to 11 pick a zodiac sprite in the "Horoscope 1" atlas, starting at Aries. Any
        // other value only logs an error and leaves the sprite's previous name in place.
        switch (horoscopeNumber)
        {
            case 0:
                sprite.spriteName = "Horoscope 1/Aries";
                break;
            case 1:
                sprite.spriteName = "Horoscope 1/Taurus";
                break;
            case 2:
                sprite.spriteName = "Horoscope 1/Gemini";
                break;
            case 3:
                sprite.spriteName = "Horoscope 1/Cancer";
                break;
            case 4:
                sprite.spriteName = "Horoscope 1/Leo";
                break;
            case 5:
                sprite.spriteName = "Horoscope 1/Virgo";
                break;
            case 6:
                sprite.spriteName = "Horoscope 1/Libra";
                break;
            case 7:
                sprite.spriteName = "Horoscope 1/Scorpio";
                break;
            case 8:
                sprite.spriteName = "Horoscope 1/Sagittarius";
                break;
            case 9:
                sprite.spriteName = "Horoscope 1/Capricorn";
                break;
            case 10:
                sprite.spriteName = "Horoscope 1/Aquarius";
                break;
            case 11:
                sprite.spriteName = "Horoscope 1/Pisces";
                break;
            default:
                Debug.LogError("error with horoscope number");
                break;
        }
    }

    private void FillPersonality(Character character)
    {
        // Each of the five boolean traits fills one slot, 0 to 4, with one of two sprites and text
        // keys. True picks the odd key (#perscat01, 03, 05, 07, 09) and false the even key after
        // it.
        if (character.pActive)
        {
            personality[0].spriteName = "active";
            personalityLabels[0].text = (string)ConversationData.englishText["#perscat01"];
        }
        else
        {
            personality[0].spriteName = "relaxed";
            personalityLabels[0].text = (string)ConversationData.englishText["#perscat02"];
        }

        if (character.pControl)
        {
            personality[1].spriteName = "control";
            personalityLabels[1].text = (string)ConversationData.englishText["#perscat03"];
        }
        else
        {
            personality[1].spriteName = "free";
            personalityLabels[1].text = (string)ConversationData.englishText["#perscat04"];
        }

        if (character.pIntro)
        {
            personality[2].spriteName = "introvert";
            personalityLabels[2].text = (string)ConversationData.englishText["#perscat05"];
        }
        else
        {
            personality[2].spriteName = "extrovert";
            personalityLabels[2].text = (string)ConversationData.englishText["#perscat06"];
        }

        if (character.pOld)
        {
            personality[3].spriteName = "oldschool";
            personalityLabels[3].text = (string)ConversationData.englishText["#perscat07"];
        }
        else
        {
            personality[3].spriteName = "experimental";
            personalityLabels[3].text = (string)ConversationData.englishText["#perscat08"];
        }

        if (character.pRom)
        {
            personality[4].spriteName = "romantic";
            personalityLabels[4].text = (string)ConversationData.englishText["#perscat09"];
        }
        else
        {
            personality[4].spriteName = "spicy";
            personalityLabels[4].text = (string)ConversationData.englishText["#perscat10"];
        }

        // Resizes every personality icon after its sprite name is set.
        personality[0].MakePixelPerfect();
        personality[1].MakePixelPerfect();
        personality[2].MakePixelPerfect();
        personality[3].MakePixelPerfect();
        personality[4].MakePixelPerfect();
    }

    private void CharacterExpressionFromLevel(int reputationLevel)
    {
        // Levels 0 and 1 and any out-of-range value show sad; 2 shows default, 3 content, 4 happy
        // and 5 ecstatic. SnapPlayer is called after the change in every case.
        switch (reputationLevel)
        {
            case 0:
                characterBody.charAnim.ChangeExpression("sad");
                break;
            case 1:
                characterBody.charAnim.ChangeExpression("sad");
                break;
            case 2:
                characterBody.charAnim.ChangeExpression("default");
                break;
            case 3:
                characterBody.charAnim.ChangeExpression("content");
                break;
            case 4:
                characterBody.charAnim.ChangeExpression("happy");
                break;
            case 5:
                characterBody.charAnim.ChangeExpression("ecstatic");
                break;
            default:
                characterBody.charAnim.ChangeExpression("sad");
                break;
        }

        characterBody.charAnim.SnapPlayer();
    }

    // online

    private void SetupOnlineStatus()
    {
        // The flag is raised only when the assignment below changes the toggle's value, so the
        // change notification it causes is treated as setup and not as a user action.
        if (Player.onlineOptIn != onlineToggle.value)
        {
            doingToggleSetup = true;
        }

        if (Player.onlineOptIn) // online
        {
            onlineLabel.text = "Online Enabled";
            onlineToggle.value = true;
        }
        else // offline
        {
            onlineLabel.text = "Online Disabled";
            onlineToggle.value = false;
        }

        // Any pending avatar upload is dropped here; CancelOnlineDisabled saves the flag before
        // this call and restores it afterwards.
        createAvatarOnClose = false;
    }

    public void OnOnlineToggleChanged()
    {
        // Setup-driven changes skip this block. The flag is cleared at the end in both cases, so
        // the next change counts as the player's.
        if (!doingToggleSetup)
        {
            if (onlineToggle.value) // turn on
            {
                onlineLabel.text = "Online Enabled";

                // Only a real change from off to on marks the avatar for creation on close;
                // turning on while already opted in only updates the label.
                if (Player.onlineOptIn == false)
                {
                    Player.onlineOptIn = true;
                    createAvatarOnClose = true;

                    mainMenu.PlayContinueSFX();
                }
            }
            else // turn off
            {
                // Turning off does not change Player.onlineOptIn yet. It opens disableOnlineGUI,
                // and ConfirmOnlineDisabled or CancelOnlineDisabled completes the choice.
                NGUITools.SetActive(disableOnlineGUI, true);
                NGUITools.SetActive(homeGUI, false);
                mainMenu.PlaySelectionSFX();
                characterBody.charAnim.ChangeExpression("sad player");
            }
        }

        doingToggleSetup = false;
    }

    public void ConfirmOnlineDisabled()
    {
        // Clears the opt-in, deletes the player's stats record and online character, blanks the
        // online and Facebook identifiers and saves. A later opt-in therefore starts with empty
        // IDs and no pending upload.
        Player.onlineOptIn = false;
        PlayerStatsDB.Instance.DeletePlayer();
        OnlineCharacter onlineCharacter = Top.go.AddComponent<OnlineCharacter>();
        onlineCharacter.DeleteCharacter(Player.character);
        onlineLabel.text = "Online Disabled";
        NGUITools.SetActive(disableOnlineGUI, false);
        NGUITools.SetActive(homeGUI, true);
        Player.onlineID = string.Empty;
        Player.facebookID = string.Empty;
        Player.facebookName = string.Empty;
        Player.SaveGame();
        createAvatarOnClose = false;
        audioSource.PlayOneShot(kittyDisapproveAudio);
    }

    public void CancelOnlineDisabled()
    {
        // Opt-in is set back to true before SetupOnlineStatus, so the mismatch with the off toggle
        // raises doingToggleSetup and the toggle is turned back on silently. createAvatarOnClose
        // is saved first because SetupOnlineStatus clears it, so an opt-in made earlier in this
        // visit still uploads on close.
        Player.onlineOptIn = true;

        bool keepAvatarOnClose = createAvatarOnClose;
        SetupOnlineStatus();
        createAvatarOnClose = keepAvatarOnClose;
        NGUITools.SetActive(disableOnlineGUI, false);
        NGUITools.SetActive(homeGUI, true);

        mainMenu.audioSource.PlayOneShot(mainMenu.backAudio);
        // Replaces the sad face that was shown when the disable panel opened.
        CharacterExpressionFromLevel(Player.reputationLevel);
    }

    public void ShowAchievements()
    {
        mainMenu.ShowAchievementsScreen();
        mainMenu.PlaySelectionSFX();
    }

    #endregion Methods
}
