/*
 * Downloads every character document from the matchmaker database and reports characters that
 * share a full name. StartCheck clears both lists and starts one coroutine. The coroutine fetches
 * the index, then fetches each listed document in turn, decrypts its character_data, imports it
 * into a new Character and appends it to characterList. The running flag, exposed by IsRunning,
 * keeps a second check from starting until the coroutine ends or exits early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class OnlineDatabaseChecker : MonoBehaviour {

	public List<Character> characterList = new List<Character>();

	private const string matchmakerURL = "https://matchmaker-db.example/matchmaker/";
	public string url = "_all_docs";

	private bool running = false;

	/// <summary>
	/// Filled in pairs: the new character, then the earlier one it matched. A name seen three times
	/// adds the first copy twice, once with each later copy.
	/// </summary>
	private List<Character> duplicateList = new List<Character>();

	public bool IsRunning
	{
		get 
		{
			return this.running;
		}
	}

	/// <summary>
	/// Calls made while a check is running do nothing, so the lists are never cleared under the
	/// running coroutine.
	/// </summary>
	public void StartCheck(){
		if (!this.running)
		{
            characterList.Clear();
            duplicateList.Clear();

            this.running = true;
            StartCoroutine(this.GetCharactersFromServer());
		}
	}

    private IEnumerator GetCharactersFromServer(){

        int bytesDownloaded = 0;

        Hashtable headers = new Hashtable();
        // The same header table is reused for the index request and for every document request.
        headers["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();

        WWW www = new WWW(matchmakerURL + url, null, headers);
        yield return www;
        bytesDownloaded += www.bytesDownloaded;

        var dict = string.IsNullOrEmpty(www.error) ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
        // Expects the index response to have a "rows" array; a failed request or a different body
        // ends the run without checking anything.
        var rowList = (dict != null && dict.ContainsKey("rows")) ? dict["rows"] as IList : null;
        if(rowList == null){
            Debug.LogWarning("Could not read the character index");
            running = false;
            yield break;
        }

        print("Found " + rowList.Count + " characters");

        for(int i = 0; i < rowList.Count; i++){
            var characterInfoDict = rowList[i] as Dictionary<string, object>;
            string id = (string)characterInfoDict["id"];

            // Rows whose id contains "design" are skipped and never downloaded.
            if(!id.Contains("design")){
            
                print("Downloading character " + i + " with id " + id);

                www = new WWW(matchmakerURL + id, null, headers);
                yield return www;

                print("Processing character " + i + " with id " + id);
                bytesDownloaded += www.bytesDownloaded;

                var fullCharacterData = string.IsNullOrEmpty(www.error) ? Json.Deserialize(www.text) as Dictionary<string, object> : null;
                // A failed request, a body that is not an object, or a missing or non-string
                // character_data logs a warning and skips the row, so characterList only holds
                // characters that were imported.
                if(fullCharacterData == null || !fullCharacterData.ContainsKey("character_data") || !(fullCharacterData["character_data"] is string)){
                    Debug.LogWarning("Could not read character " + i + " with id " + id);
                    continue;
                }

                string characterData = (string)fullCharacterData["character_data"];
                characterData = Cryptography.Decrypt(characterData);

                Character character = ScriptableObject.CreateInstance<Character>();
                         
                character.OnlineImport(characterData);

                // Falls back to the database row id when the imported data carries no onlineID.
                if(string.IsNullOrEmpty(character.onlineID)){
                    character.onlineID = id;
                }

                // Exact, case-sensitive comparison of first and last name joined by a space; only
                // the first earlier match is recorded.
                for(int j = 0; j < characterList.Count; j++){
                    string thisCharName = character.firstName + " " + character.lastName;
                    string otherCharName = characterList[j].firstName + " " + characterList[j].lastName;

                    if(thisCharName == otherCharName){
                        duplicateList.Add(character);
                        duplicateList.Add(characterList[j]);
                        break;
                    }
                }

                characterList.Add(character);
               
            }
        }

        PrintDuplicates();

        // The byte count covers the index and every document; 2500 bytes prints 2.5.
        float kb = bytesDownloaded / 1000f;
        print("Kb downloaded = " + kb);

        running = false;
    }
 
    private void PrintDuplicates(){
        for(int a = 0; a < duplicateList.Count; a++){
            print(duplicateList[a].firstName + " " + duplicateList[a].lastName + " is duplicate with ID = " + duplicateList[a].onlineID);
        }
    }

    private void PrintCharacters(){
        for(int a = 0; a < characterList.Count; a++){
            print(characterList[a].firstName + " " + characterList[a].lastName + " is duplicate with ID = " + characterList[a].onlineID + " of type " + characterList[a].stereotypeText);
        }
    }

}
