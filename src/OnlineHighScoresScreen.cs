/// <summary>
/// Drives the online high-score screen. Populate picks one of the not-opted-in, offline, login,
/// loading or table panels. The table path then runs through a chain of asynchronous requests to
/// the OnlineHighScores singleton: player, then friends, then pictures. Each handler is placed in
/// the single RetrievedData slot just before its call and cleared when it fires. Once data is
/// loaded, ChangeTable maps a 0–3 index to a stat and timespan, and SetupTable fills a grid of
/// pooled buttons. Choosing a friend opens a side-by-side comparison that switches between a stats
/// view and a personality view.
/// </summary>
public class OnlineHighScoresScreen : UnityEngine.MonoBehaviour {
	private const int maxRetries = 5;
	/// <summary>
	/// True while the friend comparison is shown; BackButtonClicked uses it to return to the table
	/// instead of leaving to the main menu.
	/// </summary>
	[System.NonSerializedAttribute]
	private bool inComparisonScreen;
	/// <summary>
	/// Selects which comparison view SetupComparisonInformation shows; Populate resets it to the
	/// stats view and ChangeComparison flips it.
	/// </summary>
	[System.NonSerializedAttribute]
	private bool personalityComparison;
	/// <summary>
	/// Set the first time ReadyToDisplayHighscoresAfterLoad tries an automatic Facebook login;
	/// Populate never resets it, so that automatic attempt happens at most once for this
	/// component's lifetime.
	/// </summary>
	[System.NonSerializedAttribute]
	private bool triedFacebookLogin;
	public MainMenu1 mainMenu;
	/// <summary>
	/// Starts false; Refresh uses it to tell a retry after the no-internet error apart from a
	/// normal reload, and sets it to true once Top.hasInternet reports a connection.
	/// </summary>
	[System.NonSerializedAttribute]
	private bool hasInternet;
	/// <summary>
	/// The friend chosen in GetFullFriendDetails; SetupComparison and SetupComparisonInformation
	/// read its stats and character from here.
	/// </summary>
	[System.NonSerializedAttribute]
	private OnlinePlayer comparisonPlayer;
	public UnityEngine.AudioSource audioSource;
	public UnityEngine.AudioClip[] pokeSFX;
	public CharacterBody yourCharacterBody;
	public CharacterBody otherCharacterBody;
	public NameBadge yourNameBadge;
	public NameBadge otherNameBadge;
	public UnityEngine.GameObject highscoreTableParent;
	public UnityEngine.GameObject loadingParent;
	public UnityEngine.GameObject friendComparisonParent;
	public UnityEngine.GameObject errorParent;
	public UnityEngine.GameObject loginParent;
	public UnityEngine.GameObject facebookWarningParent;
	public UnityEngine.GameObject notOnlineParent;
	public UnityEngine.GameObject comparisonPersonalityParent;
	public UnityEngine.GameObject comparisonStatsParent;
	public UnityEngine.GameObject highscoreButtonPrefab;
	public UIGrid highscoreGrid;
	public UILabel highscoreTableLabel;
	public UILabel highscoreTimespanLabel;
	public UISprite highscoreTableSprite;
	public UILabel errorLabel;
	public PersonalityIcons yourPersonalityIcons;
	public PersonalityIcons otherPersonalityIcons;
	public OnlineBio yourBio;
	public OnlineBio otherBio;
	public UISprite changeComparisonViewSprite;
	public UILabel[] comparisonMatchesThisWeekLabels;
	public UILabel[] comparisonMatchesBestLabels;
	public UILabel[] comparisonReputationThisWeekLabels;
	public UILabel[] comparisonReputationBestLabels;
	/// <summary>
	/// Pool of instantiated table rows, where index i holds rank i + 1; it is rebuilt only when the
	/// table length changes.
	/// </summary>
	[System.NonSerializedAttribute]
	private System.Collections.Generic.List<HighscoreTableButton> highscoreButtonList = new System.Collections.Generic.List<HighscoreTableButton>();
	/// <summary>
	/// 0 is weekly couples, 1 best couples, 2 weekly reputation and 3 best reputation; see
	/// ChangeTable.
	/// </summary>
	[System.NonSerializedAttribute]
	private int currentTableIndex;
	[System.NonSerializedAttribute]
	private HighscoreTimespan highscoreTimespan;
	/// <summary>
	/// Resets every panel and the comparison to their defaults, draws the player's character and
	/// badge, and starts on table 0 (weekly). The checks then run in order: not opted in, no
	/// internet, no online ID, background update still running, no friends loaded yet, and
	/// otherwise the cached friends are shown directly.
	/// </summary>
	public void Populate() {
		NGUITools.SetActive(base.gameObject, true);
		// The prefab stays inactive as a template; CreateHighscoreButtons activates each clone.
		NGUITools.SetActive(this.highscoreButtonPrefab, false);
		NGUITools.SetActiveSelf(this.highscoreTableParent, false);
		NGUITools.SetActiveSelf(this.loadingParent, false);
		NGUITools.SetActiveSelf(this.errorParent, false);
		NGUITools.SetActiveSelf(this.facebookWarningParent, false);
		NGUITools.SetActiveSelf(this.notOnlineParent, false);
		NGUITools.SetActiveSelf(this.loginParent, false);
		this.SetFriendComparisonActive(false);
		this.personalityComparison = false;
		NGUITools.SetActiveSelf(this.comparisonPersonalityParent, false);
		NGUITools.SetActiveSelf(this.comparisonStatsParent, true);
		this.yourCharacterBody.character = Player.character;
		this.yourCharacterBody.GenerateCharacter();
		this.yourCharacterBody.charAnim.idleAnimate = true;
		NGUITools.SetActiveSelf(this.yourNameBadge.transform.parent.gameObject, true);
		this.yourNameBadge.Populate();
		this.otherNameBadge.characterSprites.charAnim.idleAnimate = false;
		this.otherNameBadge.characterSprites.charAnim.DontBlink();
		this.yourPersonalityIcons.forceShow = true;
		this.yourPersonalityIcons.Fill(Player.character);
		this.otherPersonalityIcons.forceShow = true;
		this.currentTableIndex = 0;
		this.highscoreTimespan = global::HighscoreTimespan.Weekly;
		if (!Player.onlineOptIn) {
			NGUITools.SetActiveSelf(this.notOnlineParent, true);
		} else if (!global::Top.hasInternet) {
			this.hasInternet = false;
			this.ShowErrorScreen("You are not connected to the internet.");
		} else if (string.IsNullOrEmpty(Player.onlineID)) {
			NGUITools.SetActiveSelf(this.loginParent, true);
		} else if (global::OnlineHighScores.Instance.PerformingAutoUpdate) {
			NGUITools.SetActiveSelf(this.loadingParent, true);
			NGUITools.SetActiveSelf(this.loginParent, false);
			// Polls until the background update ends, then continues as if the data had just been
			// loaded.
			this.StartCoroutine(this.WaitForUpdateToFinish());
		} else if (global::OnlineHighScores.Instance.Friends.Count == 0) {
			// If hasInternet is still false, Refresh takes its reconnect branch, finds the
			// connection and the online ID, and calls itself to start the player or friends
			// request.
			this.Refresh();
		} else {
			this.ReadyToDisplayHighscoresAfterLoad();
		}
	}
	/// <summary>
	/// The picture event is only subscribed while enabled, so pictures that arrive while the screen
	/// is hidden do not touch the buttons.
	/// </summary>
	private void OnEnable() {
		global::OnlineHighScores.Instance.FacebookPictureReady += new global::OnlineHighScores.IDDelegate(this.OnFacebookPictureReady);
	}
	private void OnDisable() {
		global::OnlineHighScores.Instance.FacebookPictureReady -= new global::OnlineHighScores.IDDelegate(this.OnFacebookPictureReady);
	}
	/// <summary>
	/// Back first leaves the comparison view and restores the table; only from the table does it
	/// return to the main menu. The back sound plays in both cases.
	/// </summary>
	public void BackButtonClicked() {
		if (this.inComparisonScreen) {
			this.inComparisonScreen = false;
			this.SetFriendComparisonActive(false);
			NGUITools.SetActiveSelf(this.yourNameBadge.transform.parent.gameObject, true);
			NGUITools.SetActive(this.highscoreTableParent, true);
		} else {
			this.mainMenu.BackToMainScreen(false);
		}
		this.mainMenu.audioSource.PlayOneShot(this.mainMenu.backAudio);
	}
	public void FacebookWarningContinueClicked() {
		// The handler is assigned before the delete starts so that the completion callback reaches
		// OnDuplicateFacebookPlayersRemoved.
		global::PlayerStatsDB.Instance.FinishedWorking = new global::PlayerStatsDB.FinishedDelegate(this.OnDuplicateFacebookPlayersRemoved);
		global::PlayerStatsDB.Instance.DeleteDuplicateFacebookPlayers();
		NGUITools.SetActiveSelf(this.loadingParent, true);
		NGUITools.SetActiveSelf(this.facebookWarningParent, false);
		this.mainMenu.PlaySelectionSFX();
	}
	/// <summary>
	/// After the duplicates are deleted, fetches the player again without a Facebook login; on
	/// failure it falls back to the login panel.
	/// </summary>
	private void OnDuplicateFacebookPlayersRemoved(bool success) {
		// Clears the single completion slot so a later PlayerStatsDB job does not call back into
		// this screen.
		global::PlayerStatsDB.Instance.FinishedWorking = null;
		if (success) {
			global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnPlayerRetrieved);
			global::OnlineHighScores.Instance.GetPlayer(false);
		} else {
			NGUITools.SetActiveSelf(this.loadingParent, false);
			NGUITools.SetActiveSelf(this.loginParent, true);
		}
	}
	/// <summary>
	/// Clears the stored Facebook ID and name and returns to the login panel without touching the
	/// database.
	/// </summary>
	public void FacebookWarningCancelClicked() {
		Player.facebookID = string.Empty;
		Player.facebookName = string.Empty;
		NGUITools.SetActiveSelf(this.facebookWarningParent, false);
		NGUITools.SetActiveSelf(this.loginParent, true);
	}
	/// <summary>
	/// Clears the Facebook identity, logs out of the Facebook SDK, then requests the player again
	/// with a Facebook login (GetPlayer(true)).
	/// </summary>
	public void FacebookWarningChangeAccountClicked() {
		Player.facebookID = string.Empty;
		Player.facebookName = string.Empty;
		NGUITools.SetActiveSelf(this.facebookWarningParent, false);
		NGUITools.SetActiveSelf(this.loadingParent, true);
		FB.Logout();
		global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnPlayerRetrieved);
		global::OnlineHighScores.Instance.GetPlayer(true);
	}
	/// <summary>
	/// Activates the error panel and hides loading and login; the table and other panels are left
	/// as they are.
	/// </summary>
	public void ShowErrorScreen(string errorMessage) {
		NGUITools.SetActive(this.errorParent, true);
		NGUITools.SetActiveSelf(this.loadingParent, false);
		NGUITools.SetActiveSelf(this.loginParent, false);
		this.errorLabel.text = errorMessage;
	}
	/// <summary>
	/// Works in two modes. With hasInternet false it acts only once Top.hasInternet is true: it
	/// clears the error, marks the connection, and then either shows the login panel or calls
	/// itself to run the second mode. With hasInternet true it shows loading and requests the
	/// player when the cached online player has no rev yet; otherwise it goes straight to the
	/// friends list.
	/// </summary>
	public void Refresh() {
		if (!this.hasInternet) {
			if (global::Top.hasInternet) {
				NGUITools.SetActiveSelf(this.errorParent, false);
				this.hasInternet = true;
				if (string.IsNullOrEmpty(Player.onlineID)) {
					NGUITools.SetActiveSelf(this.loginParent, true);
				} else {
					this.Refresh();
				}
			}
		} else {
			NGUITools.SetActiveSelf(this.loadingParent, true);
			NGUITools.SetActiveSelf(this.errorParent, false);
			NGUITools.SetActiveSelf(this.highscoreTableParent, false);
			global::OnlineHighScores instance = global::OnlineHighScores.Instance;
			string rev = instance.OnlinePlayer.rev;
			if (string.IsNullOrEmpty(rev)) {
				global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnPlayerRetrieved);
				global::OnlineHighScores.Instance.GetPlayer(false);
			} else {
				global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnFriendsRetrieved);
				global::OnlineHighScores.Instance.GetFriends();
			}
		}
		// Runs on every call, including the inner recursive one.
		this.mainMenu.PlayContinueSFX();
	}
	/// <summary>
	/// Cycles 0→1→2→3→0; ChangeTableDown runs the same cycle backwards, so 0 goes to 3.
	/// </summary>
	public void ChangeTableUp() {
		this.currentTableIndex++;
		if (this.currentTableIndex > 3) {
			this.currentTableIndex = 0;
		}
		this.ChangeTable();
		this.mainMenu.PlaySelectionSFX();
	}
	public void ChangeTableDown() {
		this.currentTableIndex--;
		if (this.currentTableIndex < 0) {
			this.currentTableIndex = 3;
		}
		this.ChangeTable();
		this.mainMenu.PlaySelectionSFX();
	}
	/// <summary>
	/// Maps the index to a stat key and a timespan. Indices 0 and 1 read "matches_made" and 2 and 3
	/// read "reputation"; even indices are weekly and odd ones all-time. Any other index leaves the
	/// key empty and keeps the previous timespan.
	/// </summary>
	public void ChangeTable() {
		string onlineStatName = string.Empty;
		switch (this.currentTableIndex) {
		case 0:
			onlineStatName = "matches_made";
			this.highscoreTimespan = global::HighscoreTimespan.Weekly;
			break;
		case 1:
			onlineStatName = "matches_made";
			this.highscoreTimespan = global::HighscoreTimespan.AllTime;
			break;
		case 2:
			onlineStatName = "reputation";
			this.highscoreTimespan = global::HighscoreTimespan.Weekly;
			break;
		case 3:
			onlineStatName = "reputation";
			this.highscoreTimespan = global::HighscoreTimespan.AllTime;
			break;
		default:
			break;
		}
		this.SetupTable(onlineStatName);
	}
	/// <summary>
	/// Toggles the open comparison between its personality and stats views.
	/// </summary>
	public void ChangeComparison() {
		this.personalityComparison = !this.personalityComparison;
		this.SetupComparisonInformation();
		this.mainMenu.PlaySelectionSFX();
	}
	/// <summary>
	/// Shows loading and requests the player with a Facebook login; the result goes to
	/// OnPlayerRetrieved.
	/// </summary>
	public void FacebookLoginClicked() {
		NGUITools.SetActiveSelf(this.loadingParent, true);
		NGUITools.SetActiveSelf(this.loginParent, false);
		global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnPlayerRetrieved);
		global::OnlineHighScores.Instance.GetPlayer(true);
	}
	/// <summary>
	/// On success this chains into the friends request. On failure with no Facebook ID it returns
	/// to login; with an ID, the database's last error chooses between the duplicate-account
	/// warning and a generic error.
	/// </summary>
	private void OnPlayerRetrieved(bool success) {
		// Cleared first so the slot is free for the friends request set below.
		global::OnlineHighScores.Instance.RetrievedData = null;
		if (success) {
			global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnFriendsRetrieved);
			global::OnlineHighScores.Instance.GetFriends();
		} else if (string.IsNullOrEmpty(Player.facebookID)) {
			NGUITools.SetActiveSelf(this.loadingParent, false);
			NGUITools.SetActiveSelf(this.loginParent, true);
		} else {
			global::PlayerStatsDB instance = global::PlayerStatsDB.Instance;
			global::DatabaseErrorCode lastError = instance.GetLastError();
			if (lastError == global::DatabaseErrorCode.FacebookDuplicateID) {
				NGUITools.SetActiveSelf(this.loadingParent, false);
				NGUITools.SetActiveSelf(this.facebookWarningParent, true);
			} else {
				this.ShowErrorScreen("Unable to retrieve online information for your character.");
			}
		}
	}
	/// <summary>
	/// Success leads to ReadyToDisplayHighscoresAfterLoad; any failure shows the table error.
	/// </summary>
	private void OnFriendsRetrieved(bool success) {
		global::OnlineHighScores.Instance.RetrievedData = null;
		if (success) {
			this.ReadyToDisplayHighscoresAfterLoad();
		} else {
			this.ShowErrorScreen("Unable to retrieve high score table information.");
		}
	}
	/// <summary>
	/// If Facebook is not logged in, tries one login, whose success path reaches this method again
	/// through OnPlayerRetrieved and OnFriendsRetrieved. By then triedFacebookLogin is set, so the
	/// second pass goes on to display and the chain does not repeat.
	/// </summary>
	private void ReadyToDisplayHighscoresAfterLoad() {
		if (!global::FB.IsLoggedIn && !this.triedFacebookLogin) {
			this.triedFacebookLogin = true;
			this.FacebookLoginClicked();
		} else {
			this.DisplayHighscoresAfterLoad();
		}
	}
	/// <summary>
	/// Starts the picture loads; each finished picture raises FacebookPictureReady, which refreshes
	/// the row textures.
	/// </summary>
	private void DisplayHighscoresAfterLoad() {
		global::OnlineHighScores.Instance.LoadFacebookPictures();
		this.StartCoroutine(this.ShowTableAfterFriendsRetrieved());
	}
	/// <summary>
	/// Clears the PlayerStatsDB slot, then on success marks the friends list for refresh and
	/// reloads through Refresh.
	/// </summary>
	private void OnRequestFBFriendsPermissions(bool success) {
		global::PlayerStatsDB.Instance.FinishedWorking = null;
		if (success) {
			global::OnlineHighScores.Instance.RefreshFriendsOnNextUpdate();
			this.Refresh();
		} else {
			this.ShowErrorScreen("Couldn't get friend permission from Facebook.");
		}
	}
	/// <summary>
	/// Activates the table, waits until the end of the frame and only then builds it with
	/// ChangeTable, so the table objects are active before the grid is filled and repositioned.
	/// </summary>
	private System.Collections.IEnumerator ShowTableAfterFriendsRetrieved() {
		NGUITools.SetActiveSelf(this.loadingParent, false);
		NGUITools.SetActiveSelf(this.highscoreTableParent, true);
		yield return new UnityEngine.WaitForEndOfFrame();
		this.ChangeTable();
	}
	/// <summary>
	/// Checks every 0.1 seconds until both the background update and the stats database are idle.
	/// If there is still no online player afterwards, the error screen is shown.
	/// </summary>
	private System.Collections.IEnumerator WaitForUpdateToFinish() {
		while (global::OnlineHighScores.Instance.PerformingAutoUpdate || global::PlayerStatsDB.Instance.IsWorking) {
			yield return new UnityEngine.WaitForSeconds(0.1F);
		}
		if (global::OnlineHighScores.Instance.OnlinePlayer != null) {
			this.ReadyToDisplayHighscoresAfterLoad();
		} else {
			this.ShowErrorScreen("Unable to retrieve online information for your character.");
		}
	}
	/// <summary>
	/// The ID is ignored; every row re-reads its picture.
	/// </summary>
	private void OnFacebookPictureReady(string onlineID) {
		this.UpdateTableButtonPictures();
	}
	/// <summary>
	/// Finds the friend by ID in a linear scan; if no friend matches, nothing changes and no sound
	/// plays. A cached character opens the comparison at once. Otherwise the detailed friend record
	/// is requested and loading stays visible until OnFullFriendDetailsRetrieved.
	/// </summary>
	public void GetFullFriendDetails(string friendID) {
		this.comparisonPlayer = null;
		int friendIndex = 0;
		while (friendIndex < global::OnlineHighScores.Instance.Friends.Count) {
			if (global::OnlineHighScores.Instance.Friends[friendIndex].ID == friendID) {
				this.comparisonPlayer = global::OnlineHighScores.Instance.Friends[friendIndex];
				break;
			}
			friendIndex++;
		}
		if (this.comparisonPlayer != null) {
			NGUITools.SetActive(this.highscoreTableParent, false);
			global::Character characterForFriendID = global::OnlineHighScores.Instance.GetCharacterForFriendID(this.comparisonPlayer.ID);
			if (characterForFriendID == null) {
				global::OnlineHighScores.Instance.RetrievedData = new global::OnlineHighScores.RetrievedDelegate(this.OnFullFriendDetailsRetrieved);
				global::OnlineHighScores.Instance.GetFriendDetailed(friendID);
				NGUITools.SetActive(this.loadingParent, true);
			} else {
				this.SetupComparison();
			}
			this.mainMenu.PlayContinueSFX();
		}
	}
	/// <summary>
	/// On failure the table comes back; the loading panel is hidden either way.
	/// </summary>
	private void OnFullFriendDetailsRetrieved(bool success) {
		global::OnlineHighScores.Instance.RetrievedData = null;
		if (success) {
			this.SetupComparison();
		} else {
			NGUITools.SetActive(this.highscoreTableParent, true);
		}
		NGUITools.SetActive(this.loadingParent, false);
	}
	/// <summary>
	/// Fills the friend's side: character, name (the online name, else the generated name),
	/// prestige or level badge, reputation, personality icons and both bios. It then shows
	/// whichever comparison view is selected.
	/// </summary>
	private void SetupComparison() {
		this.SetFriendComparisonActive(true);
		this.inComparisonScreen = true;
		this.otherCharacterBody.character = global::OnlineHighScores.Instance.GetCharacterForFriendID(this.comparisonPlayer.ID);
		this.otherCharacterBody.GenerateCharacter();
		this.otherCharacterBody.charAnim.idleAnimate = true;
		this.otherNameBadge.characterSprites.character = this.otherCharacterBody.character;
		this.otherNameBadge.characterSprites.GenerateCharacter();
		if (!string.IsNullOrEmpty(this.comparisonPlayer.onlineName)) {
			this.otherNameBadge.playerName.text = this.comparisonPlayer.onlineName;
		} else {
			this.otherNameBadge.playerName.text = this.comparisonPlayer.generatedName;
		}
		// A positive prestige hides hiParentObject and shows the prestige number instead.
		if (this.comparisonPlayer.currentPrestige > 0) {
			NGUITools.SetActive(this.otherNameBadge.hiParentObject, false);
			NGUITools.SetActive(this.otherNameBadge.prestigeParentObject, true);
			this.otherNameBadge.prestigeLabel.text = this.comparisonPlayer.currentPrestige.ToString();
		} else {
			NGUITools.SetActive(this.otherNameBadge.hiParentObject, true);
			NGUITools.SetActive(this.otherNameBadge.prestigeParentObject, false);
		}
		// Finds the level from column 2 of level_thresholds, starting at level 1 and stepping up
		// while the next threshold is already reached, capped at 20. Example: if levels 2 and 3
		// needed 100 and 250 and currentXP were 180, the loop stops at level 2 with 250 as the
		// next threshold. The slider then shows (180 − 100) / (250 − 100) ≈ 0.53.
		int i = 1;
		int nextLevelXP = int.Parse(ConversationData.level_thresholds[i + 1][2]);
		while (nextLevelXP <= this.comparisonPlayer.currentXP && i < 20) {
			i++;
			// Level 20 reads no row 21; its next threshold is row 20's value plus 1,000,000, which
			// keeps the slider's divisor positive.
			if (i == 20) {
				nextLevelXP += 1000000;
			} else {
				nextLevelXP = int.Parse(ConversationData.level_thresholds[i + 1][2]);
			}
		}
		int levelXP = int.Parse(ConversationData.level_thresholds[i][2]);
		this.otherNameBadge.levelNumberText.text = i + string.Empty;
		this.otherNameBadge.levelSlider.value = (float)(this.comparisonPlayer.currentXP - levelXP) / (float)(nextLevelXP - levelXP);
		// Column 1 gives the job title and column 3 the level quote for the same row.
		string text = ConversationData.level_thresholds[i][1];
		this.otherNameBadge.jobTitle.text = text;
		this.otherNameBadge.levelQuoteText.text = ConversationData.level_thresholds[i][3];
		int reputationLevelFromTotal = global::Player.GetReputationLevelFromTotal(this.comparisonPlayer.currentReputation);
		this.otherNameBadge.UpdateReputationTextFromLevel(reputationLevelFromTotal);
		// The arrow turns −1.8 degrees per reputation point, so 50 points gives −90 degrees and
		// 100 gives −180.
		this.otherNameBadge.arrowRotate.transform.localEulerAngles = new UnityEngine.Vector3(0f, 0f, (float)this.comparisonPlayer.currentReputation * -1.8f);
		this.otherPersonalityIcons.Fill(this.otherCharacterBody.character);
		this.yourBio.Populate(this.yourCharacterBody.character, global::OnlineHighScores.Instance.OnlinePlayer);
		this.otherBio.Populate(this.otherCharacterBody.character, this.comparisonPlayer);
		this.SetupComparisonInformation();
	}
	/// <summary>
	/// The personality view hides both name badges. The stats view shows them and fills four rows
	/// (weekly and best couples, weekly and best reputation), each comparing the player with the
	/// friend.
	/// </summary>
	private void SetupComparisonInformation() {
		if (this.personalityComparison) {
			NGUITools.SetActive(this.comparisonPersonalityParent, true);
			NGUITools.SetActive(this.comparisonStatsParent, false);
			NGUITools.SetActiveSelf(this.yourNameBadge.transform.parent.gameObject, false);
			NGUITools.SetActiveSelf(this.otherNameBadge.transform.parent.gameObject, false);
			this.changeComparisonViewSprite.spriteName = "ID_icon";
		} else {
			NGUITools.SetActive(this.comparisonPersonalityParent, false);
			NGUITools.SetActive(this.comparisonStatsParent, true);
			NGUITools.SetActiveSelf(this.yourNameBadge.transform.parent.gameObject, true);
			NGUITools.SetActiveSelf(this.otherNameBadge.transform.parent.gameObject, true);
			// Both players' stat dictionaries are indexed directly by these keys, so each must
			// contain "matches_made" and "reputation".
			global::OnlineStat onlineStat = global::OnlineHighScores.Instance.OnlinePlayer.onlineStatDict["matches_made"];
			global::OnlineStat onlineStat2 = this.comparisonPlayer.onlineStatDict["matches_made"];
			global::OnlineStat onlineStat3 = global::OnlineHighScores.Instance.OnlinePlayer.onlineStatDict["reputation"];
			global::OnlineStat onlineStat4 = this.comparisonPlayer.onlineStatDict["reputation"];
			this.SetupStatRow(onlineStat.GetStatValueForWeek(global::DateHelper.GetCurrentWeek()), onlineStat2.GetStatValueForWeek(global::DateHelper.GetCurrentWeek()), this.comparisonMatchesThisWeekLabels);
			this.SetupStatRow(onlineStat.GetAllTimeBest(), onlineStat2.GetAllTimeBest(), this.comparisonMatchesBestLabels);
			this.SetupStatRow(onlineStat3.GetStatValueForWeek(global::DateHelper.GetCurrentWeek()), onlineStat4.GetStatValueForWeek(global::DateHelper.GetCurrentWeek()), this.comparisonReputationThisWeekLabels);
			this.SetupStatRow(onlineStat3.GetAllTimeBest(), onlineStat4.GetAllTimeBest(), this.comparisonReputationBestLabels);
			this.changeComparisonViewSprite.spriteName = "personality";
		}
		// Resizes the sprite to match its newly assigned image.
		this.changeComparisonViewSprite.MakePixelPerfect();
	}
	/// <summary>
	/// labels[0] is the player and labels[1] the friend. The higher score turns green and the lower
	/// red, so 5 against 3 gives green and red; a tie colours both yellow.
	/// </summary>
	private void SetupStatRow(int score1, int score2, UILabel[] labels) {
		labels[0].text = score1.ToString();
		labels[1].text = score2.ToString();
		if (score1 > score2) {
			labels[0].color = UnityEngine.Color.green;
			labels[1].color = UnityEngine.Color.red;
		} else if (score1 < score2) {
			labels[0].color = UnityEngine.Color.red;
			labels[1].color = UnityEngine.Color.green;
		} else {
			labels[0].color = UnityEngine.Color.yellow;
			labels[1].color = UnityEngine.Color.yellow;
		}
	}
	/// <summary>
	/// Sets the heading from the index (even is Weekly, odd is Best; 0–1 couples, 2–3 reputation)
	/// and fetches the table. The button pool is rebuilt only if its length changed. Each row is
	/// then filled, the grid repositioned, and the player's own row located by online ID.
	/// </summary>
	private void SetupTable(string onlineStatName) {
		if (this.currentTableIndex % 2 == 0) {
			this.highscoreTimespanLabel.text = "Weekly";
		} else {
			this.highscoreTimespanLabel.text = "Best";
		}
		if (this.currentTableIndex == 0 || this.currentTableIndex == 1) {
			this.highscoreTableSprite.spriteName = "date";
			this.highscoreTableLabel.text = "Couples Made";
		} else {
			this.highscoreTableSprite.spriteName = "rep_icon";
			this.highscoreTableLabel.text = "Reputation";
		}
		global::System.Collections.Generic.List<global::HighscoreEntryData> highscoreTable = global::OnlineHighScores.Instance.GetHighscoreTable(onlineStatName, this.highscoreTimespan);
		if (highscoreTable.Count != this.highscoreButtonList.Count) {
			this.CreateHighscoreButtons(highscoreTable.Count);
		}
		HighscoreTableButton highscoreTableButton = null;
		// playerRow starts at 1, so when the player is absent from the table, or sits in the first rows,
		// the scroll view keeps its position.
		int playerRow = 1;
		for (int i = 0; i < highscoreTable.Count; i++) {
			this.highscoreButtonList[i].Populate(highscoreTable[i], this.highscoreTimespan == global::HighscoreTimespan.Weekly, this.highscoreTableSprite.spriteName);
			if (highscoreTable[i].playerOnlineID == Player.onlineID) {
				highscoreTableButton = this.highscoreButtonList[i];
				playerRow = i;
			}
		}
		this.highscoreGrid.Reposition();
		// Only a row past the fourth scrolls. The view moves by the negated world position of the
		// player's button with x zeroed, so it scrolls only vertically, and Press(false) then
		// releases the scroll view.
		if (playerRow > 3) {
			UnityEngine.Vector3 up = -highscoreTableButton.transform.position;
			up.x = 0f;
			UIScrollView component = this.highscoreGrid.transform.parent.gameObject.GetComponent<UIScrollView>();
			component.MoveAbsolute(up);
			component.Press(false);
		}
		this.UpdateTableButtonPictures();
	}
	/// <summary>
	/// Reads each row's player ID and sets the picture OnlineHighScores currently holds for it;
	/// rows are refreshed again as pictures arrive.
	/// </summary>
	private void UpdateTableButtonPictures() {
		for (int i = 0; i < this.highscoreButtonList.Count; i++) {
			string onlineID = this.highscoreButtonList[i].HighscoreData.playerOnlineID;
			UnityEngine.Texture2D pictureForOnlineID = global::OnlineHighScores.Instance.GetPictureForOnlineID(onlineID);
			this.highscoreButtonList[i].SetTexture(pictureForOnlineID);
		}
	}
	/// <summary>
	/// Shows or hides the comparison panel together with the friend's badge and character.
	/// </summary>
	private void SetFriendComparisonActive(bool active) {
		NGUITools.SetActiveSelf(this.friendComparisonParent, active);
		NGUITools.SetActiveSelf(this.otherNameBadge.transform.parent.gameObject, active);
		NGUITools.SetActiveSelf(this.otherCharacterBody.gameObject, active);
	}
	/// <summary>
	/// Destroys every existing row and clones the inactive prefab amountToCreate times under the
	/// prefab's parent, resetting scale and position so the grid can lay them out. Each clone is
	/// set up and named with its 1-based rank, so 3 rows are named "1", "2" and "3".
	/// </summary>
	private void CreateHighscoreButtons(int amountToCreate) {
		for (int i = 0; i < this.highscoreButtonList.Count; i++) {
			UnityEngine.Object.Destroy(this.highscoreButtonList[i].gameObject);
		}
		this.highscoreButtonList.Clear();
		for (int i = 0; i < amountToCreate; i++) {
			int rank = i + 1;
			UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(this.highscoreButtonPrefab) as UnityEngine.GameObject;
			gameObject.transform.parent = this.highscoreButtonPrefab.transform.parent;
			gameObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			gameObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
			global::HighscoreTableButton component = gameObject.GetComponent<HighscoreTableButton>();
			component.Setup(rank);
			this.highscoreButtonList.Add(component);
			gameObject.name = rank.ToString();
			NGUITools.SetActive(gameObject, true);
		}
	}
	/// <summary>
	/// Plays the poke animation and voice for the player's character, picks one of the two poke
	/// sounds at random, and bumps the poke counter. Once the count is 1000 or more, the
	/// achievement unlock runs on every poke.
	/// </summary>
	public void PokeClient() {
		// Stopping first lets a poke restart the animation even while one is already playing.
		this.yourCharacterBody.charAnim.anim.Stop();
		this.yourCharacterBody.charAnim.anim.Play("characterAnim_poked01");
		this.mainMenu.flowMainMenu.vocalTools.PlayOther("characterAnim_poked_", this.yourCharacterBody.character);
		if (global::ToolBox.RandomBool()) {
			this.audioSource.PlayOneShot(this.pokeSFX[0]);
		} else {
			this.audioSource.PlayOneShot(this.pokeSFX[1]);
		}
		global::Top.Stats.UpdateStat("Characters Poked");
		if (global::Top.Stats.GetStatValue("Characters Poked") >= 1000f) {
			global::Top.UnlockAchievement("#achievement25");
		}
	}
	/// <summary>
	/// Same sequence as PokeClient, applied to the friend's character.
	/// </summary>
	public void PokeCandidate() {
		this.otherCharacterBody.charAnim.anim.Stop();
		this.otherCharacterBody.charAnim.anim.Play("characterAnim_poked01");
		this.mainMenu.flowMainMenu.vocalTools.PlayOther("characterAnim_poked_", this.otherCharacterBody.character);
		if (global::ToolBox.RandomBool()) {
			this.audioSource.PlayOneShot(this.pokeSFX[0]);
		} else {
			this.audioSource.PlayOneShot(this.pokeSFX[1]);
		}
		global::Top.Stats.UpdateStat("Characters Poked");
		if (global::Top.Stats.GetStatValue("Characters Poked") >= 1000f) {
			global::Top.UnlockAchievement("#achievement25");
		}
	}
}
