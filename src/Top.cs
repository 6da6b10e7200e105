/*
 * Runs the game's top-level screen flow and holds the state shared across the whole session. Awake
 * keeps one persistent instance, which on Android first waits for the expansion file and then runs
 * Initialize; elsewhere it runs Initialize at once. Screen changes store a stage number and hand
 * it to the loading screen, and LoadingFinished then calls Flow to find and start that stage's
 * scene object. TurnOffLastScreen unloads a stage's textures and clips before its object is
 * destroyed. Static fields carry lobby, date, letter and volume state, which TopSerialize writes
 * to and reads from a string-keyed dictionary.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Top : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake, so any later copy of this component destroys itself. The static
	/// accessors below return null or do nothing while it is unset.
	/// </summary>
	public static Top Instance = null;
	public static GameObject go = null;
	
	public UIRoot topUIRoot = null;
	public DebugStuff debugStuff = null;
	
	/// <summary>
	/// Instance fields are wired in the inspector, while static fields hold session state that
	/// other classes reach through Top without a reference.
	/// </summary>
	public static Player player = null;
	public Reporter reporter;
	
	public ConversationData convData = null;
	public CharacterData charData = null;
	public ProbabilityData probData = null;
	
	public PauseMenu pauseScreen = null;
	public LoadingScreen loadingScreen = null;
	/// <summary>
	/// Taken from this object's own AudioSource in Initialize and set to ignore the listener's
	/// volume and pause, so global listener changes do not mute or pause the music.
	/// </summary>
	public static AudioSource musicAudiosource = null;
	public  AudioSource sfxAudioSource = null;
	
	public TitleScreen titleScreen = null;
	public FlowMainMenu flowMainMenu = null;
	public FlowDatingAgency flowDatingAgency = null;
	public FlowDate flowDate = null;
	public GameCompleteScreen completeScreen = null;
	
	public UIAtlas guiAtlas = null;
	public UIAtlas kittyAtlas = null;
	public UIAtlas fontAtlas = null;
	public UIAtlas characterAtlas1 = null;
	public UIAtlas maleClothesAtlas = null;
	public UIAtlas femaleClothesAtlas = null;
	
	public RestaurantLoading restaurantLoading = null;
	public TopKittyMessage kittyMessage = null;
	public CharacterPortraitMaker portraitMaker = null;
	public static TopKittyMessage Kitty {
		get {
			if (Instance != null) {
				return Instance.kittyMessage;
			}
			return null;
		}
	}
	public static CharacterPortraitMaker PortraitMaker {
		get {
			if (Instance != null) {
				return Instance.portraitMaker;
			}
			return null;
		}
	}
	
	public PlayerStats playerStats = null;
	/// <summary>
	/// Returns null before Awake has run, so Save, Load and other callers of Stats need the
	/// instance to exist.
	/// </summary>
	public static PlayerStats Stats {
		get {
			if (Instance != null) {
				return Instance.playerStats;
			}
			return null;
		}
	}
	public AchievementPopup achievementPopup = null;
	/// <summary>
	/// Static copy of kb, assigned in Initialize, so the coin helpers can reach it without an
	/// instance reference.
	/// </summary>
	public static KittyButton kittyButton = null;
	public KittyButton kb = null;
	
	public AudioClip gameStartAudio = null;
	
	
	public static Character client = null;
	public static Character candidate = null;
	public static Character waiter = null;
	public static List<Character> databaseList;
	public static List<Character> queueList;
	public static PauseMenu pauseMenu = null;
	
	
	//For Tutorials
	public bool showTutorials = true;
	/// <summary>
	/// TopSerialize saves and restores these three flags.
	/// </summary>
	public static bool levelUp = false;
	public static bool defeatedKitty = false;
	public static bool startedNewGamePlus = false;
	
	//For Letters
	public static List<MatchedCoupleInformation> lettersPastCouples = new List<MatchedCoupleInformation>();
	public static List<FacebookInformation> lettersFacebook = new List<FacebookInformation>();
	public static List<ValteLinInformation> lettersValteLin = new List<ValteLinInformation>();
	public static List<AvatarInformation> lettersAvatar = new List<AvatarInformation>();
	
	//For the lobby
	public static int queueSize = 3;
	public static int chosenCandidateIndex = 0;
	public static bool skipLobby = false;
	public static bool refillLobby = true;
	public static bool clientChosen = false;
	
	//For the date
	public static int dateVenue = 1;
	public static int dateVenueDifficulty = 1;//from outside of the restaurant
	
	/// <summary>
	/// The integer values matter: topStage stores them as ints, NextArea steps through them with ++
	/// and LoadScreen receives them as ints, so reordering members changes the flow.
	/// </summary>
	public enum TopFlow
	{
		TitleScreen,//0
		MainMenu,  //1
		DatingAgency, //2
		Date, //3
		GameComplete, //4
		CreditsScreen//5
	}
	
	/// <summary>
	/// Changing this in the inspector only affects editor runs, because Initialize resets it to 0
	/// outside the editor. innerStage is passed to the stage's own flow and then reset.
	/// </summary>
	public int topStage = 0;
	public int innerStage = 0;
	
	//For Flow Testing
	public static DateType lastDateType = DateType.Sucessful;
	public static int dateGiftNumber = -1;
	public static int lastClientSpeechType = -1;
	public static int lastCandidateSpeechType = -1;
	public static int datesSinceLiar = 0;
	public static int datesSinceRateGamePopup = 0;
	
	//For paused
	private static bool paused = false;
	
	//For the volume
	public static float volumeSFX = 1f;
	public static float volumeMusic = 1f;
	public static float volumeVox = 1f;
	
	public static bool isDebug = false;
	public static bool hasInternet = false;
	public static bool gameLoaded = false;
	
	//For Headache stuff
	public static bool bigHead = false;
	
	public static DateTime lastPlayDateTime = DateTime.MaxValue;
	
	public void Awake()
	{
		// A second copy, for example one arriving with a reloaded scene, removes its whole
		// GameObject immediately so only the first instance's state survives.
		if(Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			// Keeps the instance and its static references alive across scene loads, which the
			// per-stage scenes rely on.
			DontDestroyOnLoad(this);
			DownloadObb(); // This will automatically call the Init function when finished downloading!
		}
	}
	
	/// <summary>
	/// The order of steps matters: pauseMenu must be assigned before UnPause uses it, and the data
	/// assets are initialized before CreateCharacters builds the client, candidate, lobby and
	/// database from them.
	/// </summary>
	private void Initialize()
	{
		Debug.Log("Initialize");
		go = this.gameObject;
		pauseMenu = this.pauseScreen;
		pauseMenu.flowTop = this;
		kittyButton = this.kb;
		// Requires an AudioSource on this GameObject; without one the next line throws.
		musicAudiosource = go.audio;
		musicAudiosource.ignoreListenerVolume = true;
		musicAudiosource.ignoreListenerPause = true;
		CorrectAspectRatio(topUIRoot);
		
		Application.targetFrameRate = 60;
		
		SocialStuff.Initialize();
		// The online singletons live with Top (PlayerStatsDB first: OnlineHighScores.Awake subscribes to it).
		go.AddComponent<PlayerStatsDB>();
		go.AddComponent<OnlineHighScores>();
		convData.Initialize();
		charData.Initialize();
		probData.Initialize();
		CreateCharacters.MakeClientAndCandidate();
		Player.NewPlayer("TempGame");
		Progression.UnlockProgression(1);
		
		CreateCharacters.MakeLobby();
		CreateCharacters.MakeDatabase(true);
		// hasInternet stays false until this request finishes, so early checks treat the device as
		// offline.
		StartCoroutine(HasInternetConnection());
		gameLoaded = false;
		UnPause();
		
		if(!Application.isEditor)
		{
			//When the game actually starts, reset it!
			topStage = 0;
		}
		
		// Starts the stored stage directly, with no loading screen, so the title screen appears as
		// soon as setup is done.
		Flow((TopFlow)topStage, innerStage);
	}
	
	
	
	public void Pause()
	{
		paused = true;
		pauseMenu.Paused();
	}
	
	/// <summary>
	/// The pause menu is told first and the flag is cleared afterwards, the reverse of Pause.
	/// </summary>
	public void UnPause()
	{
		pauseMenu.UnPaused();
		paused = false;
	}
	
	public void TogglePause()
	{
		if(paused)
			UnPause();
		else
			Pause();
	}
	
	/// <summary>
	/// Loads the MainMenu stage (1), not the TitleScreen stage, with inner stage 0.
	/// </summary>
	public void BackToTitleScreen()
	{
		loadingScreen.Show(true);
		topStage = (int)TopFlow.MainMenu;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}
	
	public void GoToGameCompleteScreen()
	{
		loadingScreen.Show(false);
		topStage = (int)TopFlow.GameComplete;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}
	
	public void GoToCreditsScreen()
	{
		loadingScreen.Show(true);
		topStage = (int)TopFlow.CreditsScreen;
		innerStage = 0;
		loadingScreen.LoadScreen(topStage);
	}
	
	/// <summary>
	/// Moves to the next stage in TopFlow order and wraps anything past GameComplete back to
	/// TitleScreen. Example: Date (3) becomes GameComplete (4); GameComplete (4) becomes 5, which
	/// is over 4, so it becomes 0; CreditsScreen (5) likewise becomes 0.
	/// </summary>
	public void NextArea()
	{
		SmallKitty.kittyAway = false;
		loadingScreen.Show(true);
		topStage++;
		innerStage = 0;
		if(topStage > 4)
		{
			topStage = 0;
		}
		
		loadingScreen.LoadScreen(topStage);
	}
	
	/// <summary>
	/// Starts whatever stage was stored in topStage before LoadScreen was called, always at inner
	/// stage 0.
	/// </summary>
	public void LoadingFinished()
	{
		print("Loading DONE!!!");
		Flow((TopFlow)topStage, 0);
	}
	
	public void PlayGameStartAudio()
	{
		sfxAudioSource.PlayOneShot(gameStartAudio);
	}
	
	/// <summary>
	/// Each case looks up that stage's scene object by type, gives it a reference back to this
	/// instance, fixes its UI scale and activates it. If the scene holds no such object the lookup
	/// returns null and the next line throws.
	/// </summary>
	public void Flow(TopFlow top, int inner)
	{
		topStage = (int)top;
		inner = innerStage;
		innerStage = 0;
		switch(top)
		{
		case TopFlow.TitleScreen:
		{
			titleScreen = FindObjectOfType(typeof(TitleScreen)) as TitleScreen;
			titleScreen.flowTop = this;
			CorrectAspectRatio((UIRoot)titleScreen.GetComponent(typeof(UIRoot)));
			NGUITools.SetActive(titleScreen.gameObject, true);
			titleScreen.Populate();
			break;
		}
		case TopFlow.MainMenu:
		{
			flowMainMenu = FindObjectOfType(typeof(FlowMainMenu)) as FlowMainMenu;
			flowMainMenu.flowTop = this;
			CorrectAspectRatio((UIRoot)flowMainMenu.GetComponent(typeof(UIRoot)));
			NGUITools.SetActive(flowMainMenu.gameObject, true);
			flowMainMenu.Flow(inner);
			// Stages whose content is ready at once hide the loading screen here; the dating
			// agency and date stages set PostLoadingScreen instead and leave it visible.
			loadingScreen.Hide();
			break;
		}	
		case TopFlow.DatingAgency:
		{
			flowDatingAgency = FindObjectOfType(typeof(FlowDatingAgency)) as FlowDatingAgency;
			flowDatingAgency.flowTop = this;
			CorrectAspectRatio((UIRoot)flowDatingAgency.GetComponent(typeof(UIRoot)));
			flowDatingAgency.PostLoadingScreen = true;
			NGUITools.SetActive(flowDatingAgency.gameObject, true);
			// Called with false here but true during Initialize, so the database is rebuilt each
			// time the agency stage starts.
			CreateCharacters.MakeDatabase(false);
			flowDatingAgency.CreatePortraitAtlas(inner);
			break;
		}
		case TopFlow.Date:
		{
			flowDate = FindObjectOfType(typeof(FlowDate)) as FlowDate;
			flowDate.flowTop = this;
			CorrectAspectRatio((UIRoot)flowDate.GetComponent(typeof(UIRoot)));
	        
			// The restaurant for the current dateVenue is loaded before the date object is
			// activated and before Init runs.
			flowDate.restaurantLoading.LoadRestaurant(dateVenue);
			flowDate.PostLoadingScreen = true;
			NGUITools.SetActive(flowDate.gameObject, true);
	        flowDate.Init(inner);
			break;
		}
		case TopFlow.GameComplete:
		{
			completeScreen = FindObjectOfType(typeof(GameCompleteScreen)) as GameCompleteScreen;
			completeScreen.flowTop = this;
			CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
			NGUITools.SetActive(completeScreen.gameObject, true);
			// GameComplete and CreditsScreen share one GameCompleteScreen object; only the
			// argument to Populate differs.
			completeScreen.Populate(true);
			loadingScreen.Hide();
			break;
		}
		
		case TopFlow.CreditsScreen:
		{
			completeScreen = FindObjectOfType(typeof(GameCompleteScreen)) as GameCompleteScreen;
			completeScreen.flowTop = this;
			CorrectAspectRatio((UIRoot)completeScreen.GetComponent(typeof(UIRoot)));
			NGUITools.SetActive(completeScreen.gameObject, true);
			completeScreen.Populate(false);
			loadingScreen.Hide();
			break;
		}
		default:
			Debug.LogError("Incorrect TopStage");
		break;
		}
		// Written even after the error branch, so the stored value always matches topStage.
		LoadingScreen.lastScreen = topStage;
	}
	
	/// <summary>
	/// Frees the given stage's assets in this order: deactivate, unload its textures and music,
	/// then destroy the object. After that every stage reference is cleared and unused assets are
	/// released.
	/// </summary>
	public void TurnOffLastScreen(int lastScreenNumber)
	{
		// Any exception, such as a null reference when that stage's object was never found, jumps
		// to the warning. The remaining cleanup, including clearing references and
		// UnloadUnusedAssets, is then skipped.
		try
		{
			switch((TopFlow)lastScreenNumber)
			{
			case TopFlow.TitleScreen:
				{
					NGUITools.SetActive(titleScreen.gameObject, false);
					// Resources.UnloadAsset frees the texture memory but leaves the references in
					// place, so the objects are destroyed right after and never drawn again.
					Resources.UnloadAsset(titleScreen.background.mainTexture);
					DestroyImmediate(titleScreen.gameObject);
					break;
				}
			case TopFlow.MainMenu:
				{
					NGUITools.SetActive(flowMainMenu.gameObject, false);
					Resources.UnloadAsset(flowMainMenu.mainMenuGUI.texture);
					Resources.UnloadAsset(flowMainMenu.titleScreen.texture);
					Resources.UnloadAsset(flowMainMenu.splashPhotos.texture);
					Resources.UnloadAsset(flowMainMenu.kittyUnlocks1.texture);
					Resources.UnloadAsset(flowMainMenu.kittyUnlocks2.texture);
					foreach(AudioClip music in flowMainMenu.music)
					{
						Resources.UnloadAsset(music);
					}
					flowMainMenu.vocalTools.UnloadAudioClips();
					DestroyImmediate(flowMainMenu.gameObject);
					break;
				}	
			case TopFlow.DatingAgency:
				{
					NGUITools.SetActive(flowDatingAgency.gameObject, false);
					Resources.UnloadAsset(flowDatingAgency.gameshow.texture);
					Resources.UnloadAsset(flowDatingAgency.hotseat.texture);
					Resources.UnloadAsset(flowDatingAgency.waitingRoom.texture);
					Resources.UnloadAsset(flowDatingAgency.mainMenuGUI.texture);
					foreach(AudioClip music in flowDatingAgency.music)
					{
						Resources.UnloadAsset(music);
					}
					flowDatingAgency.vocalTools.UnloadAudioClips();
					// Goes through the static PortraitMaker accessor, which needs Instance to be
					// set.
					PortraitMaker.RemoveAtlasTexture();
					DestroyImmediate(flowDatingAgency.gameObject);
					break;
				}
			case TopFlow.Date:
				{
					NGUITools.SetActive(flowDate.gameObject, false);
					flowDate.restaurantFlow.vocalTools.UnloadAudioClips();
					flowDate.restaurantLoading.UnloadRestaurantAtlasTextures();
					Resources.UnloadAsset(flowDate.outsideRestaurant.texture);//background stuff
					Resources.UnloadAsset(flowDate.winScreenAtlas.texture);
					Resources.UnloadAsset(flowDate.loseScreenAtlas.texture);
					Resources.UnloadAsset(flowDate.gameshow.texture);
					Resources.UnloadAsset(flowDate.foodGifts.texture);
					Resources.UnloadAsset(flowDate.minigames.texture);
					foreach(AudioClip music in flowDate.music)
					{
						Resources.UnloadAsset(music);
					}
					DestroyImmediate(flowDate.gameObject);
					break;
				}	
			case TopFlow.GameComplete:
			case TopFlow.CreditsScreen:
				{
					NGUITools.SetActive(completeScreen.gameObject, false);
					Resources.UnloadAsset(completeScreen.creditsAtlas.texture);
					foreach(AudioClip music in completeScreen.music)
					{
						Resources.UnloadAsset(music);
					}
					DestroyImmediate(completeScreen.gameObject);
					break;
				}
			default:
				Debug.LogError("Incorrect TopStage");
			break;
			}
			
			// Runs after every stage switch, whichever stage is being left.
			OnlineHighScores.Instance.UnloadTextures();
			titleScreen = null;
			flowMainMenu = null;
			flowDatingAgency = null;
			flowDate = null;
			completeScreen = null;
			
			// Releases anything the destroyed objects still held that no other object references.
			Resources.UnloadUnusedAssets();
		}
		catch
		{
			Debug.LogWarning("Unable to turn off last screen gameobject. Current: " + (TopFlow)topStage + " Last: " + (TopFlow)lastScreenNumber);
		}
	}
	
	/// <summary>
	/// Picks the UI root height from the screen ratio rounded to two decimals, and scales the
	/// portrait maker to match a 768 base. Example: 1024x768 gives 1.33, equal to rounded 4/3, so
	/// the height is 768 and the scale is 1. 1280x900 gives 1.42, equal to rounded 64/45, so the
	/// height is 720 and the scale is 0.9375. 1920x1080 gives 1.78, so the height is 640 and the
	/// scale is 640/768, about 0.833.
	/// </summary>
	private void CorrectAspectRatio(UIRoot root)
	{
		// When this debug flag is off, the root keeps whatever manualHeight it already has.
		if(debugStuff.deviceAspectRatio)
		{
			float ratio = (float)Math.Round(((float)Screen.width/Screen.height), 2);//iPad = 1.33 (4:3), iPhone/Droid = 1.77 (16:9)
			float setRatio = (float)Math.Round(((float)((float)4/3)), 2);
			float set2Ratio = (float)Math.Round(((float)((float)5/4)), 2);
			float set3Ratio = (float)Math.Round(((float)((float)64/45)), 2);
			
			// Rounding both sides to two decimals is what lets the == comparisons match real
			// screen sizes.
			if((ratio == setRatio)
			|| (ratio == set2Ratio))
			{
				root.manualHeight = 768;//iPad Support
				portraitMaker.transform.localScale = Vector3.one;
			}
			else if(ratio == set3Ratio)
			{
				root.manualHeight = 720;//Made to be a multiple of 720, the "HD" resolution
				float scaleMult = (((float)root.manualHeight)/768);
				portraitMaker.transform.localScale = new Vector3(scaleMult, scaleMult, 1);
			}
			else
			{
				root.manualHeight = 640;//Just to bump it off screen a little
				float scaleMult = (((float)root.manualHeight)/768);
				portraitMaker.transform.localScale = new Vector3(scaleMult, scaleMult, 1);
			}
		}
	}
	
	/// <summary>
	/// When tutorials are switched off, the hash still goes to SimulateMessageFinished, so the
	/// finish handling runs without the message being shown.
	/// </summary>
	public static void ShowTutorialMessage(string hash)
	{
		if(Instance != null)
		{
			if(Instance.showTutorials)
			{
				Instance.kittyMessage.ShowTutorial(hash);
			}
			else
			{
				Instance.kittyMessage.SimulateMessageFinished(hash);
			}
		}
	}
	
	public static void SetTutorialCallback(TopKittyMessage.MessageEventHandler callback)
	{
		if(Instance != null)
		{
			// Plain assignment, so setting a callback replaces any earlier one instead of adding
			// to it.
			Instance.kittyMessage.MessageFinished = callback;
		}
	}
	
	public static bool IsKittyMessageOpen()
	{
		if(Instance != null)
		{
			return Instance.kittyMessage.gameObject.activeSelf;
		}
		return false;
	}
	
	public static void DoGameTransition(LoadingScreen.EventHandler eventHandler)
	{
		if(Instance != null)
		{
			Instance.loadingScreen.DoTransitionWithoutLoad(eventHandler);
		}
	}
    
	void OnApplicationPause(bool pause)
	{
		// Only a resume (pause false) triggers a recheck; going into the background does nothing.
		if(!pause)
		{
			//Get back on focus, then check the internet connection again
			StartCoroutine(HasInternetConnection());
		}
	}
	
	/// <summary>
	/// Static coroutine that any instance can start. A request error of any kind sets hasInternet
	/// to false, and the log line appears only once the request has finished.
	/// </summary>
	private static IEnumerator HasInternetConnection( )
	{
      	WWW www = new WWW("http://www.google.com");
		yield return www;        
        if(www.error != null)
		{
			hasInternet = false;
		}
		else
		{
			hasInternet = true;
		}
		Debug.Log("Has Internet: " + hasInternet);
	}

	
	public static void AddCoinsToPlayer(uint coins)
	{
		AddCoinsToPlayer(coins, true);
	}
	
	/// <summary>
	/// kittyButton is assigned in Initialize, so updating the UI before then throws on a null
	/// reference; pass false to change only the coin total.
	/// </summary>
	public static void AddCoinsToPlayer(uint coins, bool autoUpdateUI)
	{
		Player.AddCoins(coins);
		if(autoUpdateUI)
		{
			kittyButton.UpdateCoinsToPlayerTotal();
		}
	}
	
	public static void RemoveCoinsFromPlayer(uint coins)
	{
		RemoveCoinsFromPlayer(coins, true);
	}
	
	public static void RemoveCoinsFromPlayer(uint coins, bool autoUpdateUI)
	{
		Player.RemoveCoins(coins);
		if(autoUpdateUI)
		{
			kittyButton.UpdateCoinsToPlayerTotal();
		}
		// flowDate is set in Flow and cleared in TurnOffLastScreen, so spent coins are added to
		// the date's total only while a date stage object is held.
		if(Instance != null
		&& Instance.flowDate != null)
		{
			Instance.flowDate.coinsSpentOnDate += coins;
		}
	}
	
	/// <summary>
	/// The popup appears only when the manager reports a new unlock, so a repeat unlock shows
	/// nothing. The follow-up check can call this method again for the final achievement, and that
	/// inner call shows its popup the same way.
	/// </summary>
	public static void UnlockAchievement(string achievementID)
	{
		if(!string.IsNullOrEmpty(achievementID)
		&& Instance != null)
		{
			//Show the Popup!
			if(Player.achievementManager.UnlockAchievement(achievementID))
			{
				Instance.achievementPopup.ShowAchievement(achievementID);
			}
			
			//If you have all the other achievements, unlock the last one!
			if(!Player.achievementManager.IsUnlocked("#achievement31")
			&& Player.achievementManager.AmountUnlocked == AchievementManager.totalNumberOfAchievements)
			{
				UnlockAchievement("#achievement31");
			}
		}
	}
	
	public static Dictionary<string, object> Save()
	{
		TopSerialize serialize = new TopSerialize(); //Use this class to call these functions
		return serialize.Save();
	}

	/// <summary>
	/// SetupAudio runs after the saved volumes have been copied into the static fields.
	/// </summary>
	public static void Load(Dictionary<string, object> dict)
	{
		TopSerialize serialize = new TopSerialize(); //Use this class to call these functions
		serialize.Load(dict);
		pauseMenu.SetupAudio();
	}
	
	void OnApplicationQuit()
	{
		PluginInterface.ShutdownPlugin();
	}
	
	
	/**
	 * DOWNLOAD OF OBB BELOW
	 */
	private void DownloadObb()
	{
		Debug.LogWarning("Download Obb");
		if(topStage == 0)//TitleScreen
		{
			titleScreen = FindObjectOfType(typeof(TitleScreen)) as TitleScreen;
			titleScreen.flowTop = this;
			CorrectAspectRatio((UIRoot)titleScreen.GetComponent(typeof(UIRoot)));
		}
		
		if(Application.platform == RuntimePlatform.Android
		&& GooglePlayDownloader.RunningOnAndroid())
		{
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (expPath == null)
			{
				Debug.LogError("External storage is not available!");
			}
			else
			{
				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				Debug.Log("expPath: " + expPath);
				Debug.Log("mainPath: " + mainPath);
				if(mainPath == null)
				{
					// Starts fetching the expansion file when it is not yet on the device; the
					// coroutine below then waits for it either way.
					GooglePlayDownloader.FetchOBB();
				}
				StartCoroutine(CoroutineDownloadObb());
			}
		}
		else
		{
			Initialize();
		}
	}
	
	/// <summary>
	/// Checks every half second until the main expansion path exists, then loads it through WWW
	/// with version 0. Initialize runs only if that load reports no error.
	/// </summary>
	protected IEnumerator CoroutineDownloadObb()
	{
		string mainPath;
		do
		{
			yield return new WaitForSeconds(0.5f);
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
			Debug.LogWarning("waiting mainPath " + mainPath);
		} while(mainPath == null);

		var uri = "file://" + mainPath;
		
		Debug.LogWarning("downloading " + uri);
		WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
		yield return www;
		
		if(www.error != null)
		{
			Debug.LogError("wwww error " + www.error);
		}
		else
		{
			Initialize();
		}
	}
	
}

/// <summary>
/// Converts Top's static session state to a dictionary and back, using the same keys in both
/// directions.
/// </summary>
public class TopSerialize
{
	private static readonly int saveVersionNumber = 1;
	public Dictionary<string, object> Save()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// Saved under "version_number" so the format of a stored save can be identified.
		dict.Add("version_number", saveVersionNumber);
		dict.Add("chosenCandidateIndex",  Top.chosenCandidateIndex);
		dict.Add("queueSize", Top.queueSize);
		dict.Add("refillLobby", Top.refillLobby);
		dict.Add("skipLobby", Top.skipLobby);
		dict.Add("clientChosen", Top.clientChosen);
		dict.Add("levelUp", Top.levelUp);
		dict.Add("defeatedKitty",  Top.defeatedKitty);
		dict.Add("startedNewGamePlus", Top.startedNewGamePlus);
		dict.Add("lastClientSpeechType",  Top.lastClientSpeechType);
		dict.Add("lastCandidateSpeechType",  Top.lastCandidateSpeechType);
		dict.Add("datesSinceLiar",  Top.datesSinceLiar);
		dict.Add("volumeMusic",  Top.volumeMusic);
		dict.Add("volumeSFX",  Top.volumeSFX);
		dict.Add("volumeVox",  Top.volumeVox);
		
		
		
		List<Dictionary<string, object>> lettersList = new List<Dictionary<string, object>>();
		for(int i = 0; i < Top.lettersPastCouples.Count; i++)
		{
			lettersList.Add(Top.lettersPastCouples[i].Save());
		}
		dict.Add("coupleLetters", lettersList);
		
		List<Dictionary<string, object>> lettersList2 = new List<Dictionary<string, object>>();
		for(int i = 0; i < Top.lettersFacebook.Count; i++)
		{
			lettersList2.Add(Top.lettersFacebook[i].Save());
		}
		dict.Add("fbLetters", lettersList2);
		
		List<Dictionary<string, object>> lettersList3 = new List<Dictionary<string, object>>();
		for(int i = 0; i < Top.lettersAvatar.Count; i++)
		{
			lettersList3.Add(Top.lettersAvatar[i].Save());
		}
		dict.Add("avatarLetters", lettersList3);
		
		List<Dictionary<string, object>> lettersList4 = new List<Dictionary<string, object>>();
		for(int i = 0; i < Top.lettersValteLin.Count; i++)
		{
			lettersList4.Add(Top.lettersValteLin[i].Save());
		}
		dict.Add("valteLinLetters", lettersList4);
		
		//Save these characters too! Order is important  - will query if those actually exists though
		dict.Add("client", Top.client.Save());
		dict.Add("candidate", Top.candidate.Save());
		
		List<Dictionary<string, object>> listLobby = new List<Dictionary<string, object>>();
		// List order is kept, so a saved lobby reloads in the same queue order.
		for(int i = 0; i < Top.queueList.Count; i++)
		{
			listLobby.Add(Top.queueList[i].Save());
		}
		dict.Add("lobby", listLobby);
		
		List<Dictionary<string, object>> listDatabase = new List<Dictionary<string, object>>();
		for(int i = 0; i < Top.databaseList.Count; i++)
		{
			listDatabase.Add(Top.databaseList[i].Save());
		}
		dict.Add("database", listDatabase);
		
		
		dict.Add("playerStats", Top.Stats.Save());
		
		return dict;
	}
	

	public void Load(Dictionary<string, object> dict)
	{
		// Counts and indices go through Convert, so boxed ints, longs or doubles from a
		// deserializer all work. The flags below use direct (bool) casts and need real boxed
		// bools, or they throw InvalidCastException.
		int version = Convert.ToInt32(dict["version_number"]);
		Top.chosenCandidateIndex = Convert.ToInt32(dict["chosenCandidateIndex"]);
		Top.queueSize = Convert.ToInt32(dict["queueSize"]);
		Top.refillLobby = (bool)dict["refillLobby"];
		Top.skipLobby = (bool)dict["skipLobby"];
		Top.clientChosen = (bool)dict["clientChosen"];
		Top.levelUp = (bool)dict["levelUp"];
		Top.defeatedKitty = (bool)dict["defeatedKitty"];
		Top.startedNewGamePlus = (bool)dict["startedNewGamePlus"];
		Top.lastClientSpeechType = Convert.ToInt32(dict["lastClientSpeechType"]);
		Top.lastCandidateSpeechType = Convert.ToInt32(dict["lastCandidateSpeechType"]);
		Top.datesSinceLiar = Convert.ToInt32(dict["datesSinceLiar"]);
		Top.volumeMusic = Convert.ToSingle(dict["volumeMusic"]);
		Top.volumeSFX = Convert.ToSingle(dict["volumeSFX"]);
		Top.volumeVox = Convert.ToSingle(dict["volumeVox"]);
		
		
		// The letter lists are replaced outright rather than appended to, so loading twice does
		// not duplicate letters.
		Top.lettersPastCouples = new List<MatchedCoupleInformation>();
		Top.lettersAvatar = new List<AvatarInformation>();
		Top.lettersFacebook = new List<FacebookInformation>();
		Top.lettersValteLin = new List<ValteLinInformation>();
		
		IList letters = dict["coupleLetters"] as IList;
		for(int i = 0; i < letters.Count; i++)
		{
			MatchedCoupleInformation letter = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
			letter.Load(letters[i] as Dictionary<string, object>);
			Top.lettersPastCouples.Add(letter);
		}
		
		IList letters2 = dict["fbLetters"] as IList;
		for(int i = 0; i < letters2.Count; i++)
		{
			FacebookInformation letter = ScriptableObject.CreateInstance<FacebookInformation>();
			letter.Load(letters2[i] as Dictionary<string, object>);
			Top.lettersFacebook.Add(letter);
		}
		
		IList letters3 = dict["avatarLetters"] as IList;
		for(int i = 0; i < letters3.Count; i++)
		{
			AvatarInformation letter = ScriptableObject.CreateInstance<AvatarInformation>();
			letter.Load(letters3[i] as Dictionary<string, object>);
			Top.lettersAvatar.Add(letter);
		}
		
		IList letters4 = dict["valteLinLetters"] as IList;
		for(int i = 0; i < letters4.Count; i++)
		{
			ValteLinInformation letter = ScriptableObject.CreateInstance<ValteLinInformation>();
			letter.Load(letters4[i] as Dictionary<string, object>);
			Top.lettersValteLin.Add(letter);
		}
		
		// Each letter list is sorted newest first, whatever order it was saved in.
		Top.lettersAvatar.Sort(CompareByDate);
		Top.lettersFacebook.Sort(CompareByDate);
		Top.lettersValteLin.Sort(CompareByDate);
		Top.lettersPastCouples.Sort(CompareByDate);
		
		// Client and candidate are rebuilt first because the lobby loop below compares each entry
		// against the loaded client.
		Top.client = ScriptableObject.CreateInstance<Character>();
		Top.candidate = ScriptableObject.CreateInstance<Character>();
		
		Top.client.Load(dict["client"] as Dictionary<string, object>);
		Top.candidate.Load(dict["candidate"] as Dictionary<string, object>);
		
		Top.queueList.Clear();
		Top.queueList = new List<Character>();
		IList lobby = dict["lobby"] as IList;
		for(int i = 0; i < lobby.Count; i++)
		{
			Character toLobby = ScriptableObject.CreateInstance<Character>();
			
			toLobby.Load(lobby[i] as Dictionary<string, object>);
		
			//Load the objects to point to our main candidate and client
			if(toLobby.Compare(Top.client)) //Client might not be in the lobby (nothing wrong)
			{
				Top.queueList.Add(Top.client);//Point to the real target
			}
			else
			{
				Top.queueList.Add(toLobby);
			}
		}
		
		Top.databaseList.Clear();
		Top.databaseList = new List<Character>();
		IList database = dict["database"] as IList;
		for(int i = 0; i < database.Count; i++)
		{
			Character toDatabase = ScriptableObject.CreateInstance<Character>();
			
			toDatabase.Load(database[i] as Dictionary<string, object>);
		
			Top.databaseList.Add(toDatabase);
		}

		// Needs Top.Instance, since Stats returns null without it.
		Top.Stats.Load(dict["playerStats"] as Dictionary<string, object>);
	}
	
	/// <summary>
	/// Reversed DateTime.Compare gives descending order. Example: a letter sent on day 3 sorts
	/// ahead of one sent on day 1, and equal times compare as 0.
	/// </summary>
	private static int CompareByDate(object x, object y)
    {
        LetterInformationBase a = (LetterInformationBase) x;
        LetterInformationBase b = (LetterInformationBase) y;
        return DateTime.Compare(b.letterSendDateTime, a.letterSendDateTime);
    }
}
