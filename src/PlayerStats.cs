/*
 * Keeps GameStat counters keyed by ID and creates each one on its first update. It also creates
 * the Analytics object in Awake and links it back to itself. Every read and update first calls
 * CheckAndUpdateAccessDateTime, which zeroes all weekly values when the current week, as computed
 * by DateHelper, is later than the week of the last access. Weekly totals therefore lapse at the
 * next access, not on a timer. Save and Load persist the stat list and the last access time. Saves
 * older than version 2 lack the time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerStats : MonoBehaviour
{
	private Analytics analytics;
	public Analytics Analytics { get{ return analytics; } }

	private Dictionary<string,GameStat> saveStats = new Dictionary<string, GameStat>();
	/// <summary>
	/// Starts at MinValue, so the first access sees an earlier week and resets the weekly values.
	/// Load replaces it only for saves of version 2 or later.
	/// </summary>
	private System.DateTime lastAccessDateTime = System.DateTime.MinValue; 

	void Awake()
	{
		analytics = new Analytics();
		analytics.playerStats = this;
	}
	

	public void Clear()
	{
		saveStats.Clear();
	}

	private static readonly int saveVersionNumber = 2;
	
	public void UpdateStat(string statID)
	{
		CheckAndUpdateAccessDateTime();

		// A missing stat is created at zero before updating, so its first plain UpdateStat leaves
		// it at 1.
		if(saveStats.ContainsKey(statID) == false)
		{
			saveStats.Add(statID, new GameStat(statID));
		}
		saveStats[statID].Update();
	}

	public void UpdateStat(string statID, float amount)
	{
		CheckAndUpdateAccessDateTime();

		if(saveStats.ContainsKey(statID) == false)
		{
			saveStats.Add(statID, new GameStat(statID));
		}
		saveStats[statID].Update(amount);
	}
	
	public float GetStatValue(string statID)
	{
		CheckAndUpdateAccessDateTime();

		if(saveStats.ContainsKey(statID))
		{
			return saveStats[statID].GetValue();
		}
		// A missing stat reads as 0, the same as a recorded zero. The Try variants tell the two
		// cases apart.
		return 0f;
	}

	/// <summary>
	/// statValue is left unchanged when the stat is absent.
	/// </summary>
	public bool TryGetStatValue(string statID, ref float statValue)
	{
		CheckAndUpdateAccessDateTime();

		if(saveStats.ContainsKey(statID))
		{
			statValue = saveStats[statID].GetValue();
			return true;
		}
		return false;
	}
	
	public float GetStatValueWeekly(string statID)
	{
		CheckAndUpdateAccessDateTime();

		if(saveStats.ContainsKey(statID))
		{
			return saveStats[statID].GetValueThisWeek();
		}
		return 0f;
	}

	public bool TryGetStatValueWeekly(string statID, ref float statValue)
	{
		CheckAndUpdateAccessDateTime();

		if(saveStats.ContainsKey(statID))
		{
			statValue = saveStats[statID].GetValueThisWeek();
			return true;
		}
		return false;
	}

	public void CheckAndUpdateAccessDateTime()
	{
		System.DateTime now = DateHelper.GetWeekFromDateTime(System.DateTime.UtcNow);
		System.DateTime last = DateHelper.GetWeekFromDateTime(lastAccessDateTime);

		// Only a strictly later week resets the values, so an earlier or equal week keeps them.
		if(now > last)
		{
			ResetWeekly();
		}

		// The exact time is stored, not the week start; the week is worked out again on each
		// check.
		lastAccessDateTime = System.DateTime.UtcNow;
	}

	public void ResetWeekly()
	{
		foreach(GameStat stat in saveStats.Values)
		{
			stat.ResetWeekly();
		}
	}

	public Dictionary<string, object> Save()
	{

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("version_number", saveVersionNumber);

		List<Dictionary<string,object>> dictList = new List<Dictionary<string, object>>();
		foreach(GameStat stat in saveStats.Values)
		{
			dictList.Add( stat.Save() );
		}
		dict.Add("stats", dictList);
		// Stored as text and read back with DateTime.Parse in Load.
		dict.Add("lastAccessDateTime", lastAccessDateTime.ToString());
		
		return dict;
	}
	
	public void Load(Dictionary<string, object> dict)
	{
		int loadedSaveVersionNumber = System.Convert.ToInt32(dict["version_number"]);
		
		IList list = dict["stats"] as IList;
		// Clearing first makes the loaded set replace the current one. A repeated ID in the list
		// makes Add throw.
		saveStats.Clear();
		
		for(int i = 0; i < list.Count; i++)
		{
			Dictionary<string,object> loadedDict = list[i] as Dictionary<string, object>;

			GameStat stat = new GameStat();
			stat.Load(loadedDict);
			saveStats.Add( stat.ID, stat);
		}

		// Older saves have no access time, so the current value is kept.
		if(loadedSaveVersionNumber >= 2)
		{
			lastAccessDateTime = System.DateTime.Parse((string)dict["lastAccessDateTime"]);
		}
	}

	public void PrintStats()
	{
		foreach(GameStat stat in saveStats.Values)
		{
			print( stat.ID + " = " + stat.GetValue() + " | Weekly = " + stat.GetValueThisWeek());
		}
	}
}
