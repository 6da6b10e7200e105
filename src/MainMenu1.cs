/*
 * Runs the main menu and decides what the player sees when it opens. Populate starts the music,
 * hides every subscreen and snaps the HUD offscreen. It then either hands off to profile loading
 * or, half a second later, calls BackToMainScreen(true), which picks one event by priority: new
 * profile, rate popup, birthday, daily bonus, level-up, game completion or new game plus, and
 * otherwise animates the HUD in. The level-up path runs through kitty messages, the house
 * animation and the progression screen, and finishes in LevelUpComplete, which calls
 * BackToMainScreen(true) again. State is shared through the static Top, Player and Progression.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MainMenu1 : MonoBehaviour {
	
	public FlowMainMenu flowMainMenu;
	
	// MainMenuAnimation
	public MainMenuAnimation menuAnimation;
	
	// Name badge
	public NameBadge namebadge; 
	
	public UISprite background;
	public UISprite mailboxSprite;
	public MailSubscreen mailSubscreen;
	
	public ShopScreen shopScreen;
	public ProgressionSubscreen progressionScreen;
	public PlayerProfileScreen playerProfileScreen;
	public KittySubscreen kittyScreen;
	public OnlineHighScoresScreen onlineScreen; 
	public AchievementsScreen achievementsScreen;
	public RateGamePopup rateGamePopup;
	public CoinBonusPopup coinBonusPopup;
	
	public MailBox mailBox;
	
	public KittyHouse house;
	public CreateCharacterFlow createCharacter;
	
	//Buttons
	public UIPanel guiPanel;
	public GameObject shopButtonNewIconGO;
	public GameObject mailboxNewIconGO;
	
	
	// SFX
	public AudioSource audioSource;
	public AudioClip hudAppear;
	public AudioClip startGame;
	public AudioClip backAudio;
	public AudioClip moneyAudio;
	public AudioClip openMailboxAudio;
	public AudioClip openShopAudio;
	public AudioClip[] selectionClip;
	public AudioClip[] continueClip;
	public AudioClip[] browseClip;
	/// <summary>
	/// Position in clips, shared by PlaySelectionSFX and PlayContinueSFX, so both advance one
	/// common sequence.
	/// </summary>
	private int clipSelected = 0;

	/// <summary>
	/// A permutation of 0..2 that is reshuffled each time clipSelected wraps; it indexes
	/// selectionClip and continueClip, so both arrays need at least three entries.
	/// </summary>
	int[] clips = new int[] { 0, 1, 2 };
	
	/// <summary>
	/// Chooses the branch in ShowLoadScreen: switch profile, or load directly with argument 0.
	/// </summary>
	public bool showProfileSelect = false;
	/// <summary>
	/// A value of -1 means no unlock is pending; ProgressionScreenFinished sets it and
	/// LevelUpComplete consumes it and resets it.
	/// </summary>
	private int temporaryProgressionIndex = -1;
	
	private KittyMessageUI kittyMessageUI;
	/// <summary>
	/// Set once the daily bonus has been chosen, so later BackToMainScreen(true) calls on this
	/// instance, such as the one after a level-up, cannot show it again.
	/// </summary>
	private bool shownDailyMessage;
	
	public void Populate()
	{
		PlayMusic();

		// Shared display settings for the birthday and daily bonus kitty messages.
		kittyMessageUI = KittyMessageUI.MakeDefault();
		kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
		
        TurnOffScreens();
        
		house.ChangeHouse(Progression.houseLevel);

		menuAnimation.SetAllOffscreen();
		
		if (Top.gameLoaded == false)
		{
			ShowLoadScreen();
		}
		else
		{
			// The coroutine waits half a second, so the house callback assigned below is already
			// in place before any level-up chain can start the house animation.
			StartCoroutine(MenuFirstLoadCoroutine());
		}
		
		house.AnimationFinished = HouseAnimationFinished;
		GetLetters();
	}

	public IEnumerator MenuFirstLoadCoroutine()
	{
		yield return new WaitForSeconds(.5f);

		BackToMainScreen(true);
	}
	
	public void NextScreenInFlow()
	{
		flowMainMenu.NextScreen();
	}
	
	public void NextAreaInFlow()
	{
		audioSource.PlayOneShot(startGame);

		flowMainMenu.NextArea();
	}
	
	public void CreateACharacter()
	{
		menuAnimation.SetAllOffscreen();
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, true);
		
		// A character that was never created gets the first-run setup; otherwise the normal editor
		// opens.
		if (Player.createdCharacter == false)
		{
			createCharacter.PopulateFirstRun();
		}
		else
		{
			createCharacter.Populate();
		}
	}

	public void ShowShop()
	{
		// Guarded so a repeated tap doesn't repopulate the shop or replay its sound and tutorial.
		if (shopScreen.gameObject.activeSelf == false)
		{	
			NGUITools.SetActive(mailSubscreen.gameObject, false);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(playerProfileScreen.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);
			shopScreen.Populate();
			Top.ShowTutorialMessage("#tutorial10");
			audioSource.PlayOneShot(openShopAudio);
		}
	}

	public void ShowPlayerProfileScreen()
	{
		NGUITools.SetActive(achievementsScreen.gameObject, false);
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		playerProfileScreen.Populate();		
	}
	
	public void ShowOnlineScreen()
	{
		NGUITools.SetActive(mailSubscreen.gameObject, false);
        NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		onlineScreen.Populate();
		PlaySelectionSFX();
	}
	
	public void ShowAchievementsScreen()
	{
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(mailSubscreen.gameObject, false);
        NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		achievementsScreen.Populate();
	}
	
	/// <summary>
	/// Runs before the game is loaded; the profile-select branch also resets the house to level 1.
	/// </summary>
	void ShowLoadScreen()
	{
		if (showProfileSelect == true)
		{
			NGUITools.SetActive(mailSubscreen.gameObject, false);
            NGUITools.SetActive(shopScreen.gameObject, false);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);
			NGUITools.SetActive(kittyScreen.gameObject, false);
			playerProfileScreen.SwitchProfile();
			house.ChangeHouse(1);
		}
		else
		{
			namebadge.Populate();	
			playerProfileScreen.swapProfileScreen.LoadPlayerExternal(0);
		}
	}
    
	public void BackToMainScreenNoArgs()
	{
		BackToMainScreen(false);
	}
	
	public void BackToMainScreenWithSFX()
	{
		audioSource.PlayOneShot(backAudio);
		BackToMainScreen(false);
	}
	
	/// <summary>
	/// With initialLoad false the HUD is just snapped onscreen and pulsed. With true, exactly one
	/// event branch runs. Only the fall-through branch and the non-initial path save. For example,
	/// a player with stereotypes unlocked and Top.levelUp set, with no rate, birthday or daily
	/// bonus due, gets the level-up branch and no save on this call.
	/// </summary>
	public void BackToMainScreen(bool initialLoad)
	{
		TurnOffScreens();
		NGUITools.SetActive(guiPanel.gameObject, true);
		
		bool saveGame = false;
		
		if (initialLoad == true)
		{
			//no stereotypes, thus new game
			if (Progression.stereotypesUnlocked.Count == 0) 
			{
				if (Player.createdCharacter == false)
				{
					CreateACharacter();
				}
				else
				{
					AfterNewProfileCreated();
				}
			}
			else if (ShouldShowRateGamePopup())
			{
				rateGamePopup.Populate();
			}
			else if (ShouldShowBirthdayMessage())
			{
				ShowBirthdayMessage();
			}
			else if (ShouldShowDailyBonusMessage())	// should be fairly high in priority
			{
				ShowDailyBonusMessage();
			}
			else if (Top.levelUp == true) 
			{
				Top.kittyButton.PlayAnimateOut();
				StartLevelUpSequence();
			}
			else if (Top.defeatedKitty == true) 
			{
				Top.kittyButton.PlayAnimateOut();
				GameCompleted();
			}
			else if (Top.startedNewGamePlus == true)
			{
				Top.kittyButton.PlayAnimateOut();
				Top.ShowTutorialMessage("#tutorial44");
				Top.SetTutorialCallback(OnTutorialMessageFinished);
				// Cleared here so the new game plus tutorial plays only once.
				Top.startedNewGamePlus = false;
			}
			else
			{
				if (Player.tutorial.HasSeenMessage("#tutorial02") == false)
				{
					Top.ShowTutorialMessage("#tutorial02");
				}

				else if (!Player.tutorial.HasSeenMessage("#tutorial62") && Player.DatesCompleted() == 1)
				{
					Top.ShowTutorialMessage("#tutorial62");
				}
				
				StartCoroutine(BringInUI(0.75f));
				
				// The mail check is repeated after five seconds so that letters whose send time
				// passes meanwhile can raise the flag.
				StartCoroutine(SetupMailCoroutine());
				Top.kittyButton.UpdateCoinsToPlayerTotal();
				saveGame = true;
			}
		}
		else
		{
			menuAnimation.SetAllOnscreen();
			menuAnimation.PlayButtonPulsate();
			saveGame = true;
		}
		
		// These run on every path, including the event branches, so the mailbox, badge, house and
		// shop icon always reflect the current state.
		SetupMail();
		namebadge.Populate();
		house.ChangeHouse(Progression.houseLevel);
		
		UpdateShopState();

		if (saveGame == true)
		{
			try
			{
				Player.SaveGame();
			}
			catch
			{
				Debug.LogWarning ("Unable to save game");
			}
		}
	}
	
	private void TurnOffScreens()
	{
		NGUITools.SetActive(mailSubscreen.gameObject, false);
		NGUITools.SetActive(shopScreen.gameObject, false);
		NGUITools.SetActive(playerProfileScreen.gameObject, false);
		NGUITools.SetActive(createCharacter.gameObject, false);
		NGUITools.SetActive(kittyScreen.gameObject, false);
		// The GUI panel is hidden too; BackToMainScreen turns it back on straight after calling
		// this.
		NGUITools.SetActive(guiPanel.gameObject, false);
		NGUITools.SetActive(onlineScreen.gameObject, false);
		NGUITools.SetActive(achievementsScreen.gameObject, false);
		NGUITools.SetActive(rateGamePopup.gameObject, false);
		NGUITools.SetActive(coinBonusPopup.gameObject, false);
	}
	
	public void ShowMailSubscreen()
	{
		if (mailSubscreen.gameObject.activeSelf == false)
		{
			NGUITools.SetActive(mailSubscreen.gameObject, true);
			NGUITools.SetActive(guiPanel.gameObject, false);
			NGUITools.SetActive(shopScreen.gameObject, false);
			NGUITools.SetActive(playerProfileScreen.gameObject, false);
			NGUITools.SetActive(createCharacter.gameObject, false);
			Top.ShowTutorialMessage("#tutorial08");
			audioSource.PlayOneShot(openMailboxAudio);
		}
	}
	
	public void HideMailSubscreen()
	{
		if (mailSubscreen.gameObject.activeSelf == true)
		{
			// Refreshes the online player only when an online ID exists and the stats database
			// isn't busy.
			if (!String.IsNullOrEmpty(Player.onlineID) && !PlayerStatsDB.Instance.IsWorking)
			{
				OnlineHighScores.Instance.GetPlayer(false);
			}
			BackToMainScreen(false);
		}
	}
	
	/// <summary>
	/// Raises the flag when any mail counts; lowers it only if it is currently up and nothing
	/// counts. AllLetters runs either way.
	/// </summary>
	private void SetupMail()
	{
		if (HasMail())
		{
			mailBox.FlagUp();
			NGUITools.SetActive(mailboxNewIconGO, true);
		}
		else if (mailBox.flagUp == true)
		{
			mailBox.ToggleFlag();
			NGUITools.SetActive(mailboxNewIconGO, false);
		}
		
		mailSubscreen.AllLetters();
	}
	
	private IEnumerator SetupMailCoroutine()
	{
		yield return new WaitForSeconds(5f);
		
		// Skipped when the flag is already up or the mailbox is open.
		if (mailBox.flagUp == false && mailSubscreen.gameObject.activeSelf == false)
		{
			SetupMail();
		}
	}
	
	/// <summary>
	/// Past-couple and Facebook letters count only once their send time has passed; avatar and
	/// ValteLin letters count at once.
	/// </summary>
	private bool HasMail()
	{
		for (int i = 0; i < Top.lettersPastCouples.Count; ++i)
		{
			if (Top.lettersPastCouples[i].letterSendDateTime <= DateTime.UtcNow && Top.lettersPastCouples[i].letterRead == false)
			{
				return true;
			}
		}
		
		for (int i = 0; i < Top.lettersAvatar.Count; ++i)
		{
			if (Top.lettersAvatar[i].letterRead == false)
			{
				return true;
			}
		}
		
		for (int i = 0; i < Top.lettersFacebook.Count; ++i)
		{
			if (Top.lettersFacebook[i].letterSendDateTime <= DateTime.UtcNow && Top.lettersFacebook[i].letterRead == false)
			{
				return true;
			}
		}

		for (int i = 0; i < Top.lettersValteLin.Count; ++i)
		{
			if (Top.lettersValteLin[i].letterRead == false)
			{
				return true;
			}
		}
		
		return false;
	}
	//-----------------------------------------------------------
	void StartLevelUpSequence() 
	{
		ShowLevelUpMessage();
	}

	/// <summary>
	/// Scans from row 1 for the first row whose column 1 equals Player.level and whose column 2 is
	/// "level", and falls back to row 1. Column 0 is the message id and column 4 its text. Every
	/// row scanned before a match must hold an integer in column 1, or int.Parse throws.
	/// </summary>
	void ShowLevelUpMessage()
	{
		int index = 1;
		
		for (int i = 1; i < ConversationData.kitty_level_unlock.Length; ++i)
		{
			int level = int.Parse(ConversationData.kitty_level_unlock[i][1]);
			if (level == Player.level && ConversationData.kitty_level_unlock[i][2] == "level")
			{
				index = i;
				break;
			}
		}
		
		string convertedText = ConversationData.kitty_level_unlock[index][4];
		kittyScreen.ShowKittyClipboard(ConversationData.kitty_level_unlock[index][0], convertedText,
		                              OnLevelUpMessageFinished);	
	}

	// Progression
	public void ProgressionScreenFinished(int progressionIndex)
	{
		temporaryProgressionIndex = progressionIndex;
		LevelUpComplete();
		BackToMainScreen(true);
	}
		
	private void OnLevelUpMessageFinished(string hash)
	{
		kittyScreen.Hide();
		
		// No house animation is started here when houseLevel is above 20.
		if (Progression.houseLevel <= 20)
		{
			house.AnimateHouse(Player.level);
		}
	}
	
	/// <summary>
	/// At level 20 the special kitty message leads to ProgressionScreenFinished(20). A player who
	/// has completed the game before skips the progression screen. Anyone else gets the progression
	/// screen.
	/// </summary>
	private void HouseAnimationFinished()
	{
		if (Player.level == 20)
		{
			kittyScreen.ShowKittyLevel20Message(Level20KittyMessageFinished);
		}
		else if (Player.gameCompletedCount > 0)
		{
			LevelUpComplete();
			BackToMainScreen(true);
		}
		else
		{
			progressionScreen.Populate();
		}
	}
	
	private void ShowProgressionScreenAfterMessage(string hash)
	{
		kittyScreen.Hide();
		progressionScreen.Populate();
	}
	
    /// <summary>
    /// A delayed form of the same finish as ProgressionScreenFinished, without setting a
    /// progression index.
    /// </summary>
    private IEnumerator BackToMainScreenCoroutine(float delay)
    {
    	yield return new WaitForSeconds(delay);
		LevelUpComplete();
		BackToMainScreen(true);		
    }

    /// <summary>
    /// Order matters: any pending unlock is applied first, and houseLevel is synced so the next
    /// ChangeHouse shows the new house. Clearing levelUp stops BackToMainScreen(true) from
    /// re-entering the level-up branch. At level 20 the queue is emptied and its size set to 1
    /// before the kitty lobby is built. Analytics are sent only for a combined level above 1.
    /// </summary>
    void LevelUpComplete()
	{
		if (temporaryProgressionIndex >= 0)
		{
			Progression.UnlockProgression(temporaryProgressionIndex);
			temporaryProgressionIndex = -1;
		}
		Progression.houseLevel = Player.level;
		Top.levelUp = false;
		CreateCharacters.MakeDatabase(true);
		if (Player.level == 20)
		{
			Top.queueList.Clear();
			Top.queueSize = 1;
			CreateCharacters.MakeLobbyKitty();
		}
		else
		{
			CreateCharacters.MakeLobby();
		}
		
		if (Player.CombinedLevel() > 1)
			Top.Stats.Analytics.LevelUp(Player.CombinedLevel());
	}
	
	private void AfterNewProfileCreated()
	{
		// Column 4 of the row holds the clipboard text.
		string[] row = ConversationData.GetRowFromID("#kittylevel40", ConversationData.kitty_level_unlock);
		string convertedText = row[4];
		kittyScreen.ShowKittyClipboard("#kittylevel40", convertedText,
		                              ShowProgressionScreenAfterMessage);
	}
	
	private void OnTutorialMessageFinished(string hash)
	{
		// The callback is cleared first, so it fires once; only #tutorial44 leads to the HUD
		// coming in, after 0.2 seconds.
		Top.SetTutorialCallback(null);
		
		if (hash == "#tutorial44")
		{
			StartCoroutine(BringInUI(0.2f));
		}
	}
	
	private void Level20KittyMessageFinished(string hash)
	{
		kittyScreen.Hide();
		ProgressionScreenFinished(20);
	}

	private void GameCompleted()
	{
		kittyScreen.ShowGameCompleteMessage(OnGameCompletedMessageFinished);
	}
	
	private void OnGameCompletedMessageFinished(string hash)
	{
		kittyScreen.Hide();
		flowMainMenu.GameOverScreen();
	}
	//-----------------------------------------------------------
	//------ Birthday Message Logic -----
	
	private void ShowBirthdayMessage()
	{
		// Four messages are chained through MessageFinished: each finished hash shows the next
		// one, and after the fourth the callback is cleared and the coin popup opens.
		Top.Kitty.MessageFinished = OnBirthdayMessageFinished;
		
		string[] birthdayMessageRow;
		birthdayMessageRow = ConversationData.GetRowFromID("#kittyplayerbday01", ConversationData.kitty_hud_messages);
		
		string birthdayText = birthdayMessageRow[2];
		birthdayText = birthdayText.Replace("@PlayerFirstName", Player.character.customFirstName);
		
		string expression = Top.Kitty.GetHUDExpression("#kittyplayerbday01");
		
		Top.Kitty.ShowMessage("#kittyplayerbday01", birthdayText, expression, kittyMessageUI);
	}
	
	private void OnBirthdayMessageFinished(string hash)
	{
		if (hash == "#kittyplayerbday01")
		{
			string[] birthdayMessageRow;
			birthdayMessageRow = ConversationData.GetRowFromID("#kittyplayerbday02", ConversationData.kitty_hud_messages);
			
			string birthdayText = birthdayMessageRow[2];
			
			string expression = Top.Kitty.GetHUDExpression("#kittyplayerbday02");
			
			Top.Kitty.ShowMessage("#kittyplayerbday02", birthdayText, expression, kittyMessageUI);
		}
		else if (hash == "#kittyplayerbday02")
		{
			string[] birthdayMessageRow;
			birthdayMessageRow = ConversationData.GetRowFromID("#kittyplayerbday03", ConversationData.kitty_hud_messages);
			
			string birthdayText = birthdayMessageRow[2];
			// The 100 coins named in this text must match the amount given to coinBonusPopup after
			// the fourth message.
			birthdayText = birthdayText.Replace("@Coins", 100.ToString());
			
			string expression = Top.Kitty.GetHUDExpression("#kittyplayerbday03");
			
			Top.Kitty.ShowMessage("#kittyplayerbday03", birthdayText, expression, kittyMessageUI);
			
			audioSource.PlayOneShot(moneyAudio);
		}
		else if (hash == "#kittyplayerbday03")
		{
			string[] birthdayMessageRow;
			birthdayMessageRow = ConversationData.GetRowFromID("#kittyplayerbday04", ConversationData.kitty_hud_messages);
			
			string birthdayText = birthdayMessageRow[2];
			
			string expression = Top.Kitty.GetHUDExpression("#kittyplayerbday04");
			
	    	Top.Kitty.ShowMessage("#kittyplayerbday04", birthdayText, expression, kittyMessageUI);
		}
		else if (hash == "#kittyplayerbday04")
		{
			Top.Kitty.MessageFinished = null;
			
            coinBonusPopup.Populate(100);
		}
	}
	
	//------ Daily Bonus Message Logic ------
	
	private void ShowDailyBonusMessage()
	{
		Top.Kitty.MessageFinished = OnDailyBonusMessageFinished;
		
		string kittyConversationConstant = string.Empty;
		// A streak of three days or more gets the multiple-days message, and a streak of two gets
		// the one-day message.
		if (Player.consecutivePlayDays > 2)
		{
			kittyConversationConstant = "#kitty_return_game_multiple_days";
		}
		else
		{
			kittyConversationConstant = "#kitty_return_game_one_day";
		}
		
		string[] hudMessageRow;
		hudMessageRow = ConversationData.GetRowFromID(kittyConversationConstant, ConversationData.kitty_introduction);
		// Random.Range with ints excludes the upper bound, so this picks one of six text variants
		// in columns 4 to 9 of the row.
		int random = UnityEngine.Random.Range(0, 6);
		
		string hudText = hudMessageRow[4 + random];
		
		hudText = hudText.Replace("@PlayerFirstName", Player.character.customFirstName);
		hudText = hudText.Replace("@days", ToolBox.GetNumberAsOrdinal(Player.consecutivePlayDays));
		
		// The expression comes from column 3 of the row that kittyDictionary maps to the constant.
		int kittyConversationRow = (int) ConversationData.kittyDictionary[kittyConversationConstant];
		string expression = ConversationData.kitty_introduction[kittyConversationRow][3];
		Top.Kitty.ShowMessage(kittyConversationConstant, hudText, expression, kittyMessageUI);
	}
	
	private void OnDailyBonusMessageFinished(string hash)
	{
		// Ten coins per day of streak beyond the first, capped at 50: a streak of 2 gives 10, 4
		// gives 30, and 6 or more gives 50. The introduction hash leads to the bonus message; any
		// other hash ends the chain and gives the popup.
		int coins = Mathf.Min((Player.consecutivePlayDays - 1) * 10, 50);
		if (hash == "#kitty_return_game_multiple_days" || hash == "#kitty_return_game_one_day")
		{
			string[] hudMessageRow;
			hudMessageRow = ConversationData.GetRowFromID("#kittydailybonus01", ConversationData.kitty_hud_messages);
			
			string hudText = hudMessageRow[2];
			hudText = hudText.Replace("@Coins", coins.ToString());
			
			string expression = Top.Kitty.GetHUDExpression("#kittydailybonus01");
			
			Top.Kitty.ShowMessage("#kittydailybonus01", hudText, expression, kittyMessageUI);
		}
		else
		{
			Top.Kitty.MessageFinished = null;
			
            coinBonusPopup.Populate(coins);
		}
	}
	
	private bool ShouldShowBirthdayMessage()
	{
		// Compared in UTC; recording the year keeps the message to once per year.
		DateTime currentTime = DateTime.UtcNow;
		if (currentTime.Month == Player.character.birthdayMonth && currentTime.Day == Player.character.birthdayDay &&
		    Player.lastBirthdayYear < currentTime.Year)
		{
			Player.lastBirthdayYear = currentTime.Year;
			return true;
		}
		
		return false;
	}
	
	private bool ShouldShowRateGamePopup()
	{
		// Requires a neutral rating status and a counter of at least 3, which is reset when the
		// popup is chosen.
		if (Player.ratedGameStatus == PlayerRatedGameStatus.Neutral &&
            Top.datesSinceRateGamePopup >= 3)
		{
			Top.datesSinceRateGamePopup = 0;
			return true;
		}
		
		return false;
	}
	
	private bool ShouldShowDailyBonusMessage()
	{
		if (shownDailyMessage == false)
		{
			// Both times pass through DateHelper.ResetTime, and nothing here changes
			// Player.dateTime.
			DateTime currentTime = DateHelper.ResetTime(DateTime.UtcNow);
			DateTime lastTime = DateHelper.ResetTime(Player.dateTime);
			
			// A gap over one day resets the streak to 1 with no message, and only a difference of
			// exactly 1.0 days extends it. For example, a streak of 3 last played on the day
			// before becomes 4, the method returns true, and the bonus is 30 coins. The same day
			// returns false.
			if (currentTime != lastTime)
			{
				TimeSpan days = currentTime - lastTime;
				
				if (days.TotalDays > 1.0)
				{
					Player.consecutivePlayDays = 1;
					return false;
				}
				else if (days.TotalDays == 1.0)
				{
					Player.consecutivePlayDays++;
				}
				
				if (Player.consecutivePlayDays >= 2)
				{
					shownDailyMessage = true;
					return true;
				}
			}
		}
		
		return false;
	}
	
	//------ Shop Updating Logic ------
	
	private void UpdateShopState()
	{
		// Each row whose column 0 parses as a level maps to shopItemState[i - 1], and rows that
		// don't parse are skipped. A locked item whose level the player has reached becomes
		// UnlockedNew, but a row with eight or more columns also needs the item indexed by column
		// 7 to be purchased. For example, at level 5 a row 3 with level 4 turns a locked
		// shopItemState[2] into UnlockedNew. Items that are already unlocked are left alone.
		for (int i = 0; i < ConversationData.progression_unlocks.Length; ++i)
		{
			int level;
			if (int.TryParse(ConversationData.progression_unlocks[i][0], out level))
			{
				if (Player.level >= level)
				{
					int index = i - 1;
					
					ShopItemState previousState = Progression.shopItemState[index];
					if (previousState == ShopItemState.Locked)
					{
						bool isNew = true;
						if (ConversationData.progression_unlocks[i].Length >= 8)	// for hairbows until hero007
						{
							int temp = Int32.Parse(ConversationData.progression_unlocks[i][7]);
							if (Progression.shopItemState[temp] != ShopItemState.Purchased)
							{
								isNew = false;
							}
						}
						
						if (isNew == true)
						{
							Progression.shopItemState[index] = ShopItemState.UnlockedNew;
						}
					}
				}
			}
		}
		
		bool showShopButtonNewIcon = false;
		// The shop's new icon is shown if any item is UnlockedNew.
		for (int i = 0; i < Progression.shopItemState.Length; ++i)
		{
			if (Progression.shopItemState[i] == ShopItemState.UnlockedNew)
			{
				NGUITools.SetActive(shopButtonNewIconGO, true);
				showShopButtonNewIcon = true;
				break;
			}
		}
		
		NGUITools.SetActive(shopButtonNewIconGO, showShopButtonNewIcon);
	}
	
	/// <summary>
	/// The button pulse starts 0.75 seconds after the slide-in so the two animations don't overlap.
	/// </summary>
	private IEnumerator BringInUI(float delay)
	{
		yield return new WaitForSeconds(delay);
		menuAnimation.PlayAllUI();
		menuAnimation.MailboxIn();
		audioSource.PlayOneShot(hudAppear);
		
		yield return new WaitForSeconds(0.75f);
		menuAnimation.PlayButtonPulsate();
	}
	
	// Stuff to load up
	
	private void PlayMusic()
	{
		Top.musicAudiosource.volume = 1.0f * Top.volumeMusic;
		// Three cases: a stopped main theme is resumed; a stopped or missing clip, or a different
		// clip that is playing, is replaced with the looping main theme; a main theme already
		// playing is left as it is.
		if (Top.musicAudiosource.isPlaying == false && Top.musicAudiosource.clip != null &&
		    Top.musicAudiosource.clip.name == "mu_main_theme")
		{
			Top.musicAudiosource.Play();
		}
		else if (Top.musicAudiosource.isPlaying == false || 
		         (Top.musicAudiosource.isPlaying == true && Top.musicAudiosource.clip.name != "mu_main_theme"))
		{
			Top.musicAudiosource.Stop();
			Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_main_theme") as AudioClip;
			Top.musicAudiosource.loop = true;
			Top.musicAudiosource.Play();
		}
	}
	
	/// <summary>
	/// Static. With a created character, each call adds new retriever components to Top.go; the log
	/// line runs either way.
	/// </summary>
	public static void GetLetters()
	{
		if (Player.createdCharacter)
		{
			ValteLinInformationRetriever retriever = Top.go.AddComponent<ValteLinInformationRetriever>();
			retriever.RetrieveMessage();
			
			Character character = ScriptableObject.CreateInstance<Character>();
			AvatarInformationRetriever avatarInformation = Top.go.AddComponent<AvatarInformationRetriever>();
			avatarInformation.RetrieveAvatar(character);
			
			OnlineHighScores.Instance.UpdateLocalData();
		}
		
		Debug.Log("Checked for Letters");
	}
    
	public void PlaySelectionSFX()
	{
		// The index is advanced before playing, so the first call plays clips[1]. On a wrap, say
		// from 2 to 3, it resets to 0 and the order is reshuffled before clips[0] plays.
		clipSelected++;
		if (clipSelected >= clips.Length)
		{
			clipSelected = 0;	
			ToolBox.ShuffleThisArray(ref clips);
		}
		audioSource.PlayOneShot(selectionClip[clips[clipSelected]]);
	}
	
	public void PlayContinueSFX()
	{
		// Same counter and wrap as PlaySelectionSFX, so alternating calls share one shuffled
		// order.
		clipSelected++;
		if (clipSelected >= clips.Length)
		{
			clipSelected = 0;	
			ToolBox.ShuffleThisArray(ref clips);
		}
		audioSource.PlayOneShot(continueClip[clips[clipSelected]]);
	}
}
