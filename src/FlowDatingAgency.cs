/*
 * Drives the dating-agency level as a numbered stage machine. Flow(inner) either shows one of the
 * lobby, hot seat, confirmation, envelope and salon screens, or skips a stage whose feature is
 * locked by calling NextScreen, which increments the stage and re-enters Flow. Stages 5 and 11
 * hand control to the Top object's NextArea. The current stage lives in innerStage and is copied
 * to flowTop.innerStage on each Flow call. CreatePortraitAtlas stores a target stage and only
 * enters Flow once the portrait maker reports that its sprites are added, while PlayMusic picks
 * the track for each stage.
 */
using UnityEngine;


public class FlowDatingAgency : MonoBehaviour {
	// Top object
	public Top flowTop;
	
	// public properties
	public bool PostLoadingScreen { get; set; }
    public UIAtlas gameshow;
	public UIAtlas hotseat;
	public UIAtlas waitingRoom;
	public UIAtlas mainMenuGUI;
	public AudioClip[] music;

	// Scene Elements
	public Lobby lobby;
	public HotSeatScreen hotSeat;
	public AreYouSure areYouSure;
	public SalonScreen salon;
	public EnvelopeScreen envelopeScreen;
	public DatingAgencyFade fadeOverlay;

    // tasks
	public VocalTools vocalTools;
    public AudioSource audioSource;
    public AudioClip dateSelectAudio;
    public AudioClip[] confirm;
	public AudioClip backAudio;
	public AudioClip moneyAudio;

	// keeping track of music at levels
    private int musakPlaying;
	/// <summary>
	/// Track numbers 1 to 3, appended to the office music resource name; MusakSong walks this order
	/// and reshuffles it each time it reaches the end.
	/// </summary>
	private int[] musakArray = new int[] {1, 2, 3};
	
    // Singletons
	private static FlowDatingAgency Instance;
	
	// keeping track of inner state
	int innerStage;
	
    // Awake
    void Awake() {
		if (Instance){ DestroyImmediate(gameObject); } else { Instance = this; }
		
		// Each screen is given a reference back to this flow object.
		lobby.flowDatingAgency = this;
		hotSeat.flowDatingAgency = this;
		areYouSure.flowDatingAgency = this;
		envelopeScreen.flowDatingAgency = this;

        // Shuffle the array to generate a musak playing order 
		ToolBox.ShuffleThisArray(ref musakArray);

        vocalTools.SetupVoices();
    }

    /// <summary>
    /// Advancing from a skipped stage re-enters Flow recursively: for example, stage 3 with one
    /// restaurant unlocked goes straight to 4, and if the salon is locked it goes on to 5 and
    /// NextArea.
    /// </summary>
    public void NextScreen()
    {
        innerStage++;
        Flow(innerStage);
    }

	public void NextArea() {
		flowTop.NextArea();
	}
	
	public void BackToDatabase() {
		Flow(1);
	}

	public void BackToLobby() {
		Flow(0);
	}

	// gets called from level 1. Use the last stage in this script to trigger the next level
	public void CreatePortraitAtlas(int innerStageOnComplete) {
		// The stage is stored before the atlas build starts because OnCharactersAdded reads it
		// back when the sprites are ready.
		innerStage = innerStageOnComplete;
		Character[] tempArray = Top.databaseList.ToArray();

        Top.PortraitMaker.Reset();
		Top.PortraitMaker.characterScale = 0.38f;
		// OnCharactersAdded is the completion callback, and it clears this hook itself.
		Top.PortraitMaker.SpritesAdded = OnCharactersAdded;
		Top.PortraitMaker.SetPanelClip(new Vector2(0, 22), new Vector2(400, 134));
		Top.PortraitMaker.AddCharactersToAtlas(tempArray, true);
		
	}

	public void Flow(int inner) {
		innerStage = inner;
		flowTop.innerStage = inner;
		
		switch (inner) {
			case 0:
			    // When skipLobby is set, the lobby is bypassed once: the flag is cleared and the
			    // flow moves on to stage 1.
			    if (!Top.skipLobby)
			        {
                        PlayMusic(inner);
			            NGUITools.SetActive(lobby.gameObject, true);
    			        NGUITools.SetActive(hotSeat.gameObject, false);
    			        NGUITools.SetActive(areYouSure.gameObject, false);
                        NGUITools.SetActive(salon.gameObject, false);
                        NGUITools.SetActive(envelopeScreen.gameObject, false);
			            lobby.Populate();
			        }
			    else
			        {
			            Top.skipLobby = false;
			            NextScreen();
			        }
                // Runs on both paths, including after the skip has already advanced the flow to
                // the hot seat.
                OnlineHighScores.Instance.LoadFacebookPictures();
				break;
			case 1:
                PlayMusic(inner);
			    NGUITools.SetActive(lobby.gameObject, false);
			    NGUITools.SetActive(hotSeat.gameObject, true);
			    NGUITools.SetActive(areYouSure.gameObject, false);
                NGUITools.SetActive(salon.gameObject, false);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
				hotSeat.Populate();
				break;
			case 2:
                PlayMusic(inner);
			    NGUITools.SetActive(lobby.gameObject, false);
			    NGUITools.SetActive(hotSeat.gameObject, false);
			    NGUITools.SetActive(areYouSure.gameObject, true);
                NGUITools.SetActive(salon.gameObject, false);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
				areYouSure.Populate();
				break;
			case 3:
                // The envelope screen offers a venue choice only when at least two restaurants are
                // unlocked; otherwise venue 1 is chosen and the stage is skipped.
                if (Progression.restaurantsUnlocked.Count > 1)
			    {
                    PlayMusic(inner);
			        NGUITools.SetActive(lobby.gameObject, false);
			        NGUITools.SetActive(hotSeat.gameObject, false);
    			    NGUITools.SetActive(areYouSure.gameObject, false);
                    NGUITools.SetActive(salon.gameObject, false);
                    NGUITools.SetActive(envelopeScreen.gameObject, true);
			        envelopeScreen.Populate();
			    }
                else
                {
                    Top.dateVenue = 1;
                    NextScreen();
                }
				break;
			case 4:
                // When the salon is locked this stage is skipped, so NextScreen reaches stage 5
                // and the level ends.
                if (Progression.salonUnlocked)
                {
                    PlayMusic(inner);
                    NGUITools.SetActive(lobby.gameObject, false);
                    NGUITools.SetActive(hotSeat.gameObject, false);
                    NGUITools.SetActive(areYouSure.gameObject, false);
                    NGUITools.SetActive(salon.gameObject, true);
                    NGUITools.SetActive(envelopeScreen.gameObject, false);
                    salon.Populate();
                }
                else
                {
                    NextScreen();
                }
				break;
			case 5:
			    NextArea();
			    break;
            // Stage 10 sets every salon flag and shows the salon. A NextScreen from here reaches
            // stage 11, which clears the same flags and leaves the level.
            case 10:
                PlayMusic(inner);
                Progression.salonUnlocked = true;
                Progression.salonStylistUnlocked = true;
                Progression.salonMakeupArtistUnlocked = true;
                Progression.salonHairStylistUnlocked = true;
                Progression.salonExpensiveGiftsUnlocked = true;
                Progression.salonColouristUnlocked = true;
                Progression.salonCheapGiftsUnlocked = true;
                Progression.salonBarberUnlocked = true;
                NGUITools.SetActive(lobby.gameObject, false);
                NGUITools.SetActive(hotSeat.gameObject, false);
                NGUITools.SetActive(areYouSure.gameObject, false);
                NGUITools.SetActive(salon.gameObject, true);
                NGUITools.SetActive(envelopeScreen.gameObject, false);
                salon.Populate();
                break;
            case 11:
                Progression.salonUnlocked = false;
                Progression.salonStylistUnlocked = false;
                Progression.salonMakeupArtistUnlocked = false;
                Progression.salonHairStylistUnlocked = false;
                Progression.salonExpensiveGiftsUnlocked = false;
                Progression.salonColouristUnlocked = false;
                Progression.salonCheapGiftsUnlocked = false;
                Progression.salonBarberUnlocked = false;
                NextArea();
                break;
			// Any other stage, including 6 to 9, only logs an error and changes no screen, yet
			// innerStage keeps the value.
			default:
				Debug.LogError("Incorrect innerStage");
				break;
		}
	}

	/// <summary>
	/// Completion callback for CreatePortraitAtlas. It detaches itself and shuts the portrait maker
	/// down before entering the stored stage, and it hides the loading screen only after Flow has
	/// set the screens up.
	/// </summary>
	private void OnCharactersAdded() {
		Top.PortraitMaker.SpritesAdded = null;
		Top.PortraitMaker.RemoveRenderTexture();
		Top.PortraitMaker.TurnOff();

		Flow(innerStage);

		flowTop.loadingScreen.Hide();
	}

    public void DateSelectAudio()
    {
        flowTop.sfxAudioSource.PlayOneShot(dateSelectAudio);
    }

    /// <summary>
    /// sfx indexes the confirm array and must be within its bounds.
    /// </summary>
    public void DateConfirmAudio(int sfx)
    {
        audioSource.PlayOneShot(confirm[sfx]);
    }

    /// <summary>
    /// Stages 0, 1, 4 and 10 always restart the music with the next office track. Stages 2 and 3
    /// share the gameshow track and restart it only when it is not already playing, so moving from
    /// 2 to 3 keeps it going without a break.
    /// </summary>
    private void PlayMusic(int innerStage)
    {
        switch (innerStage)
        {
			case 0:
			case 1:	
			case 4:
            case 10:
                Top.musicAudiosource.Stop();
                // MusakSong yields 1 to 3, so the loaded name ends in _01, _02 or _03.
                Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_office_musak_0" + MusakSong()) as AudioClip;
				Top.musicAudiosource.volume = 1 * Top.volumeMusic;
		        Top.musicAudiosource.loop = true;
		        Top.musicAudiosource.Play();
                break;
			case 2:
			case 3:
				Top.musicAudiosource.volume = 1 * Top.volumeMusic;


				// Reloads only when nothing is playing or a different clip is playing.
				if (!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && 
														Top.musicAudiosource.clip.name != "mu_exciting_gameshow"))
				{
	                Top.musicAudiosource.Stop();
	                Top.musicAudiosource.clip = Resources.Load("audio/Assets_Music_Ambience/mu_exciting_gameshow") as AudioClip;
			        Top.musicAudiosource.loop = true;
			        Top.musicAudiosource.Play();
	            }
	            break;
        }
    }

    // Shuffle to get new order if at the end of the array, otherwise go to next piece of music in the list
    private int MusakSong()
    {
        // Example: with order {2,3,1} and musakPlaying at 2, the method reads 1, wraps and
        // reshuffles. If the new first entry is also 1, the method recurses; the recursion reads
        // that 1 again and returns the next entry, which differs because the entries are distinct,
        // so a track never repeats back to back.
        int originalMusakArrayValue = musakArray[musakPlaying];
        musakPlaying++;
        if (musakPlaying > musakArray.Length - 1)
        {
            ToolBox.ShuffleThisArray(ref musakArray);
            musakPlaying = 0;
        }
        if (musakArray[musakPlaying] == originalMusakArrayValue) return MusakSong(); 
        return musakArray[musakPlaying];
    }

}
