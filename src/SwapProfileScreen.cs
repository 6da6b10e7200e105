using UnityEngine;
using System.IO;

public class SwapProfileScreen : MonoBehaviour {
	public MainMenu1 mainMenu;
	public PlayerProfileScreen playerProfileScreen;
	public GameObject deleteGui;
	public PlayerProfileButton[] profileButton;
	public UIButton continueButton;
	public UILabel continueButtonLabel;
	public UILabel profileNameLabel;
	public UILabel deleteProfileName;
	public UIButton deleteButton;
	
	private string[] saveGameNames = {"GameA","GameB","GameC"}; // The three savegame names.
	private bool selectedNewGame;
	private string selectedSaveName = "";
	private string profileName = "";

	public void Populate(){
		NGUITools.SetActive(this.gameObject, true);
		NGUITools.SetActive(deleteGui, false);
		NGUITools.SetActive(playerProfileScreen.characterBody.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.questionMark.gameObject, true);
		NGUITools.SetActive(profileNameLabel.gameObject, false);
		NGUITools.SetActive(continueButton.gameObject, false);
		NGUITools.SetActive(deleteButton.gameObject, false);

		// The loop assumes exactly three profile buttons, one for each entry in saveGameNames.
		for (int i = 0; i < 3; i++) {
			profileButton[i].Populate(saveGameNames[i]);
		}
	}
	
	/// <summary>
	/// Fill the player profile with data.
	/// </summary>
	/// <param name="character">A character with saved post customization data.</param>
	/// <param name="newGame">true if the save file is new.</param>
	/// <param name="saveName">The save name.</param>
	public void FillPlayerProfile(Character character, bool newGame, string saveName){
		selectedNewGame = newGame;
		selectedSaveName = saveName;
		// Populate resets all widgets to the empty state first, and then the new-game or load
		// settings are applied on top.
		Populate();
		NGUITools.SetActive(continueButton.gameObject, true);
		NGUITools.SetActive(profileNameLabel.gameObject, true);
		if(newGame){ // New game settings.
			NGUITools.SetActive(playerProfileScreen.characterBody.gameObject, false);
			NGUITools.SetActive(playerProfileScreen.questionMark.gameObject, true);
			NGUITools.SetActive(deleteButton.gameObject, false);
			continueButtonLabel.text = "Start";
			profileName = "New Game";
		}else{ // Load game settings.
			playerProfileScreen.characterBody.character = character;
			playerProfileScreen.characterBody.GenerateCharacter();
			NGUITools.SetActive(playerProfileScreen.characterBody.gameObject, true);
			NGUITools.SetActive(playerProfileScreen.questionMark.gameObject, false);
			NGUITools.SetActive(deleteButton.gameObject, true);
			continueButtonLabel.text = "Load";
			profileName = character.customFirstName + " " + character.customLastName;
		}
		profileNameLabel.text = profileName;
	}
	
	/// <summary>
	/// Loads the selected save, or starts a new game in its slot.
	/// </summary>
	public void LoadPlayer(){
		if(selectedNewGame){ // Set palyer ready for a new game.
			Player.NewPlayer(selectedSaveName);
		}else{ // Try to load an existing game, or a new game if it is incompatible.
			try{
				Player.LoadGame(selectedSaveName);
			}catch{
				Debug.LogError("Save file incompatible: " + selectedSaveName);
				// An incompatible save file is deleted and the slot is restarted as a new game, so
				// its data is lost rather than retried.
				if(File.Exists(Application.persistentDataPath + "/" + selectedSaveName + ".txt")){
					File.Delete(Application.persistentDataPath + "/" + selectedSaveName + ".txt");
				}
				Player.NewPlayer(selectedSaveName);
			}
		}
		mainMenu.StartCoroutine(mainMenu.MenuFirstLoadCoroutine());
	}
	
	
	/// <summary>
	/// Loads the player externally.
	/// Used by other UI.
	/// </summary>
	/// <param name="fileSlot">File slot.</param>
	public void LoadPlayerExternal(int fileSlot){
		selectedSaveName = saveGameNames[fileSlot];
		// A slot with no save file on disk starts a new game, and an existing one is loaded.
		selectedNewGame = !File.Exists(Application.persistentDataPath + "/" + selectedSaveName + ".txt");
		LoadPlayer();
	}
	
	/// <summary>
	/// Shows the Delete game UI.
	/// </summary>
	public void ShowDeleteGUI(){
		deleteProfileName.text = profileName;
		NGUITools.SetActive(deleteGui, true);
		NGUITools.SetActive(continueButton.gameObject, false);
		NGUITools.SetActive(deleteButton.gameObject, false);
		NGUITools.SetActive(profileNameLabel.gameObject, false);
		for (int i = 0; i < 3; i++) {
			NGUITools.SetActive(profileButton[i].gameObject, false);
		}
	}
	
	/// <summary>
	/// Deletes the player.
	/// </summary>
	/// <param name="saveName">The name and slot of the players save file.</param>
	public static void DeletePlayer(string saveName){
		if(File.Exists(Application.persistentDataPath + "/" + saveName + ".txt")){
			File.Delete(Application.persistentDataPath + "/" + saveName + ".txt");
		}
		// After deletion, a fresh player is saved straight away, so the slot then holds a new-game
		// file instead of being empty.
		Player.NewPlayer(saveName);
		Player.SaveGame();
	}
}
