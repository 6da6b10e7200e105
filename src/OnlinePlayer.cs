/*
 * Holds a player's online profile (identifiers, names, XP, reputation, prestige, friends and named
 * weekly stats) and turns it into JSON and back with MiniJSON. Saving nests downward:
 * OnlinePlayer.Save builds a dictionary, each OnlineStat adds its own dictionary, and each
 * OnlineStatWeek adds a date and score entry; the result is serialized to ASCII bytes. Loading
 * reverses this: it clears the player, reads the fields, and rebuilds each stat and week from the
 * "stats" map. UpdateStat records the current game value against the current week, but only for
 * stats already in onlineStatDict.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class OnlinePlayer
{

    public string ID;
    public string rev;

    public string generatedName;
    public string onlineName;
    public string facebookID;
	
	public int currentXP;
	public int currentReputation;
	public int currentPrestige;

    public Dictionary<string, object> friendDict = new Dictionary<string, object>();
    public Dictionary<string, OnlineStat> onlineStatDict = new Dictionary<string, OnlineStat>();

    public OnlinePlayer()
    {
    }

    public byte[] Save()
    {
        Dictionary<string, object> statDict = new Dictionary<string, object>();
        foreach (KeyValuePair<string, OnlineStat> kvp in onlineStatDict)
            statDict.Add(kvp.Key, kvp.Value.Save());

        Dictionary<string, object> dict = new Dictionary<string, object>();
        // ID, rev, facebook ID and online name are written only when non-empty, while gen_name is
        // always written, even when null.
        if (string.IsNullOrEmpty(ID)==false)
            dict.Add("_id", ID);
        if (string.IsNullOrEmpty(rev) == false)
            dict.Add("_rev", rev);
        if (string.IsNullOrEmpty(facebookID) == false)
            dict.Add("facebook_id", facebookID.ToString());
        dict.Add("gen_name", generatedName);
        if (string.IsNullOrEmpty(onlineName)==false)
            dict.Add("online_name", onlineName);
        dict.Add("xp", currentXP);
        dict.Add("reputation", currentReputation);
		dict.Add("prestige", currentPrestige);
        dict.Add("friends", friendDict);
        dict.Add("stats", statDict);

        string modelJSONText = MiniJSON.Json.Serialize(dict);
		byte[] utf8 = System.Text.Encoding.ASCII.GetBytes (modelJSONText);
		
        return utf8;
    }

    // return false if there is a problem
    public bool Load(string json)
    {
        // Any exception is swallowed and reported as false; a JSON root that is not an object
        // gives a null dictionary, which makes the inner Load fail and return false.
        try
        {
            Dictionary<string, object> dict = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;
            return Load(dict);
        }
        catch
        {
        }
        return false;
    }

    public bool Load(Dictionary<string, object> dict)
    {
        // Reset clears the identifiers and both collections first, so nothing from an earlier load
        // survives when a key is absent; names and numbers are always reassigned below, becoming
        // null or 0 when missing.
        Reset();
        try
        {
            ID = (string)GetObjectFromDictionary(dict, "_id");
            rev = (string)GetObjectFromDictionary(dict, "_rev");

            facebookID = (string)GetObjectFromDictionary(dict, "facebook_id");
            generatedName = (string)GetObjectFromDictionary(dict, "gen_name");
            onlineName = (string)GetObjectFromDictionary(dict, "online_name");

            // Values are parsed from their text, so any numeric type the deserializer returns
            // works if it prints as an integer; a value such as 1.5 throws, and Load returns
            // false.
            currentXP = GetIntFromDictionary(dict, "xp");
            currentReputation = GetIntFromDictionary(dict, "reputation");
			currentPrestige = GetIntFromDictionary(dict, "prestige");

            if (dict.ContainsKey("friends"))
                friendDict = dict["friends"] as Dictionary<string, object>;

            if (dict.ContainsKey("stats"))
            {
                Dictionary<string, object> statDict = dict["stats"] as Dictionary<string, object>;
                foreach (KeyValuePair<string, object> kvp in statDict)
                {
                    string onlineStatName = kvp.Key;
                    OnlineStat onlineStat = new OnlineStat();
                    // A stat missing "best" or "weeks" throws here, so Load returns false with the
                    // stats read before it still in onlineStatDict.
                    onlineStat.Load(kvp.Value as Dictionary<string, object>);
                    onlineStatDict.Add(onlineStatName, onlineStat);
                }
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    public object GetObjectFromDictionary(Dictionary<string, object> dict, string key)
    {
        if (dict.ContainsKey(key))
            return dict[key];
        return null;
    }

    /// <summary>
    /// A missing key gives 0; a present one is parsed from its text, so both "42" and 42 yield 42.
    /// </summary>
    public int GetIntFromDictionary(Dictionary<string, object> dict, string key)
    {
        if (dict.ContainsKey(key))
        {
            string s = dict[key].ToString();
            return int.Parse(s);
        }
        return 0;
    }

    public void UpdateStat(string gameStatName, string onlineStatName)
    {
        // In this code entries are added only by Load, so a stat must have been loaded before it
        // can be updated.
        if (onlineStatDict.ContainsKey(onlineStatName))
        {
            int value = (int)Top.Stats.GetStatValueWeekly(gameStatName);
            OnlineStat onlineStat = onlineStatDict[onlineStatName];
            onlineStat.UpdateStatForWeek(DateHelper.GetCurrentWeek(), value);
        }
    }

    public void Reset()
    {
        ID = null;
        rev = null;
        facebookID = null;
        friendDict.Clear();
        onlineStatDict.Clear();
    }
}


/// <summary>
/// Keeps one value per week for a stat, together with a stored all-time best.
/// </summary>
public class OnlineStat
{

    public int allTimeBest;
    List<OnlineStatWeek> weeklyStats = new List<OnlineStatWeek>();

    public OnlineStat()
    {
    }

    public void UpdateStatForWeek(DateTime dateTime, int value)
    {
        OnlineStatWeek weeklyStat = null;
        // Weeks match only on exact DateTime equality, so callers must pass the same week value
        // each time.
        for (int i = 0; i < weeklyStats.Count; i++)
        {
            if (weeklyStats[i].dateTime.CompareTo(dateTime) == 0)
            {
                weeklyStat = weeklyStats[i];
                break;
            }
        }
        if (weeklyStat == null)
        {
            weeklyStat = new OnlineStatWeek();
            weeklyStat.dateTime = dateTime;
            weeklyStats.Add(weeklyStat);

            // This runs before the new week's value is set, so the field covers only earlier
            // weeks: with weeks 10 and 30, a new week gives best 30, then its value becomes 50 and
            // the field stays 30 until another week is added.
            UpdateAllTimeBest();
        }
        weeklyStat.value = value;
    }

    public int GetStatValueForWeek(DateTime dateTime)
    {
        for (int i = 0; i < weeklyStats.Count; i++)
        {
            if (weeklyStats[i].dateTime.CompareTo(dateTime) == 0)
            {
                return weeklyStats[i].value;
            }
        }
        return 0;
    }

    public int GetAllTimeBest()
    {
        // Unlike the field, this also counts the current weeks: best 30 with weeks [10, 50]
        // returns 50.
        int allTime = allTimeBest;
        for (int i = 0; i < weeklyStats.Count; i++)
        {
            if (weeklyStats[i].value > allTime)
                allTime = weeklyStats[i].value;
        }
        return allTime;
    }

    void UpdateAllTimeBest()
    {
        for (int i = 0; i < weeklyStats.Count; i++)
        {
            if (weeklyStats[i].value > allTimeBest)
                allTimeBest = weeklyStats[i].value;
        }
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The stored field is saved, not GetAllTimeBest, so a higher value in the latest week is
        // not included.
        dict.Add("best", allTimeBest);

        List<Dictionary<string, object>> weekList = new List<Dictionary<string, object>>();
        for (int i = 0; i < weeklyStats.Count; i++)
        {
            weekList.Add(weeklyStats[i].Save());
        }
        dict.Add("weeks", weekList);

        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        weeklyStats.Clear();
        // Both keys are required and a missing one throws; if "weeks" is not a list, no weeks are
        // loaded.
        string allTimeBestString = dict["best"].ToString();
        allTimeBest = int.Parse(allTimeBestString);

        IList weeklyObject = dict["weeks"] as IList;
        if (weeklyObject != null)
        {
            for (int i = 0; i < weeklyObject.Count; i++)
            {
                OnlineStatWeek onlineStatWeek = new OnlineStatWeek();
                onlineStatWeek.Load(weeklyObject[i] as Dictionary<string, object>);
                weeklyStats.Add(onlineStatWeek);
            }
        }
    }
}
public class OnlineStatWeek
{
    public DateTime dateTime;
    public int value;

    public OnlineStatWeek()
    {
    }

    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The short date string uses the current culture and has no time of day, and Load reads it
        // back with DateTime.Parse; a date with a time part returns as midnight and will then no
        // longer match in UpdateStatForWeek.
        dict.Add("date", dateTime.ToShortDateString());
        dict.Add("score", value);
        return dict;
    }

    public void Load(Dictionary<string, object> dict)
    {
        string dateTimeString = (string)dict["date"];
        dateTime = DateTime.Parse(dateTimeString);
        string valueString = dict["score"].ToString();
        value = int.Parse(valueString);
    }

}
