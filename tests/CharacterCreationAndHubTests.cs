/*
 * Drives the game through its host to check creating the player's own character, editing it from
 * the profile screen, and the main menu's start-up events. Program.Start, Program.Click and
 * Engine.Run move the game on, and Program.Screen is read back through Labels. StartToMainMenu
 * plays a fresh run into the creation wizard. StartWithSavedPlayer builds and saves a ready player
 * first, with an optional arrange step before the save. Most hub tests dismiss the opening Kitty
 * message with TapKitty, change player fields, then call Menu.BackToMainScreen(true) to run the
 * start-up checks again. Each start calls GameFixture.Reset, since the game keeps its state in
 * statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's own character (the creation wizard and editing it), the main menu hub with its start-up
/// events (birthday, daily bonus, rate prompt, tutorials) and Kitty's messages, driven from the host's start.
/// </summary>
public class CharacterCreationAndHubTests
{
	/// <summary>
	/// Each read searches the live scene again and takes the first match, so it sees whatever flow
	/// object exists at that moment; First throws if there is none.
	/// </summary>
	static CreateCharacterFlow Flow { get { return Engine.FindAll<CreateCharacterFlow>().First(); } }
	static MainMenu1 Menu { get { return Engine.FindAll<MainMenu1>().First(); } }

	/// <summary>
	/// The arguments are sent as one array with the handler name first, so
	/// Click("UIInput.set_value", "0", "Anna") sends {"UIInput.set_value", "0", "Anna"}; any reply
	/// not starting "clicked" fails the test at that step.
	/// </summary>
	static void Click(string handler, params string[] args)
	{
		string result = Program.Click(new[] { handler }.Concat(args).ToArray());
		Assert.StartsWith("clicked", result);
	}

	static string Labels()
	{
		// Keeps only the screen dump's lines that start with "label", joined by newlines, so
		// Assert.Contains matches text inside a "path: text" line and never matches other kinds of
		// line.
		return string.Join("\n", Program.Screen().Split('\n').Where(l => l.StartsWith("label")));
	}

	static bool NextShown()
	{
		// activeInHierarchy is false if the button or any of its parents is inactive, so a hidden
		// screen also counts as no next button.
		return Flow.nextButton.gameObject.activeInHierarchy;
	}

	// The title screen, then the main menu scene; on a first run that goes on to character creation.
	static void StartToMainMenu()
	{
		// The reset comes first so that state from an earlier test cannot carry into this run; the
		// waits give the title screen 2 seconds and the main menu scene 10.
		GameFixture.Reset();
		Program.Start(null);
		Engine.Run(2f);
		Click("TitleScreen.GoToMainMenu");
		Engine.Run(10f);
	}

	// A saved player who has made a character and had the first unlock (as after the first run), then the main menu.
	static void StartWithSavedPlayer(Action arrange = null)
	{
		GameFixture.Reset();
		Program.Start(null);
		Engine.Run(2f);
		// The save name GameA is the file (GameA.txt) that the tests later reload with
		// Player.LoadGame.
		Player.NewPlayer("GameA");
		Character character = ScriptableObject.CreateInstance<Character>();
		// Gender 1 and stereotype 2, in the argument order that DataTests uses; gender 0 gives
		// "Male" there.
		character.NewSpecificCharacter(1, 2, 0, 3);
		character.customFirstName = "Cleo";
		character.customLastName = "Brown";
		// June 1, or July 1 when the current UTC month is June, so the birthday never falls in the
		// current month and the birthday event stays off unless a test sets the date to today.
		character.birthdayMonth = DateTime.UtcNow.Month == 6 ? 7 : 6;
		character.birthdayDay = 1;
		Player.character = character;
		Player.playerName = "Cleo Brown";
		Player.createdCharacter = true;
		Progression.UnlockProgression(2);
		// The arrange step runs before SaveGame, so whatever it sets is part of the saved game.
		if (arrange != null)
			arrange();
		Player.SaveGame();
		Click("TitleScreen.GoToMainMenu");
		Engine.Run(10f);
	}

	// Taps Kitty's message once it can be tapped.
	static void TapKitty()
	{
		// The one-second wait comes first because, as ATutorialShowsOnce shows, a tap right after
		// a message opens does not close it.
		Engine.Run(1f);
		Click("TopKittyMessage.HideMessage");
	}

	[Fact]
	public void AFirstRunCreatesTheCharacterThroughEveryStep()
	{
		StartToMainMenu();
		CreateCharacterFlow flow = Flow;
		Assert.True(flow.gameObject.activeInHierarchy);
		Assert.Contains("kittyScreen/speechBubble/bubbleText: Welcome to the agency", Labels());
		Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(1f);

		// Name: an empty name is refused (no next button); a typed one is taken, and a second try replaces it.
		Assert.True(flow.screenName.gameObject.activeInHierarchy);
		Assert.Contains("smallKittyDialogue/bubble/bubbleText: First, tell me about yourself.", Labels());
		// With both names still empty the check refuses, and the first name alone is refused as
		// well.
		Click("CreateScreenName.CheckIfProgressOK");
		Assert.False(NextShown());
		// Input index 0 is the first name and 1 is the last name; the edit test sets index 0 and
		// sees the first name change.
		Click("UIInput.set_value", "0", "Anna");
		Click("CreateScreenName.CheckIfProgressOK");
		Assert.False(NextShown());
		Click("UIInput.set_value", "1", "Smith");
		Click("CreateScreenName.CheckIfProgressOK");
		Assert.True(NextShown());
		Click("UIInput.set_value", "0", "Bea");
		Click("UIInput.set_value", "1", "Jones");
		// Changing the names hides the next button again. The birthday buttons below bring it back
		// without another CheckIfProgressOK.
		Click("CreateScreenName.InputBoxValueChanged");
		Assert.False(NextShown());
		// One month up and nineteen days up from the first day give February 20. The AreYouSure
		// screen later shows that date, and Pisces covers it.
		Click("CreateScreenName.ChangeMonthUp");
		for (int i = 0; i < 19; i++)
			Click("CreateScreenName.ChangeDayUp");
		Assert.True(NextShown());
		Assert.Contains("screenName/birthdayMonth: February", Labels());
		Assert.Contains("screenName/horoscopeLabel: Pisces", Labels());
		Click("CreateCharacterFlow.NextScreen");

		// Gender and likes, then the stereotype.
		Assert.True(flow.screenGenderSex.gameObject.activeInHierarchy);
		Click("CreateScreenGenderSex.LikesUp");
		Click("CreateCharacterFlow.NextScreen");
		Assert.True(flow.screenStereotype.gameObject.activeInHierarchy);
		Assert.False(NextShown());
		// The child named 3 sets stereotypeNumber 2, which the AreYouSure screen shows as Hippy.
		Click("CreateScreenStereotype.SelectStereotype", "screenStereotype/3");
		Assert.Equal(2, flow.screenStereotype.stereotypeNumber);
		Click("CreateCharacterFlow.NextScreen");

		// Choice: three generated looks; generating again gives other looks; the second is picked and edited.
		Assert.True(flow.screenChoice.gameObject.activeInHierarchy);
		// CharacterExport serialises each look, so three distinct strings prove that the three
		// generated looks differ.
		string[] first = flow.screenChoice.characterBody.Take(3).Select(b => b.character.CharacterExport()).ToArray();
		Assert.Equal(3, first.Distinct().Count());
		Assert.All(flow.screenChoice.characterBody.Take(3), b => Assert.Equal("Bea", b.character.customFirstName));
		Click("CreateScreenChoice.GenerateButton");
		Assert.NotEqual(first[1], flow.screenChoice.characterBody[1].character.CharacterExport());
		// The button under child 2 selects characterBody[1], the second look, and that body's
		// character object becomes playerCharacter.
		Click("CreateScreenChoice.SelectCharacter", "screenChoice/2/characterButton");
		Assert.Same(flow.screenChoice.characterBody[1].character, flow.playerCharacter);
		Click("CreateScreenChoice.EditCharacter");

		// The appearance editor: face, hair, eyes, head decor, clothes; the progress bar follows.
		string[] titles = { "Choose a face", "Choose a hairstyle", "Choose your eyes", "Choose accessories", "Choose your clothes" };
		string[] edits = { "CreateScreenFace.FaceUp", "CreateScreenHair.HairStyleUp", "CreateScreenEyes.EyeColourUp", "CreateScreenHeadDecor.GlassesUp", "CreateScreenClothes.InnerUp" };
		// The five editor screens come in this order. The progress bar's title is checked before
		// one Up edit and Next on each.
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal(titles[i], flow.appearanceProgressBar.label.text);
			Click(edits[i]);
			Click("CreateCharacterFlow.NextScreen");
		}

		// Personality: the start screen, then fifteen questions of the five sheets.
		Assert.True(flow.screenPersonalityStart.gameObject.activeInHierarchy);
		Click("CreateCharacterFlow.NextScreen");
		// Three questions to each category (category = i / 3, so questions 3–5 are category 1).
		// Even categories answer left and odd ones right, which yields {true, false, true, false,
		// true}, so a left answer records true for its category.
		for (int i = 0; i < 15; i++)
		{
			Assert.True(flow.createPersonality.gameObject.activeInHierarchy);
			Assert.Equal(i / 3, flow.createPersonality.category);
			Assert.False(string.IsNullOrEmpty(flow.createPersonality.questionLabel.text));
			Click(i / 3 % 2 == 0 ? "CreateScreenPersonality.ChooseLeft" : "CreateScreenPersonality.ChooseRight");
			Click("CreateCharacterFlow.NextScreen");
		}

		// Are you sure shows what was chosen; the ID card commits and saves the character.
		Assert.True(flow.screenAreYouSure.gameObject.activeInHierarchy);
		string sure = Labels();
		Assert.Contains("screenAreYouSure/characterName: Bea Jones", sure);
		Assert.Contains("screenAreYouSure/stereoType: Hippy", sure);
		Assert.Contains("screenAreYouSure/birthday: February 20", sure);
		Assert.Equal(new[] { true, false, true, false, true }, flow.playerPersonality);
		// Continue hands the very same character object to Player, sets the player name and writes
		// GameA.txt under persistentDataPath.
		Click("CreateScreenAreYouSure.Continue");
		Assert.Same(flow.playerCharacter, Player.character);
		Assert.Equal("Bea Jones", Player.playerName);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "GameA.txt")));
		Assert.Contains("namebadge/playerName: Bea Jones", Labels());

		// Kitty's phone pays 100 coins.
		uint coins = Player.GetCoins();
		// Two Next presses bring up Kitty's phone, and the coins rise by exactly 100.
		Click("CreateCharacterFlow.NextScreen");
		Click("CreateCharacterFlow.NextScreen");
		Assert.Equal(coins + 100, Player.GetCoins());
		Assert.Contains("flowKittyButton/coinTotal: 100", Labels());

		// Online opt-in (left off), then the closing clipboard; the character is saved.
		Click("CreateCharacterFlow.NextScreen");
		Click("KittySubscreen.AdvanceColliderClicked");
		Assert.True(flow.createOnline.gameObject.activeInHierarchy);
		Assert.False(Player.onlineOptIn);
		Click("CreateCharacterFlow.NextScreen");
		Click("KittySubscreen.AdvanceColliderClicked");
		Assert.True(Player.createdCharacter);
		Assert.False(flow.gameObject.activeInHierarchy);
		// Back on the main menu, Kitty's clipboard leads to the map, where the first district is unlocked.
		Assert.True(Menu.kittyScreen.gameObject.activeInHierarchy);
		Engine.Run(2f);
		Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(3f);
		// Argument 2 is the stereotype number chosen earlier, and its clients become unlocked.
		Click("MapSubscreen.StereotypeClicked", "2");
		Engine.Run(1f);
		Click("MapSubscreen.ContinueButtonClicked");
		Engine.Run(3f);
		Assert.Contains("Hippy clients unlocked.", Labels());
		Click("KittySubscreen.AdvanceColliderClicked");
		Engine.Run(3f);
		Assert.Contains("namebadge/playerName: Bea Jones", Labels());

		// Reloading the save from disk shows that the character, its stereotype and the 100 coins
		// were all stored.
		Player.LoadGame("GameA");
		Assert.True(Player.createdCharacter);
		Assert.Equal("Bea", Player.character.customFirstName);
		Assert.Equal(2, Player.character.stereotypeNumber);
		Assert.Equal(coins + 100, Player.GetCoins());
	}

	[Fact]
	public void EditingTheCharacterFromTheProfileScreenChangesIt()
	{
		// pRom is set before the save and is not on any creation screen. The final check shows
		// that editing keeps fields the wizard does not show.
		StartWithSavedPlayer(() => Player.character.pRom = true);
		Click("MainMenu1.ShowPlayerProfileScreen");
		Assert.Contains("Cleo Brown", Labels());
		Click("PlayerProfileScreen.EditCharacterGUI");
		Click("PlayerProfileScreen.EditCharacter");
		CreateCharacterFlow flow = Flow;
		Assert.True(flow.screenName.gameObject.activeInHierarchy);
		Assert.Equal("Cleo", flow.screenName.firstNameInput.value);
		Click("UIInput.set_value", "0", "Dora");
		Click("CreateScreenName.CheckIfProgressOK");
		// Three Next presses pass the name, gender and stereotype screens unchanged.
		Click("CreateCharacterFlow.NextScreen");
		Click("CreateCharacterFlow.NextScreen");
		Click("CreateCharacterFlow.NextScreen");
		// The saved look is preselected in the first slot; the personality can be skipped.
		Assert.True(flow.screenChoice.gameObject.activeInHierarchy);
		Assert.Equal("Dora", flow.playerCharacter.customFirstName);
		// On an edit, Next from the choice screen leads to the personality start, where a skip
		// button appears and goes straight to AreYouSure.
		Click("CreateCharacterFlow.NextScreen");
		Assert.True(flow.screenPersonalityStart.skipButton.gameObject.activeInHierarchy);
		Click("CreateScreenPersonalityStart.Skip");
		Click("CreateScreenAreYouSure.Continue");
		Click("CreateCharacterFlow.NextScreen");
		Assert.False(flow.gameObject.activeInHierarchy);
		// Only the first name was retyped, so the stored last name Brown is kept.
		Assert.Equal("Dora Brown", Player.playerName);

		Player.LoadGame("GameA");
		Assert.Equal("Dora", Player.character.customFirstName);
		Assert.True(Player.character.pRom);
	}

	[Fact]
	public void TheHubShowsTheBadgeAndCoinsAndSaves()
	{
		// The 40 coins are added before the save, so the badge's total reflects the loaded game.
		StartWithSavedPlayer(() => Player.AddCoins(40u));
		string labels = Labels();
		Assert.Contains("namebadge/playerName: Cleo Brown", labels);
		Assert.Equal("40", Top.kittyButton.coinTotal.text);
		Assert.Contains(Top.kittyButton.name + "/coinTotal: 40", labels);
		Assert.True(Menu.guiPanel.gameObject.activeInHierarchy);
		// The first visit's tutorial.
		Assert.True(Player.tutorial.HasSeenMessage("#tutorial02"));
		Assert.Contains("smallKittyDialogue/bubble/bubbleText: Kitty: tutorial tip 2.", labels);
		// The start-up pass saved the game.
		Player.LoadGame("GameA");
		Assert.True(Player.tutorial.HasSeenMessage("#tutorial02"));
	}

	[Fact]
	public void ATutorialShowsOnceAndTutorialsOffStillFinish()
	{
		StartWithSavedPlayer();
		TapKitty();
		Assert.False(Top.IsKittyMessageOpen());

		Top.ShowTutorialMessage("#tutorial08");
		Assert.True(Top.IsKittyMessageOpen());
		Assert.Contains("Kitty: tutorial tip 8.", Labels());
		string finished = null;
		Top.SetTutorialCallback(hash => finished = hash);
		// A tap straight after the message opens is ignored; only TapKitty's delayed tap closes it
		// and passes the tutorial's key to the callback.
		Click("TopKittyMessage.HideMessage");
		Assert.True(Top.IsKittyMessageOpen());
		TapKitty();
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal("#tutorial08", finished);

		// A tutorial already seen does not open again.
		Top.ShowTutorialMessage("#tutorial08");
		Assert.False(Top.IsKittyMessageOpen());

		finished = null;
		// With tutorials off, the callback still fires at once for the key, but the tutorial is
		// not marked seen.
		Top.Instance.showTutorials = false;
		Top.ShowTutorialMessage("#tutorial10");
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal("#tutorial10", finished);
		Assert.False(Player.tutorial.HasSeenMessage("#tutorial10"));
	}

	[Fact]
	public void NewGamePlusShowsItsTutorialOnce()
	{
		StartWithSavedPlayer();
		TapKitty();
		Top.startedNewGamePlus = true;
		// BackToMainScreen consumes the flag and shows tip 44 once. It leaves no pending
		// MessageFinished, and a second flag is ignored because the tip is already seen.
		Menu.BackToMainScreen(true);
		Assert.False(Top.startedNewGamePlus);
		Assert.Contains("Kitty: tutorial tip 44.", Labels());
		TapKitty();
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Null(Top.Kitty.MessageFinished);
		Top.startedNewGamePlus = true;
		Menu.BackToMainScreen(true);
		Assert.False(Top.IsKittyMessageOpen());
	}

	[Fact]
	public void AGlitzyFrameLeavesWithItsMessage()
	{
		StartWithSavedPlayer();
		TapKitty();
		Top.ShowTutorialMessage("#tutorial08");
		// The glitzy frame belongs to the current message only; after that message is tapped away,
		// the next message opens without it.
		Top.Kitty.MakeCurrentMessageGlitzy();
		Engine.Run(0.5f);
		Assert.True(Top.Kitty.glitzyBubble.gameObject.activeInHierarchy);
		TapKitty();
		Top.ShowTutorialMessage("#tutorial10");
		Assert.True(Top.IsKittyMessageOpen());
		Assert.False(Top.Kitty.glitzyBubble.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData(1, 2, 10)]
	[InlineData(3, 4, 30)]
	[InlineData(5, 6, 50)]
	[InlineData(9, 10, 50)]
	public void TheDailyBonusPaysByConsecutiveDays(int daysBefore, int daysAfter, int bonus)
	{
		StartWithSavedPlayer();
		TapKitty();
		uint coins = Player.GetCoins();
		Player.consecutivePlayDays = daysBefore;
		// A last visit dated yesterday makes today a consecutive day. The coins are paid only when
		// the popup's fly animation reports completion.
		Player.dateTime = DateTime.UtcNow.AddDays(-1);
		Menu.BackToMainScreen(true);
		Assert.Equal(daysAfter, Player.consecutivePlayDays);
		Assert.Contains("Welcome back, Cleo!", Labels());
		TapKitty();
		Assert.Contains("Here is a bonus of " + bonus + " coins!", Labels());
		TapKitty();
		Assert.True(Menu.coinBonusPopup.gameObject.activeInHierarchy);
		Assert.Equal(bonus.ToString(), Menu.coinBonusPopup.coinLabel.text);
		Assert.Equal(coins, Player.GetCoins());
		Click("CoinBonusPopup.CoinFlyAnimationComplete");
		Assert.Equal(coins + (uint)bonus, Player.GetCoins());
	}

	[Fact]
	public void NoDailyBonusOnTheSameDayOrAfterAGap()
	{
		StartWithSavedPlayer();
		TapKitty();
		Player.consecutivePlayDays = 4;
		// The last visit date is left as today, so the count stays 4. A gap of three days resets
		// it to 1, and neither case shows a message.
		Menu.BackToMainScreen(true);
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal(4, Player.consecutivePlayDays);

		Player.dateTime = DateTime.UtcNow.AddDays(-3);
		Menu.BackToMainScreen(true);
		Assert.False(Top.IsKittyMessageOpen());
		Assert.Equal(1, Player.consecutivePlayDays);
	}

	[Fact]
	public void TheBirthdayPaysOnceAYearOnThePlayersBirthday()
	{
		StartWithSavedPlayer();
		TapKitty();
		uint coins = Player.GetCoins();
		Player.character.birthdayMonth = DateTime.UtcNow.Month;
		Player.character.birthdayDay = DateTime.UtcNow.Day;
		// Setting the birthday to today triggers it; lastBirthdayYear records the year, which
		// blocks a second payout in the same year.
		Menu.BackToMainScreen(true);
		Assert.Equal(DateTime.UtcNow.Year, Player.lastBirthdayYear);
		Assert.Contains("Happy birthday, Cleo!", Labels());
		TapKitty();
		TapKitty();
		Assert.Contains("Here are 100 coins!", Labels());
		TapKitty();
		TapKitty();
		Assert.True(Menu.coinBonusPopup.gameObject.activeInHierarchy);
		Assert.Equal("100", Menu.coinBonusPopup.coinLabel.text);
		Click("CoinBonusPopup.CoinFlyAnimationComplete");
		Assert.Equal(coins + 100, Player.GetCoins());

		// Not again the same year.
		Menu.BackToMainScreen(true);
		Assert.False(Top.IsKittyMessageOpen());
	}

	[Theory]
	[InlineData(0, 3, true)]
	[InlineData(0, 2, false)]
	[InlineData(1, 5, false)]
	[InlineData(-1, 5, false)]
	public void TheRatePromptComesEveryThirdDateUnlessRatedOrDeclined(int status, int dates, bool shown)
	{
		StartWithSavedPlayer();
		TapKitty();
		Player.ratedGameStatus = status;
		Top.datesSinceRateGamePopup = dates;
		Menu.BackToMainScreen(true);
		// Only an unrated status (0) with the counter at 3 shows the prompt, and showing it resets
		// the counter to 0. Fewer dates, or a status of 1 or -1, leave the counter as it was.
		Assert.Equal(shown, Menu.rateGamePopup.gameObject.activeInHierarchy);
		Assert.Equal(shown ? 0 : dates, Top.datesSinceRateGamePopup);
	}

	[Fact]
	public void TheLoadingScreenShowsAKittyTip()
	{
		GameFixture.Reset();
		Program.Start(null);
		Engine.Run(2f);
		Click("TitleScreen.GoToMainMenu");
		Engine.Run(1.5f);
		string tip = Top.Instance.loadingScreen.kitty.bubble.bubbleText.text;
		// The tip must match column 2 of some kitty_tips row after the first two rows.
		Assert.Contains(ConversationData.kitty_tips.Skip(2), row => row[2] == tip);
		Assert.True(Top.Instance.loadingScreen.kitty.gameObject.activeInHierarchy);
	}
}
