/*
 * Keeps the signed-in player's online record, their friends' records, friend characters and
 * profile picture textures in one scene-wide instance, and builds friend highscore tables from
 * them. Requests go through PlayerStatsDB: its FinishedWorking callback is assigned before each
 * call, and results reach callers through the RetrievedData delegate, which a caller sets before
 * calling GetPlayer, GetFriends or GetFriendDetailed. UpdateLocalData chains a player update,
 * friend retrieval and rank saving, and picks whether a daily or weekly letter is made. Pictures
 * come from persistentDataPath when a copy is saved there; otherwise they are downloaded one at a
 * time through a queue whose head is matched to each reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class OnlineHighScores : MonoBehaviour
{
    /// <summary>
    /// Each friend lookup is tried at most this many times; with 2, a friend is asked for once and
    /// asked again only if the first reply fails.
    /// </summary>
    private const int maxRetries = 2;

    /// <summary>
    /// Set by the first Awake; later copies destroy their own GameObject, so Instance keeps
    /// pointing at the first one.
    /// </summary>
    private static OnlineHighScores instance;

    public delegate void IDDelegate(string id);
    public delegate void RetrievedDelegate(bool success);

    /// <summary>
    /// A single callback slot rather than an event: whoever assigns it last receives the next
    /// result, and the local update chain overwrites it with its own handler.
    /// </summary>
    public RetrievedDelegate RetrievedData;
    /// <summary>
    /// Raised with the online ID a picture belongs to, once that picture is loaded from disk or
    /// downloaded and saved.
    /// </summary>
    public IDDelegate FacebookPictureReady;

    public string[] debugFriendList;

    /// <summary>
    /// Set by GetFriendDetailed to an object that also sits in friendPlayerList, so the stats
    /// copied in by OnFullFriendDetailsRetrieved show up in the friend list too.
    /// </summary>
    private OnlinePlayer lastFullDetailsFriend = null;
    /// <summary>
    /// Written by OnFriendRetrieved and read by RetrieveFriends after each request to decide
    /// between moving on and retrying.
    /// </summary>
    private bool retrievedFriend;
    /// <summary>
    /// Chosen in UpdateLocalData and read when the friends arrive, to pick which letter to make; it
    /// returns to None only after a successful friend pass or Clear.
    /// </summary>
    private LocalDataUpdateType localDataUpdateType;

    /// <summary>
    /// True from the start of UpdateLocalData's request chain until that chain ends, whether it
    /// succeeds or fails.
    /// </summary>
    private bool performingAutoUpdate;

    private OnlinePlayer yourOnlinePlayer = new OnlinePlayer();
    private List<OnlinePlayer> friendPlayerList = new List<OnlinePlayer>();
    /// <summary>
    /// Keyed by friend online ID and filled on demand by GetFriendDetailed, so each friend's
    /// character is fetched at most once per friend list load.
    /// </summary>
    private Dictionary<string, Character> friendCharacterDict = new Dictionary<string, Character>();

    /// <summary>
    /// Keyed by online ID, while the saved files and downloads are named by Facebook ID.
    /// </summary>
    private Dictionary<string, Texture2D> textureDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Facebook IDs waiting for download; the head is the request currently in flight.
    /// </summary>
    private Queue<string> textureQueue = new Queue<string>();

    /// <summary>
    /// Passed to UpdatePlayer; starts true, is cleared after a successful GetPlayer, and is set
    /// again by RefreshFriendsOnNextUpdate or DeletePlayer.
    /// </summary>
    private bool refreshFriendsOnUpdate = true;

    public static OnlineHighScores Instance
    {
        get { return instance; }
    }

    public bool PerformingAutoUpdate
    {
        get { return performingAutoUpdate; }
    }

    public OnlinePlayer OnlinePlayer
    {
        get { return yourOnlinePlayer; }
    }

    public List<OnlinePlayer> Friends
    {
        get { return friendPlayerList; }
    }

    /// <summary>
    /// Only the kept instance subscribes to picture replies, so a destroyed duplicate never handles
    /// them.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            PlayerStatsDB.Instance.FacebookPictureRetrieved += OnFacebookPictureRetrieved;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Stopping coroutines first ends any running RetrieveFriends loop before the friend list is
    /// emptied; refreshFriendsOnUpdate is left as it is.
    /// </summary>
    public void Clear()
    {
        StopAllCoroutines();

        yourOnlinePlayer = new OnlinePlayer();

        lastFullDetailsFriend = null;

        friendPlayerList.Clear();
        friendCharacterDict.Clear();

        UnloadTextures();

        retrievedFriend = false;

        performingAutoUpdate = false;

        localDataUpdateType = LocalDataUpdateType.None;
    }

    public void UnloadTextures()
    {
        // Texture2D objects hold native memory that lasts until they are destroyed, so clearing
        // the dictionary alone would not release them.
        foreach (Texture2D tex in textureDict.Values)
        {
            Destroy(tex);
        }

        textureDict.Clear();
        // Pending picture requests are dropped here; a reply already in flight that finds this
        // queue empty is ignored when it arrives.
        textureQueue.Clear();
    }

    public void RefreshFriendsOnNextUpdate()
    {
        refreshFriendsOnUpdate = true;
    }

    /// <summary>
    /// Does nothing offline. With a Facebook ID it refreshes the player and then the friends; with
    /// neither a Facebook ID nor a character online ID it has an OnlineCharacter component update
    /// the local player.
    /// </summary>
    public void UpdateLocalData()
    {
        if (Top.hasInternet)
        {
            if (!String.IsNullOrEmpty(Player.facebookID))
            {
                // update ranks or create new online player

                DateTime currentTime = DateHelper.ResetTime(DateTime.UtcNow);
                DateTime lastTime = DateHelper.ResetTime(Player.highscoreSaveData.lastDailyUpdateTime);

                DateTime currentWeek = DateHelper.GetWeekFromDateTime(currentTime);
                DateTime lastWeek = DateHelper.GetWeekFromDateTime(lastTime);

                // Order of cases: a different week at most 7 days apart gives Weekly; a different
                // week more than 7 days apart sets nothing and keeps the earlier type (None after
                // a successful pass or Clear); the same week but a different time gives Daily;
                // equal times give StatsOnly.
                if (currentWeek != lastWeek)
                {
                    // weekend has passed
                    TimeSpan diffTime = (currentTime - lastTime);
                    // For example, 3 days across a week boundary gives Weekly, while 10 days apart
                    // makes no weekly letter because this branch then assigns nothing.
                    if (diffTime.TotalDays <= 7)
                    {
                        localDataUpdateType = LocalDataUpdateType.Weekly;
                    }
                }
                else if (currentTime != lastTime)
                {
                    localDataUpdateType = LocalDataUpdateType.Daily;
                }
                else
                {
                    localDataUpdateType = LocalDataUpdateType.StatsOnly;
                }


                performingAutoUpdate = true;

                // The callback is assigned before the request, so the reply goes to the
                // local-update chain and not to whichever handler was set last.
                PlayerStatsDB.Instance.FinishedWorking = OnPlayerRetrievedForLocalUpdate;
                PlayerStatsDB.Instance.UpdatePlayer(refreshFriendsOnUpdate, false);
            }
            else if (String.IsNullOrEmpty(Player.character.onlineID))
            {
                // set values after logout/deletion update

                OnlineCharacter onlineChar = Top.go.AddComponent<OnlineCharacter>();
                onlineChar.UpdateLocalPlayer();
            }
        }
    }

    /// <summary>
    /// Second step of UpdateLocalData: it stores the fetched player, starts loading their picture
    /// and moves on to the friends. A failure ends the auto update without saving anything or
    /// moving the update time.
    /// </summary>
    private void OnPlayerRetrievedForLocalUpdate(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;
        if (success)
        {
            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;

            GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);

            // This replaces any caller's RetrievedData, so a caller waiting on it is not told when
            // this chain finishes.
            RetrievedData = OnFriendsRetrievedForLocalUpdate;
            GetFriends();
        }
        else
        {
            performingAutoUpdate = false;
        }
    }

    /// <summary>
    /// RetrieveFriends always reports true, even when some friends failed every retry. Letters are
    /// made only when the player has at least one friend entry, but ranks and the update time are
    /// saved either way.
    /// </summary>
    private void OnFriendsRetrievedForLocalUpdate(bool success)
    {
        RetrievedData = null;
        if (success)
        {
            if (yourOnlinePlayer.friendDict.Count > 0)
            {
                if (localDataUpdateType == LocalDataUpdateType.Weekly)
                {
                    HighscoreTableLetterCreator weeklyCreator = new HighscoreTableLetterCreator();
                    weeklyCreator.MakeWeeklyLetter();
                }
                else if (localDataUpdateType == LocalDataUpdateType.Daily)
                {
                    HighscoreTableLetterCreator dailyCreator = new HighscoreTableLetterCreator();
                    dailyCreator.MakeDailyLetter();
                }
            }

            Player.highscoreSaveData.UpdateTableRank("matches_made",
                GetRankInTable("matches_made", HighscoreTimespan.Weekly),
                GetRankInTable("matches_made", HighscoreTimespan.AllTime));

            Player.highscoreSaveData.UpdateTableRank("reputation",
                GetRankInTable("reputation", HighscoreTimespan.Weekly),
                GetRankInTable("reputation", HighscoreTimespan.AllTime));

            // Stamping the time only here means a failed run keeps the old stamp, so the next
            // UpdateLocalData picks the same letter type again.
            Player.highscoreSaveData.lastDailyUpdateTime = DateTime.UtcNow;
            Player.SaveGame();

            localDataUpdateType = LocalDataUpdateType.None;
        }

        performingAutoUpdate = false;
    }

    /// <summary>
    /// Returns the player's 1-based rank in the friend table; if the player has no entry for that
    /// stat it returns the table size instead, e.g. 4 for a table of four friends, or 0 for an
    /// empty table.
    /// </summary>
    private int GetRankInTable(string tableName, HighscoreTimespan timespan)
    {
        List<HighscoreEntryData> highscoreTable = GetHighscoreTable(tableName, timespan);
        for (int i = 0; i < highscoreTable.Count; ++i)
        {
            if (highscoreTable[i].playerOnlineID == Player.onlineID)
            {
                return highscoreTable[i].currentRank;
            }
        }

        return highscoreTable.Count;
    }

    /// <summary>
    /// Updates the online player when an online ID is stored and creates one otherwise; the reply
    /// goes to OnPlayerCreatedOrUpdated and from there to RetrievedData.
    /// </summary>
    public void GetPlayer(bool facebookLoginOnUpdate)
    {
        PlayerStatsDB.Instance.FinishedWorking = OnPlayerCreatedOrUpdated;
        if (!String.IsNullOrEmpty(Player.onlineID))
        {
            PlayerStatsDB.Instance.UpdatePlayer(refreshFriendsOnUpdate, facebookLoginOnUpdate);
        }
        else
        {
            PlayerStatsDB.Instance.CreatePlayer();
        }
    }

    /// <summary>
    /// On success it clears the friend refresh flag and saves the game before storing the player,
    /// loading the picture and notifying the caller. On DocumentNotFound it wipes the stored online
    /// and Facebook identity, so the next GetPlayer creates a new player.
    /// </summary>
    private void OnPlayerCreatedOrUpdated(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;
        if (success)
        {
            if (refreshFriendsOnUpdate)
            {
                refreshFriendsOnUpdate = false;
            }
            Player.SaveGame();

            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;

            GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);

            if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
        else
        {
            if (PlayerStatsDB.Instance.GetLastError() == DatabaseErrorCode.DocumentNotFound)
            {
                Player.onlineID = String.Empty;
                Player.facebookID = String.Empty;
                Player.facebookName = String.Empty;
            }

            if (RetrievedData != null)
            {
                RetrievedData(false);
            }
        }
    }

    /// <summary>
    /// Like OnPlayerCreatedOrUpdated's notification, but it does no saving, no picture loading and
    /// no error-code handling.
    /// </summary>
    private void OnPlayerRetrieved(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;
        if (success)
        {
            yourOnlinePlayer = PlayerStatsDB.Instance.OnlinePlayer;

            if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
        else
        {
            if (RetrievedData != null)
            {
                RetrievedData(false);
            }
        }
    }

    public void GetFriends()
    {
        StartCoroutine(RetrieveFriends());
    }

    /// <summary>
    /// Fetches friends one at a time: each request is polled every 0.05 s until PlayerStatsDB stops
    /// working, then the retrievedFriend flag decides between moving on and retrying. A friend that
    /// fails maxRetries times is left out of the list. Afterwards the callback is reset to null and
    /// RetrievedData gets true.
    /// </summary>
    private IEnumerator RetrieveFriends()
    {
        friendPlayerList.Clear();
        friendCharacterDict.Clear();

        PlayerStatsDB.Instance.FinishedWorking = OnFriendRetrieved;

        int retries = 0;

        // Each friendDict pair maps a Facebook ID key to an online ID value, and both are cast to
        // string.
        foreach (KeyValuePair<string, object> pair in yourOnlinePlayer.friendDict)
        {
            retries = 0;
            // Reset for each friend so that a success left over from the previous friend cannot
            // end this friend's loop.
            retrievedFriend = false;

            while (retries < maxRetries)
            {
                string facebookID = (string) pair.Key;
                string onlineID = (string) pair.Value;

                PlayerStatsDB.Instance.GetPlayerLeaderboardInfo(onlineID, facebookID);
                // The result flag is read only after IsWorking turns false, not when the callback
                // fires.
                while (PlayerStatsDB.Instance.IsWorking)
                {
                    yield return new WaitForSeconds(0.05f);
                }

                if (retrievedFriend)
                {
                    break;
                }

                retries++;
            }
        }

        PlayerStatsDB.Instance.FinishedWorking = null;

        if (RetrievedData != null)
        {
            RetrievedData(true);
        }
    }

    /// <summary>
    /// Appends whatever player object PlayerStatsDB holds at that moment; the list is not checked
    /// for duplicates.
    /// </summary>
    private void OnFriendRetrieved(bool success)
    {
        if (!success)
        {
            retrievedFriend = false;
            return;
        }

        retrievedFriend = true;

        OnlinePlayer player = PlayerStatsDB.Instance.OnlinePlayer;

        friendPlayerList.Add(player);
    }

    /// <summary>
    /// Finds the friend by online ID among the loaded friends; an unknown ID does nothing and
    /// RetrievedData is never called. A cached character answers at once with true; otherwise the
    /// ID card request is sent.
    /// </summary>
    public void GetFriendDetailed(string friendID)
    {
        lastFullDetailsFriend = null;
        for (int i = 0; i < friendPlayerList.Count; ++i)
        {
            if (friendPlayerList[i].ID == friendID)
            {
                lastFullDetailsFriend = friendPlayerList[i];
                break;
            }
        }

        if (lastFullDetailsFriend != null)
        {
            if (!friendCharacterDict.ContainsKey(lastFullDetailsFriend.ID))
            {
                PlayerStatsDB.Instance.FinishedWorking = OnFullFriendDetailsRetrieved;
                PlayerStatsDB.Instance.GetPlayerIDCardInfo(friendID);
            }
            else if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
    }

    /// <summary>
    /// Copies only XP, reputation and prestige into the listed friend and caches the character
    /// under the friend's ID, so later calls for this friend skip the request.
    /// </summary>
    private void OnFullFriendDetailsRetrieved(bool success)
    {
        PlayerStatsDB.Instance.FinishedWorking = null;

        if (success)
        {
            OnlinePlayer details = PlayerStatsDB.Instance.OnlinePlayer;
            lastFullDetailsFriend.currentXP = details.currentXP;
            lastFullDetailsFriend.currentReputation = details.currentReputation;
            lastFullDetailsFriend.currentPrestige = details.currentPrestige;

            friendCharacterDict[lastFullDetailsFriend.ID] = PlayerStatsDB.Instance.Character;

            if (RetrievedData != null)
            {
                RetrievedData(true);
            }
        }
        else
        {
            if (RetrievedData != null)
            {
                RetrievedData(false);
            }
        }
    }

    /// <summary>
    /// Returns null for any friend whose details have not been fetched since the friend list was
    /// last loaded.
    /// </summary>
    public Character GetCharacterForFriendID(string friendID)
    {
        if (friendCharacterDict.ContainsKey(friendID))
        {
            return friendCharacterDict[friendID];
        }

        return null;
    }

    /// <summary>
    /// Null until the picture has been loaded from disk or downloaded.
    /// </summary>
    public Texture2D GetPictureForOnlineID(string onlineID)
    {
        if (textureDict.ContainsKey(onlineID))
        {
            return textureDict[onlineID];
        }

        return null;
    }

    /// <summary>
    /// Checks only the friends loaded by the last RetrieveFriends.
    /// </summary>
    public bool CheckCharacterIsFacebookFriend(string databaseID)
    {
        if (friendPlayerList != null)
        {
            for (int i = 0; i < friendPlayerList.Count; ++i)
            {
                if (friendPlayerList[i].ID == databaseID)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears local online state first, removes the stored profile "GameA", asks PlayerStatsDB to
    /// delete the online player, and sets the friend refresh flag again for the next player.
    /// </summary>
    public void DeletePlayer()
    {
        Clear();
        SwapProfileScreen.DeletePlayer("GameA");
        PlayerStatsDB.Instance.DeletePlayer();
        refreshFriendsOnUpdate = true;
    }

    /// <summary>
    /// Online IDs that already have a cached texture are skipped inside
    /// GetPictureForFacebookPerson, so repeated calls fetch only the missing pictures.
    /// </summary>
    public void LoadFacebookPictures()
    {
        GetPictureForFacebookPerson(yourOnlinePlayer.facebookID, yourOnlinePlayer.ID);
        for (int i = 0; i < friendPlayerList.Count; ++i)
        {
            GetPictureForFacebookPerson(friendPlayerList[i].facebookID, friendPlayerList[i].ID);
        }
    }

    /// <summary>
    /// Lookup order: the memory cache, then the file persistentDataPath/&lt;facebookID&gt;.png,
    /// then a download, which is tried only when logged in to Facebook. An empty online ID skips
    /// everything.
    /// </summary>
    private void GetPictureForFacebookPerson(string facebookID, string onlineID)
    {
        if (!String.IsNullOrEmpty(onlineID) && !textureDict.ContainsKey(onlineID))
        {
            string picName = Application.persistentDataPath + "/" + facebookID + ".png";
            if (File.Exists(picName))
            {
                // load pictures we saved off already
                byte[] bytes = File.ReadAllBytes(picName);

                // LoadImage replaces the size and contents with those of the saved image, so 64x64
                // is only the starting size.
                Texture2D newTex = new Texture2D(64, 64, TextureFormat.ARGB32, false);
                newTex.LoadImage(bytes);

                if (textureDict.ContainsKey(onlineID))
                {
                    textureDict[onlineID] = newTex;
                }
                else
                {
                    textureDict.Add(onlineID, newTex);
                }

                if (FacebookPictureReady != null)
                {
                    FacebookPictureReady(onlineID);
                }
            }
            else
            {
                if (FB.IsLoggedIn)
                {
                    // go grab facebook pictures
                    textureQueue.Enqueue(facebookID);

                    // A count of 1 means no request was in flight, so this one starts the chain;
                    // when more are queued, OnFacebookPictureRetrieved asks for them in order.
                    if (textureQueue.Count == 1)
                    {
                        PlayerStatsDB.Instance.GetFacebookPictureForID(textureQueue.Peek());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each reply is matched to the queue head, so downloads must finish in the order they were
    /// requested. A Facebook ID found in friendDict maps to that friend's online ID; any other ID
    /// is treated as the player's own picture. The next download is requested even after a failure,
    /// so one failed picture does not stall the queue.
    /// </summary>
    private void OnFacebookPictureRetrieved(bool success, Texture2D texture2D)
    {
        if (textureQueue.Count == 0)
        {
            return;
        }
        string facebookID = textureQueue.Dequeue();

        if (success)
        {
            string onlineID = null;
            if (yourOnlinePlayer.friendDict.ContainsKey(facebookID))
            {
                onlineID = (string)yourOnlinePlayer.friendDict[facebookID];
            }
            else
            {
                onlineID = yourOnlinePlayer.ID;
            }

            if (!String.IsNullOrEmpty(onlineID))
            {
                if (textureDict.ContainsKey(onlineID))
                {
                    textureDict[onlineID] = texture2D;
                }
                else
                {
                    textureDict.Add(onlineID, texture2D);
                }
            }

            // save to local for offline use
            try
            {
                // If encoding or writing fails, the exception is swallowed and
                // FacebookPictureReady is not raised, although the texture is already cached.
                var bytes = texture2D.EncodeToPNG();
                File.WriteAllBytes(Application.persistentDataPath + "/" + facebookID + ".png", bytes);

                if (FacebookPictureReady != null)
                {
                    FacebookPictureReady(onlineID);
                }
            }
            catch
            {
            }
        }

        // next texture
        if (textureQueue.Count > 0)
        {
            PlayerStatsDB.Instance.GetFacebookPictureForID(textureQueue.Peek());
        }
    }

    /// <summary>
    /// Builds a table of the player plus every loaded friend that has the stat. For Weekly it first
    /// sorts by last week's score to set lastRank, then sorts by the current score to set
    /// currentRank. Ranks are 1-based positions, so ties still get different ranks: for scores 80,
    /// 50 and 50, where one 50 belongs to the player, the friend with 50 gets rank 2 and the player
    /// rank 3. The order of other tied friends is not fixed, because List.Sort is unstable.
    /// </summary>
    public List<HighscoreEntryData> GetHighscoreTable(string onlineStatName, HighscoreTimespan timespan)
    {
        List<HighscoreEntryData> highscoreEntryList = new List<HighscoreEntryData>();

        AddHighscoreEntry(Instance.OnlinePlayer, onlineStatName, highscoreEntryList, timespan);
        for (int i = 0; i < Instance.Friends.Count; ++i)
        {
            AddHighscoreEntry(Instance.Friends[i], onlineStatName, highscoreEntryList, timespan);
        }

        if (timespan == HighscoreTimespan.Weekly)
        {
            highscoreEntryList.Sort(CompareHighscoreEntryLast);
            for (int i = 0; i < highscoreEntryList.Count; ++i)
            {
                highscoreEntryList[i].lastRank = (i + 1);
            }
        }

        highscoreEntryList.Sort(CompareHighscoreEntryCurrent);
        for (int i = 0; i < highscoreEntryList.Count; ++i)
        {
            highscoreEntryList[i].currentRank = (i + 1);
        }

        return highscoreEntryList;
    }

    /// <summary>
    /// Players without the stat, or with a null stat, are left out of the table. The name falls
    /// back to generatedName when onlineName is empty. bestScore always holds the all-time best;
    /// for AllTime, currentScore is that same value and lastScore stays 0.
    /// </summary>
    private void AddHighscoreEntry(OnlinePlayer player, string onlineStatName, List<HighscoreEntryData> list, HighscoreTimespan timespan)
    {
        if (player.onlineStatDict.ContainsKey(onlineStatName))
        {
            OnlineStat onlineStat = player.onlineStatDict[onlineStatName];
            if (onlineStat != null)
            {
                HighscoreEntryData entry = new HighscoreEntryData();
                entry.playerOnlineID = player.ID;
                if (!String.IsNullOrEmpty(player.onlineName))
                {
                    entry.playerName = player.onlineName;
                }
                else
                {
                    entry.playerName = player.generatedName;
                }

                if (timespan == HighscoreTimespan.Weekly)
                {
                    entry.currentScore = onlineStat.GetStatValueForWeek(DateHelper.GetCurrentWeek());
                    entry.lastScore = onlineStat.GetStatValueForWeek(DateHelper.GetLastWeek());
                    entry.useLastScore = true;
                }
                else if (timespan == HighscoreTimespan.AllTime)
                {
                    entry.currentScore = onlineStat.GetAllTimeBest();
                    entry.useLastScore = false;
                }

                entry.bestScore = onlineStat.GetAllTimeBest();

                list.Add(entry);
            }
        }
    }

    /// <summary>
    /// Sorts by descending currentScore; on a tie the local player goes after the other entry, so
    /// the player never appears above a friend with the same score.
    /// </summary>
    private int CompareHighscoreEntryCurrent(HighscoreEntryData a, HighscoreEntryData b)
    {
        if (a.currentScore > b.currentScore)
        {
            return -1;
        }
        else if (a.currentScore < b.currentScore)
        {
            return 1;
        }

        if (a.playerOnlineID == Player.onlineID)
        {
            return 1;
        }
        else
        {
            return (b.playerOnlineID == Player.onlineID) ? -1 : 0;
        }
    }

    /// <summary>
    /// The same ordering on lastScore, used only to set lastRank for weekly tables.
    /// </summary>
    private int CompareHighscoreEntryLast(HighscoreEntryData a, HighscoreEntryData b)
    {
        if (a.lastScore > b.lastScore)
        {
            return -1;
        }
        else if (a.lastScore < b.lastScore)
        {
            return 1;
        }

        if (a.playerOnlineID == Player.onlineID)
        {
            return 1;
        }
        else
        {
            return (b.playerOnlineID == Player.onlineID) ? -1 : 0;
        }
    }
}
