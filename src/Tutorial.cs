/*
 * Tracks which tutorial messages have been seen, keyed by the hash in column 0 of the tutorial
 * table. It converts that state to and from a versioned dictionary for saving.
 */
using System;
using System.Collections.Generic;
using System.Collections;

public class Tutorial
{
	private Hashtable hashtable = new Hashtable();
	private static readonly int saveVersionNumber = 1;
	
	public Tutorial ()
	{
	}
	
	public void Setup()
	{
		this.hashtable.Clear();
		for(int i=0;i<ConversationData.kitty_tutorial.Length;i++)
		{
			// A hash that appears more than once in the table is added only once, and every entry
			// starts unseen.
			string hash = ConversationData.kitty_tutorial[i][0];
			if (!this.hashtable.ContainsKey(hash))
			{
				this.hashtable.Add(hash, false);
			}
		}
	}
	
	public void SetMessageSeen(string hash)
	{
		// An unknown hash is added instead of rejected, so a seen flag can exist for a key outside
		// the table.
		if (!this.hashtable.ContainsKey(hash))
		{
			this.hashtable.Add(hash, true);
		}
		else
		{
			this.hashtable[hash] = true;
		}
	}
	
	public bool HasSeenMessage(string hash)
	{
		if (this.hashtable.ContainsKey(hash))
		{
			return (bool)this.hashtable[hash];
		}
		
		return false;
	}
	
	public void Reset()
	{	
		this.hashtable.Clear();
		this.Setup();
	}
	
	public Dictionary<string, object> Save()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// The output holds version_number plus data, a map from hash to bool; Load reads the same
		// shape back.
		dict.Add("version_number", Tutorial.saveVersionNumber);
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		foreach(string key in this.hashtable.Keys)
		{
			data.Add(key, this.hashtable[key]);
		}
		
		dict.Add("data", data);
		
		return dict;
	}
	
	public void Load(Dictionary<string, object> dict)
	{
		// Load does not call Setup, so table keys missing from the saved data stay absent and
		// HasSeenMessage reports them as unseen. Each saved value must be a boxed bool, or the
		// cast below throws.
		this.hashtable.Clear();
		
		int versionNumber = Convert.ToInt32(dict["version_number"]);
		
		// Despite not being used, this is where it could be developed for each version
		
		Dictionary<string,object> data = dict["data"] as Dictionary<string, object>;
		
		foreach(string key in data.Keys)
		{
			this.hashtable.Add(key, (bool)data[key]);
		}
	}
}
