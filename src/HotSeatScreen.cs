/*
 * Runs the matchmaking screen, where the current client is shown next to candidates browsed from a
 * list. Populate resets the panels and then takes one of three paths: the intro for a new client,
 * the client's reaction to the last date, or the candidate database. FillCandidate draws
 * Top.candidate and compares the two bios both ways, and the up and down buttons move
 * candidateSortNumber through Top.databaseList and redraw. Kicking a client costs coins, removes
 * the client from the queue and saves the game. State is shared through the static Top,
 * Progression and Player, plus pressedDateButton, which Date sets so that the next Populate takes
 * the reaction path.
 */
using System;
using UnityEngine;

public class HotSeatScreen : MonoBehaviour
{
	public void Populate()
	{
		// Populate first hides the buttons, the candidate panels and the kick dialog, and later
		// steps turn on only what the current state needs.
		NGUITools.SetActive(this.clientBio.stereoType.gameObject, false);
		NGUITools.SetActive(this.candidateBio.stereoType.gameObject, false);
		if (Progression.salonUnlocked)
		{
			NGUITools.SetActive(this.salonDoor.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(this.salonDoor.gameObject, false);
		}
		NGUITools.SetActive(this.nextButton.gameObject, false);
		NGUITools.SetActive(this.kickButton.gameObject, false);
		NGUITools.SetActive(this.backButton.gameObject, false);
		NGUITools.SetActive(this.clientIntro.skipButton.gameObject, false);
		NGUITools.SetActive(this.candidateBackground.gameObject, false);
		NGUITools.SetActive(this.candidateSprites.transform.parent.gameObject, false);
		NGUITools.SetActive(this.candidateForeground.gameObject, false);
		NGUITools.SetActive(this.kickClientGUI.gameObject, false);
		this.clientBubble.Hide();
		this.database.Populate();
		// The previous voice must be read before FillClient, because FillClient overwrites
		// Top.lastClientSpeechType with this client's voice. Reading it afterwards would make the
		// reroll loop compare the client with itself.
		var previousClientVoice = Top.lastClientSpeechType;
		this.FillClient();
		if (Top.client.newCharacter)
		{
			Top.client.newCharacter = false;
			if (!Top.client.usedInGame)
			{
				// Calls CreateSpeechType until the new client's voice differs from the previous
				// client's. usedInGame limits this reroll to the first time the client appears.
				while (Top.client.speechVoice == previousClientVoice)
				{
					SpeechType.CreateSpeechType(Top.client);
				}
				Top.lastClientSpeechType = Top.client.speechVoice;
				Top.client.usedInGame = true;
			}
			this.database.Hide();
			this.clientIntro.EnterClient();
			Debug.Log("first time");
		}
		else if (Top.clientChosen || this.pressedDateButton)
		{
			// Clearing the flag here makes one press of the date button affect only one Populate.
			this.pressedDateButton = false;
			this.database.Hide();
			this.clientIntro.ClientReactionToLastDate();
			Debug.Log("chosen");
		}
		else
		{
			this.BioTabOne();
			this.ShowDatabase();
			Debug.Log("not chosen");
		}
		// Resets browsing to the first candidate. ShowDatabase and the list labels read this
		// index.
		this.candidateSortNumber = 0;
		// Replaces the field's default of 50 with the price looked up by hash.
		this.kickClientCost = PriceHelper.GetPriceFromHash("#price_kick_client");
	}

	public void KickAndBackButton()
	{
		// Clients for which IsKittyPowers is true never get the kick button. Other clients get it
		// only when Progression.canKickClients allows it.
		if (!Top.client.IsKittyPowers())
		{
			NGUITools.SetActive(this.kickButton.gameObject, Progression.canKickClients);
		}
		else
		{
			NGUITools.SetActive(this.kickButton.gameObject, false);
		}
		// Once a client is chosen, going back is not offered.
		if (Top.clientChosen)
		{
			NGUITools.SetActive(this.backButton.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.backButton.gameObject, true);
		}
	}

	public void FillClient()
	{
		NGUITools.SetActive(this.clientForeground.gameObject, true);
		this.clientSprites.character = Top.client;
		this.clientSprites.GenerateCharacter();
		this.clientSprites.charAnim.ChangeExpression("happy player");
		this.clientSprites.charAnim.SnapPlayer();
		this.clientSprites.charAnim.playerIdles = true;
		this.clientBio.Populate(Top.client);
		this.clientBio.EmptyCompare();
		if (Top.client.facebookFriend)
		{
			// The picture lookup can return null, and in that case the picture frame is hidden
			// rather than left showing an old texture.
			Texture2D pictureForOnlineID = OnlineHighScores.Instance.GetPictureForOnlineID(Top.client.onlineID);
			if (pictureForOnlineID != null)
			{
				this.clientBioFBTexture.mainTexture = pictureForOnlineID;
				NGUITools.SetActive(this.clientBioFBTexture.transform.parent.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(this.clientBioFBTexture.transform.parent.gameObject, false);
			}
		}
		else
		{
			NGUITools.SetActive(this.clientBioFBTexture.transform.parent.gameObject, false);
		}
		// Record this client's voice so the next new client's reroll loop can avoid it. Populate
		// records it again after its reroll has settled the voice.
		Top.lastClientSpeechType = Top.client.speechVoice;
		// The number of broken hearts shown equals the strike count, and a count of zero hides the
		// whole group.
		if (Top.client.clientStrikes > 0)
		{
			this.clientBrokenHearts.noOfHearts = Top.client.clientStrikes;
			this.clientBrokenHearts.FillBrokenHearts();
			NGUITools.SetActive(this.clientBrokenHearts.gameObject, true);
		}
		else
		{
			NGUITools.SetActive(this.clientBrokenHearts.gameObject, false);
		}
		NGUITools.SetActive(this.clientSprites.gameObject, true);
	}

	public void PokeClient()
	{
		this.clientSprites.charAnim.anim.Stop();
		this.clientSprites.charAnim.anim.Play("characterAnim_poked01");
		this.flowDatingAgency.vocalTools.PlayClient("characterAnim_poked_");
		// Picks one of two clips with equal chance, so pokeSFX needs at least two entries.
		if (ToolBox.RandomBool())
		{
			this.audioSource.PlayOneShot(this.pokeSFX[0]);
		}
		else
		{
			this.audioSource.PlayOneShot(this.pokeSFX[1]);
		}
		Top.Stats.UpdateStat("Characters Poked");
		// The stat is read after it is incremented, so the achievement is requested on the 1000th
		// poke and on every poke after it.
		if (Top.Stats.GetStatValue("Characters Poked") >= 1000f)
		{
			Top.UnlockAchievement("#achievement25");
		}
	}

	public void FillCandidate()
	{
		Top.ShowTutorialMessage("#tutorial15");
		this.candidateSprites.character = Top.candidate;
		this.candidateSprites.GenerateCharacter();
		this.candidateSprites.charAnim.DontBlink();
		this.candidateSprites.charAnim.idleAnimate = false;
		if (Top.candidate.facebookFriend)
		{
			// Candidates with the friend flag record their custom first name, and other candidates
			// record firstName.
			MiniConvTools.lastCandidateName = Top.candidate.customFirstName;
			Texture2D pictureForOnlineID = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);
			if (pictureForOnlineID != null)
			{
				NGUITools.SetActive(this.candidateBioFBTexture.transform.parent.gameObject, true);
				this.candidateBioFBTexture.mainTexture = pictureForOnlineID;
			}
			else
			{
				NGUITools.SetActive(this.candidateBioFBTexture.transform.parent.gameObject, false);
			}
		}
		else
		{
			MiniConvTools.lastCandidateName = Top.candidate.firstName;
			NGUITools.SetActive(this.candidateBioFBTexture.transform.parent.gameObject, false);
		}
		this.candidateBio.Populate(Top.candidate);
		// Compare runs in both directions so that each bio is marked against the other character.
		this.clientBio.Compare(Top.client, Top.candidate);
		this.candidateBio.Compare(Top.candidate, Top.client);
		// A bad date shows three strikes instead of the candidate's hearts. candidateCross is
		// hidden in both branches.
		if (Top.candidate.candidateBadDate)
		{
			NGUITools.SetActive(this.candidateCross.gameObject, false);
			NGUITools.SetActive(this.candidateHearts.gameObject, true);
			this.candidateHearts.ThreeStrikes();
		}
		else
		{
			NGUITools.SetActive(this.candidateCross.gameObject, false);
			if (Top.candidate.candidateHearts > 0)
			{
				this.candidateHearts.noOfHearts = Top.candidate.candidateHearts;
				this.candidateHearts.Fill();
				NGUITools.SetActive(this.candidateHearts.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(this.candidateHearts.gameObject, false);
			}
		}
		// The date button appears only for a suitable candidate without a bad date, and the
		// client's expression follows the same test.
		if (Top.candidate.candidateSuitableMatch && !Top.candidate.candidateBadDate)
		{
			NGUITools.SetActive(this.unsuitableStamp.gameObject, false);
			NGUITools.SetActive(this.dateButton.gameObject, true);
			this.clientSprites.charAnim.ChangeExpression("happy player");
		}
		else
		{
			NGUITools.SetActive(this.unsuitableStamp.gameObject, true);
			NGUITools.SetActive(this.dateButton.gameObject, false);
			this.clientSprites.charAnim.ChangeExpression("default player");
		}
		// The display is 1-based: index 0 shows "1/" next to the total from
		// Progression.databaseSize.
		this.listNumberLabel.text = this.candidateSortNumber + 1 + "/";
		this.listTotalLabel.text = Progression.databaseSize.ToString();
		// The arrows hide at the ends of the list. Index 0 hides the up arrow and index
		// databaseSize - 1 hides the down arrow.
		if (this.candidateSortNumber <= 0)
		{
			NGUITools.SetActive(this.upListButton.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.upListButton.gameObject, true);
		}
		if (this.candidateSortNumber >= Progression.databaseSize - 1)
		{
			NGUITools.SetActive(this.downListButton.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(this.downListButton.gameObject, true);
		}
		NGUITools.SetActive(this.database.gameObject, false);
		NGUITools.SetActive(this.candidateBackground, true);
		NGUITools.SetActive(this.candidateSprites.transform.parent.gameObject, true);
		NGUITools.SetActive(this.candidateForeground, true);
		// Runs last so the kick and back buttons match the state after the candidate view is
		// drawn.
		this.KickAndBackButton();
	}

	public void UpListButton()
	{
		this.candidateSortNumber--;
		if (this.candidateSortNumber <= 0)
		{
			this.candidateSortNumber = 0;
		}
		Top.candidate = Top.databaseList[this.candidateSortNumber];
		this.FillCandidate();
		this.audioSource.PlayOneShot(this.browseAudio[1]);
	}

	public void DownListButton()
	{
		this.candidateSortNumber++;
		if (this.candidateSortNumber >= Progression.databaseSize)
		{
			this.candidateSortNumber = Progression.databaseSize;
		}
		// Top.candidate must be replaced before FillCandidate, which reads it.
		Top.candidate = Top.databaseList[this.candidateSortNumber];
		this.FillCandidate();
		this.audioSource.PlayOneShot(this.browseAudio[0]);
	}

	public void ShowDatabase()
	{
		this.clientSprites.charAnim.ChangeExpression("default player");
		// The database tab follows the current browsing position.
		this.database.databaseTabs.GoToTab(this.candidateSortNumber);
		this.clientBio.EmptyCompare();
		NGUITools.SetActive(this.candidateBackground.gameObject, false);
		NGUITools.SetActive(this.candidateSprites.transform.parent.gameObject, false);
		NGUITools.SetActive(this.candidateForeground.gameObject, false);
		this.database.Show();
		this.KickAndBackButton();
	}

	public void BackToDatabaseAudio()
	{
		this.flowDatingAgency.flowTop.sfxAudioSource.PlayOneShot(this.backAudio);
	}

	public void Date()
	{
		// The next Populate reads this flag to show the client's reaction instead of the database.
		this.pressedDateButton = true;
		bool firstDate = false;
		if (Player.DatesCompleted() == 0)
		{
			firstDate = true;
		}
		string text = string.Format("{0} {1}", Top.candidate.firstName, Top.candidate.lastName);
		// On the first date, meaning no dates completed yet, only the candidate whose "first last"
		// name equals clientDatabaseMatchingCharacter can be dated. After that, any candidate
		// passes.
		if (!firstDate || text == Top.client.clientDatabaseMatchingCharacter)
		{
			Top.lastDateType = DateType.ReturnFromAreYouSure;
			this.flowDatingAgency.NextScreen();
			this.flowDatingAgency.DateSelectAudio();
		}
		else
		{
			// Otherwise a message is shown from row #kittyhotseat01, taking column 2 with
			// @CharacterName replaced by the expected match.
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			string rowid = "#kittyhotseat01";
			string[] rowFromID = ConversationData.GetRowFromID(rowid, ConversationData.kitty_hud_messages);
			string message = rowFromID[2];
			message = message.Replace("@CharacterName", Top.client.clientDatabaseMatchingCharacter);
			string hudExpression = Top.Kitty.GetHUDExpression(rowid);
			Top.Kitty.ShowMessage(message, hudExpression, kittyMessageUI);
		}
	}

	public void BackToLobby()
	{
		this.flowDatingAgency.BackToLobby();
		this.BackToDatabaseAudio();
	}

	public void ShowKickGUI()
	{
		this.clientBio.Hide();
		NGUITools.SetActive(this.candidateBackground.gameObject, false);
		NGUITools.SetActive(this.candidateSprites.transform.parent.gameObject, false);
		NGUITools.SetActive(this.candidateForeground.gameObject, false);
		this.database.Hide();
		this.clientSprites.charAnim.ChangeExpression("worried player");
		NGUITools.SetActive(this.kickButton.gameObject, false);
		NGUITools.SetActive(this.backButton.gameObject, false);
		NGUITools.SetActive(this.kickClientGUI.gameObject, true);
		this.flowDatingAgency.audioSource.PlayOneShot(this.kickAudio);
	}

	public void HideKickGui()
	{
		this.clientBio.Show();
		this.audioSource.PlayOneShot(this.bioAppearAudio);
		// Rebuilds the whole screen after the kick dialog closes, so every element goes back
		// through Populate's reset.
		this.Populate();
	}

	public void KickClient()
	{
		// The uint price is cast to int for the coin check.
		if (Player.HasEnoughCoins((int)this.kickClientCost))
		{
			// The queue shrinks by one but never below 1. For example, 3 becomes 2 and the
			// client-creation time is stamped, while 1 stays 1.
			if (Top.queueSize == 3)
			{
				Player.lastClientCreatedDateTime = DateTime.UtcNow;
			}
			if (Top.queueSize > 1)
			{
				Top.queueSize--;
			}
			// These flags tell the lobby to refill and not to be skipped, and they clear the
			// chosen state for the next client.
			Top.skipLobby = false;
			Top.refillLobby = true;
			Top.clientChosen = false;
			Top.RemoveCoinsFromPlayer(this.kickClientCost);
			Top.queueList.Remove(Top.client);
			// Saves only after the coins and the queue have both changed.
			Player.SaveGame();
			this.database.Hide();
			NGUITools.SetActive(this.clientSprites.gameObject, false);
			NGUITools.SetActive(this.pokeButton.gameObject, false);
			// KickAndBackButton may turn the kick button back on, so it is hidden again right
			// after. The back button shows because clientChosen was just cleared.
			this.KickAndBackButton();
			NGUITools.SetActive(this.kickButton.gameObject, false);
			NGUITools.SetActive(this.kickClientGUI.gameObject, false);
			NGUITools.SetActive(this.clientBrokenHearts.gameObject, false);
			Top.lastDateType = DateType.GenericLines;
			this.flowDatingAgency.audioSource.PlayOneShot(this.flowDatingAgency.moneyAudio);
		}
		else
		{
			KittyMessageUI kittyMessageUI = KittyMessageUI.MakeDefault();
			kittyMessageUI.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.ShowComment("#kitty_not_enough_coins", kittyMessageUI);
		}
	}

	public void ResetDatabaseForNewClient()
	{
		this.database.ResetForNewClient();
	}

	public void BioTabOne()
	{
		this.clientBio.bioTabs.TabOne();
		this.candidateBio.bioTabs.TabOne();
		this.audioSource.PlayOneShot(this.tabAudio[this.ChooseSFX2()]);
	}

	public void BioTabTwo()
	{
		this.clientBio.bioTabs.TabTwo();
		this.candidateBio.bioTabs.TabTwo();
		this.audioSource.PlayOneShot(this.tabAudio[this.ChooseSFX2()]);
	}

	public void BioTabThree()
	{
		this.clientBio.bioTabs.TabThree();
		this.candidateBio.bioTabs.TabThree();
		this.audioSource.PlayOneShot(this.tabAudio[this.ChooseSFX2()]);
	}

	public void BioTabFour()
	{
		this.clientBio.bioTabs.TabFour();
		this.candidateBio.bioTabs.TabFour();
		this.audioSource.PlayOneShot(this.tabAudio[this.ChooseSFX2()]);
	}

	public int ChooseSFX()
	{
		// Returns the entry after the current position and reshuffles the array in place when the
		// position passes the end. For example, with {0,1,2} at position 2, result is 2, the
		// position wraps to 0 after a shuffle, and if the new first entry is 2 the method recurses
		// to move one step further.
		int result = this.selectionAudioSFX[this.selectionSFXPlayed];
		this.selectionSFXPlayed++;
		if (this.selectionSFXPlayed > this.selectionAudioSFX.Length - 1)
		{
			ToolBox.ShuffleThisArray<int>(ref this.selectionAudioSFX);
			this.selectionSFXPlayed = 0;
		}
		if (this.selectionAudioSFX[this.selectionSFXPlayed] == result)
		{
			return this.ChooseSFX();
		}
		return this.selectionAudioSFX[this.selectionSFXPlayed];
	}

	public int ChooseSFX2()
	{
		// Alternates on each call: the first call returns 0, then 1, then 0, and so on. tabAudio
		// therefore needs two clips.
		this.selectSFX = !this.selectSFX;
		if (this.selectSFX)
		{
			return 0;
		}
		return 1;
	}

	public FlowDatingAgency flowDatingAgency;

	public ClientIntro clientIntro;

	public GameObject candidateBackground;

	public GameObject candidateForeground;

	public GameObject clientForeground;

	public GameObject kickClientGUI;

	public GameObject unsuitableStamp;

	public AudioSource audioSource;

	public UISprite background;

	public UISprite salonDoor;

	public CandidateDatabase database;

	public CharacterBody clientSprites;

	public CharacterBody candidateSprites;

	public SpeechBubble clientBubble;

	public Bio clientBio;

	public Bio candidateBio;

	public HotSeatHearts candidateHearts;

	public HotSeatHearts clientBrokenHearts;

	public UITexture clientBioFBTexture;

	public UITexture candidateBioFBTexture;

	public UISprite candidateCross;

	public UIButton upListButton;

	public UIButton downListButton;

	public UILabel listNumberLabel;

	public UILabel listTotalLabel;

	/// <summary>
	/// A 0-based index into Top.databaseList, kept within range by the arrow buttons and their
	/// visibility.
	/// </summary>
	public int candidateSortNumber;

	public UIButton backButton;

	public UIButton kickButton;

	public UIButton dateButton;

	public UIButton pokeButton;

	public UIButton nextButton;

	public AudioClip kickAudio;

	public AudioClip[] pokeSFX;

	public AudioClip[] tabAudio;

	public AudioClip[] browseAudio;

	public AudioClip[] attrubuteAudio;

	public AudioClip[] genderAudio;

	public AudioClip backAudio;

	public AudioClip databaseEnter;

	public AudioClip bioAppearAudio;

	/// <summary>
	/// This default applies until Populate replaces it with the hashed price.
	/// </summary>
	private uint kickClientCost = 50u;

	private int selectionSFXPlayed;

	/// <summary>
	/// The pool of clip indices that ChooseSFX walks through and reshuffles.
	/// </summary>
	private int[] selectionAudioSFX = new int[]
	{
		0,
		1,
		2
	};

	private bool selectSFX;

	/// <summary>
	/// Set by Date and consumed by the next Populate.
	/// </summary>
	private bool pressedDateButton;
}
