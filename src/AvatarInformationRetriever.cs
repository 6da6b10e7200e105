/*
 * Downloads the player's shared character as a Unity component and passes it to AvatarInformation
 * to decide whether an avatar letter is due. RetrieveAvatar starts TryToDownloadAvatar, which
 * reruns the GetAvatar coroutine until a download is parsed or ten attempts are used.
 * downloadAttempts and isDownloaded are the state the two coroutines share. The component destroys
 * itself after a parse attempt, or at once when download conditions are not met.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarInformationRetriever : MonoBehaviour {

		private bool isDownloaded;
		private int downloadAttempts = 0;
		private Character newCharacter;

		public void RetrieveAvatar (Character character)
		{
			
				newCharacter = ScriptableObject.CreateInstance<Character> ();			
				character = newCharacter;
				
				StartCoroutine (TryToDownloadAvatar ());
				
		}
		
		private IEnumerator TryToDownloadAvatar ()
		{
			
				// Needs internet, Application.genuine and fewer than 10 attempts; otherwise the
				// component logs a warning and removes itself.
				if (Top.hasInternet && Application.genuine && downloadAttempts < 10) {
					
						while (!isDownloaded && downloadAttempts < 10) {					
								yield return StartCoroutine (GetAvatar ());					
						}				

				} else {
			
						Debug.LogWarning ("Can't download Avatar");
				
						Destroy (this);
			
				}			
			
		}
		
		private IEnumerator GetAvatar ()
		{
				
				downloadAttempts++;
				
				Debug.Log ("Trying to get Avatar Letter");
		
				Hashtable headers = new Hashtable ();
				
				headers ["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString ();
				
				WWW downloadCharacter = new WWW ("https://matchmaker-db.example/matchmaker/" + Player.character.onlineID, null, headers);
				
				yield return downloadCharacter;
				
				// A request error is only logged, leaving isDownloaded false, so the loop requests
				// again until ten attempts are used.
				if (!string.IsNullOrEmpty (downloadCharacter.error)) {
			
						Debug.LogError ("Error: " + Player.character.onlineID + " : " + downloadCharacter.error);
				
				} else {
			
						try {
				
								Dictionary<string, object> dict = MiniJSON.Json.Deserialize (downloadCharacter.text) as Dictionary<string, object>;
				
								string characterData = (string)dict ["character_data"];
				
								characterData = Cryptography.Decrypt (characterData);
			
								newCharacter.OnlineImport (characterData);

								Debug.Log ("Downloaded Latest: " + newCharacter.customFirstName + " " + newCharacter.customLastName);
				
								AvatarInformation avi = ScriptableObject.CreateInstance<AvatarInformation> ();
								avi.MakeNewAvatarLetter (Player.character, newCharacter);
				
								// The player's stored stats and timesUsed move to the downloaded
								// values only when a letter was made, so the next comparison still
								// starts from the state of the last letter.
								if (avi.newAvatarLetter) {
										
										Debug.Log ("New Avatar Letter");
					
										Player.character.avatarStats = newCharacter.avatarStats;
										Player.character.timesUsed = newCharacter.timesUsed;

										Player.lastDownloadedAvatar = System.DateTime.UtcNow;
					
										OnlineCharacter oc = Top.go.AddComponent<OnlineCharacter> ();
										oc.UpdateLocalPlayer ();
									
								}

								isDownloaded = true;
				
								Debug.Log ("Checked Avatar Letters");
				
						} catch {
								
						}
			
						// This runs after parsing whether or not it threw, so a failed parse ends
						// the retries with isDownloaded still false.
						Destroy (this);			

				}
		
		}

}
