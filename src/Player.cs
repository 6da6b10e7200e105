/*
 * Holds the player's profile and progress as statics: identity, money, XP level, reputation,
 * timers and sub-managers. It can start a fresh game, advance level and reputation, and save or
 * load everything as one JSON object. NewPlayer and LoadGame both set Top.gameLoaded and saveName,
 * fill the statics and reseed Unity's random generator. SaveToJSON collects the statics plus the
 * Save output of Top, Progression, tutorial, highscores and achievements into a dictionary for
 * MiniJSON. LoadGame reads the same keys back, so any key added to one must be handled in the
 * other.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


using MiniJSON;

public class Player : MonoBehaviour
{
	public static string saveName;
	/// <summary>
	/// Written to every save. LoadGame reads consecutivePlayDays and ratedGameStatus only from
	/// saves of version 2 or later, so older saves keep the values already held.
	/// </summary>
	static readonly int saveVersionNumber = 2; // 2 - we added consecutivePlayDays
	
	public static DateTime dateTime;
	public static DateTime lastClientCreatedDateTime;
	public static DateTime lastDownloadedAvatar;
	
	/// <summary>
	/// Wait between queue clients. UpdateReputation can only shorten it; UpdateQueueClientTimespan
	/// sets it to the current level's value.
	/// </summary>
	public static TimeSpan nextQueueClientTimespan;
	
	public static int consecutivePlayDays = 1;
	public static int ratedGameStatus = 0;
	
	public static int reputationTotal;
	public static int reputationLevel;
	public static int gameCompletedCount = 0;
	
	public static int level;
	
	public static string playerName;
	
	public static string playerTown = string.Empty;
	/// <summary>
	/// A permutation of 0 to 9, reshuffled on a new game and on game completion, and saved as a
	/// list.
	/// </summary>
	public static int[] playerTownOrder = new int[]{0,1,2,3,4,5,6,7,8,9};
	
	public static Character character;
	
	public static bool createdCharacter = false;
	
	public static int lastBirthdayYear = 0;
	
	public static string appLoadVersion;
	
	// coins equals "Dollars"
	static uint coins;
	public static uint xpTotal = 0;
	
	/// <summary>
	/// XP total that reaches the next level. It comes from column 2 of the threshold row for
	/// level+1, or at level 20 it is pushed one million higher.
	/// </summary>
	public static int nextLevelXP = 0;
	
	// Facebook ID
	public static string facebookID = string.Empty;
	public static string facebookName = string.Empty;
	
	// Online ID
	public static string onlineID = string.Empty;
	public static bool onlineOptIn = true;
	
	// TUTORIALS
	public static Tutorial tutorial = new Tutorial();
	
	// ONLINE HIGHSCORES
	public static OnlineHighscoreSaveData highscoreSaveData = new OnlineHighscoreSaveData();
	
	// ACHIEVEMENTS
	public static AchievementManager achievementManager = new AchievementManager();
	
	
	/// <summary>
	/// Resets all player statics for a fresh game. SetGameSeed runs before playerName is reset
	/// here, so the seed mixes in whatever name was held before.
	/// </summary>
	public static void NewPlayer(string saveFilename)
	{
		Top.gameLoaded = true;
		
		saveName = saveFilename;
		SetGameSeed();
		
		// NEW GAME
		Progression.NewGame();
		
		Top.volumeMusic = .95f;
		Top.volumeSFX = .95f;
		Top.volumeVox = .95f;
		// 0.95 lies below the 0.96 snap point, so SetupAudio keeps it and only applies it.
		Top.pauseMenu.SetupAudio();
		
		character = ScriptableObject.CreateInstance<Character>();
		character.NewRandomCharacter();
			createdCharacter = false;
		
		playerName = "Player 1";
		
		lastBirthdayYear = 0;
		Top.Stats.Clear();

		coins = 0;
		gameCompletedCount = 0;
		level = 1;
		xpTotal = 0;
		
		reputationTotal = 30;
		reputationLevel = 2;
		Top.datesSinceLiar = 0;
		
		// level is 1 here, so this reads row 2: the XP needed for level 2.
		nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
		
		consecutivePlayDays = 1;
		ratedGameStatus = 0;
		
		lastClientCreatedDateTime = System.DateTime.UtcNow;
		
		UpdateQueueClientTimespan();

		Top.skipLobby = false;
		Top.refillLobby = true;
		Top.clientChosen = false;
		
		Top.dateVenue = 1;
		Top.queueSize = 1; // 0 == infinate queue
		
		Top.lettersPastCouples.Clear();
		Top.lettersAvatar.Clear();
		Top.lettersFacebook.Clear();
		Top.lettersValteLin.Clear();
		
		Top.lastClientSpeechType = -1;
		Top.lastCandidateSpeechType = -1;
		Top.chosenCandidateIndex = 0;
		
		// The lists are cleared only when they exist.
		if (Top.queueList != null)
		{
			Top.queueList.Clear();
		}
		if (Top.databaseList != null)
		{
			Top.databaseList.Clear();
		}
		
		Top.client = ScriptableObject.CreateInstance<Character>();
		Top.client.NewRandomCharacter();
		
		Top.candidate = ScriptableObject.CreateInstance<Character>();
		Top.candidate.NewRandomCharacter();
		
		Top.levelUp = false;
		Top.defeatedKitty = false;
		
		// MaxValue stands for no earlier play time; LoadGame uses the saved time instead.
		Top.lastPlayDateTime = System.DateTime.MaxValue;
		
		tutorial.Setup();
		
		Debug.Log("New Character: " + saveName);
		
		achievementManager.Clear();
		
		Player.playerTown = TownNameGenerator.GenerateTownName();
		ToolBox.ShuffleThisArray(ref Player.playerTownOrder);
		
		facebookID = string.Empty;
		onlineID = string.Empty;
		facebookName = string.Empty;
		
		highscoreSaveData = new OnlineHighscoreSaveData();

		lastDownloadedAvatar = System.DateTime.UtcNow;

		// The lobby and database are built only if Progression.NewGame left at least one
		// stereotype unlocked.
		if (Progression.stereotypesUnlocked.Count > 0)
		{
			// Setup
			CreateCharacters.MakeLobby();
			CreateCharacters.MakeDatabase(true);
		}
	}
		
	public static void UpdateLevelAndReputation()
	{
		UpdateLevel();
		UpdateReputation();
	}
	
	
	/// <summary>
	/// Loops, so one large XP gain can climb several levels, stopping at 20. If row 3 needs 100 and
	/// row 4 needs 250, then 300 XP at level 2 reaches level 3 and then level 4.
	/// </summary>
	public static void UpdateLevel()
	{
		// GET CURRENT LEVEL FROM TOTAL XP
		while (nextLevelXP <= xpTotal && level < 20)
		{
			level++;
			
			// CombinedLevel is 2 only when the first game's level reaches 2, since each completed
			// game adds 20. That step restarts the client timer.
			if (CombinedLevel() == 2) // new client now
			{
				lastClientCreatedDateTime = System.DateTime.UtcNow;
			}
			
			if (level == 20)
			{
				nextLevelXP = nextLevelXP + 1000000;
			}
			else
			{
				nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
			}
		}
	}
	
	/// <summary>
	/// The level is computed before the clamp, but totals below 0 map to 1 and totals over 100 map
	/// to 5, the same results as clamped values. A higher level can cut the pending wait; a lower
	/// level never lengthens it.
	/// </summary>
	public static void UpdateReputation()
	{
		reputationLevel = GetReputationLevelFromTotal(reputationTotal);
		
		TimeSpan potentialTime = GetQueueClientTimespan();
		if (potentialTime < nextQueueClientTimespan)
		{
			nextQueueClientTimespan = potentialTime;
		}
		
		reputationTotal = Mathf.Clamp(reputationTotal, 0, 100);
	}


	/// <summary>
	/// Counts levels across completed games, 20 per completion: level 3 after one completion gives
	/// 23.
	/// </summary>
	public static int CombinedLevel()
	{
		return (gameCompletedCount * 20) + Player.level;
	}
	
	public static int DatesCompleted()
	{
		return (int)Top.Stats.GetStatValue("Dates Completed");
	}


	/// <summary>
	/// Starts the next cycle: level, XP and house level reset, the queue is emptied and the town
	/// order is reshuffled. Coins and reputation are not touched.
	/// </summary>
	public static void GameCompleted()
	{
		gameCompletedCount++;
		level = 1;
		xpTotal = 0;
		nextLevelXP = int.Parse(ConversationData.level_thresholds[level + 1][2]);
		Progression.houseLevel = 1;

		Top.queueList.Clear();
		ToolBox.ShuffleThisArray(ref Player.playerTownOrder);
	}

	/// <summary>
	/// Bands of 20: below 20 (including zero or negative) gives 1, 20–39 gives 2, 40–59 gives 3,
	/// 60–79 gives 4, and 80 or more gives 5. For example, 45 gives 3.
	/// </summary>
	public static int GetReputationLevelFromTotal(int repTotal)
	{
		if (repTotal <= 0)
		{
			return 1;
			
		}
		if (repTotal < 20)
		{
			return 1;
		}
		else if (repTotal < 40)
		{
			return 2;
		}
		else if (repTotal < 60)
		{
			return 3;
		}
		else if (repTotal < 80)
		{
			return 4;
		}
		else if (repTotal <= 100) //[0-20=1][20-40=2][40-60=3][60-80=4][80-100=5]
		{
			return 5;
		}
		else if (repTotal > 100)
		{
			return 5;
		}

		return 1;
	}
	
	public static void UpdateQueueClientTimespan()
	{
		nextQueueClientTimespan = GetQueueClientTimespan();
	}
	
	/// <summary>
	/// Higher reputation shortens the wait: 60, 45, 25, 10 and 1 minutes for levels 1 to 5, and 60
	/// for any other value.
	/// </summary>
	public static TimeSpan GetQueueClientTimespan()
	{
		TimeSpan thisNextQueueClientTimespan = TimeSpan.FromMinutes(60); ;
		switch (reputationLevel)
		{
		    case 1:
				thisNextQueueClientTimespan = TimeSpan.FromMinutes(60);
		        break;
		    case 2:
		        thisNextQueueClientTimespan = TimeSpan.FromMinutes(45);
		        break;
		    case 3:
		        thisNextQueueClientTimespan = TimeSpan.FromMinutes(25);
		        break;
		    case 4:
		        thisNextQueueClientTimespan = TimeSpan.FromMinutes(10);
		        break;
		    case 5:
		        thisNextQueueClientTimespan = TimeSpan.FromMinutes(1);
		        break;
		    default:
		        thisNextQueueClientTimespan = TimeSpan.FromMinutes(60);
		        break;
		}
		
		return thisNextQueueClientTimespan;

	}
	
	/// <summary>
	/// SaveToJSON stamps dateTime, so the logged time is the moment just saved.
	/// </summary>
	public static void SaveGame()
	{
		string loadString = SaveToJSON();
		
		SaveHelper.SaveJSONFile(saveName, loadString);
		
		Debug.Log("Save Complete @: " + dateTime.ToString("U"));
	}

	/// <summary>
	/// Dates and the timespan are written with their default ToString, and LoadGame reads them back
	/// with DateTime.Parse and TimeSpan.Parse.
	/// </summary>
	public static string SaveToJSON()
    {
		System.GC.Collect();
				
		dateTime = System.DateTime.UtcNow;

        Dictionary<string, object> save = new Dictionary<string, object>();
        save.Add("version_number", Player.saveVersionNumber);
        save.Add("datetime", Player.dateTime.ToString());
		save.Add("gameVersion", CurrentBundleVersion.version);

		save.Add("consecutivePlayDays", Player.consecutivePlayDays);
		save.Add("ratedGameStatus", Player.ratedGameStatus);

		save.Add("lastDownloadedAvatar", Player.lastDownloadedAvatar.ToString());
		
        save.Add("character",Player.character.Save());
        save.Add("name",Player.playerName);
		save.Add("lastBirthdayYear", Player.lastBirthdayYear);
        save.Add("createdCharacter", Player.createdCharacter);
		save.Add("town", Player.playerTown);
		save.Add("lastClientCreatedDateTime", Player.lastClientCreatedDateTime.ToString());
		save.Add("nextQueueClientTimespan", Player.nextQueueClientTimespan.ToString());
		save.Add("coins", Player.coins);
		save.Add("gameCompletedCount", Player.gameCompletedCount);
		save.Add("level", Player.level);
		save.Add("reputationTotal", Player.reputationTotal);
		save.Add("reputationLevel", Player.reputationLevel);
		save.Add("xpTotal", Player.xpTotal);
		save.Add("facebookName", Player.facebookName);
		save.Add("facebookID", Player.facebookID);
		save.Add("onlineID", Player.onlineID);
		save.Add("onlineOptIn", Player.onlineOptIn);
		
		// Stored as a list; LoadGame turns it back into an array.
		List<int> townOrderList = new List<int>(Player.playerTownOrder);
		save.Add("townOrder", townOrderList);
		
		save.Add("top", Top.Save());
		save.Add("online_highscores", highscoreSaveData.Save());
		save.Add("progression", Progression.Save());
		save.Add("tutorials", tutorial.Save());
		
		save.Add("achievements", achievementManager.Save());

        string playerString = Json.Serialize(save);

        return playerString;
    }
	
	/// <summary>
	/// Loads into the existing Player.character instead of creating one, so it must already be set.
	/// A key missing from the save makes the dictionary lookup throw.
	/// </summary>
	public static void LoadGame(string saveFilename)
	{
		Top.gameLoaded = true;
		
		saveName = saveFilename;
		
		string loadString = SaveHelper.LoadJSONFile(saveFilename);

        Dictionary<string, object> load = Json.Deserialize(loadString) as Dictionary<string, object>;

        int versionNumber = Convert.ToInt32(load["version_number"]);
        Player.dateTime = DateTime.Parse((string)load["datetime"]);
		appLoadVersion = (string)load["gameVersion"];

		lastDownloadedAvatar = DateTime.Parse((string)load["lastDownloadedAvatar"]);

        Player.character.Load(load["character"] as Dictionary<string, object>);
        Player.playerName = (string)load["name"];
        Player.lastBirthdayYear = Convert.ToInt32(load["lastBirthdayYear"]);
        Player.createdCharacter = (bool)load["createdCharacter"];
		Player.playerTown = (string)load["town"];
		
		lastClientCreatedDateTime = DateTime.Parse((string)load["lastClientCreatedDateTime"]);
		nextQueueClientTimespan = TimeSpan.Parse((string)load["nextQueueClientTimespan"]);
		
		Player.coins = Convert.ToUInt32(load["coins"]);
		Player.gameCompletedCount = Convert.ToInt32(load["gameCompletedCount"]);
		Player.level = Convert.ToInt32(load["level"]);
		Player.reputationTotal = Convert.ToInt32(load["reputationTotal"]);
		Player.reputationLevel = Convert.ToInt32(load["reputationLevel"]);
		Player.xpTotal = Convert.ToUInt32(load["xpTotal"]);
		Player.facebookName = (string)load["facebookName"];
		Player.facebookID = (string)load["facebookID"];
		Player.onlineID = (string)load["onlineID"];
		
		Player.onlineOptIn = (bool)load["onlineOptIn"];
		
		Player.playerTownOrder = ToolBox.ConvertIListToIntList(load["townOrder"] as IList).ToArray();
		

		Top.Load(load["top"] as Dictionary<string, object>);
		
		highscoreSaveData = new OnlineHighscoreSaveData();
		highscoreSaveData.Load(load["online_highscores"] as Dictionary<string, object>);
		
		Progression.Load(load["progression"] as Dictionary<string, object>);
		tutorial.Load(load["tutorials"] as Dictionary<string, object>);
		
		achievementManager.Load(load["achievements"] as Dictionary<string, object>);

		// Version gate: saves older than version 2 lack these two keys.
		if (versionNumber >= 2)
		{
			Player.consecutivePlayDays = Convert.ToInt32(load["consecutivePlayDays"]);
			Player.ratedGameStatus = Convert.ToInt32(load["ratedGameStatus"]);
		}

		// Rebuilds nextLevelXP the way UpdateLevel leaves it: row level+1 below level 20, or row
		// 20 plus one million at level 20.
		if (Player.level < 20)
		{
			nextLevelXP = int.Parse(ConversationData.level_thresholds[Player.level + 1][2]);
		}
		else
		{
			nextLevelXP = int.Parse(ConversationData.level_thresholds[Player.level][2]) + 1000000;
		}
		
		// Each shop item whose loaded state is Purchased is unlocked again through ShopScreen.
		for (int i = 0; i < Progression.shopItemState.Length; ++i)
		{
			if (Progression.shopItemState[i] == ShopItemState.Purchased)
			{
				ShopScreen.UnlockItem(i);
			}
		}
		
		// Runs after playerName is loaded, so the seed mixes in the saved name.
		SetGameSeed();
		
		Top.lastPlayDateTime = Player.dateTime;
		
		Top.Stats.CheckAndUpdateAccessDateTime();
		
		Debug.Log("Load Completed! Last saved: " + dateTime.ToString("U"));
		
		System.GC.Collect();
	}

	/// <summary>
	/// Compares after casting coins to int: with 50 coins, a request of 50 gives true and 51 gives
	/// false.
	/// </summary>
	public static bool HasEnoughCoins(int amount)
	{
		if ((int)coins - amount < 0)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Only additions are recorded in the Money Earned stat; RemoveCoins records nothing.
	/// </summary>
	public static void AddCoins(uint coinsToAdd)
	{
		coins += coinsToAdd;
		
		Top.Stats.UpdateStat("Money Earned", (float)coinsToAdd);
	}

	public static void RemoveCoins(uint coinsToRemove)
	{
		coins -= coinsToRemove;
	}
	
	public static uint GetCoins()
	{
		return coins;
	}
	
	static void SetGameSeed()
	{
		// Using the time make a seed number - that is guarenteed
		// to be different each time a player plays...
		
		TimeSpan depoch = DateTime.UtcNow - new DateTime(2010, 1, 1);
        // Whole seconds since a fixed base time, plus one. This is joined with the player name and
        // the device identifier, and the string's hash becomes Unity's random seed.
        int realSeed = (int)depoch.TotalSeconds + 1;
		
		string newStr;
		
		newStr = (realSeed).ToString() +
			Player.playerName +
			SystemInfo.deviceUniqueIdentifier;
		
		UnityEngine.Random.seed = newStr.GetHashCode();
	}
}
