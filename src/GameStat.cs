/*
 * A named counter that keeps a running total and a weekly total. Both change together, and only
 * the weekly one can be reset. Save writes both totals, the ID and a version number into a
 * dictionary, and Load reads them back.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStat
{
	private string statID;
	private float totalVal;
	private float weeklyVal;

	/// <summary>
	/// Leaves the ID unset; Load fills it in when restoring from a save.
	/// </summary>
	public GameStat()
	{
		
	}

	public GameStat(string id)
	{
		statID = id;
	}

	public string ID
	{
		get{ return statID; }
	}

	private static readonly int saveVersionNumber = 1;

	/// <summary>
	/// Adds 1 to both totals.
	/// </summary>
	public void Update()
	{
		totalVal++;
		weeklyVal++;
	}

	public void Update(float amount)
	{
		totalVal += amount;
		weeklyVal += amount;
	}


	public float GetValue()
	{
		return totalVal;
	}

	public float GetValueThisWeek()
	{
		return weeklyVal;
	}

	public void ResetWeekly()
	{
		weeklyVal = 0;
	}
	
	// SAVE & LOAD

	public Dictionary<string, object> Save()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("version_number", saveVersionNumber);
		dict.Add("id", statID);
		dict.Add("totalVal", totalVal);
		dict.Add("weeklyVal", weeklyVal);

		return dict;
	}

	public void Load(Dictionary<string, object> dict)
	{
		int loadedSaveVersionNumber = System.Convert.ToInt32(dict["version_number"]);

		statID = (string)dict["id"];
		// Values are converted back to floats, so a saved 2.5 loads back as 2.5.
		totalVal = System.Convert.ToSingle(dict["totalVal"]);
		weeklyVal = System.Convert.ToSingle(dict["weeklyVal"]);
	}
}
