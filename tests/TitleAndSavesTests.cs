using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniJSON;
using UnityEngine;
using Xunit;

/// <summary>
/// The title screen, the three save slots, saving and loading through SaveHelper, Cryptography and the native plugin,
/// and the player profile screen.
/// </summary>
public class TitleAndSavesTests
{
	static string SaveFile(string slot)
	{
		return Application.persistentDataPath + "/" + slot + ".txt";
	}

	// The game from its start to the main menu hub.
	static void StartToMainMenu()
	{
		Program.Start(null);
		Engine.Run(1f);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(9f);
	}

	// A restart: the engine and its objects go, the save folder stays, and the game starts again from the title.
	static void Restart()
	{
		Engine.Reset();
		Program.Start(null);
		Engine.Run(1f);
	}

	// What character creation leaves behind, then the profile screen's way back saves it.
	static void MakeCharacterAndSave(string firstName, uint coins)
	{
		Player.character.customFirstName = firstName;
		Player.character.customLastName = "Smith";
		Player.createdCharacter = true;
		Top.AddCoinsToPlayer(coins);
		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.BackToMainMenu");
	}

	static List<string> SlotLabels()
	{
		SwapProfileScreen swap = Engine.FindAll<SwapProfileScreen>().First();
		return swap.profileButton.Take(3).Select(b => b.profileNameLabel.text).ToList();
	}

	static Dictionary<string, object> SaveWithoutTime()
	{
		Dictionary<string, object> save = Json.Deserialize(Player.SaveToJSON()) as Dictionary<string, object>;
		// The times of the save and of the last access to the stats move on by themselves.
		save.Remove("datetime");
		((save["top"] as Dictionary<string, object>)["playerStats"] as Dictionary<string, object>).Remove("lastAccessDateTime");
		return save;
	}

	// JSON text with every object's keys in order (the tutorial and achievement tables are Hashtables).
	static string Canonical(object value)
	{
		if (value is Dictionary<string, object> dict)
			return "{" + string.Join(",", dict.Keys.OrderBy(k => k, System.StringComparer.Ordinal).Select(k => k + ":" + Canonical(dict[k]))) + "}";
		if (value is List<object> list)
			return "[" + string.Join(",", list.Select(Canonical)) + "]";
		return Json.Serialize(value);
	}

	[Fact]
	public void AGameSavedInSlotAComesBackOnTheTitleScreenAfterARestart()
	{
		GameFixture.Reset();
		Program.Start(null);
		Engine.Run(1f);
		// No save yet: the title keeps Top's temporary player, and the main menu starts a new game in slot A.
		Assert.Equal("TempGame", Player.saveName);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(9f);
		Assert.Equal("GameA", Player.saveName);
		Assert.False(File.Exists(SaveFile("GameA")));
		Player.xpTotal = 600;
		Player.UpdateLevel();
		Progression.UnlockProgression(2);
		ShopScreen.UnlockItem(11);
		Top.UnlockAchievement("#achievement01");
		Player.tutorial.SetMessageSeen("#tutorial02");
		Player.highscoreSaveData.UpdateTableRank("weekly", 4, 2);
		Top.Stats.UpdateStat("Dates Completed", 3);
		MakeCharacterAndSave("Ann", 250);
		Assert.True(File.Exists(SaveFile("GameA")));
		// One encrypted line that the plugin turns back into the JSON.
		string[] lines = File.ReadAllLines(SaveFile("GameA"));
		Assert.Single(lines);
		Assert.DoesNotContain("customFirstName", lines[0]);
		Assert.Contains("\"customFirstName\":\"Ann\"", Cryptography.Decrypt(lines[0]));
		Dictionary<string, object> saved = SaveWithoutTime();

		Restart();
		TitleScreen title = Engine.FindAll<TitleScreen>().First();
		Assert.Equal("GameA", Player.saveName);
		Assert.Same(Player.character, title.body.character);
		Assert.True(title.body.gameObject.activeInHierarchy);
		Assert.Equal("Ann", Player.character.customFirstName);
		Assert.Equal(250u, Player.GetCoins());
		Assert.True(Player.level > 1);
		Assert.Contains(2, Progression.stereotypesUnlocked);
		Assert.Contains(2, Progression.restaurantsUnlocked);
		Assert.True(Player.achievementManager.IsUnlocked("#achievement01"));
		Assert.True(Player.tutorial.HasSeenMessage("#tutorial02"));
		Assert.Equal(2, Player.highscoreSaveData.GetBestRank("weekly"));
		Assert.Equal(3f, Top.Stats.GetStatValue("Dates Completed"));
		// Everything else that was saved comes back the same (the characters, lobby, database, letters, flags).
		Dictionary<string, object> loaded = SaveWithoutTime();
		foreach (string key in saved.Keys)
			Assert.Equal(Canonical(saved[key]), Canonical(loaded[key]));

		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(9f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("GameA", Player.saveName);
	}

	[Fact]
	public void ASecondProfileInSlotBLoadsAndSwitches()
	{
		GameFixture.Reset();
		StartToMainMenu();
		MakeCharacterAndSave("Ann", 250);

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.SwitchProfile");
		Assert.Equal(new[] { "Ann Smith", "New Game", "New Game" }, SlotLabels());
		Program.Click("PlayerProfileButton.ChooseProfileButton", "1");
		Program.Click("SwapProfileScreen.LoadPlayer");
		Engine.Run(1f);
		Assert.Equal("GameB", Player.saveName);
		Assert.Equal(0u, Player.GetCoins());
		Assert.False(Player.createdCharacter);
		MakeCharacterAndSave("Bob", 40);

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.SwitchProfile");
		Assert.Equal(new[] { "Ann Smith", "Bob Smith", "New Game" }, SlotLabels());
		Program.Click("PlayerProfileButton.ChooseProfileButton", "0");
		Assert.Equal("Ann Smith", Engine.FindAll<SwapProfileScreen>().First().profileNameLabel.text);
		Program.Click("SwapProfileScreen.LoadPlayer");
		Assert.Equal("GameA", Player.saveName);
		Assert.Equal("Ann", Player.character.customFirstName);
		Assert.Equal(250u, Player.GetCoins());
	}

	[Fact]
	public void NewGameDeletesSlotAAndItShowsAsANewGame()
	{
		GameFixture.Reset();
		StartToMainMenu();
		MakeCharacterAndSave("Ann", 250);

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.DeleteProfileGUI");
		Program.Click("PlayerProfileScreen.NewGame");
		// The slot holds a fresh save straight away.
		Assert.True(File.Exists(SaveFile("GameA")));
		Assert.Equal("GameA", Player.saveName);
		Assert.False(Player.createdCharacter);
		Assert.Equal(0u, Player.GetCoins());
		Engine.Run(9f);
		Assert.Equal(1, Application.loadedLevel);

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.SwitchProfile");
		Assert.Equal(new[] { "New Game", "New Game", "New Game" }, SlotLabels());
	}

	[Fact]
	public void AnUnreadableSaveIsDeletedAndTheGameGoesOnWithANewPlayer()
	{
		GameFixture.Reset();
		File.WriteAllText(SaveFile("GameA"), "this is not a save\n");
		Program.Start(null);
		// A tap before "tap to continue" shows (half a second) is ignored.
		Program.Click("TitleScreen.GoToMainMenu");
		Assert.Equal((int)Top.TopFlow.TitleScreen, Top.Instance.topStage);
		Engine.Run(1f);
		Assert.False(File.Exists(SaveFile("GameA")));
		Assert.Equal("GameA", Player.saveName);
		Assert.False(Player.createdCharacter);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(9f);
		Assert.Equal(1, Application.loadedLevel);
		// The main menu's first pass saves the new player into the slot.
		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.BackToMainMenu");
		Assert.True(File.Exists(SaveFile("GameA")));
	}

	[Fact]
	public void TheProfileScreenShowsTheIdCardAndLeadsToEditingAndAchievements()
	{
		GameFixture.Reset();
		StartToMainMenu();
		Player.character.customFirstName = "Ann";
		Player.character.customLastName = "Smith";
		PlayerProfileScreen profile = Engine.FindAll<PlayerProfileScreen>().First();
		// The reputation title follows the five bands of the reputation total.
		int[] totals = { -5, 19, 20, 45, 79, 80, 120 };
		string[] titles = { "#title01", "#title01", "#title02", "#title03", "#title04", "#title05", "#title05" };
		for (int i = 0; i < totals.Length; i++)
		{
			Player.reputationTotal = totals[i];
			Player.UpdateReputation();
			Program.Click("MainMenu1.ShowPlayerProfileScreen");
			Assert.Equal((string)ConversationData.englishText[titles[i]], profile.reputationText.text);
		}
		Assert.Equal("Ann Smith", profile.characterName[0].text);
		Assert.Equal(Player.level.ToString(), profile.levelNumberText[0].text);
		Assert.Equal(ConversationData.level_thresholds[Player.level][1], profile.jobTitle.text);
		Assert.Equal(Player.character.horoscopeText, profile.horoscopeLabel[0].text);

		Program.Click("PlayerProfileScreen.ShowAchievements");
		Assert.True(Engine.FindAll<AchievementsScreen>().First().gameObject.activeSelf);
		Assert.False(profile.gameObject.activeSelf);

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.EditCharacterGUI");
		Program.Click("PlayerProfileScreen.EditCharacter");
		Assert.False(profile.gameObject.activeSelf);
		Assert.True(profile.mainMenu.createCharacter.gameObject.activeSelf);
		Assert.True(profile.mainMenu.createCharacter.screenName.gameObject.activeSelf);
	}

	[Fact]
	public void TurningOnlineOffAsksFirstAndTheChoiceIsSaved()
	{
		GameFixture.Reset();
		StartToMainMenu();
		Player.onlineOptIn = true;
		Player.onlineID = "online-1";
		Player.facebookID = "fb-1";
		PlayerProfileScreen profile = Engine.FindAll<PlayerProfileScreen>().First();
		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Assert.True(profile.onlineToggle.value);
		Assert.Equal("Online Enabled", profile.onlineLabel.text);
		// What the inspector-wired toggle does: its own change from SetupOnlineStatus, then the player's tap.
		profile.OnOnlineToggleChanged();
		profile.onlineToggle.value = false;
		Program.Click("PlayerProfileScreen.OnOnlineToggleChanged");
		Assert.True(profile.disableOnlineGUI.activeSelf);
		Assert.True(Player.onlineOptIn);

		Program.Click("PlayerProfileScreen.CancelOnlineDisabled");
		Assert.False(profile.disableOnlineGUI.activeSelf);
		Assert.True(Player.onlineOptIn);
		Assert.True(profile.onlineToggle.value);

		profile.OnOnlineToggleChanged();
		profile.onlineToggle.value = false;
		Program.Click("PlayerProfileScreen.OnOnlineToggleChanged");
		Program.Click("PlayerProfileScreen.ConfirmOnlineDisabled");
		Assert.Equal("Online Disabled", profile.onlineLabel.text);
		Player.onlineOptIn = true;
		Player.LoadGame("GameA");
		Assert.False(Player.onlineOptIn);
		Assert.Equal("", Player.onlineID);
		Assert.Equal("", Player.facebookID);

		// Switching back on takes effect at once.
		profile.onlineToggle.value = true;
		Program.Click("PlayerProfileScreen.OnOnlineToggleChanged");
		Assert.True(Player.onlineOptIn);
		Assert.Equal("Online Enabled", profile.onlineLabel.text);
	}

	[Fact]
	public void AnUnreadableOrOlderSaveInASlot()
	{
		GameFixture.Reset();
		StartToMainMenu();
		MakeCharacterAndSave("Ann", 250);
		// Listing the slots reads each save: an unreadable one shows as a new game and stays on disk.
		File.WriteAllText(SaveFile("GameB"), "0f0f\n");
		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		Program.Click("PlayerProfileScreen.SwitchProfile");
		Assert.Equal(new[] { "Ann Smith", "New Game", "New Game" }, SlotLabels());
		Assert.True(File.Exists(SaveFile("GameB")));
		Program.Click("PlayerProfileButton.ChooseProfileButton", "1");
		Assert.Equal("Start", Engine.FindAll<SwapProfileScreen>().First().continueButtonLabel.text);
		Program.Click("SwapProfileScreen.LoadPlayer");
		Assert.Equal("GameB", Player.saveName);
		Assert.False(Player.createdCharacter);

		// A version 1 save has no consecutivePlayDays or ratedGameStatus: the current values stay.
		Dictionary<string, object> save = Json.Deserialize(Player.SaveToJSON()) as Dictionary<string, object>;
		save["version_number"] = 1;
		save.Remove("consecutivePlayDays");
		save.Remove("ratedGameStatus");
		SaveHelper.SaveJSONFile("GameC", Json.Serialize(save));
		Player.consecutivePlayDays = 6;
		Player.LoadGame("GameC");
		Assert.Equal("GameC", Player.saveName);
		Assert.Equal(6, Player.consecutivePlayDays);

		// A missing file reads as empty, and loading it fails, which the callers treat as a save to replace.
		Assert.Equal("", SaveHelper.LoadJSONFile("Missing"));
		Assert.ThrowsAny<System.Exception>(() => Player.LoadGame("Missing"));
	}
}
