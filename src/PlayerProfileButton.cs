/*
 * Shows one save slot on the profile selection screen. Populate looks for the named save file in
 * persistent storage and loads it through Player. If the file is missing, fails to load or has no
 * created character, the slot shows as "New Game". Otherwise it shows a copy of the saved
 * character's name, the save time, the level and a reputation dial. ChooseProfileButton passes
 * that character, the new-game flag and the save name to SwapProfileScreen.
 */
using UnityEngine;
using System;
using System.IO;

public class PlayerProfileButton : MonoBehaviour
{

    public SwapProfileScreen swapProfileScreen;
    public UILabel profileNameLabel;
    public UILabel profileDateLabel;
    public UILabel profileLevelLabel;
    public UISprite profileButtonBackground;
    public GameObject profileRepArrow;

    private bool newGame;
    private int profileLevel;
    private int profileReputation;
    private DateTime playerDateTime;
    private Character profileCharacter;

    private string profileSaveName = string.Empty;

    public void Populate(string playerName)
    {
        newGame = true;
        NGUITools.SetActive(this.gameObject, true);
        profileSaveName = playerName;

        // The save file is the profile name plus ".txt" inside Application.persistentDataPath.
        if (File.Exists(Application.persistentDataPath + "/" + profileSaveName + ".txt")) {
            try {
                // Loading writes into Player's state; the values below are read back from Player
                // straight after this call.
                Player.LoadGame(profileSaveName);
                if (Player.createdCharacter)
                    newGame = false;
                else
                    newGame = true;
            } catch {
                // Any exception while loading is treated as an unusable save, so the slot falls
                // back to New Game.
                Debug.LogError("Save file incompatible: " + profileSaveName);
                newGame = true;
            }
        } else
            newGame = true;
        

        if (newGame) {
            profileNameLabel.text = "New Game";
            profileButtonBackground.spriteName = "button_yellow";
            NGUITools.SetActive(profileDateLabel.gameObject, false);
            NGUITools.SetActive(profileLevelLabel.transform.parent.gameObject, false);
            NGUITools.SetActive(profileRepArrow.transform.parent.gameObject, false);
        } else {
            profileLevel = Player.level;
            profileReputation = Player.reputationTotal;
            playerDateTime = Player.dateTime;
            // Exporting and importing into a new instance gives this button its own Character,
            // independent of the Player's after later loads.
            profileCharacter = ScriptableObject.CreateInstance<Character>();
                        profileCharacter.CharacterImport(Player.character.CharacterExport());
            profileNameLabel.text = profileCharacter.customFirstName + " " + profileCharacter.customLastName;
            profileDateLabel.text = playerDateTime.ToString("f");
            profileLevelLabel.text = profileLevel.ToString() + "";
            // Reputation turns the arrow 1.8 degrees clockwise per point, e.g. 50 gives -90 and
            // 100 gives -180 degrees.
            profileRepArrow.transform.localEulerAngles = new Vector3(0, 0, profileReputation * -1.8f);
            profileButtonBackground.spriteName = "button_pink";
            NGUITools.SetActive(profileDateLabel.gameObject, true);
            NGUITools.SetActive(profileLevelLabel.transform.parent.gameObject, true);
            NGUITools.SetActive(profileRepArrow.transform.parent.gameObject, true);
        }
    }

    public void ChooseProfileButton()
    {
        // For a New Game slot, profileCharacter has not been set by Populate and is passed as it
        // stands.
        swapProfileScreen.FillPlayerProfile(profileCharacter, newGame, profileSaveName);
        profileButtonBackground.spriteName = "button_green";
    }
}
