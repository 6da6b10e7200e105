/*
 * Drives the game through xUnit scenarios. Each one advances engine time with Engine.Run, presses
 * UI handlers by name with Program.Click, and then checks the static Player, Progression and Top
 * state and the text of visible labels. StartAtMainMenu carries a fresh game to the main menu at a
 * chosen level, and OpenDebugPanel, Label and PathOf build on it. The last three tests load only
 * the data tables through GameFixture.LoadData and call the level, unlock and shop rules directly,
 * without any screens. Every test begins with either GameFixture.Reset, which StartAtMainMenu runs
 * itself, or GameFixture.LoadData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The level-up ceremony and its unlocks, the shop, achievements, statistics and the pause menu, driven from
/// the host's start; then the rules they rest on (level thresholds, unlock order, prices, an achievement once).
/// </summary>
public class ProgressionShopAndPauseTests
{
	// From the host's start to the main menu, with a player who made a character and holds the first district
	// (what a finished character creation leaves in the save).
	static void StartAtMainMenu(int level = 1)
	{
		GameFixture.Reset();
		Program.Start(null);
		// Two seconds of engine time let the title screen settle before the tap, and the ten
		// seconds after it cover the load into the main menu scene.
		Engine.Run(2f);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(10f);
		Player.createdCharacter = true;
		// Not the player's birthday, whose message would come first: the character is drawn from the clock's seed, born today one
		// time in 365.
		Player.character.birthdayMonth = System.DateTime.UtcNow.Month == 6 ? 7 : 6;
		// With day 1 the birthday can never be today: in June it is set to July 1, and in any
		// other month to June 1.
		Player.character.birthdayDay = 1;
		Progression.UnlockProgression(0);
		// The XP comes from column 2 of the threshold row for the wanted level, the same column
		// the threshold test reads as the next-level target, so UpdateLevel lands on that level.
		Player.xpTotal = uint.Parse(ConversationData.level_thresholds[level][2]);
		Player.UpdateLevel();
		// A matching houseLevel is also what a finished ceremony leaves, as the debug level-up
		// test asserts at its end.
		Progression.houseLevel = Player.level;
		Program.Click("MainMenu1.BackToMainScreen", "True");
		Engine.Run(2f);
	}

	// The pause menu's debug button shows the debug panel (its inspector wiring) and fills it.
	static void OpenDebugPanel()
	{
		Program.Click("KittyButton.Pressed");
		NGUITools.SetActive(Top.pauseMenu.debugScreen.gameObject, true);
		Program.Click("DebugPauseScreen.Populate");
	}

	/// <summary>
	/// Returns the text of the first active label whose full hierarchy path equals the given one,
	/// or null if none matches. Inactive labels are skipped, so a hidden screen sharing a path
	/// cannot match.
	/// </summary>
	static string Label(string path)
	{
		UILabel label = Engine.FindAll<UILabel>().FirstOrDefault(l => l.gameObject.activeInHierarchy && PathOf(l.transform) == path);
		return label == null ? null : label.text;
	}

	/// <summary>
	/// Builds the path by recursing to the root, so a label under speechBubble under kittyScreen
	/// yields "FlowMainMenu/screen1/kittyScreen/speechBubble/bubbleText".
	/// </summary>
	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	/// <summary>
	/// Each row gives the starting level, the kind that column 4 of type_progression must name for
	/// the new level, and the progressionUnlock index the ceremony must set. For example, 1 to 2
	/// gives a stereotype and index 3. The branches below follow the subscreen that each kind
	/// shows.
	/// </summary>
	[Theory]
	[InlineData(1, "stereotype", 3)]
	[InlineData(2, "personality conv", 12)]
	[InlineData(4, "kick clients", 17)]
	public void DebugXpRaisesTheLevelAndTheCeremonyUnlocks(int fromLevel, string kind, int unlocked)
	{
		StartAtMainMenu(fromLevel);
		OpenDebugPanel();
		Program.Click("DebugPauseScreen.LevelUpScreen");
		Engine.Run(8f);
		Assert.Equal(fromLevel + 1, Player.level);
		Assert.Equal(kind, ConversationData.type_progression[Player.level][4]);
		Assert.Contains("level " + Player.level, Label("FlowMainMenu/screen1/kittyScreen/speechBubble/bubbleText"));

		Program.Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(4f);
		if (kind == "stereotype")
		{
			// Kitty's word, then the map: a building not offered takes no tap; the fourth is tapped and confirmed.
			Program.Click("KittySubscreen.AdvanceColliderClicked");
			Engine.Run(3f);
			// Program.Click returns a string, and for building 6 it must start with "missed". A
			// later check also confirms that stereotype 6 was never unlocked.
			Assert.StartsWith("missed", Program.Click("MapBuilding.OnClick", "6"));
			Program.Click("MapBuilding.OnClick", "3");
			Engine.Run(1f);
			Program.Click("MapSubscreen.ContinueButtonClicked");
			Engine.Run(3f);
			Assert.Equal("Chic clients unlocked.", Label("FlowMainMenu/screen1/kittyScreen/speechBubble/bubbleText"));
			Assert.DoesNotContain(6, Progression.stereotypesUnlocked);
			Program.Click("KittySubscreen.AdvanceColliderClicked");
		}
		else if (kind == "personality conv")
		{
			Program.Click("PersonalityProgressionSubscreen.ButtonSelected", "2");
			Program.Click("PersonalityProgressionSubscreen.ContinuePressed");
			Engine.Run(1f);
			Program.Click("KittySubscreen.AdvanceColliderClicked");
		}
		else
		{
			Program.Click("KittySubscreen.AdvanceColliderClicked");
			Engine.Run(1f);
			Program.Click("TopKittyMessage.HideMessage");
			Engine.Run(1f);
			Program.Click("GeneralUnlockProgressionSubscreen.ContinuePressed");
		}
		Engine.Run(2f);
		// Only the unlock of this row's kind may apply: kicking clients, conversation 10 or
		// stereotype 3 must each be true only in its own branch.
		Assert.True(Progression.progressionUnlock[unlocked]);
		Assert.False(Top.levelUp);
		Assert.Equal(Player.level, Progression.houseLevel);
		Assert.Equal(kind == "kick clients", Progression.canKickClients);
		Assert.Equal(kind == "personality conv", Progression.conversationsUnlocked.Contains(10));
		Assert.Equal(kind == "stereotype", Progression.stereotypesUnlocked.Contains(3));
	}

	[Fact]
	public void LevelTwentyBringsKittysOwnMessageAndOnlyKittyInTheLobby()
	{
		StartAtMainMenu(19);
		OpenDebugPanel();
		Program.Click("DebugPauseScreen.LevelUpScreen");
		Engine.Run(8f);
		Assert.Equal(20, Player.level);
		Program.Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(4f);
		// The expected text is column 4 of the #kittylevel39 row, with @playerfirstname replaced
		// by the character's first name.
		string[] row = ConversationData.GetRowFromID("#kittylevel39", ConversationData.kitty_level_unlock);
		Assert.Equal(row[4].Replace("@playerfirstname", Player.character.customFirstName), Label("FlowMainMenu/screen1/kittyScreen/speechBubble/bubbleText"));
		Program.Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(1f);
		Assert.False(Top.levelUp);
		// After the ceremony, Top's queue must hold exactly one entry.
		Assert.Equal(1, Top.queueSize);
		Assert.Single(Top.queueList);
	}

	[Fact]
	public void TheShopSellsForCoinsRefusesTooDearAndKeepsWhatWasBought()
	{
		StartAtMainMenu(3);
		Top.AddCoinsToPlayer(250);
		Program.Click("MainMenu1.ShowShop");
		Program.Click("ShopScreen.FillRestaurantButtons");
		Program.Click("ShopButton.BuyItem", "0");
		Assert.Equal("French restaurant", Label("FlowMainMenu/screen1/shopScreen/buyScreenTitle"));
		Assert.Equal("Buy", Label("FlowMainMenu/screen1/shopScreen/buyScreenButtonLabel"));
		Program.Click("ShopScreen.BuyItem");
		// 250 coins minus the French restaurant's price leaves 150, so that item costs 100 and the
		// Italian one at 200 can no longer be afforded.
		Assert.Equal(150u, Player.GetCoins());
		Assert.Equal(ShopItemState.Purchased, Progression.shopItemState[11]);
		Assert.Contains(2, Progression.restaurantsUnlocked);
		Assert.Equal("150", Label("Top/kb/coinTotal"));

		// The Italian restaurant costs 200: refused, with Kitty's word.
		Program.Click("ShopButton.BuyItem", "1");
		Program.Click("ShopScreen.BuyItem");
		Engine.Run(1f);
		Assert.Equal(150u, Player.GetCoins());
		Assert.NotEqual(ShopItemState.Purchased, Progression.shopItemState[12]);
		string[] notEnough = ConversationData.GetRowFromID("#kitty_not_enough_coins", ConversationData.kitty_introduction);
		Assert.Equal(notEnough[4], Label("Top/kittyMessage/smallKittyDialogue/bubble/bubbleText"));

		Player.SaveGame();
		// NewGame runs between the save and the load, so the purchase and the coins checked
		// afterwards must come from the file rather than from memory.
		Progression.NewGame();
		Player.LoadGame(Player.saveName);
		Assert.Equal(ShopItemState.Purchased, Progression.shopItemState[11]);
		Assert.Contains(2, Progression.restaurantsUnlocked);
		Assert.Equal(150u, Player.GetCoins());
	}

	[Fact]
	public void AnAchievementPopsOncePaysOnceAndShowsInTheList()
	{
		StartAtMainMenu();
		var coins = Player.GetCoins();
		Top.UnlockAchievement("#achievement15");
		Engine.Run(0.5f);
		Assert.Equal("Cat lover", Label("Top/achievementPopup/achievementLabel"));
		Engine.Run(10f);
		// Within ten seconds the reward of 20 coins is paid and the popup closes. The repeat
		// unlock below must neither pay again nor reopen it.
		Assert.Equal(coins + 20, Player.GetCoins());
		Assert.False(Top.Instance.achievementPopup.gameObject.activeSelf);

		Top.UnlockAchievement("#achievement15");
		Engine.Run(10f);
		Assert.Equal(coins + 20, Player.GetCoins());
		Assert.False(Top.Instance.achievementPopup.gameObject.activeSelf);

		Program.Click("MainMenu1.ShowAchievementsScreen");
		AchievementListItem[] items = Engine.FindAll<AchievementListItem>().Where(i => i.gameObject.activeInHierarchy).ToArray();
		// The list has one more item than totalNumberOfAchievements. That is the same count
		// AmountUnlocked reaches in the last test, once the final achievement joins the numbered
		// ones.
		Assert.Equal(AchievementManager.totalNumberOfAchievements + 1, items.Length);
		Assert.Single(items, i => i.unlockedSprite.spriteName == "accept");
		Assert.Equal("Cat lover", items.Single(i => i.unlockedSprite.spriteName == "accept").titleLabel.text);
	}

	[Fact]
	public void StatisticsCountLifetimeAndWeeklyAndAreSaved()
	{
		StartAtMainMenu();
		// Without an amount, UpdateStat counts one. Money Earned gets 40 + 2 = 42 in both the
		// weekly and lifetime tallies.
		Top.Stats.UpdateStat("Matches Made");
		Top.Stats.UpdateStat("Money Earned", 40f);
		Top.Stats.UpdateStat("Money Earned", 2f);
		Assert.Equal(1f, Top.Stats.GetStatValue("Matches Made"));
		Assert.Equal(42f, Top.Stats.GetStatValueWeekly("Money Earned"));
		// ResetWeekly clears only the weekly tally, and a stat that was never counted reads 0.
		// Clear before the load proves that the values come back from the save.
		Top.Stats.ResetWeekly();
		Assert.Equal(0f, Top.Stats.GetStatValueWeekly("Money Earned"));
		Assert.Equal(42f, Top.Stats.GetStatValue("Money Earned"));
		Assert.Equal(0f, Top.Stats.GetStatValue("Never counted"));

		Player.SaveGame();
		Top.Stats.Clear();
		Player.LoadGame(Player.saveName);
		Assert.Equal(42f, Top.Stats.GetStatValue("Money Earned"));
		Assert.Equal(1f, Top.Stats.GetStatValue("Matches Made"));
	}

	[Fact]
	public void ThePauseMenuPausesResumesAndKeepsAVolumeChangeOverARestart()
	{
		StartAtMainMenu();
		Program.Click("KittyButton.Pressed");
		// Pausing stops game time and audio together, and unpausing must bring back a time scale
		// of 1 with audio running.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.True(Top.pauseMenu.gameObject.activeInHierarchy);
		Program.Click("PauseMenu.MusicDown");
		Program.Click("PauseMenu.MusicDown");
		// Two steps down must read 7. After the restart below, both that label and a music volume
		// of 0.75 must still hold, so the setting outlives Engine.Reset.
		Assert.Equal("7", Label("Top/pauseScreen/musicLabel"));
		// The tip browser: a category, then its tips one after another.
		Program.Click("PauseMenu.ChangeTipCategoryUp");
		string category = Top.pauseMenu.tipCategoryLabel.text;
		// Skip(1) leaves out the table's first row. A tip belongs to the shown category when its
		// column 1 equals it, and its text is in column 2.
		string[] tips = ConversationData.kitty_tips.Skip(1).Where(r => r[1] == category).Select(r => r[2]).ToArray();
		Assert.Contains(Label("Top/pauseScreen/kitty/bubble/bubbleText"), tips);
		Program.Click("PauseMenu.NextTip");
		Assert.Contains(Label("Top/pauseScreen/kitty/bubble/bubbleText"), tips);
		Program.Click("PauseMenu.UnPaused");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.False(Top.pauseMenu.gameObject.activeInHierarchy);
		Program.Click("MainMenu1.BackToMainScreenNoArgs");

		// A restart: the engine comes up again over the same save folder.
		Engine.Reset();
		Program.Start(null);
		Engine.Run(2f);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(10f);
		Program.Click("KittyButton.Pressed");
		Assert.Equal("7", Label("Top/pauseScreen/musicLabel"));
		Assert.Equal(0.75f, Top.volumeMusic, 3);
	}

	[Fact]
	public void AScreenshotPostsThroughTheTwitterPlugin()
	{
		StartAtMainMenu();
		int posted = 0;
		System.Action onPosted = () => posted++;
		// OnImagePosted is a static event, so the handler is removed in finally even when an
		// assert fails. Otherwise later tests would still count into this closure.
		TwitterSNSAgent.OnImagePosted += onPosted;
		try
		{
			Program.Click("KittyButton.Pressed");
			Program.Click("PauseMenu.TakeScreenShot");
			Engine.Run(0.5f);
			Assert.NotNull(Top.pauseMenu.screenshotScreen.previewTexture.mainTexture);
			Program.Click("ScreenshotScreen.TwitterButton");
			// One tap must post exactly once and then hide the Twitter button.
			Assert.Equal(1, posted);
			Assert.False(Top.pauseMenu.screenshotScreen.twitterButton.gameObject.activeSelf);
			Program.Click("ScreenshotScreen.BackToPauseMenu");
			Assert.False(Top.pauseMenu.screenshotScreen.gameObject.activeSelf);
		}
		finally
		{
			TwitterSNSAgent.OnImagePosted -= onPosted;
		}
	}

	[Theory]
	[InlineData(0u, 1)]
	[InlineData(99u, 1)]
	[InlineData(100u, 2)]
	[InlineData(1000u, 5)]
	[InlineData(18999u, 19)]
	[InlineData(19000u, 20)]
	[InlineData(500000u, 20)]
	public void XpThresholdsGiveTheLevelCappedAtTwenty(uint xp, int level)
	{
		// Level and nextLevelXP are reset to a level-1 player first, because these statics persist
		// between rows. The last assert requires nextLevelXP to stay above the XP even at the cap,
		// for example above 500000 at level 20.
		GameFixture.LoadData();
		Player.level = 1;
		Player.nextLevelXP = int.Parse(ConversationData.level_thresholds[2][2]);
		Player.xpTotal = xp;
		Player.UpdateLevel();
		Assert.Equal(level, Player.level);
		Assert.True(Player.nextLevelXP > xp);
	}

	[Fact]
	public void UnlocksApplyOnceAndTheMiniGamesRotate()
	{
		GameFixture.LoadData();
		Progression.NewGame();
		Progression.UnlockProgression(3);
		// The repeated unlock of 3 must leave a single stereotype entry, and unlocks 15 and 20
		// must leave both flags true and conversation 6 present exactly once.
		Progression.UnlockProgression(3);
		Progression.UnlockProgression(15);
		Progression.UnlockProgression(20);
		Assert.Equal(new[] { 3 }, Progression.stereotypesUnlocked);
		Assert.True(Progression.guiltyPleasuresUnlocked && Progression.characterSecretsUnlocked);
		Assert.Single(Progression.conversationsUnlocked, 6);

		// A new game opens on Dessert trolley and Get the bill; a newly unlocked tier's games come next.
		Assert.Equal(7, Progression.GetMiniGame(true));
		Assert.Equal(9, Progression.GetMiniGame(false));
		Progression.UnlockMiniGames(2);
		Assert.Equal(0, Progression.GetMiniGame(true));
		Assert.Equal(10, Progression.GetMiniGame(false));
		// Unlocking tier 2 again adds nothing, so the middle set still holds just 0 and the 7 from
		// the new game.
		Progression.UnlockMiniGames(2);
		Assert.Equal(new[] { 0, 7 }, Progression.middleMiniGamesUnlocked.OrderBy(g => g));
		// Advancing the true side keeps it within the unlocked pair and leaves the false side at
		// 10.
		Progression.AdvanceMiniGame(true);
		Assert.Contains(Progression.GetMiniGame(true), new[] { 0, 7 });
		Assert.Equal(10, Progression.GetMiniGame(false));
	}

	[Fact]
	public void ShopItemsUnlockWhatTheyName()
	{
		GameFixture.LoadData();
		Progression.NewGame();
		ShopScreen.UnlockItem(23);
		Assert.True(Progression.salonUnlocked && Progression.salonHairStylistUnlocked);
		ShopScreen.UnlockItem(58);
		Assert.True(Progression.canKickClients);
		// Buying the first restaurant opens restaurant tier 2's mini-games.
		ShopScreen.UnlockItem(12);
		Assert.Contains(4, Progression.restaurantsUnlocked);
		Assert.Contains(0, Progression.middleMiniGamesUnlocked);
		// A second purchase of item 12 must not add restaurant 4 twice.
		ShopScreen.UnlockItem(12);
		Assert.Single(Progression.restaurantsUnlocked, 4);
	}

	[Fact]
	public void AchievementsUnlockOnceAndAllOthersGiveTheLast()
	{
		StartAtMainMenu();
		// UnlockAchievement returns true only the first time and false on a repeat.
		Assert.True(Player.achievementManager.UnlockAchievement("#achievement01"));
		Assert.False(Player.achievementManager.UnlockAchievement("#achievement01"));

		// Failing every mini-game once earns "Learning curve", with its popup.
		for (int i = 0; i < Progression.miniGamesFailed.Length; i++)
			Progression.miniGamesFailed[i] = true;
		Progression.CheckAndUnlockMiniGameFailedAchievement();
		Assert.True(Player.achievementManager.IsUnlocked("#achievement16"));
		Engine.Run(0.5f);
		Assert.Equal("Learning curve", Label("Top/achievementPopup/achievementLabel"));

		// i.ToString("00") pads to two digits, so i = 1 gives "#achievement01". Achievements 01
		// and 16 are already unlocked, and unlocking them again must be ignored. #achievement31 is
		// checked as still locked before every unlock, so only the last numbered one can bring it,
		// and the count then reaches the total plus one.
		for (int i = 1; i <= AchievementManager.totalNumberOfAchievements; i++)
		{
			Assert.False(Player.achievementManager.IsUnlocked("#achievement31"));
			Top.UnlockAchievement("#achievement" + i.ToString("00"));
		}
		Assert.True(Player.achievementManager.IsUnlocked("#achievement31"));
		Assert.Equal(AchievementManager.totalNumberOfAchievements + 1, Player.achievementManager.AmountUnlocked);
	}
}
