/*
 * Holds the time of the last successful highscore update and, for each table name, the player's
 * weekly and all-time rank, and turns them into and back from dictionaries of plain values for the
 * save game. OnlineHighScores writes ranks through UpdateTableRank; a table with no stored rank
 * reads as Int32.MaxValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnlineHighscoreSaveData
{
    public DateTime lastDailyUpdateTime;
    public List<OnlineHighscoreRank> tableRanks = new List<OnlineHighscoreRank>();

    public OnlineHighscoreSaveData()
    {
        lastDailyUpdateTime = DateTime.UtcNow;
    }

    public int GetWeeklyRank(string tableName)
    {
        for (int i = 0; i < tableRanks.Count; ++i)
        {
            if (tableRanks[i].tableName == tableName)
            {
                return tableRanks[i].weeklyRank;
            }
        }

        // Int32.MaxValue stands for "no rank stored" and is worse than any real rank.
        return Int32.MaxValue;
    }

    public int GetBestRank(string tableName)
    {
        for (int i = 0; i < tableRanks.Count; ++i)
        {
            if (tableRanks[i].tableName == tableName)
            {
                return tableRanks[i].bestRank;
            }
        }

        return Int32.MaxValue;
    }

    /// <summary>
    /// Updates the matching entry in place or appends a new one, so calls through this method never
    /// create two entries for the same table name.
    /// </summary>
    public void UpdateTableRank(string tableName, int weeklyRank, int bestRank)
    {
        OnlineHighscoreRank rank = null;
        for (int i = 0; i < tableRanks.Count; ++i)
        {
            if (tableRanks[i].tableName == tableName)
            {
                rank = tableRanks[i];
                break;
            }
        }

        if (rank == null)
        {
            rank = new OnlineHighscoreRank();
            rank.tableName = tableName;

            tableRanks.Add(rank);
        }

        rank.weeklyRank = weeklyRank;
        rank.bestRank = bestRank;
    }

    private static readonly int saveVersionNumber = 1;

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);
        // Written with DateTime.ToString and read back in Load with DateTime.Parse, both using the
        // current culture's format.
        dict.Add("lastDailyUpdateTime", lastDailyUpdateTime.ToString());

        List<Dictionary<string, object>> listList = new List<Dictionary<string, object>>();
        for (int i = 0; i < tableRanks.Count; ++i)
        {
            listList.Add(tableRanks[i].Save());
        }
        dict.Add("tables", listList);

        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        int versionNumber = Convert.ToInt32(dict["version_number"]);
        lastDailyUpdateTime = DateTime.Parse((string)dict["lastDailyUpdateTime"]);

        // Loaded entries are appended to whatever tableRanks already holds.
        IList tables = dict["tables"] as IList;
        for (int i = 0; i < tables.Count; ++i)
        {
            OnlineHighscoreRank Rank = new OnlineHighscoreRank();
            Rank.Load(tables[i] as Dictionary<string, object>);
            tableRanks.Add(Rank);
        }
    }
}

/// <summary>
/// One table's ranks; both stay at Int32.MaxValue until they are set or loaded.
/// </summary>
public class OnlineHighscoreRank
{
    public string tableName;
    public int weeklyRank = Int32.MaxValue;
    public int bestRank = Int32.MaxValue;

    private static readonly int saveVersionNumber = 1;

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("version_number", saveVersionNumber);
        dict.Add("tableName", tableName);
        dict.Add("weeklyRank", weeklyRank);
        dict.Add("bestRank", bestRank);

        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        int versionNumber = Convert.ToInt32(dict["version_number"]);
        tableName = (string)dict["tableName"];
        // Convert.ToInt32 accepts the stored number whether deserialization produced an int, a
        // long or a double.
        weeklyRank = Convert.ToInt32(dict["weeklyRank"]);
        bestRank = Convert.ToInt32(dict["bestRank"]);
    }
}
