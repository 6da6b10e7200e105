/*
 * Fetches a stored avatar from a remote document database to stand in for a generated character,
 * choosing a friend's avatar at most once every 30 minutes and otherwise a random row from a view
 * that matches stereotype, gender and sexuality. The chosen document's character data is decrypted
 * and imported over the generated character. The class also uploads updated stats with up to five
 * attempts, uploads the local player's own avatar, and deletes stored avatars. Each instance runs
 * one operation through a coroutine, and most paths end by destroying the component. Callers poll
 * IsDownloaded, and the used-avatar record in Progression keeps IDs from being handed out twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;
using MiniJSON;

public class OnlineCharacter : MonoBehaviour
{
    /// <summary>
    /// Set false when a download starts and true only at the very end of DownloadDatabaseCharacter,
    /// after every success and failure path, so callers poll IsDownloaded to learn when
    /// newCharacter is final.
    /// </summary>
    private bool isDownloaded;
    /// <summary>
    /// Ends the retry loops in TryToUploadCharacter and TryToUploadAvatar; an attempt sets it true
    /// only after the server accepts the post.
    /// </summary>
    private bool hasUploaded;
    /// <summary>
    /// Set only by UpdateLocalPlayer, so that TryToUploadAvatar records the player's own ID in the
    /// used-avatar list after uploading.
    /// </summary>
    private bool isLocalPlayerCharacter;
		
	/// <summary>
	/// The Character being filled: the caller's object during a download; SendAvatarCharacter
	/// reuses the field as a scratch copy of the server data.
	/// </summary>
	private Character newCharacter;
	/// <summary>
	/// Attempt count shared by both upload loops; each attempt increments it first, so with the
	/// limit of 5 at most five attempts run per component.
	/// </summary>
	private int counter;

	private const int minsBetweenFriendDownload = 30;

	/// <summary>
	/// Static, so the 30-minute gate on friend lookups holds across every instance; MinValue lets
	/// the first lookup through. It is stamped only when a friend match is found, so lookups
	/// without a match don't close the gate.
	/// </summary>
	private static DateTime lastFBFriendDateTime = DateTime.MinValue;
	    		       
	public bool IsDownloaded()
    {
        return isDownloaded;
    }
		
	/// <summary>
	/// Fills the given character with a locally generated character of the requested kind first, so
	/// the caller still gets a usable character if every online step fails; the coroutine then
	/// tries to replace it with a stored avatar.
	/// </summary>
	public void GetDatabaseCharacter(Character character, int requiredGender, int requiredStereotype, int requiredSexuality, int maxStarRating, bool isClient, bool clearAvatarData)
	{
		isDownloaded = false;
		
		newCharacter = character;
		newCharacter.NewSpecificCharacter(requiredGender,requiredStereotype,requiredSexuality,maxStarRating);
		CreateCharacters.SetCharacterTimes(character);
		
        if (isClient)
        {
            newCharacter.ResetClientData();
        }
        else
        {
            newCharacter.ResetCandidateData();
        }

        // Asks the view named after the combination for at most 20 rows; stereotype 2, gender 1,
        // sexuality 0 gives the view Hippy-Female-Straight. stale=ok lets the database answer from
        // its current index.
        int characterLimit = 20;
        string charMsg = OnlineCharacter.GetCharacterMsg(requiredGender, requiredStereotype, requiredSexuality);
        string databaseMsg = "_design/StereoType/_view/" + charMsg + "?limit=" + characterLimit + "&stale=ok";

        StartCoroutine(DownloadDatabaseCharacter(databaseMsg,
                                                 requiredGender,
                                                 requiredStereotype,
                                                 requiredSexuality,
                                                 maxStarRating,
                                                 isClient,
                                                 clearAvatarData));
    }
	
	/// <summary>
	/// Tries a friend's avatar first, then a random row from the view, then loads the chosen
	/// document over the generated character. Any failure clears realAvatar and onlineID and undoes
	/// the used-avatar record, so the generated character stands. It ends by setting isDownloaded
	/// and destroying this component.
	/// </summary>
	IEnumerator DownloadDatabaseCharacter(string databaseMsg, 
                                          int requiredGender, 
                                          int requiredStereotype, 
                                          int requiredSexuality, 
                                          int maxStarRating, 
                                          bool isClient, 
                                          bool clearAvatarData)
	{
        // Without internet or on a non-genuine build, every online step is skipped and the
        // generated character is kept.
        if (Top.hasInternet && Application.genuine)
		{	
			if ( DateTime.UtcNow > lastFBFriendDateTime.AddMinutes(minsBetweenFriendDownload))
			{
				// The friend lookup may set realAvatar, onlineID and facebookFriend on
				// newCharacter, and a set realAvatar makes the view query below skip.
				yield return StartCoroutine(DownloadFacebookFriendCharacter(requiredGender, requiredStereotype, requiredSexuality));
			}
			
			if (!newCharacter.realAvatar)
			{
				// A WWW with null post data sends a GET.
				WWW www = new WWW("https://avatar-db.example/matchmaker/" + databaseMsg, null, GetHashtable());
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					Debug.LogError (www.error);
				}
				else
				{
					string wwwJSON = www.text;
					Dictionary<string, object> jsonDictionary = null;
					Dictionary<string, object>[] listOfAvatars = null;
					
					//Gets data from JSON of online. May return null.
					try
					{
						// A parse failure before the list is built leaves listOfAvatars null, so
						// nothing is picked. A bad row midway leaves later entries null, and the
						// per-row try below skips those.
						jsonDictionary = Json.Deserialize(wwwJSON) as Dictionary<string, object>;
						List<object> allRows = (List<object>)jsonDictionary["rows"];
						listOfAvatars = new Dictionary<string, object>[ allRows.Count];
						
						for (int i = 0; i < allRows.Count; i++)
						{
							listOfAvatars[i] = (Dictionary<string, object>)allRows[i];
						}
					}
					catch
					{
					}
					
					string characterID = String.Empty;
					
					if (jsonDictionary != null && listOfAvatars != null)
					{
						//Finds a list of characters that can be configured into an Avatar.
						for (int i = 0; i < listOfAvatars.Length; i++)
						{
							try
							{
								characterID = (string)listOfAvatars[i]["id"];
	                            if (!Progression.usedAvatarInfo.ContainsID(characterID))
	                            {
									if (OnlineHighScores.Instance.CheckCharacterIsFacebookFriend(characterID))
									{
                                       	continue;
									}
									else
									{
										newCharacter.realAvatar = true;
										newCharacter.onlineID = characterID;
										break;
									}
	                            }
							}
							catch
							{
							}
						}
					}
				}
			}
			
		    //Accesses the server to get more details about the chosen Avatar. Gets accurate details with old version that may //eventually need to be upgraded.
			if (newCharacter.realAvatar)
			{
				// The ID is recorded as used before the fetch so it is excluded from later picks.
				// Every failure path below removes the entry again so the ID can be picked later.
				UsedAvatarInformationEntry usedEntry = Progression.usedAvatarInfo.GetEntry(newCharacter.onlineID);
				if (usedEntry == null)
				{
					usedEntry = new UsedAvatarInformationEntry();
					usedEntry.id = newCharacter.onlineID;
				}
	        	usedEntry.lastUsedDateTime = DateTime.UtcNow;
	        	Progression.usedAvatarInfo.AddEntry(usedEntry);
	        	
                // Loads the full document for the chosen ID; its character_data field is encrypted
                // and is decrypted before import.
                WWW www = new WWW("https://avatar-db.example/matchmaker/" + newCharacter.onlineID + "?stale=ok", null, GetHashtable());
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError (www.error);
                    newCharacter.realAvatar = false;
                    newCharacter.onlineID = string.Empty;
                    Progression.usedAvatarInfo.RemoveEntry(usedEntry);
                }
                else
                {
                    string wwwJSON = www.text;
                    try
                    {
                        Dictionary<string, object> dictionary = Json.Deserialize(wwwJSON) as Dictionary<string, object>;
		        
                        string characterData = (string)dictionary["character_data"];
                        
			            characterData = Cryptography.Decrypt(characterData);
			
						// A character already marked isUsedInBody is not overwritten; the avatar
						// choice is dropped and the generated data stays.
						if (newCharacter.isUsedInBody)	//Just in case it happens
						{
                			newCharacter.realAvatar = false;
			    			newCharacter.onlineID = string.Empty;
	        	            Progression.usedAvatarInfo.RemoveEntry(usedEntry);
							Debug.Log("used already");
						}
						else
						{
			                // The flag from the friend lookup is kept across OnlineImport and
			                // written back afterwards, so the import can't change it.
			                bool isFacebookFriend = newCharacter.facebookFriend;
							if (newCharacter.OnlineImport(characterData))
							{
			                	newCharacter.realAvatar = true;
								newCharacter.facebookFriend = isFacebookFriend;
								
								// Overwrites offline details with what's on facebook.
								if (isFacebookFriend)
								{
									for (int f = 0; f < OnlineHighScores.Instance.Friends.Count; f++)
									{
										if (OnlineHighScores.Instance.Friends[f].ID == newCharacter.onlineID)
										{
											// Splits the friend's display name on spaces: the
											// first word becomes the first name, and the rest,
											// joined with single spaces, the last name. 'Ann Marie
											// Lee' gives 'Ann' and 'Marie Lee'. A name whose first
											// word is empty, such as one starting with a space, is
											// skipped, and the imported names stay.
											string[] names = OnlineHighScores.Instance.Friends[f].onlineName.Split(' ');
											if (names.Length > 0  && !string.IsNullOrEmpty(names[0]))
											{
												newCharacter.customFirstName = names[0];
												newCharacter.customLastName = string.Empty;
												for (int n = 1; n < names.Length; n++)
												{
													newCharacter.customLastName += names[n] + " ";
												}
												newCharacter.customLastName = newCharacter.customLastName.Trim();
												break;
											}
										}
									}
								}
								
								// The revision is stored so later uploads of this character can
								// target the current document.
								newCharacter._rev = (string)dictionary["_rev"];
						
                                InterestOccupation.MakeOccupation(newCharacter, maxStarRating);
                            
                                // Client or candidate data is reset again after the import, as it
                                // was for the generated character.
                                if (isClient)
                                {
                                    newCharacter.ResetClientData();
                                    newCharacter.clientSeenInLobby = false;
                                }
                                else
                                {
                                    newCharacter.ResetCandidateData();
                                    newCharacter.ResetOnlineCandidateData();
                                }

                                // With clearAvatarData the imported stats are dropped.
                                if (clearAvatarData)
                                {
                                    newCharacter.avatarStats = string.Empty;
                                }
                            
                                newCharacter.usedInGame = false;
                            	// Times are set on the imported character, as they were on the
                            	// generated one.
                            	CreateCharacters.SetCharacterTimes(newCharacter);
                            
                                Debug.Log ("From Database: " + newCharacter.firstName + " " + newCharacter.lastName + " IsClient: " + isClient);
                            }
						    else
						    {
			        	        newCharacter.realAvatar = false;
			    		        newCharacter.onlineID = string.Empty;
	        	                Progression.usedAvatarInfo.RemoveEntry(usedEntry);
                                Debug.Log ("Online character import failed");
						    }
						}
                    }
                    catch
                    {
			            newCharacter.realAvatar = false;
			    		newCharacter.onlineID = string.Empty;
	        	    	Progression.usedAvatarInfo.RemoveEntry(usedEntry);
                        Debug.Log ("Error with character download");
                    }
                }
            }
        }
        
	    // Reached on every path; a character that is not from the database is never marked as a
	    // friend.
	    if (!newCharacter.realAvatar)
		{
			newCharacter.facebookFriend = false;
			Debug.LogWarning("Not from Database:" + newCharacter.firstName + " " + newCharacter.lastName);
        }
        
        // isDownloaded is set before Destroy, which removes only this component; newCharacter
        // belongs to the caller and keeps the result.
        isDownloaded = true;
        Destroy(this);
	}
	
	/// <summary>
	/// Collects friend IDs not used within the last three days and not already held in
	/// Top.queueList or Top.databaseList, then posts them as keys to the idView view in one
	/// request. The first returned row whose stereotype, gender and sexuality match the request
	/// becomes newCharacter's avatar. With no friends, no candidates or no match, newCharacter is
	/// left as it was, except that a parse error clears its avatar fields.
	/// </summary>
	IEnumerator DownloadFacebookFriendCharacter(int requiredGender, int requiredStereotype, int requiredSexuality)
	{
	    if (OnlineHighScores.Instance.Friends != null && OnlineHighScores.Instance.Friends.Count > 0)
		{
			List<object> friendIdsToFind = new List<object>();
			
			for (int i = 0; i < OnlineHighScores.Instance.Friends.Count; i++)
			{
				string friendId = OnlineHighScores.Instance.Friends[i].ID;
				
				UsedAvatarInformationEntry usedAvatarEntry = Progression.usedAvatarInfo.GetEntry(friendId);
				
	            // A friend last used two days ago is skipped; one used four days ago is offered
	            // again.
	            if (usedAvatarEntry != null && DateTime.UtcNow < usedAvatarEntry.lastUsedDateTime.AddDays(3.0))
				{
					continue;
				}

				bool canUseID = true;
				for (int q = 0; q < Top.queueList.Count; q++)
				{
					if (Top.queueList[q].onlineID == friendId)
					{
						canUseID = false;
						break;
					}
				}

				if (!canUseID)
				{
					continue;
				}

				for (int d = 0; d < Top.databaseList.Count; d++)
				{
					if (Top.databaseList[d].onlineID == friendId)
					{
						canUseID = false;
						break;
					}
				}

				if (!canUseID)
				{
					continue;
				}

				friendIdsToFind.Add(friendId);
			}
			
			if (friendIdsToFind.Count > 0)
			{
				// The body has the form {"keys": [id, ...]}, which asks the view for just those
				// documents.
				Dictionary<string, object> keysDict = new Dictionary<string, object>();
				keysDict.Add("keys", friendIdsToFind);
				
				string json = Json.Serialize(keysDict);
				
        		byte[] byteData = Encoding.ASCII.GetBytes(json);
				
				WWW www = new WWW("https://avatar-db.example/matchmaker/_design/StereoType/_view/idView", byteData, PostHashtable());
				
    			yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					print("Error retrieving FB friends for online character : " + www.error );
				}	
				else if ( DateTime.UtcNow > lastFBFriendDateTime.AddMinutes(minsBetweenFriendDownload))
				{
					try
					{
						string characterMsg = OnlineCharacter.GetCharacterMsg(requiredGender, requiredStereotype, requiredSexuality);
						// GetCharacterMsg returns stereotype-gender-sexuality, so after the split
						// index 0 is the stereotype, 1 the gender and 2 the sexuality. Each row's
						// value list is compared in that order.
						string[] characterMsgValues = characterMsg.Split('-');
						
						Dictionary<string, object> returnDictionary = Json.Deserialize(www.text) as Dictionary<string, object>;
						IList rows = returnDictionary["rows"] as IList;
						
						for (int i = 0; i <  rows.Count; i++)
						{
							Dictionary<string, object> friendDictionary = rows[i] as Dictionary<string, object>;
							IList values = friendDictionary["value"] as IList;
							
	                        if ((string)values[0] == characterMsgValues[0] &&
								(string)values[1] == characterMsgValues[1] &&
								(string)values[2] == characterMsgValues[2])
							{
								newCharacter.onlineID = (string)friendDictionary["id"];
								newCharacter.realAvatar = true;
            					newCharacter.facebookFriend = true;
								// Stamping the static time closes the friend path for every
								// instance for 30 minutes.
								lastFBFriendDateTime = DateTime.UtcNow;
								break;
							}
						}
					}
					catch
					{
             			newCharacter.onlineID = string.Empty;
            			newCharacter.realAvatar = false;
            			newCharacter.facebookFriend = false;
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Maps the three indices to words and joins them with hyphens in the order stereotype, gender,
	/// sexuality; stereotype 9, gender 0, sexuality 2 gives Hipster-Male-Bisexual. An out-of-range
	/// index is logged and leaves its part empty, giving '-Male-Straight' for a bad stereotype.
	/// </summary>
	private static string GetCharacterMsg(int requiredGender, int requiredStereotype, int requiredSexuality)
	{
		string gender = string.Empty;
		string sexuality = string.Empty;
		string stereotype = string.Empty;

		switch(requiredGender)
        {
            case 0 : 
				gender = "Male";
				break;
            case 1 : 
				gender = "Female";
				break;
			default :
			    Debug.LogError ("Error with required gender: " + requiredGender);
				break;
        }
        
        switch(requiredSexuality)
        {
            case 0 : 
				sexuality = "Straight";
				break;
            case 1 : 
				sexuality = "Gay";
				break;
            case 2 : 
				sexuality = "Bisexual";
				break;
			default :
			    Debug.LogError ("Error with required sexuality: " + requiredSexuality);
				break;
        }
        
        switch(requiredStereotype)
        {
            case 0 : 
				stereotype = "Edgy";
				break;
            case 1 : 
				stereotype = "Vintage";
				break;
            case 2 : 
				stereotype = "Hippy";
				break;
            case 3 : 
				stereotype = "Chic";
				break;
            case 4 : 
				stereotype = "Arty";
				break;
            case 5 : 
				stereotype = "Practical";
				break;
            case 6 : 
				stereotype = "Sporty";
				break;
            case 7 : 
				stereotype = "Glam";
				break;
            case 8 : 
				stereotype = "Geeky";
				break;
            case 9 : 
				stereotype = "Hipster";
				break;
			default :
			    Debug.LogError ("Error with required stereotype: " + requiredStereotype);
				break;
        }
		return stereotype + "-" + gender + "-" + sexuality;
	}
	
	/// <summary>
	/// Only characters that came from the database are uploaded; for any other character the
	/// component just removes itself.
	/// </summary>
	public void UploadDatabaseCharacter(Character sentCharacter)
    {
        if (!sentCharacter.realAvatar)
        {
			Debug.LogWarning("Not an Avatar: " + sentCharacter.firstName + " " + sentCharacter.lastName);
			Destroy(this);
            return;
        }

		StartCoroutine(TryToUploadCharacter(sentCharacter));
    }

    /// <summary>
    /// Repeats UpdateDatabaseCharacter until one attempt succeeds or the shared counter reaches 5;
    /// if every attempt fails, the log shows Tried:5.
    /// </summary>
    IEnumerator TryToUploadCharacter(Character sentCharacter)
    {
        if (Top.hasInternet && Application.genuine && counter < 5)
        {
            while (hasUploaded == false && counter < 5) //Keeps trying to upload if the result is bad.
            {
                yield return StartCoroutine(UpdateDatabaseCharacter(sentCharacter));
            }

            Debug.LogWarning ("Tried:" + counter);
			Destroy(this);
        }
        else
        {
            Debug.LogWarning ("No Internet");
			Destroy(this);
        }
    }


	/// <summary>
	/// One upload attempt. It fetches the server's current copy into a new Character and merges
	/// stats through AvatarStats.UpdateAvatarStats. It then posts the server copy back with
	/// sentCharacter's stats, the server's revision and times_used raised by one. A failed fetch,
	/// import or post leaves hasUploaded false, so the caller loops.
	/// </summary>
	IEnumerator UpdateDatabaseCharacter(Character sentCharacter)
	{
		counter++;
		
		hasUploaded = false;
		Character latestCharacter = ScriptableObject.CreateInstance<Character>();
		
        WWW www = new WWW("https://avatar-db.example/matchmaker/" + sentCharacter.onlineID, null, GetHashtable());

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError ("Error: " + sentCharacter.onlineID + " : " + www.error);
        }
        else
        {
            // Gets character details from the server
            string wwwJSON = www.text;
            bool successfulDownload = false;
    
            try
            {
                Dictionary<string, object> dictionary = Json.Deserialize(wwwJSON) as Dictionary<string, object>;
            
                string characterData = (string)dictionary["character_data"];
                string revisionNumber = (string)dictionary["_rev"];
        
                characterData = Cryptography.Decrypt(characterData);
        
                bool imported = latestCharacter.OnlineImport(characterData);
                
                // The fetched revision goes with the post so the write targets the server's
                // current document.
                latestCharacter._rev = revisionNumber;
                latestCharacter.onlineID = sentCharacter.onlineID;
        
                Debug.Log ("Downloaded Latest: " + latestCharacter.firstName + " " + latestCharacter.lastName);
                
                successfulDownload = imported;
            }
            catch
            {
                Debug.Log ("Error with server data: " + wwwJSON);
                hasUploaded = false;
                successfulDownload = false;
            }
    
            // If details were able to be accesed from online, then overwrites those details with new online details.
            if (successfulDownload)
            {
    	        AvatarStats gamestats = ScriptableObject.CreateInstance<AvatarStats>();
                gamestats.UpdateAvatarStats(sentCharacter, latestCharacter);
                // Only the stats come from the game's copy; every other uploaded field is the
                // server's.
                latestCharacter.avatarStats = sentCharacter.avatarStats;
    
                // true raises times_used on latestCharacter; last_accessed stays as the server had
                // it.
                Dictionary<string, object> characterDictionary = MakeCharacterDictionary(latestCharacter,true,false);
        
                string characterJSON = Json.Serialize(characterDictionary);
    
                byte[] byteData = Encoding.ASCII.GetBytes(characterJSON);
    
                // Uploads details.
                www = new WWW("https://avatar-db.example/matchmaker", byteData, PostHashtable());
    
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError ("Error: " + www.error);
                }
                else
                {
                    sentCharacter = latestCharacter;
                    hasUploaded = true;

	                Debug.Log ("Upload Sucessful: " + latestCharacter.firstName + " " + latestCharacter.lastName);
					
					Destroy(this);
                }
            }
        }
	}
	
	#region Avatar Stuff
	
	/// <summary>
	/// Uploads the player's own character only when the player has opted in; otherwise the
	/// component just removes itself.
	/// </summary>
	public void UpdateLocalPlayer()
    {
        if (Player.onlineOptIn)
        {
            isLocalPlayerCharacter = true;
            StartCoroutine(TryToUploadAvatar(Player.character));
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// Runs the same retry loop as TryToUploadCharacter. For the local player it then records the
    /// avatar's ID as used, so the random pick in DownloadDatabaseCharacter, which skips recorded
    /// IDs, won't hand the player their own avatar.
    /// </summary>
    IEnumerator TryToUploadAvatar(Character sentCharacter)
    {
        if (Top.hasInternet && Application.genuine && counter < 5)
        {
            while (hasUploaded == false && counter < 5) //Keeps trying to upload if the result is bad.
            {
                yield return StartCoroutine(SendAvatarCharacter(sentCharacter));
            }

            Debug.Log ("Tried:" + counter);
            
            if (isLocalPlayerCharacter && !Progression.usedAvatarInfo.ContainsID(sentCharacter.onlineID))
            {
        	    UsedAvatarInformationEntry entry = new UsedAvatarInformationEntry();
        	    entry.id = sentCharacter.onlineID;
        	    entry.lastUsedDateTime = DateTime.UtcNow;
        	    Progression.usedAvatarInfo.AddEntry(entry);
            }
    
			Destroy(this);
        }
        else
        {
            Debug.LogWarning ("No Internet");
			Destroy(this);
        }
    }


	/// <summary>
	/// One attempt to store the player's avatar. For a character with an ID, the server copy is
	/// read first for its revision and stats, then the character is posted with last_accessed set
	/// to now. A character without an ID takes the ID and revision the server assigns, and the body
	/// is posted again carrying them.
	/// </summary>
	public IEnumerator SendAvatarCharacter(Character sentCharacter)
	{
		counter++;
		Debug.Log ("Trying to send Avatar");
		
		// If an old Avatar, tries to access the decoded data from the server to update any old player stat data.
		// Any data missing from this, is unchanged in new Avatar. This stops time-travellers from wiping their stats.
		if (!String.IsNullOrEmpty(sentCharacter.onlineID))
		{
			WWW wwwGet = new WWW("https://avatar-db.example/matchmaker/" + sentCharacter.onlineID , null, GetHashtable());
	
			yield return wwwGet;
			if (!string.IsNullOrEmpty(wwwGet.error))
			{
				Debug.LogError("Error: " + sentCharacter.onlineID + " : " +  wwwGet.error);
	    		hasUploaded = false;
				
                // A 404 means the document is gone, so the revision is cleared and the post below
                // carries the ID without _rev.
                if (wwwGet.error.Contains("404"))
                {
                    sentCharacter._rev = string.Empty;
                }
			}
			else
			{
				try
				{
					Dictionary<string, object> dictionary = Json.Deserialize(wwwGet.text) as Dictionary<string, object>;
    	    	         
					string characterData = (string)dictionary["character_data"];
					characterData = Cryptography.Decrypt(characterData);
    	    	          
					newCharacter = ScriptableObject.CreateInstance<Character>();
					bool imported = newCharacter.OnlineImport(characterData);
	    	        	          
					if (imported)
					{
						// The server's stats replace the local ones only when the import succeeds;
						// otherwise the local stats are sent.
						sentCharacter.avatarStats = newCharacter.avatarStats;
					}
    	    	          
					string revisionNumber = (string)dictionary["_rev"];
					sentCharacter._rev = revisionNumber;
				}
				catch
				{
					Debug.Log("Error with server data: " + wwwGet.text);
				}
			}
		}
		

		// false, true: times_used is unchanged and last_accessed becomes now.
		Dictionary<string, object> characterDictionary = MakeCharacterDictionary(sentCharacter, false,true);
		if (String.IsNullOrEmpty(sentCharacter._rev))
		{
		    Debug.LogWarning ("New Avatar Upload");
	    }
	    	        
		string characterJSON = Json.Serialize(characterDictionary);
		byte[] byteData = Encoding.ASCII.GetBytes(characterJSON);
		        	        
		WWW www = new WWW("https://avatar-db.example/matchmaker", byteData, PostHashtable());
		
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogError (www.error);
			hasUploaded = false;
		}
		else
		{
			// A first upload carries no ID, so the response's id and rev are read to give the
			// character its server identity.
			if (String.IsNullOrEmpty(sentCharacter.onlineID))
            {
	        	Dictionary<string, object> responseDictionary = Json.Deserialize(www.text) as Dictionary<string, object>;
            
	        	if (responseDictionary.ContainsKey("id"))
	        	{
	                sentCharacter.onlineID = (string)responseDictionary["id"];
            
                    if (responseDictionary.ContainsKey("rev"))
                    {
                        sentCharacter._rev = (string)responseDictionary["rev"];
                    }
                
		            // The same dictionary is re-serialized with the new _id and _rev and posted
		            // once more. The result of this second post is only logged, and the attempt
		            // counts as successful either way.
		            characterDictionary.Add ("_id",sentCharacter.onlineID);
		            characterDictionary.Add ("_rev",sentCharacter._rev);
                    
		        	characterJSON = Json.Serialize(characterDictionary);
		        	byteData = Encoding.ASCII.GetBytes(characterJSON);

		        	www = new WWW("https://avatar-db.example/matchmaker", byteData, PostHashtable());

		        	yield return www;
		        	if (String.IsNullOrEmpty(www.error))
		        	{
                        Debug.Log ("New avatar updated on server with ID " + sentCharacter.onlineID);
                    }
				}
            }
            Debug.Log ("Upload Sucessful");
            hasUploaded = true;
            Destroy(this);
        }
    }
    
    /// <summary>
    /// Builds the stored document: optional _id and _rev, dates in universal sortable ('u') format,
    /// the three category texts, times_used, and the encrypted export in character_data. It changes
    /// the passed character, raising timesUsed and stamping lastAccessed when asked, so each call
    /// with updateTimesUsed adds one more use.
    /// </summary>
    Dictionary<string,object> MakeCharacterDictionary(Character character, bool updateTimesUsed, bool updateLastAccessed)
    {
        Dictionary<string,object> characterDictionary = new Dictionary<string,object>();
        
		if (updateTimesUsed)
		{
			character.timesUsed += 1;
        }
		int timesUsed = character.timesUsed;
		
		if (updateLastAccessed)
		{
			character.lastAccessed = DateTime.UtcNow;
		}
		
		// Without an ID no _id is sent; without a revision no _rev is sent.
		if (!String.IsNullOrEmpty(character.onlineID))
		{
			characterDictionary.Add ("_id",character.onlineID);
		}
		if (!String.IsNullOrEmpty(character._rev))
		{
			characterDictionary.Add ("_rev",character._rev);
		}
		
		characterDictionary.Add ("created",character.created.ToString("u"));
		characterDictionary.Add ("last_accessed",character.lastAccessed.ToString("u"));
		
		characterDictionary.Add ("gender",character.genderText);
		characterDictionary.Add ("sexuality",character.sexualityText);
		characterDictionary.Add ("stereotype",character.stereotypeText);
		
		characterDictionary.Add ("times_used",timesUsed);
		
		characterDictionary.Add ("character_data",Cryptography.Encrypt (character.OnlineExport()));
        
        return characterDictionary;
    }
    
	/// <summary>
	/// Deletion needs both internet and an ID; otherwise nothing starts and the component stays.
	/// </summary>
	public void DeleteCharacter(Character character)
	{
		if (Top.hasInternet && !String.IsNullOrEmpty(character.onlineID))
		{
    		StartCoroutine(DeleteCharacterCoroutine(character.onlineID));
        }
    }
    
    /// <summary>
    /// Runs up to five attempts back to back with no delay. Each attempt reads the document for its
    /// current revision, then posts a body marked _deleted with that revision. A non-empty response
    /// to the delete ends the loop, and the component is removed after the loop either way.
    /// </summary>
    IEnumerator DeleteCharacterCoroutine(string onlineID)
    {
        int retries = 0;
        int maxRetries = 5;
        
        while (retries < maxRetries)
        {
            print("Attempt " + retries + " to remove " + onlineID + " from avatar DB.");
            
            WWW wwwGet = new WWW("https://avatar-db.example/matchmaker/" + onlineID , null, GetHashtable());

            yield return wwwGet;

            if (!string.IsNullOrEmpty(wwwGet.error))
            {
                Debug.Log("Delete avatar error = " + wwwGet.error);
            }
            else if (!string.IsNullOrEmpty(wwwGet.text))
            {
                string rev = string.Empty;

                try
                {
                    Dictionary<string, object> retrievedDict = Json.Deserialize(wwwGet.text) as Dictionary<string, object>;
                    // If the revision can't be read, rev stays empty and the delete is still
                    // posted.
                    rev = (string)retrievedDict["_rev"];
                }
                catch
                {
                }

                Dictionary<string, object> deleteDict = new Dictionary<string, object>();
                deleteDict.Add("_id", onlineID);
                deleteDict.Add("_rev", rev);
                deleteDict.Add("_deleted", true);

                string json = Json.Serialize(deleteDict);

                byte[] byteData = Encoding.ASCII.GetBytes(json);

                WWW wwwPost = new WWW("https://avatar-db.example/matchmaker/", byteData, PostHashtable());

                yield return wwwPost;

                if (!string.IsNullOrEmpty(wwwPost.error))
                {
                    Debug.Log("Delete avatar error = " + wwwPost.error);
                }
                else if (!string.IsNullOrEmpty(wwwPost.text))
                {
                    print("Removed avatar from server");
                    break;
                }
            }
            
            retries++;            
        }
        
        Destroy(this);
    }
    
    #endregion
    
    #region Domain Keys
    
    /// <summary>
    /// Headers for POST requests: a JSON content type plus the matchmaker database authorization.
    /// </summary>
    public Hashtable PostHashtable()
    {
        Hashtable header = new Hashtable();
		
		header["Content-Type"] = "application/json";
		header["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();
		
		return header;
    }
    
    /// <summary>
    /// Headers for GET requests: authorization only.
    /// </summary>
    public Hashtable GetHashtable()
    {
        Hashtable header = new Hashtable();
		header["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();
		
		return header;
    }
    
    #endregion
}
