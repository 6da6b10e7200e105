/*
 * Sends a one-time POST of the player's name, a UTC timestamp string and the encrypted save data
 * as JSON, logs the outcome, then removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MiniJSON;

public class UploadSaveFile : MonoBehaviour {

	public void Upload () {
		StartCoroutine( UploadCoroutine() );
	}
	
	IEnumerator UploadCoroutine() {
		string url = "https://gamedata.example/savefiles";

        Hashtable headers = new Hashtable();
        headers["Content-Type"] = "application/json";

        // DateTime.ToString uses the current culture's format, so the timestamp text varies by
        // locale.
        string timestamp = System.DateTime.UtcNow.ToString();

		string json = MiniJSON.Json.Serialize( MakeDictionary( timestamp ) );

        byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );
				
        WWW www = new WWW( url, byteData, headers );
        yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) ) {
			Debug.LogError( "Error uploading save file = " + www.error );
		}
		else {
			Debug.Log( "Save file uploaded with timestamp : " + timestamp );
		}

		// Removes only this component, not its game object, whether or not the upload succeeded.
		Destroy( this );
	}

	Dictionary< string, object > MakeDictionary( string timestamp ) {
		Dictionary< string, object > dict = new Dictionary< string, object >();
		dict.Add( "player_name", Player.character.customFirstName + " " + Player.character.customLastName );
		dict.Add( "timestamp", timestamp );

		string saveData = Cryptography.Encrypt(Player.SaveToJSON());
		dict.Add( "save_data", saveData );

		return dict;
	}
}
