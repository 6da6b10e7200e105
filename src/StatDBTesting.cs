/*
 * Exercises a remote player statistics store over HTTP from a Unity scene. On Start it creates ten
 * random players one after another and collects each returned record id and its generated Facebook
 * ID in two parallel lists. Then, for each created player, it loads the stored record, looks up
 * every collected Facebook ID's record id and saves the player back with those as friends. Each
 * lookup hands its answer back through a shared field that is read right after the nested
 * coroutine ends. CreateDBEntry separately stores one player built from supplied data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StatDBTesting : MonoBehaviour 
{
	/// <summary>
	/// Result of the latest Facebook ID lookup; null when that lookup found nothing or failed.
	/// </summary>
	private string tempFacebookQueryID;
	/// <summary>
	/// Filled together on each successful create, so index k in both lists refers to the same
	/// player.
	/// </summary>
	private List<string> facebookIDList = new List<string>();
	private List<string> idList = new List<string>();
	
	public int promotionPoints = 70;
	public int reputationUpPoints = 120;
	public int reputationDownPoints = 150;
	
	void Start () 
	{
		StartCoroutine(CreateTestCharacters());
	}
	
	IEnumerator CreateTestCharacters()
	{
		// Yielding on each nested coroutine runs the requests strictly in sequence; every create
		// finishes before the first update, so the lists are complete when updates start.
		for(int i = 0; i < 10; i++)
		{
			yield return StartCoroutine(TestCreate(i));
		}
		
		for(int i = 0; i < 10; i++)
		{
			yield return StartCoroutine(TestUpdate(i));
		}
	}
	
	IEnumerator TestCreate(int number)
	{
		OnlinePlayer onlinePlayer = new OnlinePlayer();
		// Random.Range with integers excludes its upper bound, so this yields 3000000 to 7999999.
		onlinePlayer.facebookID = Random.Range(3000000,8000000).ToString();
		
		// Index 0 of each name table is never picked, since the lower bound is 1 and the upper
		// bound is exclusive.
		int firstNameData = Random.Range(1, CharacterData.first_names.Length);
		int lastName1Data = Random.Range(1, CharacterData.surnames.Length);
		int lastName2Data = Random.Range(1, CharacterData.surnames.Length);
		
		string firstName = CharacterData.first_names[firstNameData][0];
		// The last name joins the first cell of one surname row and the second cell of another
		// row, which may be the same one.
		string lastName = CharacterData.surnames[lastName1Data][0] + CharacterData.surnames[lastName2Data][1];
		
		onlinePlayer.generatedName = firstName + " " + lastName;

		byte[] byteData = onlinePlayer.Save();
		
		Hashtable headers = new Hashtable();
		headers["Content-Type"]="application/json";
		
		string url = "https://stats-db.example/playerstats";
		WWW www = new WWW(url, byteData, headers);
		yield return www;
		
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Stats Create Error (Response) = " + www.error);
		}
		else if(!string.IsNullOrEmpty(www.text))
		{
			Dictionary<string, object> returnDict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			if(returnDict.ContainsKey("id"))
			{
				Debug.Log("SUCCESS! Id is " + returnDict["id"]);
				
				// Both IDs are recorded only when the response parses with an id key, so failed
				// creates leave no entry in either list.
				facebookIDList.Add(onlinePlayer.facebookID);
				idList.Add((string)returnDict["id"]);
			}
			else
			{
				Debug.LogError("Stats Create Error (No ID created) = " + www.text);
			}
		}
		else
		{
			Debug.LogError("Stats Create Error (Return) = " + www.text);
		}
		

	}
	
	IEnumerator TestUpdate(int number)
	{
		string playerID = idList[number];
		
		OnlinePlayer op = new OnlinePlayer();
		
		yield return StartCoroutine(TestRetrieve(playerID, op));
		
		for(int i  = 0; i < facebookIDList.Count; i++)
		{
			yield return StartCoroutine(TestRetrieveFacebookFriend(facebookIDList[i]));
			// The player's own Facebook ID is in the list, so it is added too; a repeated key
			// would make Dictionary.Add throw.
			op.friendDict.Add(facebookIDList[i], tempFacebookQueryID);
		}
		
		byte[] byteData = op.Save();
		
		Hashtable headers = new Hashtable();
		headers["Content-Type"]="application/json";
		
		string url = "https://stats-db.example/playerstats";
		WWW www = new WWW(url, byteData, headers);
		yield return www;
		

		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Stats Update Error (Response) = " + www.error);
		}
		else if(!string.IsNullOrEmpty(www.text))
		{
			Debug.Log(www.text);
		}
		else
		{
			Debug.LogError("Stats Update Error (Return) = " + www.text);
		}
		
		yield return new WaitForEndOfFrame();
	}
	
	IEnumerator TestRetrieve(string playerID, OnlinePlayer onlinePlayer)
	{
		//query to get id
		string url = "https://stats-db.example/playerstats/" + playerID;
		
		
		WWW www = new WWW(url);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Stats Retrieve Error (Response) = " + www.error);
		}
		else if(!string.IsNullOrEmpty(www.text))
		{
			// The record is loaded into the player object passed by the caller, which is how
			// TestUpdate receives it.
			onlinePlayer.Load(www.text);
			
			//DEBUG - print results
			print(www.text);
		}
		else
		{
			Debug.LogError("Stats Create Error (Return) = " + www.text);
		}
	
	}
	

	IEnumerator TestRetrieveFacebookFriend(string facebookID)
	{
		//reset
		tempFacebookQueryID = null;
		
		// Builds a JSON body of the form {selector: {facebook_id: id}, fields: [_id]} so the query
		// returns only the record id of matching documents.
		Dictionary<string, object> mainDict = new Dictionary<string, object>();
		
		Dictionary<string, object> selectorDict = new Dictionary<string, object>();
		selectorDict.Add("facebook_id", facebookID);
		
		mainDict.Add("selector", selectorDict);
		
		List<object> fieldList = new List<object>();
		fieldList.Add("_id");
		
		mainDict.Add("fields", fieldList);
		
		string json = MiniJSON.Json.Serialize(mainDict);
		
		
		
		byte[] byteData = System.Text.Encoding.ASCII.GetBytes(json.ToCharArray());
		
		Hashtable headers = new Hashtable();
		headers["Content-Type"]="application/json";
		
		//query to get id
		string url = "https://stats-db.example/playerstats/_find";
		
		
		
		WWW www = new WWW(url, byteData, headers);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Stats Retrieve Error (Response) = " + www.error);
		}
		else if(!string.IsNullOrEmpty(www.text))
		{
			print(www.text);
			
			mainDict = MiniJSON.Json.Deserialize(www.text) as Dictionary<string, object>;
			
			IList resultList = mainDict["docs"] as IList;
			
			// Only the first matching document is used; with no matches the shared field stays
			// null.
			if(resultList.Count > 0)
			{
				Dictionary<string, object> resultDict = resultList[0] as Dictionary<string, object>;
				
				//the id we want to query against!
				tempFacebookQueryID = (string)resultDict["_id"];
			}

		}
		else
		{
			Debug.LogError("Stats Create Error (Return) = " + www.text);
		}
	}
	
	public void CreateDBEntry(StatDBTestEntryData data)
	{
		StartCoroutine(CreateDBEntryCoroutine(data));
	}
	
	IEnumerator CreateDBEntryCoroutine(StatDBTestEntryData data)
	{
		//id may exist. load it up and find out
		string url = "https://stats-db.example/matchmaker/" + data.id;
		// Any response without a transport error leads to creating the player; the response body
		// is not examined.
		WWW www = new WWW(url);
		yield return www;
		
		if(!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError("Stats Retrieve Error (Response) = " + www.error);
		}
		else
		{
			//Create new player!
			OnlinePlayer onlinePlayer = new OnlinePlayer();
			onlinePlayer.ID = data.id;
			// Another exclusive range, 30000000 to 79999999, one digit longer than the IDs made in
			// TestCreate.
			onlinePlayer.facebookID = Random.Range(30000000,80000000).ToString();	//no help, doesn't need to be important
			onlinePlayer.onlineName = data.name;	//we can get this ourselves..
			onlinePlayer.currentXP = data.xp;	//dirty shortcut
			onlinePlayer.currentReputation = data.reputation;
			onlinePlayer.currentPrestige = data.prestige;
			
			OnlineStat matches = new OnlineStat();
			OnlineStat reputation = new OnlineStat();
			
			onlinePlayer.onlineStatDict.Add("matches_made", matches);
			onlinePlayer.onlineStatDict.Add("reputation", reputation);
			
			// Both stats are added empty; only with setStats are this week's values filled, with
			// matches from 1 to 24 and reputation from -50 to 124.
			if(data.setStats)
			{
				matches.UpdateStatForWeek(DateHelper.GetCurrentWeek(), Random.Range(1,25));
				reputation.UpdateStatForWeek(DateHelper.GetCurrentWeek(), Random.Range(-50,125));
			}
			
			
			byte[] byteData = onlinePlayer.Save();
			
			Hashtable headers = new Hashtable();
			headers["Content-Type"]="application/json";
			
			url = "https://stats-db.example/playerstats";
			www = new WWW(url, byteData, headers);
			yield return www;
			
			//Error handling
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("Stats Create Error (Response) = " + www.error);
			}
			else
			{
				Debug.Log("Player created = " + data.id);
			}
		}
	}
}

public class StatDBTestEntryData
{
	public string id, name;
	
	public int xp, reputation, prestige;
	public bool setStats = true;
}
