/*
 * A single persistent component that creates, reads, updates and deletes the player's record in a
 * remote JSON document store over HTTP, and links that record to a Facebook identity and friend
 * list. Each public entry point starts either a coroutine or a Facebook login or API call, and
 * most chains end by invoking FinishedWorking with a success flag. Callers then read results
 * through OnlinePlayer, Character and GetLastError. Post and Get leave their outcome in
 * currentJSON or currentError, and every request overwrites both, so overlapping chains would
 * overwrite each other's results. cachedFriendDict carries friend IDs from Facebook responses into
 * the saved record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStatsDB : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy destroys its own game object.
	/// </summary>
	private static PlayerStatsDB instance;

	public delegate void FinishedDelegate( bool success );
	public delegate void TextureDelegate( bool success, Texture2D image );

	/// <summary>
	/// Called with the outcome at the end of create, update, get and duplicate-delete chains;
	/// DeletePlayer's background delete does not call it.
	/// </summary>
	public FinishedDelegate FinishedWorking;
	/// <summary>
	/// Receives (false, null) on every failure path and (true, texture) only when a texture came
	/// back.
	/// </summary>
	public TextureDelegate FacebookPictureRetrieved;

	/// <summary>
	/// Both are cleared at the start of each Post or Get. A caller must read them right after
	/// yielding on that request, before it starts another.
	/// </summary>
	private string currentJSON;
	private string currentError;
	private OnlinePlayer currentOnlinePlayer;
	private Character currentCharacter;
	/// <summary>
	/// Keys are Facebook friend IDs; values are the friend's player record ID, or an empty string
	/// until one is resolved. On success it is replaced by the loaded record's friendDict object
	/// itself, so the cache and that record share one dictionary.
	/// </summary>
	private Dictionary< string, object > cachedFriendDict = new Dictionary< string, object >();
	/// <summary>
	/// Record IDs already registered under this Facebook ID, filled by
	/// PreCreateCheckFacebookIDExists and emptied by DeleteDuplicateFacebookPlayersCoroutine.
	/// </summary>
	private List< string > duplicateFacebookIDList = new List< string >();

	private bool isWorking;
	/// <summary>
	/// Keeps UpdatePlayer's flag until the asynchronous Facebook login and friends callbacks use
	/// it.
	/// </summary>
	private bool updateFriendsDuringProfileUpdate;
	/// <summary>
	/// Becomes true only in FBSetInit. Until then, logins and picture requests are skipped and
	/// reported as failures.
	/// </summary>
	private bool connectedToFacebook;

	public static PlayerStatsDB Instance {
		get {
			return instance;
		}
	}

	public OnlinePlayer OnlinePlayer {
		get {
			return currentOnlinePlayer;
		}
	}

	public Character Character {
		get {
			return currentCharacter;
		}
	}

	public bool IsWorking {
		get {
			return isWorking;
		}
	}

	public bool IsLoggedIntoFacebook {
		get {
			return FB.IsLoggedIn;
		}
	}

	public bool HasFBFriendPermission {
		get {
			// Returns true unconditionally; no permission is checked.
			return true;
		}
	}

	void Awake() {
		if( instance == null ) {
			instance = this;
			// Only the kept instance initializes the SDK.
			FB.Init( FBSetInit, FBOnHideUnity );
		}
		else {
			Destroy( gameObject );
		}
	}

	public void CreatePlayer() {
		// Without internet, it reports false at once. When the user is not logged in, it asks for
		// login with friend access once the SDK is ready. When the user is already logged in, it
		// goes straight to the create callback.
		if( Top.hasInternet ) {

			if( !FB.IsLoggedIn ) {
				if( connectedToFacebook ) {
					FB.Login( "user_friends", FacebookLoginCreateCallback );
				}
				else {
					if( FinishedWorking != null ) {
						FinishedWorking( false );
					}
				}
			}
			else {
				// The empty error makes the callback skip its error log and go on to its
				// FB.IsLoggedIn check, the same path a fresh login takes.
				FBResult result = new FBResult( string.Empty, string.Empty );
				FacebookLoginCreateCallback( result );
			}
		}
		else {
			if( FinishedWorking != null ) {
				FinishedWorking( false );
			}
		}
	}

	/// <summary>
	/// Searches for records whose facebook_id matches this player, returning only their _id. Any
	/// match stops creation: its IDs are kept for DeleteDuplicateFacebookPlayers, and GetLastError
	/// then reports FacebookDuplicateID.
	/// </summary>
	IEnumerator PreCreateCheckFacebookIDExists() {
		duplicateFacebookIDList.Clear();

		isWorking = true;

		Dictionary< string, object > mainDict = new Dictionary< string, object >();

		Dictionary< string, object > selectorDict = new Dictionary< string, object >();
		selectorDict.Add( "facebook_id", Player.facebookID );
		mainDict.Add( "selector", selectorDict );

		List< object > fieldList = new List< object >();
		fieldList.Add( "_id" );
		mainDict.Add( "fields", fieldList );

		string json = MiniJSON.Json.Serialize( mainDict );

		byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );

		// Cleared so OnlinePlayer reads null until a later chain succeeds.
		currentOnlinePlayer = null;

		yield return StartCoroutine( Post( "https://gamedata.example/playerstats/_find", byteData ) );

		// When the request failed, currentError still holds Post's message, so the check below
		// stops creation.
		if( !string.IsNullOrEmpty( currentJSON ) ) {
			try {
				mainDict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
				IList resultList = mainDict["docs"] as IList;
				// For example, two matching docs put both IDs in the list and set the duplicate
				// marker.
				if( resultList.Count > 0 ) {
					for( int i = 0; i < resultList.Count; i++ ) {
						Dictionary< string, object > idDict = resultList[i] as Dictionary< string, object >;
						string id = (string)idDict["_id"];
						duplicateFacebookIDList.Add( id );
					}

					currentError = "facebook id in use";
				}
			}
			catch {
				currentError = "exception";
			}
		}

		isWorking = false;

		// Creation continues only when neither the request nor parsing left an error.
		if( string.IsNullOrEmpty( currentError ) ) {
			StartCoroutine( CreatePlayerCoroutine() );
		}
		else {
			if( FinishedWorking != null ) {
				FinishedWorking( false );
			}
		}
	}

	/// <summary>
	/// Makes sure the character has an online ID first. If it has none, it adds an OnlineCharacter
	/// component and polls every 0.1 s until that component is gone. Then, only with an ID and
	/// opt-in, it resolves friend record IDs, builds a record with fresh stats and posts it.
	/// </summary>
	IEnumerator CreatePlayerCoroutine() {
		isWorking = true;

		bool success = false;

		if( string.IsNullOrEmpty( Player.character.onlineID ) ) {
			OnlineCharacter onlineCharacter = Top.go.AddComponent< OnlineCharacter >();
			onlineCharacter.UpdateLocalPlayer();

			// A destroyed Unity object compares equal to null, so the loop ends only once the
			// component has been destroyed.
			while( onlineCharacter != null ) {
				yield return new WaitForSeconds( 0.1f );
			}
		}

		// Without an ID or opt-in, success stays false and listeners get false.
		if( !string.IsNullOrEmpty( Player.character.onlineID ) && Player.onlineOptIn ) {
			Player.onlineID = Player.character.onlineID;

			// Friend record IDs must be resolved before SetupPlayer copies the cache into the
			// record.
			yield return StartCoroutine( GetFacebookFriendsFromDB() );

			OnlinePlayer onlinePlayer = SetupPlayer( true, null );
			byte[] byteData = onlinePlayer.Save();

			yield return StartCoroutine( Post( "https://gamedata.example/playerstats", byteData ) );

			if( !string.IsNullOrEmpty( currentJSON ) ) {
				try {
					Dictionary< string, object > returnDict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
					if( returnDict.ContainsKey( "id" ) ) {
						Debug.Log( "PlayerStatsDB : Created new player" );
						// The server-assigned id replaces the character-derived ID set above.
						Player.onlineID = (string)returnDict["id"];
						onlinePlayer.ID = Player.onlineID;

						currentOnlinePlayer = onlinePlayer;
						cachedFriendDict = currentOnlinePlayer.friendDict;

						success = true;
					}
				}
				catch {
					// A parse failure clears the ID. A reply without an "id" key keeps the
					// character-derived ID but still reports false.
					Player.onlineID = string.Empty;
					success = false;
				}
			}
		}

		isWorking = false;

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void UpdatePlayer( bool updateFacebookFriends, bool facebookLogin ) {
		// Stored before branching because the login and friends callbacks read it later.
		updateFriendsDuringProfileUpdate = updateFacebookFriends;

		if( Top.hasInternet ) {
			if( FB.IsLoggedIn ) {
				// The friends refresh ends by starting UpdatePlayerCoroutine itself.
				if( updateFacebookFriends && connectedToFacebook ) {
					FacebookRetrieveFriends();
				}
				else {
					StartCoroutine( UpdatePlayerCoroutine( updateFriendsDuringProfileUpdate ) );
				}
			}
			else {
				// no real point in logging in just for the sake of updating your status during the profile update
				// keep this here but DONT pass it from the UI
				if( facebookLogin && connectedToFacebook ) {
					FB.Login( "user_friends", FacebookLoginUpdateCallback );
				}
				else {
					StartCoroutine( UpdatePlayerCoroutine( updateFriendsDuringProfileUpdate ) );
				}
			}
		}
		else {
			if( FinishedWorking != null ) {
				FinishedWorking( false );
			}
		}
	}

	/// <summary>
	/// Fetches the player's own record, merges its friends into the cache and serializes a
	/// snapshot. It then optionally resolves friend IDs, overwrites fields from local Player data
	/// and serializes again, posting only when the bytes differ.
	/// </summary>
	IEnumerator UpdatePlayerCoroutine( bool updateFacebookFriends ) {
		isWorking = true;

		bool success = false;
		yield return StartCoroutine( Get( "https://gamedata.example/playerstats/" + Player.onlineID, true ) );

		if( !string.IsNullOrEmpty( currentJSON ) ) {
			OnlinePlayer onlinePlayer = new OnlinePlayer();

			// If Load fails, success stays false and nothing is posted or logged.
			if( onlinePlayer.Load( currentJSON ) ) {
				// SetupPlayer later points the record's friendDict at the cache. Friends added
				// from Facebook therefore show up as a difference from the snapshot.
				UpdateCachedDictionaryFromPlayer( onlinePlayer );
				byte[] oldByteData = onlinePlayer.Save();

				if( updateFacebookFriends ) {
					yield return StartCoroutine( GetFacebookFriendsFromDB() );
				}

				SetupPlayer( false, onlinePlayer );
				byte[] byteData = onlinePlayer.Save();

				// For example, with unchanged XP and no newly resolved friend, both byte arrays
				// match, nothing is posted and success is still true.
				if( !ToolBox.ByteArraysEqual( oldByteData, byteData ) ) {
					yield return StartCoroutine( Post( "https://gamedata.example/playerstats", byteData ) );

					if( !string.IsNullOrEmpty( currentJSON ) ) {
						currentOnlinePlayer = onlinePlayer;
						cachedFriendDict = currentOnlinePlayer.friendDict;

						success = true;

						Debug.Log( "PlayerStatsDB : Updated player" );
					}
				}
				else {
					currentOnlinePlayer = onlinePlayer;
					cachedFriendDict = currentOnlinePlayer.friendDict;

					success = true;

					Debug.Log( "PlayerStatsDB : No need to update player, nothing's changed." );
				}
			}
		}
		else {
			Debug.Log( "PlayerStatsDB : Couldn't retrieve own player from server." );
		}

		isWorking = false;

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void GetFullPlayer() {
		StartCoroutine( GetFullPlayerCoroutine() );
	}

	/// <summary>
	/// Loads the whole own record. currentOnlinePlayer is replaced before Load, so after a failed
	/// load it holds that unloaded object while success is false.
	/// </summary>
	IEnumerator GetFullPlayerCoroutine() {
		isWorking = true;

		bool success = false;
		yield return StartCoroutine( Get( "https://gamedata.example/playerstats/" + Player.onlineID, true ) );

		if( !string.IsNullOrEmpty( currentJSON ) ) {
			currentOnlinePlayer = new OnlinePlayer();
			if( currentOnlinePlayer.Load( currentJSON ) ) {
				cachedFriendDict = currentOnlinePlayer.friendDict;
				success = true;
			}
		}

		isWorking = false;

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void DeletePlayer() {
		// Stops every running coroutine of this component. A chain in progress therefore never
		// reaches its FinishedWorking call.
		StopAllCoroutines();

		cachedFriendDict.Clear();
		duplicateFacebookIDList.Clear();

		isWorking = false;

		updateFriendsDuringProfileUpdate = true;

		currentOnlinePlayer = null;
		currentCharacter = null;

		// The remote delete runs in the background without notifying listeners. Player.onlineID
		// itself is not cleared here.
		if( Top.hasInternet && !string.IsNullOrEmpty( Player.onlineID ) ) {
			StartCoroutine( DeletePlayerCoroutine( Player.onlineID, false ) );
		}
	}

	/// <summary>
	/// Makes up to five attempts. Each fetches the record so the deletion document carries its
	/// current _rev, then posts _id, _rev and _deleted true.
	/// </summary>
	IEnumerator DeletePlayerCoroutine( string onlineID, bool informListeners ) {
		isWorking = true;

		bool success = false;

		int retries = 0;
		int maxRetries = 5;

		// Retries run 0 through 4. A success breaks out early, and five failures leave success
		// false.
		while( retries < maxRetries ) {
			print( "Attempt " + retries + " to remove " + onlineID + " from player stats DB." );

			yield return StartCoroutine( Get( "https://gamedata.example/playerstats/" + onlineID, true ) );
		
			if( !string.IsNullOrEmpty( currentJSON ) ) {
				OnlinePlayer playerToDelete = new OnlinePlayer();
				if( playerToDelete.Load( currentJSON ) ) {
					Dictionary< string, object > deleteDict = new Dictionary< string, object >();
					deleteDict.Add( "_id", onlineID );
					deleteDict.Add( "_rev", playerToDelete.rev );
					deleteDict.Add( "_deleted", true );
					string json = MiniJSON.Json.Serialize( deleteDict );
					byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );

					yield return StartCoroutine( Post( "https://gamedata.example/playerstats/", byteData ) );

					// Any non-empty response counts as removal; its body is not inspected.
					if( !string.IsNullOrEmpty( currentJSON ) ) {
						print( "Removed player from server" );
						success = true;
						break;
					}
				}
			}

			retries++;
		}

		isWorking = false;

		if( informListeners && FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void DeleteDuplicateFacebookPlayers() {
		// With no duplicates recorded, it reports true at once.
		if( duplicateFacebookIDList.Count > 0 ) {
			StartCoroutine( DeleteDuplicateFacebookPlayersCoroutine() );
		}
		else {
			if( FinishedWorking != null ) {
				FinishedWorking( true );
			}
		}
	}

	/// <summary>
	/// Deletes the listed records in order and stops at the first one whose final request left
	/// currentError set. The list is emptied either way.
	/// </summary>
	IEnumerator DeleteDuplicateFacebookPlayersCoroutine() {
		bool success = true;

		for( int i = 0; i < duplicateFacebookIDList.Count; i++ ) {
			yield return StartCoroutine( DeletePlayerCoroutine( duplicateFacebookIDList[i], false ) );
			if( !string.IsNullOrEmpty( currentError ) ) {
				success = false;
				break;
			}
		}

		duplicateFacebookIDList.Clear();

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void GetPlayerLeaderboardInfo( string playerID, string facebookID ) {
		StartCoroutine( GetPlayerLeaderboardInfoCoroutine( playerID, facebookID ) );
	}

	/// <summary>
	/// Fetches gen_name, online_name and stats for one record ID and loads the first doc. ID and
	/// facebookID come from the arguments because the field list excludes them.
	/// </summary>
	IEnumerator GetPlayerLeaderboardInfoCoroutine( string playerID, string facebookID ) {
		isWorking = true;

		bool success = false;


		Dictionary< string, object > mainDict = new Dictionary< string, object >();

		Dictionary< string, object > selectorDict = new Dictionary< string, object >();
		selectorDict.Add( "_id", playerID );
		mainDict.Add( "selector", selectorDict );

		List< object > fieldList = new List< object >();
		fieldList.Add( "gen_name" );
		fieldList.Add( "online_name" );
		fieldList.Add( "stats" );
		mainDict.Add( "fields", fieldList );
		
		string json = MiniJSON.Json.Serialize( mainDict );

		byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );


		// Cleared so a failed request or an empty result leaves it null.
		currentOnlinePlayer = null;

		yield return StartCoroutine( Post( "https://gamedata.example/playerstats/_find", byteData ) );

		if( !string.IsNullOrEmpty( currentJSON ) ) {
			// Any parse failure is swallowed and just leaves success false.
			try {
				mainDict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
				IList resultList = mainDict["docs"] as IList;
				if( resultList.Count > 0 ) {
					Dictionary< string, object > resultDict = resultList[0] as Dictionary< string, object >;

					currentOnlinePlayer = new OnlinePlayer();

					if( currentOnlinePlayer.Load( resultDict ) ) {
						currentOnlinePlayer.ID = playerID;
						currentOnlinePlayer.facebookID = facebookID;
						success = true;
					}
				}
			}
			catch {
			}
		}

		isWorking = false;

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	public void GetPlayerIDCardInfo( string playerID ) {
		StartCoroutine( GetPlayerIDCardInfoCoroutine( playerID ) );
	}

	/// <summary>
	/// Loads xp, reputation and prestige for the record. It then fetches the matchmaker entry with
	/// that ID, decrypts its character_data and imports it into a new Character. Success requires a
	/// successful import.
	/// </summary>
	IEnumerator GetPlayerIDCardInfoCoroutine( string playerID ) {
		isWorking = true;

		bool success = false;


		Dictionary< string, object > mainDict = new Dictionary< string, object >();

		Dictionary< string, object > selectorDict = new Dictionary< string, object >();
		selectorDict.Add( "_id", playerID );
		mainDict.Add( "selector", selectorDict );

		List< object > fieldList = new List< object >();
		fieldList.Add( "xp" ); // to get gen name
		fieldList.Add( "reputation" );
		fieldList.Add( "prestige" );
		mainDict.Add( "fields", fieldList );
		
		string json = MiniJSON.Json.Serialize( mainDict );

		byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );


		currentOnlinePlayer = null;

		yield return StartCoroutine( Post( "https://gamedata.example/playerstats/_find", byteData ) );

		if( !string.IsNullOrEmpty( currentJSON ) ) {
			IList resultList = null;

			try {
				mainDict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
				resultList = mainDict["docs"] as IList;
			}
			catch {
			}

			// A null list covers a parse failure caught above.
			if( resultList != null && resultList.Count > 0 ) {
				Dictionary< string, object > resultDict = resultList[0] as Dictionary< string, object >;

				currentOnlinePlayer = new OnlinePlayer();

				if( currentOnlinePlayer.Load( resultDict ) ) {
					currentOnlinePlayer.ID = playerID;

					// The false flag makes Get use the matchmaker authorization string.
					yield return StartCoroutine( Get( "https://gamedata.example/matchmaker/" + currentOnlinePlayer.ID, false ) );

					// Get leaves currentJSON null on an error or an empty body, so those skip this
					// block.
					if( currentJSON != null ) {
						Dictionary< string, object > avatarDict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
						
						currentCharacter = ScriptableObject.CreateInstance< Character >();

						try {
							string characterData = Cryptography.Decrypt( (string)avatarDict["character_data"] );

							if( currentCharacter.OnlineImport( characterData ) ) {
								success = true;
							}
						}
						catch {
							// A missing key or a failed decrypt drops the player result while
							// success stays false.
							currentOnlinePlayer = null;
						}
					}
				}
			}
		}

		isWorking = false;

		if( FinishedWorking != null ) {
			FinishedWorking( success );
		}
	}

	/// <summary>
	/// Sends one _find request per cached friend ID, one after another, and stores the first
	/// matching record's _id as that friend's value. No match or a failure keeps the old value.
	/// </summary>
	IEnumerator GetFacebookFriendsFromDB() {
		// The loop writes into the dictionary while walking it, so it walks a copied key list
		// instead.
		List< string > keys = new List< string >( cachedFriendDict.Keys );

		for( int i = 0; i < keys.Count; i++ ) {
			print( "Updating friend with id " + keys[i] );

			Dictionary< string, object > mainDict = new Dictionary< string, object >();

			Dictionary< string, object > selectorDict = new Dictionary< string, object >();
			selectorDict.Add( "facebook_id", keys[i] );
			mainDict.Add( "selector", selectorDict );

			List< object > fieldList = new List< object >();
			fieldList.Add( "_id" );
			mainDict.Add( "fields", fieldList );

			string json = MiniJSON.Json.Serialize( mainDict );

			byte[] byteData = System.Text.Encoding.ASCII.GetBytes( json );

			yield return StartCoroutine( Post( "https://gamedata.example/playerstats/_find", byteData ) );

			if( !string.IsNullOrEmpty( currentJSON ) ) {
				try {
					Dictionary< string, object > dict = MiniJSON.Json.Deserialize(currentJSON) as Dictionary<string, object>;
					IList docList = dict["docs"] as IList;
					// When several records share a Facebook ID, only the first one's _id is kept.
					if( docList.Count > 0 ) {
						Dictionary< string, object > resultDict = docList[0] as Dictionary< string, object >;					
						cachedFriendDict[keys[i]] = (string)resultDict["_id"];
						print( "Successfully updated friend with id " + keys[i] );
					}
				}
				catch {

				}
			}
			else {
				print( "Failed to update friend with id " + keys[i] );
			}
		}
	}

	/// <summary>
	/// Copies local Player values onto the given record, or onto a new one when null. Prestige
	/// comes from the completed-game count, and the name is first plus last name. The record gets
	/// the cache as its friend dictionary. Finally it calls UpdateStat for both stat name and key
	/// pairs.
	/// </summary>
	OnlinePlayer SetupPlayer( bool createStats, OnlinePlayer onlinePlayer ) {
		if( onlinePlayer == null ) {
			onlinePlayer = new OnlinePlayer();
		}

		onlinePlayer.ID = Player.onlineID;
		onlinePlayer.facebookID = Player.facebookID;
		onlinePlayer.currentXP = (int)Player.xpTotal;
		onlinePlayer.currentReputation = Player.reputationTotal;
		onlinePlayer.currentPrestige = Player.gameCompletedCount;
		onlinePlayer.generatedName = Player.character.firstName + " " + Player.character.lastName;
		onlinePlayer.onlineName = Player.facebookName;


		// This assigns the same dictionary object, not a copy.
		onlinePlayer.friendDict = cachedFriendDict;

		// Only CreatePlayerCoroutine passes true, and there the record is new, so the two stat
		// keys are not yet present.
		if( createStats ) {
			OnlineStat matchesMadeStat = new OnlineStat();
			OnlineStat reputationStat = new OnlineStat();
			
			onlinePlayer.onlineStatDict.Add( "matches_made", matchesMadeStat );
			onlinePlayer.onlineStatDict.Add( "reputation", reputationStat );
		}

		onlinePlayer.UpdateStat( "Matches Made", "matches_made" );
		onlinePlayer.UpdateStat( "Reputation", "reputation" );
		
		return onlinePlayer;
	}

	/// <summary>
	/// Maps currentError to a code. Null or empty gives None, and text containing "404" gives
	/// DocumentNotFound. The exact duplicate marker gives FacebookDuplicateID, and anything else,
	/// including "exception", gives Unknown. It reflects only the latest request or parse step.
	/// </summary>
	public DatabaseErrorCode GetLastError() {
		if( string.IsNullOrEmpty( currentError ) ) {
			return DatabaseErrorCode.None;
		}
		if( currentError.Contains( "404" ) ) {
			return DatabaseErrorCode.DocumentNotFound;
		}
		if( currentError == "facebook id in use" ) {
			return DatabaseErrorCode.FacebookDuplicateID;
		}
		return DatabaseErrorCode.Unknown;
	}

	/// <summary>
	/// Copies every entry of the record's friendDict into the cache, overwriting matching keys and
	/// keeping cache-only keys. For example, cache {A:"", B:"x"} with record {A:"p"} becomes
	/// {A:"p", B:"x"}.
	/// </summary>
	void UpdateCachedDictionaryFromPlayer( OnlinePlayer onlinePlayer ) {
		foreach( KeyValuePair<string, object> kvp in onlinePlayer.friendDict ) {
			string storedKey = kvp.Key;

			if( !cachedFriendDict.ContainsKey( storedKey ) ) {
				cachedFriendDict.Add( storedKey, kvp.Value );
			}
			else {
				cachedFriendDict[storedKey] = kvp.Value;
			}
		}
	}

	/// <summary>
	/// Sends JSON with the player stats authorization. An error fills currentError, and a body
	/// fills currentJSON. An empty body with no error leaves both null, which callers treat as
	/// failure while GetLastError reports None.
	/// </summary>
	IEnumerator Post( string url, byte[] byteData ) {
		Hashtable headers = new Hashtable();
		headers["Content-Type"] = "application/json";
		headers["Authorization"] = OnlineHelper.GetPlayerStatsDBAuthString();

		currentError = null;
		currentJSON = null;

		// Supplying post data makes WWW send a POST.
		WWW www = new WWW( url, byteData, headers );
		yield return www;
		
		if( !string.IsNullOrEmpty( www.error ) ) {
			currentError = www.error;
			Debug.LogError( "PlayerStatsDB POST error (response) = " + www.error );
		}
		else if( !string.IsNullOrEmpty( www.text ) ) {
			currentJSON = www.text;
		}
		else {
			Debug.LogError( "PlayerStatsDB POST error (no content) = " + www.text );
		}
	}

	/// <summary>
	/// With null data WWW sends a GET. The flag chooses between the player stats and matchmaker
	/// authorization strings.
	/// </summary>
	IEnumerator Get( string url, bool playerStatsAuthorization ) {
		currentError = null;
		currentJSON = null;

		Hashtable headers = new Hashtable();

		if( playerStatsAuthorization ) {
			headers["Authorization"] = OnlineHelper.GetPlayerStatsDBAuthString();
		}
		else {
			headers["Authorization"] = OnlineHelper.GetMatchmakerDBAuthString();
		}

		WWW www = new WWW( url, null, headers );
		yield return www;

		if( !string.IsNullOrEmpty( www.error ) ) {
			currentError = www.error;
			Debug.LogError( "PlayerStatsDB GET error (response) = " + www.error );
		}
		else if( !string.IsNullOrEmpty( www.text ) ) {
			currentJSON = www.text;
		}
		else {
			Debug.LogError( "PlayerStatsDB GET error (no content) = " + www.text );
		}
	}

	public void GetFacebookPictureForID( string facebookID ) {
		if( !string.IsNullOrEmpty( facebookID ) && connectedToFacebook ) {
			// Requests a 64 by 64 profile picture through the Graph API.
			FB.API( facebookID + "/picture?height=64&type=normal&width=64", HttpMethod.GET, FacebookPictureCallback );
		}
		else {
			if( FacebookPictureRetrieved != null ) {
				FacebookPictureRetrieved( false, null );
			}
		}
	}

	void FacebookPictureCallback( FBResult result ) {
		if( !string.IsNullOrEmpty( result.Error ) ) {
			print( "FB get picture from API failed = " + result.Error );
			if( FacebookPictureRetrieved != null ) {
				FacebookPictureRetrieved( false, null );
			}
		}
		else if( result.Texture != null ) {
			if( FacebookPictureRetrieved != null ) {
				FacebookPictureRetrieved( true, result.Texture );
			}
		}
		else {
			if( FacebookPictureRetrieved != null ) {
				FacebookPictureRetrieved( false, null );
			}
		}
	}

	/// <summary>
	/// A login error is only logged; the outcome depends on FB.IsLoggedIn alone. On success it
	/// fetches the user's id, name and up to 100 friends.
	/// </summary>
	void FacebookLoginCreateCallback( FBResult result ) {
		if( !string.IsNullOrEmpty( result.Error ) ) {
			print( "FB create login error = " + result.Error );
		}

		if( FB.IsLoggedIn ) {
			FB.API( "/me?fields=id,name,friends.limit(100).fields(name,id)", HttpMethod.GET, FacebookRetriveInformationCreateCallback );
		}
		else {
			print( "Login during create failed" );
			if( FinishedWorking != null ) {
				FinishedWorking( false );
			}
		}
	}

	/// <summary>
	/// Stores the user's id and name, seeds the friend cache and then runs the duplicate check. A
	/// missing key, or a reply without a friends object, throws inside the try and ends creation
	/// with false.
	/// </summary>
	void FacebookRetriveInformationCreateCallback( FBResult result ) {
		if( !string.IsNullOrEmpty( result.Error ) ) {
			print( "FB retrieve from API during create error = " + result.Error );
			if( FinishedWorking != null ) {
				FinishedWorking( false );
			}
		}
		else {
			try {
				Dictionary< string, object > dict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
				Player.facebookID = (string)dict["id"];
				Player.facebookName = (string)dict["name"];

				Dictionary< string, object > friendsDict = dict["friends"] as Dictionary< string, object >;
				IList friendsList = friendsDict["data"] as IList;
				if( friendsList.Count > 0 ) {
					GetFacebookFriends( friendsList );
				}

				print( "FB login succeeded on create" );
				StartCoroutine( PreCreateCheckFacebookIDExists() );
			}
			catch {
				if( FinishedWorking != null ) {
					FinishedWorking( false );
				}
			}
		}
	}

	/// <summary>
	/// Adds each unseen friend ID with an empty value. Known friends keep their resolved record
	/// IDs, and a malformed entry is skipped on its own.
	/// </summary>
	void GetFacebookFriends( IList friendList ) {
		for( int i = 0; i < friendList.Count; i++ ) {
			try {
				Dictionary< string, object > friendDict = friendList[i] as Dictionary< string, object >;
				string name = (string)friendDict["name"];
				string id = (string)friendDict["id"];

				print( "Found FB friend " + name + " with id " + id );

				if( !cachedFriendDict.ContainsKey( id ) ) {
					cachedFriendDict.Add( id, string.Empty );
					print( "New friend " + name + " added to cached dict" );
				}
			}
			catch {
			}
		}
	}

	/// <summary>
	/// Every path ends in UpdatePlayerCoroutine, either directly or after a friends refresh. A
	/// failed login still updates the player.
	/// </summary>
	void FacebookLoginUpdateCallback( FBResult result ) {
		if( !string.IsNullOrEmpty( result.Error ) ) {
			print( "FB update login error = " + result.Error );
		}

		if( FB.IsLoggedIn ) {
			if( updateFriendsDuringProfileUpdate ) {
				FacebookRetrieveFriends();
			}
			else {
				StartCoroutine( UpdatePlayerCoroutine( updateFriendsDuringProfileUpdate ) );
			}
		}
		else {
			print( "Login during update failed, updating player anyway" );
			StartCoroutine( UpdatePlayerCoroutine( updateFriendsDuringProfileUpdate ) );
		}
	}

	void FacebookRetrieveFriends() {
		FB.API( "/me?fields=friends.limit(100).fields(name,id)", HttpMethod.GET, FacebookRetriveFriendsCallback );
	}

	/// <summary>
	/// Errors here are only logged. The profile update always proceeds, with whatever friends were
	/// cached.
	/// </summary>
	void FacebookRetriveFriendsCallback( FBResult result ) {
		if( !string.IsNullOrEmpty( result.Error ) ) {
			print( "FB retrieve from API during find friends error = " + result.Error );
		}
		else {
			try {
				Dictionary< string, object > dict = MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
				Dictionary< string, object > friendsDict = dict["friends"] as Dictionary< string, object >;
				IList friendsList = friendsDict["data"] as IList;
				if( friendsList.Count > 0 ) {
					GetFacebookFriends( friendsList );
				}

				print( "FB friends retrieved" );
			}
			catch {
			}
		}

		StartCoroutine( UpdatePlayerCoroutine( updateFriendsDuringProfileUpdate ) );
	}

	void FBSetInit() {
		// Marks the SDK as ready for the login and picture calls that check this flag.
		connectedToFacebook = true;

		print( "FB SetInit" );
		if( FB.IsLoggedIn ) {
			print( "FB logged in on init" );
		}
	}

	void FBOnHideUnity( bool isGameShown ) {
		print( "FB OnHideUnity" );
	}
}
