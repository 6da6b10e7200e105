/*
 * Runs the game's online features against an in-process GameServer on a free loopback port, with
 * GAME_SERVER pointing the game at it. The constructor starts the server and Dispose stops it.
 * Tests seed the server by posting JSON straight over HTTP, start the game at the main menu from a
 * saved player, and drive its screens by host clicks. They then read the server's documents back
 * to see what the game wrote. Post and Get block on each request, so seeding has been answered
 * before the game starts. One test swaps in an HttpListener that answers every request with 500,
 * to count the game's tries.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The online jobs against the server stand-in, started in this process on a free loopback port and
/// stopped at the end of each test: the connectivity probe, the Facebook leaderboards, turning online
/// off, the mailbox rewards, the save upload and the offline warnings.
/// </summary>
public class OnlineTests : IDisposable
{
	readonly GameServer server;
	readonly string url;
	readonly HttpClient http = new HttpClient();

	/// <summary>
	/// xUnit builds a new instance for every test, so each test gets a fresh engine and save
	/// folder, a logged-out FB state and its own server, and Dispose stops that server afterwards.
	/// </summary>
	public OnlineTests()
	{
		GameFixture.Reset();
		FB.Logout();
		int port = FreePort();
		server = new GameServer(GameServer.FindResourcesRoot(), string.Empty);
		server.Start(port);
		url = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
	}

	public void Dispose()
	{
		server.Stop();
		// Clearing GAME_SERVER leaves later tests without this test's address.
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
	}

	/// <summary>
	/// Binding port 0 lets the operating system pick an unused loopback port; the probe is stopped
	/// at once so the caller can bind that port itself.
	/// </summary>
	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	/// <summary>
	/// Only the status code comes back; waiting on Result means the server has answered before the
	/// test's next step runs.
	/// </summary>
	HttpStatusCode Post(string path, string json)
	{
		return http.PostAsync(url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.StatusCode;
	}

	/// <summary>
	/// The status comes back through the out parameter, beside the parsed body.
	/// </summary>
	JsonNode Get(string path, out HttpStatusCode status)
	{
		HttpResponseMessage response = http.GetAsync(url + path).Result;
		status = response.StatusCode;
		return JsonNode.Parse(response.Content.ReadAsStringAsync().Result);
	}

	/// <summary>
	/// Builds a player stats document with the same stat object under matches_made and reputation:
	/// a best score and two weeks, keyed by the short date strings of this week and last. For
	/// example thisWeek 5, lastWeek 1, best 9 gives a weekly 5, a last week of 1 and an all-time 9
	/// in both tables. friends is raw JSON placed as it stands.
	/// </summary>
	static string StatsDoc(string id, string facebookId, string name, int thisWeek, int lastWeek, int best, string friends = "{}")
	{
		string week = DateHelper.GetCurrentWeek().ToShortDateString();
		string last = DateHelper.GetLastWeek().ToShortDateString();
		string stat = "{\"best\":" + best + ",\"weeks\":[{\"date\":\"" + week + "\",\"score\":" + thisWeek + "},{\"date\":\"" + last + "\",\"score\":" + lastWeek + "}]}";
		return "{\"_id\":\"" + id + "\",\"facebook_id\":\"" + facebookId + "\",\"gen_name\":\"" + name + "\",\"xp\":10,\"reputation\":30,\"prestige\":0,\"friends\":" + friends
			+ ",\"stats\":{\"matches_made\":" + stat + ",\"reputation\":" + stat + "}}";
	}

	/// <summary>The host's start, a player who made a character (online opted in), then the main menu.</summary>
	static void StartAtMainMenu(string avatarId, string statsId, string facebookId, Action saved = null)
	{
		// Program.Start runs first, so the values set below replace whatever the start gave these
		// fields.
		Program.Start(null);
		Player.createdCharacter = true;
		Player.onlineOptIn = true;
		Player.character.onlineID = avatarId;
		Player.onlineID = statsId;
		Player.facebookID = facebookId;
		Player.facebookName = string.Empty;
		// The menu loads the first save slot, as after the title screen of a returning player.
		Player.saveName = "GameA";
		// The callback runs after the player fields are set and before SaveGame, so what it
		// changes goes into the save the menu loads.
		if (saved != null)
			saved();
		Player.SaveGame();
		Engine.Run(1);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(12);
	}

	/// <summary>
	/// Opens the online screen from the main menu and allows three seconds for its server requests
	/// before finding the screen.
	/// </summary>
	static OnlineHighScoresScreen OnlineScreen()
	{
		Program.Click("MainMenu1.ShowOnlineScreen");
		Engine.Run(3);
		return Engine.FindAll<OnlineHighScoresScreen>().First();
	}

	[Fact]
	public void TheProbeTurnsTheOnlinePartsOnOnlyWhenTheServerAnswers()
	{
		Program.Start(null);
		Engine.Run(1);
		// With the constructor's server answering, the probe succeeds within a second and both
		// online singletons exist.
		Assert.True(Top.hasInternet);
		Assert.NotNull(OnlineHighScores.Instance);
		Assert.NotNull(PlayerStatsDB.Instance);

		// Reset leaves GAME_SERVER alone, so it is set again here to a port nothing listens on;
		// the probe then fails.
		GameFixture.Reset();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + FreePort());
		Program.Start(null);
		Engine.Run(1);
		Assert.False(Top.hasInternet);
	}

	[Fact]
	public void FacebookLoginCreatesThePlayerStatsAndShowsTheLeaderboard()
	{
		// No stats id and no Facebook id yet: the login is what fills them.
		StartAtMainMenu("avatar-me", string.Empty, string.Empty);
		OnlineHighScoresScreen screen = OnlineScreen();
		Assert.True(screen.loginParent.activeSelf);

		Program.Click("OnlineHighScoresScreen.FacebookLoginClicked");
		Engine.Run(3);

		// The stats document takes the avatar's id and the Facebook user of the stand-in.
		Assert.Equal("avatar-me", Player.onlineID);
		HttpStatusCode status;
		JsonNode doc = Get("/playerstats/avatar-me", out status);
		Assert.Equal(HttpStatusCode.OK, status);
		Assert.Equal(Player.facebookID, (string)doc["facebook_id"]);
		Assert.True(screen.highscoreTableParent.activeSelf);
		Assert.Equal("Couples Made", screen.highscoreTableLabel.text);
		Assert.Equal("Weekly", screen.highscoreTimespanLabel.text);
		// Up moves from Weekly to the Best timespan; two Downs from there end on the Reputation
		// table.
		Program.Click("OnlineHighScoresScreen.ChangeTableUp");
		Assert.Equal("Best", screen.highscoreTimespanLabel.text);
		Program.Click("OnlineHighScoresScreen.ChangeTableDown");
		Program.Click("OnlineHighScoresScreen.ChangeTableDown");
		Assert.Equal("Reputation", screen.highscoreTableLabel.text);
	}

	[Fact]
	public void TheLeaderboardRanksFriendsFromTheServerAndTiesGoAgainstThePlayer()
	{
		// The player's friends map lists three Facebook ids, but only fb-a and fb-b get stats
		// documents.
		Post("/playerstats", StatsDoc("me", "fb-me", "Me Player", 0, 0, 0, "{\"fb-a\":\"\",\"fb-b\":\"\",\"fb-c\":\"\"}"));
		Post("/playerstats", StatsDoc("friend-a", "fb-a", "Ann Friend", 5, 1, 9));
		Post("/playerstats", StatsDoc("friend-b", "fb-b", "Bob Friend", 2, 7, 7));
		// LoadData resets the game and loads its data sheets before the random character is made;
		// the documents already posted stay on the server.
		GameFixture.LoadData();
		Character friend = ScriptableObject.CreateInstance<Character>();
		friend.NewRandomCharacter();
		// The friend's avatar is stored encrypted under friend-a, where the comparison view later
		// reads it.
		Post("/matchmaker", "{\"_id\":\"friend-a\",\"character_data\":\"" + Cryptography.Encrypt(friend.OnlineExport()) + "\"}");

		StartAtMainMenu("avatar-me", "me", "fb-me");
		// Five matches this week ties the player with Ann's 5 and lifts the player's best from 0
		// to 5.
		Top.Stats.UpdateStat("Matches Made", 5f);
		OnlineHighScoresScreen screen = OnlineScreen();

		// fb-c has no stats document: it is tried twice and left out.
		Assert.Equal(new[] { "friend-a", "friend-b" }, OnlineHighScores.Instance.Friends.Select(f => f.ID).OrderBy(s => s));
		var weekly = OnlineHighScores.Instance.GetHighscoreTable("matches_made", HighscoreTimespan.Weekly);
		// Weekly: Ann 5, the player 5, Bob 2, and the tie puts Ann first. Last week's scores, Bob
		// 7, Ann 1 and the player 0, give last ranks 2, 3 and 1 in that order.
		Assert.Equal(new[] { "friend-a", "me", "friend-b" }, weekly.Select(e => e.playerOnlineID));
		Assert.Equal(new[] { 2, 3, 1 }, weekly.Select(e => e.lastRank));
		var allTime = OnlineHighScores.Instance.GetHighscoreTable("matches_made", HighscoreTimespan.AllTime);
		// All time ranks by best score: Ann 9, Bob 7, the player 5.
		Assert.Equal(new[] { "friend-a", "friend-b", "me" }, allTime.Select(e => e.playerOnlineID));
		Assert.Equal(new[] { 9, 7, 5 }, allTime.Select(e => e.currentScore));
		// The player's week as stored on the server.
		HttpStatusCode status;
		JsonArray weeks = Get("/playerstats/me", out status)["stats"]["matches_made"]["weeks"].AsArray();
		Assert.Equal(5, (int)weeks.Single(w => (string)w["date"] == DateHelper.GetCurrentWeek().ToShortDateString())["score"]);

		// Friend comparison: the friend's avatar comes from the matchmaker store.
		screen.GetFullFriendDetails("friend-a");
		Engine.Run(2);
		Assert.True(screen.friendComparisonParent.activeSelf);
		Assert.Equal(friend.firstName, OnlineHighScores.Instance.GetCharacterForFriendID("friend-a").firstName);
		Assert.Equal("Ann Friend", screen.otherNameBadge.playerName.text);
		// Both sides have five matches this week, so the first two labels read 5.
		Assert.Equal(new[] { "5", "5" }, screen.comparisonMatchesThisWeekLabels.Take(2).Select(l => l.text));
		Assert.False(screen.yourBio.gameObject.activeInHierarchy);
		// The personality view shows both players' icons, filled from their characters, and not the number rows; then back.
		Program.Click("OnlineHighScoresScreen.ChangeComparison");
		Assert.True(screen.yourPersonalityIcons.gameObject.activeInHierarchy && screen.otherBio.gameObject.activeInHierarchy);
		Assert.Equal(friend.pActive ? "active" : "relaxed", screen.otherPersonalityIcons.personalityIcons[0].spriteName);
		Assert.False(screen.comparisonMatchesThisWeekLabels[0].gameObject.activeInHierarchy);
		Program.Click("OnlineHighScoresScreen.ChangeComparison");
		Program.Click("OnlineHighScoresScreen.BackButtonClicked");
		Assert.True(screen.highscoreTableParent.activeInHierarchy);
		Assert.False(screen.comparisonStatsParent.activeInHierarchy);
	}

	[Fact]
	public void TheWeeklyLeaderboardLetterReadsTheRanksAndPaysItsBonusCoinsOnce()
	{
		// Last week: Bob 7, the player 4, Ann 1, so the player was 2nd of 3 in both tables: 10 coins each.
		Post("/playerstats", StatsDoc("me", "fb-me", "Me Player", 0, 4, 4, "{\"fb-a\":\"friend-a\",\"fb-b\":\"friend-b\"}"));
		Post("/playerstats", StatsDoc("friend-a", "fb-a", "Ann Friend", 5, 1, 9));
		Post("/playerstats", StatsDoc("friend-b", "fb-b", "Bob Friend", 2, 7, 7));
		// The callback puts the last daily update a week back in the save, and the menu then sends
		// the weekly leaderboard letter.
		StartAtMainMenu("avatar-me", "me", "fb-me", () => Player.highscoreSaveData.lastDailyUpdateTime = DateTime.UtcNow.AddDays(-7));

		FacebookInformation letter = Top.lettersFacebook.Single();
		Assert.Equal(20, letter.bonusCoins);
		Assert.Contains("2nd in the Couples Made table", letter.letterText);
		Assert.Contains("2nd in the Reputation table", letter.letterText);
		Assert.DoesNotContain("@", letter.letterText);
		// After the menu's check, the stored update time falls on today's reset day.
		Assert.Equal(DateHelper.ResetTime(DateTime.UtcNow), DateHelper.ResetTime(Player.highscoreSaveData.lastDailyUpdateTime));
		uint coins = Player.GetCoins();

		Program.Click("MainMenu1.ShowMailSubscreen");
		Program.Click("MailSubscreen.MailButton1Press");
		Program.Click("LetterSubscreen.FullscreenColliderPressed");
		Engine.Run(1);
		LetterSubscreen screen = Engine.FindAll<LetterSubscreen>().First();
		Assert.True(screen.coinRewardObject.activeSelf);
		// The coin animation's event pays the reward.
		Program.Click("LetterSubscreenCoinOverlay.CoinReachedTally");
		Assert.Equal(coins + 20, Player.GetCoins());

		// Reopening the same letter shows no coin reward and pays nothing more.
		Program.Click("MailSubscreen.CloseButtonPressed");
		Program.Click("MailSubscreen.MailButton1Press");
		Engine.Run(1);
		Assert.True(letter.letterRead);
		Assert.False(screen.coinRewardObject.activeSelf);
		Assert.Equal(coins + 20, Player.GetCoins());
	}

	[Fact]
	public void TurningOnlineOffDeletesThePlayersRecordsOnTheServer()
	{
		Post("/playerstats", StatsDoc("me", "fb-me", "Me Player", 1, 0, 1));
		// Only whether this matchmaker document exists is checked later, so its fields matter
		// little.
		Post("/matchmaker", "{\"_id\":\"avatar-me\",\"gender\":\"Male\",\"sexuality\":\"Straight\",\"stereotype\":\"Edgy\",\"character_data\":\"x\"}");
		StartAtMainMenu("avatar-me", "me", "fb-me");

		Program.Click("MainMenu1.ShowPlayerProfileScreen");
		PlayerProfileScreen profile = Engine.FindAll<PlayerProfileScreen>().First();
		// The toggle's onChange (wired in the scene) answers the value Populate gave it; then the tap.
		Program.Click("PlayerProfileScreen.OnOnlineToggleChanged");
		profile.onlineToggle.value = false;
		Program.Click("PlayerProfileScreen.OnOnlineToggleChanged");
		Assert.True(profile.disableOnlineGUI.activeSelf);
		// Confirming deletes both server documents and clears the opt-in and the stats id.
		Program.Click("PlayerProfileScreen.ConfirmOnlineDisabled");
		Engine.Run(2);

		HttpStatusCode status;
		Get("/playerstats/me", out status);
		Assert.Equal(HttpStatusCode.NotFound, status);
		Get("/matchmaker/avatar-me", out status);
		Assert.Equal(HttpStatusCode.NotFound, status);
		Assert.False(Player.onlineOptIn);
		Assert.Equal(string.Empty, Player.onlineID);
		Assert.True(OnlineScreen().notOnlineParent.activeSelf);
	}

	/// <summary>
	/// Builds a couple from two random characters, started an hour before its letter is sent. The
	/// matcher's result fills the couple, and UpdateRelationshipStatus sets the level that the
	/// grade and rewards are read from.
	/// </summary>
	static MatchedCoupleInformation Couple(DateTime letterSent)
	{
		Character client = ScriptableObject.CreateInstance<Character>();
		client.NewRandomCharacter();
		Character candidate = ScriptableObject.CreateInstance<Character>();
		candidate.NewRandomCharacter();
		MatchedCoupleInformation made = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		made.client = client;
		made.candidate = candidate;
		made.coupleStartDateTime = letterSent.AddHours(-1);
		made.letterSendDateTime = letterSent;
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(client, candidate);
		made.PopulateFromMatcher(matcher);
		made.UpdateRelationshipStatus();
		return made;
	}

	[Fact]
	public void ACoupleLetterPaysItsRewardOnlyOnTheFirstReading()
	{
		// A couple from an earlier session: the letter waits in the save until it is due.
		StartAtMainMenu(string.Empty, string.Empty, string.Empty, () => Top.lettersPastCouples.Add(Couple(DateTime.UtcNow.AddHours(-1))));
		MatchedCoupleInformation couple = Top.lettersPastCouples.Single();
		uint xp = Player.xpTotal;
		int reputation = Player.reputationTotal;

		Program.Click("MainMenu1.ShowMailSubscreen");
		Program.Click("MailSubscreen.MailButton1Press");
		Engine.Run(1);
		LetterSubscreen letter = Engine.FindAll<LetterSubscreen>().First();
		Assert.Equal(couple.GetGradeFromRelationshipLevel(), letter.stampLabel.text);
		// The XP and reputation for the couple's relationship level are paid as the letter opens.
		Assert.Equal(xp + (uint)couple.GetXPFromRelationshipLevel(), Player.xpTotal);
		Assert.Equal(reputation + couple.GetReputationFromRelationshipLevel(), Player.reputationTotal);
		Assert.True(couple.letterRead);

		Program.Click("MailSubscreen.CloseButtonPressed");
		// The second reading shows the same text but leaves XP and reputation where the first
		// reading left them.
		Program.Click("MailSubscreen.MailButton1Press");
		Engine.Run(1);
		Assert.Equal(xp + (uint)couple.GetXPFromRelationshipLevel(), Player.xpTotal);
		Assert.Equal(reputation + couple.GetReputationFromRelationshipLevel(), Player.reputationTotal);
		Assert.Equal(couple.BuildLetterString(), letter.mainTextLabel.text);
	}

	[Fact]
	public void TheMailsSecondPageStartsAfterTheLettersOfTheFirst()
	{
		// Seven couple letters have come, an hour apart, and one more is still on its way.
		StartAtMainMenu(string.Empty, string.Empty, string.Empty, () => {
			// hours runs from -1 to 6. With -1 the letter is sent half an hour in the future; the
			// others were sent 0.5 to 6.5 hours ago, so seven have arrived and one still waits.
			for (int hours = -1; hours < 7; hours++)
				Top.lettersPastCouples.Add(Couple(DateTime.UtcNow.AddHours(-hours - 0.5)));
		});
		DateTime oldest = Top.lettersPastCouples.Min(c => c.letterSendDateTime);
		Program.Click("MainMenu1.ShowMailSubscreen");
		MailSubscreen mail = Engine.FindAll<MailSubscreen>().First();
		DateTime[] firstPage = mail.mailButtons.Where(b => b.gameObject.activeSelf).Select(b => b.LetterSendDateTime).ToArray();
		Program.Click("MailSubscreen.PageDown");
		DateTime[] secondPage = mail.mailButtons.Where(b => b.gameObject.activeSelf).Select(b => b.LetterSendDateTime).ToArray();
		// Six buttons fill the first page; the oldest letter, sent 6.5 hours ago, must be on the
		// second page.
		Assert.Equal(6, firstPage.Length);
		Assert.Empty(firstPage.Intersect(secondPage));
		Assert.Contains(oldest, secondPage);
	}

	[Fact]
	public void TheDebugPanelUploadsTheSaveFile()
	{
		StartAtMainMenu(string.Empty, string.Empty, string.Empty);
		Player.character.customFirstName = "Sam";
		Player.character.customLastName = "Tester";
		// Called on the debug panel directly; the test finds the upload through _all_docs, which
		// must list exactly one document.
		Engine.FindAll<DebugPauseScreen>().First().UploadSaveFile();
		Engine.Run(1);

		HttpStatusCode status;
		JsonNode rows = Get("/savefiles/_all_docs", out status)["rows"];
		JsonNode upload = Get("/savefiles/" + (string)rows.AsArray().Single()["id"], out status);
		Assert.Equal("Sam Tester", (string)upload["player_name"]);
		// The save data is stored encrypted; decrypted, it holds the createdCharacter flag set at
		// the start.
		Assert.Contains("\"createdCharacter\":true", Cryptography.Decrypt((string)upload["save_data"]));
	}

	[Fact]
	public void WithTheServerStoppedTheOnlineScreenWarns()
	{
		// The document exists, but the server stops before the game starts, so the probe fails and
		// the screen opens on its error panel.
		Post("/playerstats", StatsDoc("me", "fb-me", "Me Player", 1, 0, 1));
		server.Stop();
		StartAtMainMenu("avatar-me", "me", "fb-me");
		Assert.False(Top.hasInternet);
		OnlineHighScoresScreen screen = OnlineScreen();
		Assert.True(screen.errorParent.activeSelf);
		Assert.Equal("You are not connected to the internet.", screen.errorLabel.text);
		// Refresh only rechecks the connection while offline.
		Program.Click("OnlineHighScoresScreen.Refresh");
		Assert.True(screen.errorParent.activeSelf);
	}

	[Fact]
	public void DeletesAreTriedFiveTimesWhenTheServerFails()
	{
		// The start runs against the real server; the failing listener only takes over GAME_SERVER
		// after the menu is up.
		StartAtMainMenu("avatar-me", "me", "fb-me");
		int requests = 0;
		HttpListener failing = new HttpListener();
		int port = FreePort();
		failing.Prefixes.Add("http://127.0.0.1:" + port + "/");
		failing.Start();
		// Every request is counted and answered with 500. The counter is raised with Interlocked
		// because this thread writes it while the test thread reads it. Close in the finally block
		// makes GetContext throw, which ends the loop.
		System.Threading.Tasks.Task.Run(() => {
			while (failing.IsListening)
			{
				try
				{
					HttpListenerContext context = failing.GetContext();
					System.Threading.Interlocked.Increment(ref requests);
					context.Response.StatusCode = 500;
					context.Response.Close();
				}
				catch (Exception)
				{
					break;
				}
			}
		});
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		try
		{
			PlayerStatsDB.Instance.DeletePlayer();
			Engine.Run(1);
			// Five requests within one second: a first try and four retries after the failures,
			// after which IsWorking is false.
			Assert.Equal(5, requests);
			Assert.False(PlayerStatsDB.Instance.IsWorking);

			// The counter is cleared so that only the character delete's tries are counted.
			requests = 0;
			Top.go.AddComponent<OnlineCharacter>().DeleteCharacter(Player.character);
			Engine.Run(1);
			Assert.Equal(5, requests);
		}
		finally
		{
			failing.Close();
		}
	}
}
