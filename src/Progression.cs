/*
 * Keeps the player's whole progression as static state: unlock lists, feature flags,
 * per-restaurant food and shop arrays, and two shuffled queues of mini-games. NewGame or Load must
 * run first, since both allocate the lists and arrays that every other method reads and writes.
 * UnlockProgression turns on one slot of progressionUnlock and applies its effects once.
 * UnlockMiniGames files games from the ConversationData tables into the middle or end queue, and
 * GetMiniGame and AdvanceMiniGame walk those queues, reshuffling when they wrap. Save flattens
 * everything into a string-keyed dictionary and Load reads back the same keys, so the two must
 * change together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Progression : MonoBehaviour 
{
    private static readonly int saveVersionNumber = 1;
    public static System.Collections.Generic.List<int> stereotypesUnlocked;
	public static System.Collections.Generic.List<int> restaurantsUnlocked;
	public static System.Collections.Generic.List<int> conversationsUnlocked;
	/// <summary>
	/// Indexed [restaurant, food] and sized 12 by 20. Save and Load loop over exactly these bounds,
	/// so a resize needs changes there too.
	/// </summary>
	public static bool[,] restaurantFoodCollected;
	/// <summary>
	/// One state per shop item. Save stores each as its int value and Load casts it back, so the
	/// enum member values must stay stable across saves.
	/// </summary>
	public static ShopItemState[] shopItemState;
	/// <summary>
	/// One flag per UnlockProgression case. A true slot means that case's effects have already been
	/// applied.
	/// </summary>
	public static bool[] progressionUnlock;
	public static int[] giftsOwned;
	public static UsedAvatarInformation usedAvatarInfo;

    public static int houseLevel = 1;

    public static System.Collections.Generic.List<int> middleMiniGamesUnlocked;
    public static System.Collections.Generic.List<int> endMiniGamesUnlocked;
    /// <summary>
    /// Index into middleMiniGamesUnlocked of the game that GetMiniGame returns next; endGame does
    /// the same for the end list. Both are saved and restored along with their lists.
    /// </summary>
    private static int middleGame;
    private static int endGame;

	/// <summary>
	/// The achievement check needs every entry to be true. Load replaces this array with one of the
	/// saved list's length.
	/// </summary>
	public static bool[] miniGamesFailed;
	
	public static int databaseSize;
	public static int maxJobStarRating;
	
	public static bool radioAdsUnlocked;
	public static bool canKickClients;
	
	public static bool salonUnlocked;
	public static bool salonColouristUnlocked;
	public static bool salonStylistUnlocked;
	public static bool salonHairStylistUnlocked;
	public static bool salonBarberUnlocked;
	public static bool salonMakeupArtistUnlocked;
	public static bool salonCheapGiftsUnlocked;
	public static bool salonExpensiveGiftsUnlocked;

    public static bool personalityConversationsUnlocked;
    public static bool characterSecretsUnlocked;
    public static bool guiltyPleasuresUnlocked;
    public static bool badHabitsUnlocked;

    /// <summary>
    /// Resets all progression to a fresh game. The mini-game lists must exist before
    /// UnlockMiniGames is called further down, because it adds to them.
    /// </summary>
    public static void NewGame()
    {
        stereotypesUnlocked = new List<int>();
        restaurantsUnlocked = new List<int>();
        conversationsUnlocked = new List<int>();
        middleMiniGamesUnlocked = new List<int>();
        endMiniGamesUnlocked = new List<int>();
        miniGamesFailed = new bool[15];
        usedAvatarInfo = new UsedAvatarInformation();

        restaurantFoodCollected = new bool[12, 20];
        shopItemState = new ShopItemState[100];
        progressionUnlock = new bool[20];
        giftsOwned = new int[40];

        // Starting restaurants and conversations are seeded here. UnlockProgression later appends
        // more conversation ids to the same list.
        restaurantsUnlocked.Add(1);
        restaurantsUnlocked.Add(3);
        restaurantsUnlocked.Add(6);

        conversationsUnlocked.Add(3);
        conversationsUnlocked.Add(4);
        conversationsUnlocked.Add(5);
        conversationsUnlocked.Add(13);
        conversationsUnlocked.Add(14);
        conversationsUnlocked.Add(15);
        conversationsUnlocked.Add(16);

        personalityConversationsUnlocked = false;
        characterSecretsUnlocked = false;
        guiltyPleasuresUnlocked = false;
        badHabitsUnlocked = false;

        // Fills both mini-game lists with the games whose progression row names restaurant 1.
        UnlockMiniGames(1);
        // UnlockMiniGames leaves each index at the last game it added, so both indices are reset
        // to 0. The shuffles that follow repeat until each list starts with a fixed id, which
        // makes the first middle and end game the same in every new game.
        middleGame = 0;
        endGame = 0;
        while (middleMiniGamesUnlocked[0] != 7) ToolBox.Shuffle(middleMiniGamesUnlocked);
        while (endMiniGamesUnlocked[0] != 9) ToolBox.Shuffle(endMiniGamesUnlocked);

        databaseSize = 12;
        maxJobStarRating = 0;
        houseLevel = 1;

        radioAdsUnlocked = false;
        canKickClients = false;

        salonUnlocked = false;
        salonColouristUnlocked = false;
        salonStylistUnlocked = false;
        salonHairStylistUnlocked = false;
        salonBarberUnlocked = false;
        salonMakeupArtistUnlocked = false;
        salonCheapGiftsUnlocked = false;
        salonExpensiveGiftsUnlocked = false;
	}

	/// <summary>
	/// Runs every UnlockProgression case, then passes each of the 100 shop slots to
	/// ShopScreen.UnlockItem. UnlockProgression skips slots that are already set, so calling this
	/// after partial progress adds no duplicate list entries.
	/// </summary>
	public static void UnlockEverything()
	{
        for (int i = 0; i < progressionUnlock.Length; i++)
            UnlockProgression(i);

        shopItemState = new ShopItemState[100];
		for (int i = 0; i < shopItemState.Length; i++)
			ShopScreen.UnlockItem(i);

		print("Everything Unlocked!");
	}

	public static void UnlockProgression(int itemNumber)
	{
        // Guards against indices past the end of the array and against repeats, so each case's
        // effects, such as list Adds, happen at most once per slot. A negative index is not caught
        // here and throws when the array is read.
        if (itemNumber >= progressionUnlock.Length || progressionUnlock[itemNumber]) return;

		progressionUnlock[itemNumber] = true;

		switch(itemNumber)
		{
		
		// Stereotypes ------------
			
		case 0:
                // Stereotype cases 0 to 9 each add their own index to stereotypesUnlocked; the
                // print calls only log.
                stereotypesUnlocked.Add(0);
		    print("edgy");
			break;

		case 1:
                stereotypesUnlocked.Add(1);
		    print("vintage");
			break;

		case 2:
                stereotypesUnlocked.Add(2);
		    print("hippy");
			break;
		
		case 3:
                stereotypesUnlocked.Add(3);
		    print("chic");
			break;

		case 4: 
                stereotypesUnlocked.Add(4);
		    print("arty");
			break;

		case 5:
                stereotypesUnlocked.Add(5);
		    print("practical");
            break;

		case 6: 
                stereotypesUnlocked.Add(6);
		    print("sporty");
			break;
		
		case 7: 
                stereotypesUnlocked.Add(7);
		    print("glam");
			break;

		case 8:
                stereotypesUnlocked.Add(8);
		    print("geek");
			break;

		case 9:
                stereotypesUnlocked.Add(9);
		    print("hipster");
			break;

		// Topics ------------
			
		case 10:
                // Cases 10 to 14 each open personality conversations and add one conversation id.
                // Any one of them sets the shared flag.
                personalityConversationsUnlocked = true;
                conversationsUnlocked.Add(8);
			break;

		case 11:
                personalityConversationsUnlocked = true;
                conversationsUnlocked.Add(9);
			break;

		case 12:
                personalityConversationsUnlocked = true;
                conversationsUnlocked.Add(10);
			break;

		case 13:
                personalityConversationsUnlocked = true;
                conversationsUnlocked.Add(11);
			break;

		case 14:
                personalityConversationsUnlocked = true;
                conversationsUnlocked.Add(12);
			break;

            case 15:
                // Cases 15 and 16 both set characterSecretsUnlocked, each with its own sub-flag
                // and conversation id.
                characterSecretsUnlocked = true;
                guiltyPleasuresUnlocked = true;
                conversationsUnlocked.Add(6);
                break;

            case 16:
                characterSecretsUnlocked = true;
                badHabitsUnlocked = true;
                conversationsUnlocked.Add(7);
                break;

            case 17:
                canKickClients = true;
                break;

        case 18:
            radioAdsUnlocked = true;
            break;

        // Slot 19 is only marked in progressionUnlock and changes no other state.
        case 19:
            break;
		}
	}

    /// <summary>
    /// Scans 15 rows of ConversationData.type_progression, starting at row 1, and unlocks every
    /// mini-game whose row names this restaurant. Column 6 holds the restaurant number and column 8
    /// the game index; int.Parse throws on a non-numeric cell. Row gameType of minigame_names picks
    /// the list: "Mid" in column 2 means the middle list, anything else the end list. For example,
    /// a row with "2" in column 6 and "4" in column 8 is taken for restaurant 2 and sorted by row 5
    /// of minigame_names.
    /// </summary>
    public static void UnlockMiniGames(int restaurantNumber)
    {
        for (int i = 0; i < 15; i++)
        {
            int r = int.Parse(ConversationData.type_progression[i + 1][6]);
            if (r != restaurantNumber) continue;

            int g = int.Parse(ConversationData.type_progression[i + 1][8]);
            int gameType = g + 1;

            if (ConversationData.minigame_names[gameType][2] == "Mid")
            {
                // Duplicates are skipped. After each new Add the index points at that game, so
                // GetMiniGame returns the newest unlocked game next.
                if (middleMiniGamesUnlocked.Contains(g)) continue;
                middleMiniGamesUnlocked.Add(g);
                middleGame = middleMiniGamesUnlocked.Count - 1;
            }
            else
            {
                if (endMiniGamesUnlocked.Contains(g)) continue;
                endMiniGamesUnlocked.Add(g);
                endGame = endMiniGamesUnlocked.Count - 1;
            }
        }
    }

    /// <summary>
    /// Returns the game at the current index of the chosen list. An empty list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static int GetMiniGame(bool middle)
    {
        return middle ? middleMiniGamesUnlocked[middleGame] : endMiniGamesUnlocked[endGame];
    }

    /// <summary>
    /// Moves the chosen list's index forward. Past the end it wraps to 0 and shuffles. If the new
    /// first game equals the one just played, one more shuffle is done, with no further check. For
    /// example, with [2,5,8] and index 2 (game 8), the index becomes 3 and wraps to 0, and a
    /// shuffle giving [8,2,5] triggers the second shuffle.
    /// </summary>
    public static void AdvanceMiniGame(bool middle)
    {
        // Both current games are read before the branch, so both lists must be non-empty whichever
        // side advances.
        int lastMiddle = middleMiniGamesUnlocked[middleGame];
        int lastEnd = endMiniGamesUnlocked[endGame];

        if (middle)
        {
            middleGame++;
            if (middleGame < middleMiniGamesUnlocked.Count) return;
            middleGame = 0;
            ToolBox.Shuffle(middleMiniGamesUnlocked);
            if (middleMiniGamesUnlocked[middleGame] != lastMiddle) return;
            ToolBox.Shuffle(middleMiniGamesUnlocked);
        }
        else
        {
            endGame++;
            if (endGame < endMiniGamesUnlocked.Count) return;
            endGame = 0;
            ToolBox.Shuffle(endMiniGamesUnlocked);
            if (endMiniGamesUnlocked[endGame] != lastEnd) return;
            ToolBox.Shuffle(endMiniGamesUnlocked);
        }
    }

    public static void CheckAndUnlockMiniGameFailedAchievement()
    {
        // Skips the scan once the achievement is unlocked. Otherwise the achievement is granted
        // only when every miniGamesFailed entry is true.
        if (Player.achievementManager.IsUnlocked("#achievement16")) return;

        bool gameFailedEnough = true;
        for (int i = 0; i < miniGamesFailed.Length; i++)
            if (!miniGamesFailed[i])
            {
                gameFailedEnough = false;
                break;
            }

        if (gameFailedEnough)
            Top.UnlockAchievement("#achievement16");
    }

    #region Save and load

    /// <summary>
    /// Builds the save dictionary. Lists such as restaurantsUnlocked are stored as the live List
    /// objects, while arrays are copied into new lists and the enum array is stored as ints. Every
    /// key here must match the one Load reads.
    /// </summary>
    public static Dictionary<string, object> Save()
    {
        Dictionary<string, object> progressionDict = new Dictionary<string, object>();
        progressionDict.Add("version_number", saveVersionNumber);
        progressionDict.Add("restaurants", restaurantsUnlocked);
        progressionDict.Add("stereotypes", stereotypesUnlocked);
        progressionDict.Add("conversations", conversationsUnlocked);
        progressionDict.Add("databaseSize", databaseSize);
        progressionDict.Add("maxJobStarRating", maxJobStarRating);
        progressionDict.Add("radioAdsUnlocked", radioAdsUnlocked);
        progressionDict.Add("canKickClients", canKickClients);
        progressionDict.Add("houseLevel", houseLevel);

        progressionDict.Add("salonUnlocked", salonUnlocked);
        progressionDict.Add("salonColouristUnlocked", salonColouristUnlocked);
        progressionDict.Add("salonStylistUnlocked", salonStylistUnlocked);
        progressionDict.Add("salonHairStylistUnlocked", salonHairStylistUnlocked);
        progressionDict.Add("salonBarberUnlocked", salonBarberUnlocked);
        progressionDict.Add("salonMakeupArtistUnlocked", salonMakeupArtistUnlocked);
        progressionDict.Add("salonCheapGiftsUnlocked", salonCheapGiftsUnlocked);
        progressionDict.Add("salonExpensiveGiftsUnlocked", salonExpensiveGiftsUnlocked);

        progressionDict.Add("personalityConversationsUnlocked", personalityConversationsUnlocked);
        progressionDict.Add("characterSecretsUnlocked", characterSecretsUnlocked);
        progressionDict.Add("guiltyPleasuresUnlocked", guiltyPleasuresUnlocked);
        progressionDict.Add("badHabitsUnlocked", badHabitsUnlocked);

        Dictionary<string, object> foodCollectedDict = new Dictionary<string, object>();
        // Food is nested per restaurant under keys "restaurant0" to "restaurant11", each holding
        // 20 bools in column order.
        for (int i = 0; i < 12; ++i)
        {
            string restaurantNumberStr = string.Format("restaurant{0}", i);
            List<bool> restaurantFoodList = new List<bool>();
            for (int j = 0; j < 20; ++j)
            {
                restaurantFoodList.Add(restaurantFoodCollected[i, j]);
            }
            foodCollectedDict.Add(restaurantNumberStr, restaurantFoodList);
        }
        progressionDict.Add("foodCollected", foodCollectedDict);

        List<int> giftsOwnedList = new List<int>(giftsOwned);
        progressionDict.Add("giftsOwned", giftsOwnedList);

        List<int> shopItemsList = new List<int>();
        for (int i = 0; i < shopItemState.Length; ++i)
        {
            shopItemsList.Add((int)shopItemState[i]);
        }
        progressionDict.Add("shopItems", shopItemsList);

        List<bool> progressionUnlockList = new List<bool>(progressionUnlock);
        progressionDict.Add("progressionUnlock", progressionUnlockList);

        progressionDict.Add("middleMiniGames", middleMiniGamesUnlocked);
        progressionDict.Add("endMiniGames", endMiniGamesUnlocked);
        progressionDict.Add("middleGame", middleGame);
        progressionDict.Add("endGame", endGame);

        // The avatar info is stored as the string from ExportToString, which Load hands to Import.
        progressionDict.Add("usedAvatarInfo", usedAvatarInfo.ExportToString());

        List<bool> miniGamesFailedList = new List<bool>(miniGamesFailed);
        progressionDict.Add("miniGamesFailed", miniGamesFailedList);

        return progressionDict;
    }

    /// <summary>
    /// Restores the state written by Save. Every key must be present, or the indexer throws
    /// KeyNotFoundException. Numbers go through Convert.ToInt32, which accepts any boxed numeric
    /// type, while flags use a direct (bool) cast that needs a boxed bool.
    /// </summary>
    public static void Load(Dictionary<string, object> progressionDict)
    {
        // Fresh defaults come first. Several arrays below are then replaced by ones sized from the
        // saved data.
        stereotypesUnlocked = new List<int>();
        restaurantsUnlocked = new List<int>();
        conversationsUnlocked = new List<int>();
        middleMiniGamesUnlocked = new List<int>();
        endMiniGamesUnlocked = new List<int>();
        miniGamesFailed = new bool[15];

        restaurantFoodCollected = new bool[12, 20];
        shopItemState = new ShopItemState[100];
        progressionUnlock = new bool[20];
        giftsOwned = new int[40];

        int saveVersionNumber = System.Convert.ToInt32(progressionDict["version_number"]);
        restaurantsUnlocked = ToolBox.ConvertIListToIntList(progressionDict["restaurants"] as IList);
        stereotypesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["stereotypes"] as IList);
        conversationsUnlocked = ToolBox.ConvertIListToIntList(progressionDict["conversations"] as IList);
        databaseSize = System.Convert.ToInt32(progressionDict["databaseSize"]);
        maxJobStarRating = System.Convert.ToInt32(progressionDict["maxJobStarRating"]);
        radioAdsUnlocked = (bool)progressionDict["radioAdsUnlocked"];
        canKickClients = (bool)progressionDict["canKickClients"];
        houseLevel = System.Convert.ToInt32(progressionDict["houseLevel"]);
        salonUnlocked = (bool)progressionDict["salonUnlocked"];
        salonColouristUnlocked = (bool)progressionDict["salonColouristUnlocked"];
        salonStylistUnlocked = (bool)progressionDict["salonStylistUnlocked"];
        salonHairStylistUnlocked = (bool)progressionDict["salonHairStylistUnlocked"];
        salonBarberUnlocked = (bool)progressionDict["salonBarberUnlocked"];
        salonMakeupArtistUnlocked = (bool)progressionDict["salonMakeupArtistUnlocked"];
        salonCheapGiftsUnlocked = (bool)progressionDict["salonCheapGiftsUnlocked"];
        salonExpensiveGiftsUnlocked = (bool)progressionDict["salonExpensiveGiftsUnlocked"];
        personalityConversationsUnlocked = (bool)progressionDict["personalityConversationsUnlocked"];
        characterSecretsUnlocked = (bool)progressionDict["characterSecretsUnlocked"];
        guiltyPleasuresUnlocked = (bool)progressionDict["guiltyPleasuresUnlocked"];
        badHabitsUnlocked = (bool)progressionDict["badHabitsUnlocked"];

        var foodCollectedDict = progressionDict["foodCollected"] as Dictionary<string, object>;
        for (int i = 0; i < 12; ++i)
        {
            string restaurantNumberStr = string.Format("restaurant{0}", i);
            // Each restaurant's list must hold at least 20 entries, or the inner loop throws.
            var restaurantFoodList = ToolBox.ConvertIListToBoolList(foodCollectedDict[restaurantNumberStr] as IList);
            for (int j = 0; j < 20; ++j)
            {
                restaurantFoodCollected[i, j] = restaurantFoodList[j];
            }
        }
        // giftsOwned, progressionUnlock and miniGamesFailed take the saved list's length rather
        // than the sizes allocated above.
        giftsOwned = ToolBox.ConvertIListToIntList(progressionDict["giftsOwned"] as IList).ToArray();
        var shopItemsList = ToolBox.ConvertIListToIntList(progressionDict["shopItems"] as IList);
        // Sized from the saved count, so a save with fewer or more items gives a shorter or longer
        // array. Each int is cast back to ShopItemState.
        shopItemState = new ShopItemState[shopItemsList.Count];
        for (int i = 0; i < shopItemsList.Count; ++i)
        {
            shopItemState[i] = (ShopItemState)shopItemsList[i];
        }
        progressionUnlock = ToolBox.ConvertIListToBoolList(progressionDict["progressionUnlock"] as IList).ToArray();
        middleMiniGamesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["middleMiniGames"] as IList);
        endMiniGamesUnlocked = ToolBox.ConvertIListToIntList(progressionDict["endMiniGames"] as IList);
        // Indices are restored as saved and are only valid while they are less than the restored
        // lists' counts.
        middleGame = System.Convert.ToInt32(progressionDict["middleGame"]);
        endGame = System.Convert.ToInt32(progressionDict["endGame"]);
        // usedAvatarInfo is recreated here, so Load works without an earlier NewGame.
        usedAvatarInfo = new UsedAvatarInformation();
        usedAvatarInfo.Import((string)progressionDict["usedAvatarInfo"]);
        miniGamesFailed = ToolBox.ConvertIListToBoolList(progressionDict["miniGamesFailed"] as IList).ToArray();
    }

#endregion
}
