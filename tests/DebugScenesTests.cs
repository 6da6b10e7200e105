/*
 * Tests that start each debug scene or developer tool through Program.Start, drive it with
 * Program.Click and Program.Command, and check its objects through Engine.FindAll and its effects
 * on the GameServer run in this process over HTTP. xUnit builds a new instance for each test, so
 * the constructor and Dispose bracket every test: a fresh fixture, a server on a free loopback
 * port published as GAME_SERVER, then teardown. Tests that write files call CopyResources before
 * starting their scene, which points Engine.ResourcesRoot at a temporary copy and returns the
 * untouched original for comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The debug scenes and developer tools, each started as the host starts them by their scene root,
/// against the server stand-in started in this process; the tools that write files write into a
/// copy of Resources/.
/// </summary>
public class DebugScenesTests : IDisposable
{
	readonly GameServer server;
	readonly string url;
	readonly HttpClient http = new HttpClient();
	/// <summary>
	/// Null until CopyResources runs; Dispose deletes the directory only when it was set.
	/// </summary>
	string copy;

	public DebugScenesTests()
	{
		GameFixture.Reset();
		// Binding port 0 lets the OS pick a free port; the listener is stopped at once so the
		// server can bind that same port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		// The message text given here is what the MessageWriter test expects to download.
		server = new GameServer(Engine.ResourcesRoot, "Hello from the studio.");
		server.Start(port);
		url = "http://127.0.0.1:" + port;
		// Dispose sets this back to null, so no later test sees the address of a stopped server.
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
	}

	public void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		// Undoes the redirect that CopyResources makes.
		Engine.ResourcesRoot = null;
		if (copy != null)
			Directory.Delete(copy, true);
	}

	/// <summary>Application.dataPath becomes a copy of the tree's Resources/.</summary>
	string CopyResources()
	{
		string original = Path.Combine(Engine.ResourcesRoot, "Resources");
		// Keyed by process id so that separate test processes get separate directories; a
		// directory left over from an earlier run with the same id is deleted first.
		copy = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Environment.ProcessId);
		if (Directory.Exists(copy))
			Directory.Delete(copy, true);
		foreach (string file in Directory.GetFiles(original, "*", SearchOption.AllDirectories))
		{
			// Files keep their path relative to Resources/, so with ResourcesRoot set to the copy,
			// root/Resources/... resolves to the same layout as before.
			string target = Path.Combine(copy, "Resources", Path.GetRelativePath(original, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		Engine.ResourcesRoot = copy;
		// The original Resources directory is returned so a test can compare the copy against
		// files no tool has touched.
		return original;
	}

	string Post(string path, string json)
	{
		// Blocks on the request and returns the body as text, whatever the status code.
		return http.PostAsync(url + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
	}

	JsonNode Get(string path)
	{
		// The body must be JSON, or Parse throws.
		return JsonNode.Parse(http.GetAsync(url + path).Result.Content.ReadAsStringAsync().Result);
	}

	[Fact]
	public void ASecondMatchReplacesTheRowsOfLetterScores()
	{
		Program.Start("MatchTesting");
		// The parent of the category label holds the rows; its child count is taken before the
		// second match.
		Transform rows = Engine.FindAll<DebugLetterScoring>().Single().categoryNameLabel.transform.parent;
		int count = rows.childCount;
		Program.Click("MatchTesting.TwoRandomCharacters");
		// An equal count means the second match replaced the rows instead of adding to them.
		Assert.Equal(count, rows.childCount);
	}

	[Fact]
	public void RestaurantTestingReplacesTheSetItLoads()
	{
		Program.Start("RestaurantTesting");
		Program.Command("key Q");
		// After the key press the panel holds one child, the loaded set, not one stacked on
		// another.
		Assert.Equal(1, Engine.FindAll<RestaurantTesting>().Single().backgroundPanel.transform.childCount);
	}

	[Fact]
	public void TheSpreadsheetToolBringsBackThePublishedSheets()
	{
		string original = CopyResources();
		string names = Path.Combine(copy, "Resources", "TextFiles", "Character_Info", "first_names.txt");
		// An extra row in the copy gives the download something to overwrite.
		File.AppendAllText(names, "Zebedee,Male\n");

		Program.Start("GetNewSpreadsheets");
		Program.Click("GetNewSpreadsheets.UpdateSpreadsheets");
		// One simulated second lets the downloads finish.
		Engine.Run(1);

		Assert.Equal("character data Updated!", Engine.FindAll<GetNewSpreadsheets>().First().debugLabel.text);
		// Every sheet of both downloaders came back as published (first_names without the added row).
		foreach (string file in Directory.GetFiles(Path.Combine(original, "TextFiles"), "*.txt", SearchOption.AllDirectories))
			Assert.Equal(File.ReadAllText(file), File.ReadAllText(Path.Combine(copy, "Resources", Path.GetRelativePath(original, file))));
	}

	[Fact]
	public void CharacterTestingSavesACharacterAndLoadsItBack()
	{
		// The save writes a file, so it goes into the copy.
		CopyResources();
		Program.Start("CharacterTesting");
		CharacterTesting scene = Engine.FindAll<CharacterTesting>().First();
		Program.Click("CharacterTesting.StereotypeUp");
		Program.Click("CharacterTesting.NewCharacter");
		// Snapshot of the character made after the stereotype change, compared after loading.
		string saved = scene.testCharacter.CharacterExport();
		string name = scene.testCharacter.firstName + " " + scene.testCharacter.lastName;
		Program.Command("type saveInput Mine");
		Program.Click("CharacterTesting.SaveCharacter");
		// Saving under the typed name adds Mine.txt to the load list.
		Assert.Contains("Mine.txt", scene.loadList.items);

		// A random character replaces the current one, so the later equality proves the load
		// restored it.
		Program.Click("CharacterTesting.RandomCharacter");
		Program.Command("type loadList Mine.txt");
		Program.Click("CharacterTesting.LoadCharacter");
		Assert.Equal(saved, scene.testCharacter.CharacterExport());
		// The loaded name is also shown in the boss name input.
		Assert.Equal(name, scene.bossNameInput.value);
	}

	[Fact]
	public void DatabaseTestingShowsTheSimulatedDatesOnTheStatisticsPanel()
	{
		Program.Start("DatabaseTesting");
		for (int i = 0; i < 4; i++)
			Program.Click("DatabaseTesting.SendOnADate");

		OnlineAvatarGUI panel = Engine.FindAll<OnlineAvatarGUI>().First();
		Assert.Equal("4", panel.totalDates.text);
		// The scene's nine hair colour rows, successful and unsuccessful dates by the date's hair colour.
		Assert.Equal(9, panel.hairColour.dataCategory.Length);
		// Column 0 of every hair colour row sums to the successful total, and column 1 to the
		// unsuccessful total.
		Assert.Equal(panel.totalSuccessful.text, panel.hairColour.dataCategory.Sum(row => int.Parse(row.dataLabel[0].text)).ToString());
		Assert.Equal(panel.totalUnsuccessful.text, panel.hairColour.dataCategory.Sum(row => int.Parse(row.dataLabel[1].text)).ToString());
	}

	[Fact]
	public void AnalyseInterestsWritesTheCountOfEachTag()
	{
		CopyResources();
		Program.Start("AnalyseInterests");
		Program.Click("AnalyseInterests.SpitOutInterestsMetaData");
		Program.Click("AnalyseInterests.SpitOutOccupationMetaData");

		foreach (var sheet in new[] { ("interestsMetadata", CharacterData.interests), ("occupationMetadata", CharacterData.occupations) })
		{
			// Skips the header row, splits column 1 on '/' and counts each tag; for example, rows
			// "a/b" and "b" give a=1, b=2.
			Dictionary<string, int> expected = sheet.Item2.Skip(1).SelectMany(row => row[1].Split('/')).GroupBy(t => t).ToDictionary(g => g.Key, g => g.Count());
			string[] lines = File.ReadAllLines(Path.Combine(copy, "Resources", "TextFiles", "Interests_Analysis", sheet.Item1 + ".txt"));
			// The first line states how many distinct tags there are.
			Assert.Equal("NumberOfTags," + expected.Count, lines[0]);
			// From the third line on come tag,count pairs in any order, so both sides are sorted
			// by tag; the second line is not checked.
			Assert.Equal(expected.OrderBy(p => p.Key).Select(p => p.Key + "," + p.Value), lines.Skip(2).OrderBy(l => l.Split(',')[0]));
		}
	}

	[Fact]
	public void TheDatabaseCheckerListsTheAvatarsAndNamesTheDuplicates()
	{
		GameFixture.LoadData();
		for (int i = 0; i < 3; i++)
		{
			Character avatar = ScriptableObject.CreateInstance<Character>();
			avatar.NewRandomCharacter();
			// Avatars 1 and 2 share the name Twin Name; avatar 0 keeps its random name.
			if (i > 0)
			{
				avatar.firstName = "Twin";
				avatar.lastName = "Name";
			}
			// Each avatar is posted to /matchmaker under the id avatar-i, carrying its encrypted
			// OnlineExport.
			Post("/matchmaker", "{\"_id\":\"avatar-" + i + "\",\"character_data\":\"" + Cryptography.Encrypt(avatar.OnlineExport()) + "\"}");
		}
		Program.Start("DatabaseCheckerScene");
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Duplicates are reported on the console, so it is captured here; the finally block
		// restores it even if the click throws.
		Console.SetOut(log);
		try
		{
			Program.Click("DatabaseCheckerScene.SearchDB");
			Engine.Run(1);
		}
		finally
		{
			Console.SetOut(console);
		}

		// Only active rows count.
		List<DatabaseTestingTableItem> rows = Engine.FindAll<DatabaseTestingTableItem>().Where(r => r.gameObject.activeInHierarchy).ToList();
		Assert.Equal(new[] { "avatar-0", "avatar-1", "avatar-2" }, rows.Select(r => r.gameObject.name).OrderBy(n => n));
		Assert.Contains("Twin Name is duplicate with ID = avatar-2", log.ToString());
		Assert.Contains("Twin Name is duplicate with ID = avatar-1", log.ToString());
		// The first avatar carrying a name is not reported, only later ones that repeat it.
		Assert.DoesNotContain("duplicate with ID = avatar-0", log.ToString());
	}

	[Fact]
	public void TheStatsToolCreatesAPlayerOnlyForAKnownAvatar()
	{
		// Registers avatar-1 as known; avatar-2 is never posted.
		Post("/matchmaker", "{\"_id\":\"avatar-1\",\"character_data\":\"\"}");
		Program.Start("StatDBTesting");
		StatDBTesting tool = Engine.FindAll<StatDBTesting>().First();
		tool.CreateDBEntry(new StatDBTestEntryData { id = "avatar-1", name = "Tess", xp = 50, reputation = 40 });
		tool.CreateDBEntry(new StatDBTestEntryData { id = "avatar-2", name = "Nobody" });
		Engine.Run(1);

		JsonNode player = Get("/playerstats/avatar-1");
		Assert.Equal("Tess", (string)player["online_name"]);
		Assert.Equal(50, (int)player["xp"]);
		JsonNode week = player["stats"]["matches_made"]["weeks"].AsArray().Single();
		Assert.Equal(DateHelper.GetCurrentWeek().ToShortDateString(), (string)week["date"]);
		// The week entry holds a single score, checked only as falling within a range.
		Assert.InRange((int)week["score"], 1, 24);
		Assert.Equal("not_found", (string)Get("/playerstats/avatar-2")["error"]);
	}

	[Fact]
	public void TheMessageWriterEditsTheStudioNews()
	{
		Program.Start("MessageWriter");
		// One simulated second lets the download finish.
		Engine.Run(1);
		MessageWriter writer = Engine.FindAll<MessageWriter>().First();
		Assert.Equal("Downloaded!", writer.downloadButtonLabel.text);
		Assert.Equal("Hello from the studio.", writer.inputField.value);

		// The Enter key adds the newline that the uploaded text ends with.
		Program.Click("MessageWriter.EnterKey");
		Program.Click("MessageWriter.UploadMessage");
		Engine.Run(1);
		Assert.Equal("Uploaded!", writer.uploadButtonLabel.text);
		Assert.Equal("Hello from the studio.\n", (string)Get("/messages/message")["text"]);
		// A second upload without a download between carries the revision the first one made.
		Program.Click("MessageWriter.UploadMessage");
		Engine.Run(1);
		Assert.Equal("Uploaded!", writer.uploadButtonLabel.text);
	}
}
