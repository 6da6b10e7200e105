/*
 * Runs one persistent pause overlay. It freezes game time and pauses the shared music and
 * listener. It lets the player change three volume channels, browse tips by category, take a
 * screenshot or open the credits. Awake keeps the first instance and, only there, builds the
 * volume display and the tip index. Paused and UnPaused bracket each pause. The volume buttons
 * change static values on Top, and SetupAudio then snaps them into range, refreshes the labels and
 * mute crosses and applies them. Stage-specific objects are picked by flowTop.topStage values 1, 2
 * or 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to run Awake; any later copy sees it set and destroys its own
	/// object.
	/// </summary>
	static PauseMenu Instance;
	
	[HideInInspector]
	public Top flowTop;
	public GameObject pauseScreen;
	public DebugPauseScreen debugScreen;
	
	// SCREENSHOT
	public ScreenshotScreen screenshotScreen;
	
	// KITTY TIPS

	public SmallKitty kitty;
	private readonly KittyTipGenerator tipGenerator = new KittyTipGenerator();
	
	/// <summary>
	/// Maps each category text (column 1 of a tip row) to the tip row indices that the generator
	/// allows. Filled once by SetupTips.
	/// </summary>
	private readonly Dictionary<string, List<int>> tipDictionary = new Dictionary<string, List<int>>();
	/// <summary>
	/// Categories in first-seen row order. currentTipCategory indexes this list.
	/// </summary>
	private readonly List<string> tipCategoryList = new List<string>();
	/// <summary>
	/// Holds a list position when a category is selected, but a raw tip row index when
	/// currentTipCategory is -1.
	/// </summary>
	private int currentTipIndex = 0;
	/// <summary>
	/// Lets the first UnPaused call skip the back sound; every later call plays it.
	/// </summary>
	bool initialUnpause = true;
	
	// AUDIO STUFF
	
	public UISprite muteSFXCross;
	public UISprite muteMusicCross;
	public UISprite muteVoxCross;
	
	public UILabel sfxLabel;
	public UILabel musicLabel;
	public UILabel voxLabel;
	
	public UILabel tipCategoryLabel;
	
	public UIButton[] musicButtons;
	public UIButton[] sfxButtons;
	public UIButton[] voxButtons;
	
	public UIButton creditsButton;

	public UILabel bundleVersion;

	public AudioSource soundEffectToggleAudioSource;
	public AudioSource musicToggleAudioSource;
	public AudioClip backAudio;
	public AudioClip screenshotAudio;
	public AudioClip[] toggleSoundOptionsAudio;
	public AudioClip[] changeKittyTipAudio;
	
	public AudioClip openAudio;
	public AudioClip[] musicClip;
	
	int musicClipNo = 0;
	/// <summary>
	/// Shuffled play order of indices into musicClip. Indices 0 to 4 are used, so musicClip needs
	/// at least five clips.
	/// </summary>
	int[] musicClips = new int[]{0,1,2,3,4};
	
	/// <summary>
	/// -1 means all tips; 0 to Count-1 select a category.
	/// </summary>
	int currentTipCategory = -1;
	public UIButton debugMenuButton;

	void Awake()
	{
		// If another instance already exists, this copy removes itself at once, so the audio
		// display and tip index are built a single time.
		if (Instance)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			// Executed only by one instance of this object
			Instance = this;
			DontDestroyOnLoad(this);
			
			SetupAudio();
			SetupTips();
		}
	}
	
	/// <summary>
	/// The two preview sources are told to ignore listener pause before AudioListener.pause is set,
	/// so their sounds still play while the game is paused. The music preview also ignores listener
	/// volume, because SetupAudio writes the SFX level into AudioListener.volume.
	/// </summary>
	public void Paused()
	{
		Time.timeScale = 0f;
		MainScreen();
		Top.musicAudiosource.Pause();
		soundEffectToggleAudioSource.ignoreListenerPause = true;
		musicToggleAudioSource.ignoreListenerPause = true;
		musicToggleAudioSource.ignoreListenerVolume = true;
		
		AudioListener.pause = true;
		NGUITools.SetActive(gameObject, true);
		
		soundEffectToggleAudioSource.PlayOneShot(openAudio);
		
		// Each pause starts the music preview sequence in a new order; musicClipNo is not reset.
		ToolBox.ShuffleThisArray(ref musicClips);
		
		// The credits button is shown only on stage 1.
		if (flowTop.topStage == 1)
		{
			NGUITools.SetActive(creditsButton.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(creditsButton.gameObject, false);
		}
		
		// Stops the voices of the current stage; any other topStage value stops nothing.
		if (flowTop.topStage == 1)
		{
			flowTop.flowMainMenu.vocalTools.StopAll();
		}
		else if (flowTop.topStage == 2)
		{
			flowTop.flowDatingAgency.vocalTools.StopAll();
		}
		else if (flowTop.topStage == 3)
		{
			flowTop.flowDate.vocalTools.StopAll();
		}
	}
	
	public void UnPaused()
	{
		// Restores normal time, resumes the shared music and listener, and hides the overlay.
		Time.timeScale = 1f;
		
		Top.musicAudiosource.Play();
		AudioListener.pause = false;
		
		NGUITools.SetActive(gameObject, false);	
		
		
		if (initialUnpause)
		{
			initialUnpause = false;
		}
		else
		{
			flowTop.sfxAudioSource.PlayOneShot(backAudio);
		}
	}
	
	/// <summary>
	/// Each step moves the value by 0.1 before SetupAudio snaps it. From 0.98, adding 0.1 gives
	/// 1.08, which snaps back to 0.98 and shows as 10.
	/// </summary>
	public void SfxUp()
	{
		Top.volumeSFX += .1f;
		SetupAudio();
		
		// Integer Random.Range excludes its upper bound, so any clip in the array can be chosen;
		// an empty array would throw.
		soundEffectToggleAudioSource.PlayOneShot(toggleSoundOptionsAudio[UnityEngine.Random.Range(0, toggleSoundOptionsAudio.Length)]);
	}
	
	public void SfxDown()
	{
		Top.volumeSFX -= .1f;
		SetupAudio();
		
		soundEffectToggleAudioSource.PlayOneShot(toggleSoundOptionsAudio[UnityEngine.Random.Range(0, toggleSoundOptionsAudio.Length)]);
	}
		
	/// <summary>
	/// Previews the next clip from the shuffled order at the new music volume. That source ignores
	/// listener pause and volume, so it is heard during the pause at exactly volumeMusic.
	/// </summary>
	public void MusicUp()
	{
		Top.volumeMusic += .1f;
		SetupAudio();
		
		musicToggleAudioSource.Stop();
		musicToggleAudioSource.clip = musicClip[MusicClipSFX()];
		musicToggleAudioSource.volume = Top.volumeMusic;
		musicToggleAudioSource.Play();
	}
	
	public void MusicDown()
	{
		Top.volumeMusic -= .1f;
		SetupAudio();
		
		musicToggleAudioSource.Stop();
		musicToggleAudioSource.clip = musicClip[MusicClipSFX()];
		musicToggleAudioSource.volume = Top.volumeMusic;
		musicToggleAudioSource.Play();
	}
	
	/// <summary>
	/// Advances before reading. With five entries a fresh run returns positions 1, 2, 3, 4, then
	/// reshuffles and returns 0, 1 and so on, so position 0 of the first order is skipped.
	/// </summary>
	int MusicClipSFX()
	{
		musicClipNo = musicClipNo + 1;
		if (musicClipNo >= musicClips.Length)
		{
			ToolBox.ShuffleThisArray(ref musicClips);
			musicClipNo = 0;
		}
		return musicClips[musicClipNo];
	}
	
	/// <summary>
	/// After the change, plays a random line from the current stage's voices as a preview;
	/// SetupAudio has already passed the setting on through SetupVoices.
	/// </summary>
	public void VoxUp()
	{
		Top.volumeVox += .1f;
		SetupAudio();
		if (flowTop.topStage == 1)
		{
			flowTop.flowMainMenu.vocalTools.PlayRandom();
		}
		else if (flowTop.topStage == 2)
		{
			flowTop.flowDatingAgency.vocalTools.PlayRandom();
		}
		else if (flowTop.topStage == 3)
		{
			flowTop.flowDate.vocalTools.PlayRandom();
		}
	}
	
	public void VoxDown()
	{
		Top.volumeVox -=.1f;
		SetupAudio();
		if (flowTop.topStage == 1)
		{
			flowTop.flowMainMenu.vocalTools.PlayRandom();
		}
		else if (flowTop.topStage == 2)
		{
			flowTop.flowDatingAgency.vocalTools.PlayRandom();
		}
		else if (flowTop.topStage == 3)
		{
			flowTop.flowDate.vocalTools.PlayRandom();
		}
	}
	
	public void PrivacyPolicy()
	{
		Application.OpenURL("http://www.valtelin.com/privacy-policy");
	}
	
	public void RateGame()
	{
		Debug.Log("Rate My Game Pressed: " + Application.platform);
		
		SocialStuff.RateGame();
		
		Player.ratedGameStatus = 1;
	}
	
	/// <summary>
	/// For each channel, values at 0.96 or above snap to 0.98, values at 0.05 or below snap to 0
	/// and show the mute cross, and anything between is kept. Stepping down from 0.98 gives 0.88,
	/// 0.78 and so on down to 0.08, and then 0.08 - 0.1 = -0.02 snaps to 0.
	/// </summary>
	public void SetupAudio()
	{
		if (Top.volumeMusic >= .96f)
		{
			Top.volumeMusic = .98f;
			NGUITools.SetActive(muteMusicCross.gameObject, false);
		}
		else if (Top.volumeMusic <= .05f)
		{
			Top.volumeMusic = .0f; 	
			NGUITools.SetActive(muteMusicCross.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(muteMusicCross.gameObject, false);
		}
		
		if (Top.volumeSFX >= .96f)
		{
			Top.volumeSFX = .98f;
			NGUITools.SetActive(muteSFXCross.gameObject, false);
		}
		else if (Top.volumeSFX <= .05f)
		{
			Top.volumeSFX = .0f; 	
			NGUITools.SetActive(muteSFXCross.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(muteSFXCross.gameObject, false);
		}
		
		if (Top.volumeVox >= .96f)
		{
			Top.volumeVox = .98f;
			NGUITools.SetActive(muteVoxCross.gameObject, false);
		}
		else if (Top.volumeVox <= .05f)
		{
			Top.volumeVox = .0f; 	
			NGUITools.SetActive(muteVoxCross.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(muteVoxCross.gameObject, false);
		}
		
		// Labels show the value times ten, rounded, so 0.88 shows as 9 and 0.98 as 10.
		musicLabel.text = Mathf.RoundToInt(Top.volumeMusic * 10) + "";
		sfxLabel.text = Mathf.RoundToInt(Top.volumeSFX * 10) + "";
		voxLabel.text = Mathf.RoundToInt(Top.volumeVox * 10) + "";
		
		Top.musicAudiosource.volume = Top.volumeMusic;
		// The SFX level becomes the global listener volume, which scales every source that does
		// not ignore it.
		AudioListener.volume = Top.volumeSFX;
		
		// The vox level is left to the current stage's SetupVoices; outside stages 1 to 3 nothing
		// is updated.
		if (flowTop.topStage == 1)
		{
			flowTop.flowMainMenu.vocalTools.SetupVoices();
		}
		else if (flowTop.topStage == 2)
		{
			flowTop.flowDatingAgency.vocalTools.SetupVoices();
		}
		else if (flowTop.topStage == 3)
		{
			flowTop.flowDate.vocalTools.SetupVoices();
		}
	}


	void SetupTips()
	{
		// Row 0 of the tip table is skipped. Each allowed row is filed under its category, and a
		// category's first row also appends the category to tipCategoryList, so the list and the
		// dictionary stay in step and no category list is empty.
		for (var i = 1; i < ConversationData.kitty_tips.GetLength(0); i++)
		{
			if (tipGenerator.CanShowRow(i))
			{
				var v = ConversationData.kitty_tips[i][1];
				
				if (!tipDictionary.ContainsKey(v))
				{
					tipDictionary.Add(v, new List<int>());
					tipCategoryList.Add(v);
				}
				
				tipDictionary[v].Add(i);
			}
		}
	}
	
	
	/// <summary>
	/// Shows only the main pause panel, greets with a fixed positive tip and shows the version
	/// text.
	/// </summary>
	public void MainScreen()
	{
		NGUITools.SetActive(pauseScreen.gameObject, true);
		NGUITools.SetActive(debugScreen.gameObject, false);
		NGUITools.SetActive(screenshotScreen.gameObject, false);
		
		tipGenerator.ShowTip(kitty, "How can I help you today?", "positive");
		
		bundleVersion.text = "Version " + CurrentBundleVersion.version;
	}

	/// <summary>
	/// Cycles -1, 0, ..., Count-1 and back to -1. With three categories, 2 goes to 3, which wraps
	/// to -1, shown as All.
	/// </summary>
	public void ChangeTipCategoryUp()
	{
		++currentTipCategory;
		if (currentTipCategory >= tipCategoryList.Count)
		{
			currentTipCategory = -1;
		}
		
		ChangeTipCategory();
	}
	
	/// <summary>
	/// Reverse cycle: -1 wraps to Count-1 and 0 steps to -1. With no categories, -1 becomes
	/// Count-1, which is again -1.
	/// </summary>
	public void ChangeTipCategoryDown()
	{
		if (currentTipCategory == -1)
		{
			currentTipCategory = tipCategoryList.Count - 1;
		}
		else
		{
			--currentTipCategory;
			if (currentTipCategory < 0)
			{
				currentTipCategory = -1;
			}
		}
		
		ChangeTipCategory();
	}

	/// <summary>
	/// A category shows a random tip from its list and stores that position in currentTipIndex, so
	/// NextTip continues from it.
	/// </summary>
	public void ChangeTipCategory()
	{
		if (currentTipCategory == -1)
		{
			tipCategoryLabel.text = "All";
			tipGenerator.ShowTip(kitty);
		}
		else
		{
			var name = tipCategoryList[currentTipCategory];
			var list = tipDictionary[name];
			
			currentTipIndex = UnityEngine.Random.Range(0, list.Count);
			
			tipGenerator.ShowTip(kitty, list[currentTipIndex]);
			tipCategoryLabel.text = name;
		}
		
		soundEffectToggleAudioSource.PlayOneShot(changeKittyTipAudio[UnityEngine.Random.Range(0, changeKittyTipAudio.Length)]);
	}

	/// <summary>
	/// With all tips selected, the index wraps from past the last row back to 1, skipping row 0.
	/// Within a category, it wraps back to position 0 of that category's list.
	/// </summary>
	public void NextTip()
	{
		++currentTipIndex;
		
		if (currentTipCategory == -1)
		{
			if (currentTipIndex >= ConversationData.kitty_tips.GetLength(0))
			{
				currentTipIndex = 1;
			}
			tipGenerator.ShowTip(kitty, currentTipIndex);
		}
		else
		{
			var name = tipCategoryList[currentTipCategory];
			var list = tipDictionary[name];
			
			if (currentTipIndex >= list.Count)
			{
				currentTipIndex = 0;
			}
			
			tipGenerator.ShowTip(kitty, list[currentTipIndex]);
		}
		
		soundEffectToggleAudioSource.PlayOneShot(changeKittyTipAudio[UnityEngine.Random.Range(0, changeKittyTipAudio.Length)]);
	}
	
	/// <summary>
	/// Hides the pause and debug panels before showing and filling the screenshot panel.
	/// </summary>
	public void TakeScreenShot()
	{
		NGUITools.SetActive(pauseScreen.gameObject, false);
		NGUITools.SetActive(debugScreen.gameObject, false);
		NGUITools.SetActive(screenshotScreen.gameObject, true);
		
		screenshotScreen.Populate();
	}
	
	/// <summary>
	/// UnPaused runs first, so time, music and listener are restored before the credits screen
	/// starts.
	/// </summary>
	public void ShowCredits()
	{
		UnPaused();
		
		flowTop.PlayGameStartAudio();
		flowTop.GoToCreditsScreen();
	}
}
