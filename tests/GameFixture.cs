using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and an empty save folder; LoadData loads the sheets through the game's own
/// Initialize calls, as Top.Initialize does.
/// </summary>
public static class GameFixture
{
	public static void Reset()
	{
		Engine.Reset();
		// A new process starts the game's dates count at 0: dates left by earlier tests would bring up the rate-game popup.
		Top.datesSinceRateGamePopup = 0;
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists(saves))
			Directory.Delete(saves, true);
		Directory.CreateDirectory(saves);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saves);
	}

	public static void LoadData()
	{
		Reset();
		GameObject data = new GameObject("Data");
		data.AddComponent<ConversationData>().Initialize();
		data.AddComponent<CharacterData>().Initialize();
		data.AddComponent<ProbabilityData>().Initialize();
	}
}
