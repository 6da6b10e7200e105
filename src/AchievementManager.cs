using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Only unlocked ids are stored, so Count is the number unlocked. totalNumberOfAchievements is not
/// checked against the ids.
/// </summary>
public class AchievementManager {
    private static readonly int saveVersionNumber = 1;
    public static readonly int totalNumberOfAchievements = 30;

    // The table of all achievements and whether or not they are unlocked (by achievement id)
    private Hashtable hashtable = new Hashtable();

    public int AmountUnlocked { get { return hashtable.Count; } } 

    /// <summary>
    /// Unlocks the achievement with the given ID, if it is not already unlocked.
    /// </summary>
    /// <param name="achievementID">Achievement ID.</param>
    /// <returns>true if the achievement is newly unlocked, false otherwise.</returns>
    public bool UnlockAchievement(string achievementID) {
        if (IsUnlocked(achievementID)) {
            return false;
        }
        // The local record is made before reporting to SocialStuff. A repeat call returns false
        // and does not report again.
        hashtable.Add(achievementID, true);
        SocialStuff.UnlockAchievement(achievementID);
        return true;
    }

    /// <summary>
    /// Determines if the achievement with the given ID is unlocked.
    /// </summary>
    /// <returns><c>true</c> if the achievement with the given ID is unlocked; otherwise, <c>false</c>.</returns>
    /// <param name="achievementID">Achievement ID.</param>
    public bool IsUnlocked(string achievementID) {
        return hashtable.ContainsKey(achievementID);
    }

    /// <summary>
    /// Gets a list of the unlocked achievements.
    /// </summary>
    /// <returns>The unlock list.</returns>
    public List<string> GetUnlockList() {
        List<string> list = new List<string>();
        // Hashtable order is not defined, so the list order can change between runs.
        foreach (string key in hashtable.Keys) {
            list.Add(key);
        }
        return list;
    }



    /// <summary>
    /// Save this instance data in a dictionary that can be turned into JSON.
    /// </summary>
    public Dictionary<string, object> Save()
    {
        Dictionary<string, object> saveDict = new Dictionary<string, object>();
        // The version is written so a later format can be detected. Load reads it but does not act
        // on it yet.
        saveDict.Add("version_number", saveVersionNumber);
        Dictionary<string, object> dict = new Dictionary<string, object>();
        foreach (string key in hashtable.Keys) {
            dict.Add(key, hashtable[key]);
        }
        saveDict.Add("data", dict);
        return saveDict;
    }

    /// <summary>
    /// Load the specified dictionary.
    /// </summary>
    /// <param name="dict">Dict.</param>
    public void Load(Dictionary<string, object> dict)
    {
        // Load replaces the whole state. It throws if either key is missing, if "data" is not a
        // string-to-object dictionary, or if a value is not a boxed bool. When it throws, the
        // table has already been cleared.
        hashtable.Clear();

        int version = Convert.ToInt32(dict["version_number"]);
        Dictionary<string, object> data = dict["data"] as Dictionary<string, object>;

        foreach (string key in data.Keys) {
            // Keys are stored as saved, whatever their value. A false entry still counts as
            // unlocked, because IsUnlocked only checks the key.
            hashtable.Add(key, (bool)(data[key]));
        }
    }

    /// <summary>
    /// Clear this instance to initial state.
    /// </summary>
    public void Clear()
    {
        hashtable.Clear();
    }
}
