/*
 * Drives a single date through integer stages. Stage 0 is the taxi to the restaurant, 1 the
 * restaurant, 2 the taxi home, 30 the lose screen, 40 the win screen, and 10, 20, 31 and 41 the
 * analysis screen with different outcomes. Init sets the starting stage and either starts at once
 * or waits for the find-in-picture atlas. Flow switches screens and music for each stage. The
 * previous stage decides whether analysis goes through a loading transition.
 */
using System;
using UnityEngine;

public class FlowDate : MonoBehaviour
{
	public bool PostLoadingScreen { get; set; }

	/// <summary>
	/// The first instance hands itself to every screen so they can call back into the flow. Outside
	/// the editor, the taxi-home screen stops using fake scores.
	/// </summary>
	private void Awake()
	{
		if (FlowDate.Instance)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
		else
		{
			FlowDate.Instance = this;
			this.taxiToRestaurant.flowDate = this;
			this.restaurantFlow.flowDate = this;
			this.taxiHome.flowDate = this;
			this.winScreen.flowDate = this;
			this.loseScreen.flowDate = this;
			this.analysisScreen.flowDate = this;
		}
		this.vocalTools.SetupVoices();
		if (!Application.isEditor)
		{
			this.taxiHome.useFakeScores = false;
		}
	}

	/// <summary>
	/// Records the old stage, then advances by one, for example from 1 (restaurant) to 2 (taxi
	/// home).
	/// </summary>
	public void NextScreen()
	{
		this.previousInnerStage = this.innerStage;
		this.innerStage++;
		this.Flow(this.innerStage);
	}

	public void NextArea()
	{
		this.flowTop.NextArea();
	}

	/// <summary>
	/// Minigame 8, chosen by progression or by the debug override, needs its characters built
	/// first. StartFlow is registered as the AtlasCreated callback so the flow begins only after
	/// that finishes.
	/// </summary>
	public void Init(int inner)
	{
		this.innerStage = inner;
		int miniGame = Progression.GetMiniGame(true);
		if (miniGame == 8 || DebugPauseScreen.midDateEvent == 8)
		{
			this.restaurantFlow.findInPicture.findInPictureGame.AtlasCreated = new FindInPictureGame.EventHandler(this.StartFlow);
			this.restaurantFlow.findInPicture.findInPictureGame.MakeCharacters();
		}
		else
		{
			this.StartFlow();
		}
	}

	/// <summary>
	/// previousInnerStage changes only when the stage actually changes. A call from NextScreen
	/// therefore keeps the value that NextScreen already recorded.
	/// </summary>
	public void Flow(int inner)
	{
		if (inner != this.innerStage)
		{
			this.previousInnerStage = this.innerStage;
			this.innerStage = inner;
		}
		this.flowTop.innerStage = inner;
		switch (inner)
		{
		case 0:
			this.TurnOffScreens();
			NGUITools.SetActive(this.taxiToRestaurant.gameObject, true);
			Top.musicAudiosource.loop = true;
			// Music plays at a quarter of the user's volume during taxi rides and at full volume
			// in the restaurant.
			Top.musicAudiosource.volume = 0.25f * Top.volumeMusic;
			Top.musicAudiosource.Play();
			this.SetupDateStartAnalytics();
			if (Top.client.IsKittyPowers())
			{
				SmallKitty.kittyAway = true;
			}
			this.taxiToRestaurant.Populate();
			break;
		case 1:
			this.TurnOffScreens();
			NGUITools.SetActive(this.restaurantFlow.gameObject, true);
			Top.musicAudiosource.volume = 1f * Top.volumeMusic;
			this.restaurantFlow.stageNumber = 0;
			this.restaurantFlow.Populate();
			break;
		case 2:
			this.TurnOffScreens();
			NGUITools.SetActive(this.taxiHome.gameObject, true);
			Top.musicAudiosource.volume = 0.25f * Top.volumeMusic;
			this.taxiHome.Populate();
			break;
		case 10:
		case 20:
		case 31:
		case 41:
			// Coming from taxi home, lose or win, analysis waits for a loading transition that
			// calls OnTransitionOut. For example, 40 to 41 transitions, while other arrivals run
			// OnTransitionOut at once.
			if (this.previousInnerStage == 2 || this.previousInnerStage == 30 || this.previousInnerStage == 40)
			{
				Top.DoGameTransition(new LoadingScreen.EventHandler(this.OnTransitionOut));
			}
			else
			{
				this.OnTransitionOut();
			}
			OnlineHighScores.Instance.LoadFacebookPictures();
			break;
		case 30:
			this.TurnOffScreens();
			NGUITools.SetActive(this.loseScreen.gameObject, true);
			Top.musicAudiosource.Stop();
			this.loseScreen.Populate();
			break;
		case 40:
			this.TurnOffScreens();
			NGUITools.SetActive(this.winScreen.gameObject, true);
			Top.musicAudiosource.Stop();
			this.winScreen.Populate();
			break;
		default:
			Debug.LogError("Incorrect innerStage");
			break;
		}
	}

	private void TurnOffScreens()
	{
		NGUITools.SetActive(this.taxiToRestaurant.gameObject, false);
		NGUITools.SetActive(this.restaurantFlow.gameObject, false);
		NGUITools.SetActive(this.taxiHome.gameObject, false);
		NGUITools.SetActive(this.winScreen.gameObject, false);
		NGUITools.SetActive(this.loseScreen.gameObject, false);
		NGUITools.SetActive(this.analysisScreen.gameObject, false);
	}

	private void OnTransitionOut()
	{
		Top.musicAudiosource.volume = 1f * Top.volumeMusic;
		// Restarts the music as the looping gameshow clip unless that clip is already playing.
		if (!Top.musicAudiosource.isPlaying || (Top.musicAudiosource.isPlaying && Top.musicAudiosource.clip.name != "mu_exciting_gameshow"))
		{
			Top.musicAudiosource.Stop();
			Top.musicAudiosource.clip = (Resources.Load("audio/Assets_Music_Ambience/mu_exciting_gameshow") as AudioClip);
			Top.musicAudiosource.loop = true;
			Top.musicAudiosource.Play();
		}
		// Maps the analysis stage to a DateType: 10 successful, 20 rejected, 31 failed, 41 paired
		// off.
		switch (this.innerStage)
		{
		case 10:
			this.TurnOffScreens();
			NGUITools.SetActive(this.analysisScreen.gameObject, true);
			this.analysisScreen.howDateWent = DateType.Sucessful;
			this.analysisScreen.Populate();
			break;
		case 20:
			this.TurnOffScreens();
			NGUITools.SetActive(this.analysisScreen.gameObject, true);
			this.analysisScreen.howDateWent = DateType.Rejected;
			this.analysisScreen.Populate();
			break;
		case 31:
			this.TurnOffScreens();
			NGUITools.SetActive(this.analysisScreen.gameObject, true);
			this.analysisScreen.howDateWent = DateType.Failed;
			this.analysisScreen.Populate();
			break;
		case 41:
			this.TurnOffScreens();
			NGUITools.SetActive(this.analysisScreen.gameObject, true);
			this.analysisScreen.howDateWent = DateType.PairedOff;
			this.analysisScreen.Populate();
			break;
		default:
			Debug.LogError("Incorrect innerStage");
			break;
		}
	}

	/// <summary>
	/// Runs the current stage, then hides the loading screen and portrait maker and zeroes the
	/// date's coin spend.
	/// </summary>
	private void StartFlow()
	{
		this.Flow(this.innerStage);
		this.flowTop.loadingScreen.Hide();
		Top.PortraitMaker.TurnOff();
		this.coinsSpentOnDate = 0u;
	}

	/// <summary>
	/// Logs the date's starting details. Salon use and gift are reported as "Locked" until
	/// unlocked, and a negative dateGiftNumber counts as no gift.
	/// </summary>
	private void SetupDateStartAnalytics()
	{
		Top.Stats.Analytics.DateStarted();
		Top.Stats.Analytics.StartDateLength();
		Top.Stats.Analytics.AddDateCompleteParameter("Client Stereotype", Top.client.stereotypeText);
		Top.Stats.Analytics.AddDateCompleteParameter("Candidate Stereotype", Top.candidate.stereotypeText);
		Top.Stats.Analytics.AddDateCompleteParameter("Client Star Rating", Top.client.successLevel.ToString());
		Top.Stats.Analytics.AddDateCompleteParameter("Candidate Star Rating", Top.candidate.successLevel.ToString());
		Top.Stats.Analytics.AddDateCompleteParameter("Date Venue", this.GetDateVenueName());
		if (Progression.salonUnlocked)
		{
			Top.Stats.Analytics.AddDateCompleteParameter("Used Salon", Top.client.clientUsedSalon.ToString());
		}
		else
		{
			Top.Stats.Analytics.AddDateCompleteParameter("Used Salon", "Locked");
		}
		if (Progression.salonCheapGiftsUnlocked)
		{
			bool tookGift = Top.dateGiftNumber >= 0;
			Top.Stats.Analytics.AddDateCompleteParameter("Took Gift", tookGift.ToString());
		}
		else
		{
			Top.Stats.Analytics.AddDateCompleteParameter("Took Gift", "Locked");
		}
		// The compatibility grade comes from a fresh match of the client and candidate made just
		// for this report.
		MatchedCoupleInformation matchedCoupleInformation = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		CharacterMatcher characterMatcher = new CharacterMatcher();
		matchedCoupleInformation.client = Top.client;
		matchedCoupleInformation.candidate = Top.candidate;
		characterMatcher.MatchCharacters(Top.client, Top.candidate);
		matchedCoupleInformation.PopulateFromMatcher(characterMatcher);
		Top.Stats.Analytics.AddDateCompleteParameter("Compatibility Grade", matchedCoupleInformation.GetGradeFromRelationshipLevel());
	}

	private string GetDateVenueName()
	{
		// The venue enum value is the row index, and column 0 holds its name.
		return ConversationData.restaurant_names[(int)Top.dateVenue][0];
	}

	public Top flowTop;

	private static FlowDate Instance;

	public UIAtlas foodGifts;

	public UIAtlas outsideRestaurant;

	public UIAtlas loseScreenAtlas;

	public UIAtlas winScreenAtlas;

	public UIAtlas minigames;

	public UIAtlas gameshow;

	public AudioClip[] music;

	public TaxiToRestaurantScreen taxiToRestaurant;

	public RestaurantFlow restaurantFlow;

	public TaxiHomeScreen taxiHome;

	public WinScreen winScreen;

	public LoseScreen loseScreen;

	public Analysis analysisScreen;

	public VocalTools vocalTools;

	public RestaurantLoading restaurantLoading;

	/// <summary>
	/// Reset to zero each time StartFlow runs.
	/// </summary>
	public uint coinsSpentOnDate;

	private int innerStage;

	/// <summary>
	/// Compared in Flow to choose whether analysis needs a loading transition.
	/// </summary>
	private int previousInnerStage;
}
