using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean engine and an empty save folder; LoadData loads the sheets through the game's own
/// Initialize calls, as Top.Initialize does.
/// </summary>
public static class GameFixture
{
	// The game's static fields as a new process holds them (the tests share one process): what earlier tests leave in
	// them (a dates count that brings up the rate-game popup, a pending level-up) would change what the next one sees.
	static (FieldInfo field, object value)[] s_statics;

	[ModuleInitializer]
	internal static void KeepStatics()
	{
		Type[] types;
		try { types = typeof(Top).Assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
		s_statics = types.Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();
	}

	static object Copy(object value) { return value is Array array ? array.Clone() : value; }

	public static void Reset()
	{
		Engine.Reset();
		foreach (var (field, value) in s_statics)
			field.SetValue(null, Copy(value));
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
