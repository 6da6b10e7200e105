/*
 * Lets the player pick a date restaurant from a set of envelopes. Populate lays out up to twelve
 * envelopes, one per unlocked restaurant, and shows an intro message. The finish callback of that
 * message starts CloseEnvelopes, which animates the rows in turn and hands off to the shuffle
 * coroutine. That coroutine moves envelopes between slots several times before enabling input. A
 * press fades the other envelopes and moves the chosen one to the centre; Update opens it once the
 * move ends, and ChooseRestaurant copies the pick into Top and advances the flow. lockedLevel, the
 * shuffle arrays and positionArray are shared by these steps, so Populate must run before any of
 * them.
 */
using UnityEngine;
using System.Collections;

public class EnvelopeScreen : MonoBehaviour
{
    /// <summary>
    /// Size of the envelope pool and of the arrays built from it; envelopes past the unlocked
    /// restaurant count are disabled rather than removed.
    /// </summary>
    private const int numberOfEnvelopes = 12;
    private const float startTime = 3.0f;

    public FlowDatingAgency flowDatingAgency;
    public GameObject envelopeParent;
    public Envelope envelopePrefab;
    public UISprite background;
    public UIButton continueButton;
    public UILabel restaurantNameLabel;
    public GameObject handPointerObject;
    public Lamp backgroundLamps;
    public Neon backgroundNeon;
    public AudioSource shuffleLoop;
    public AudioSource audioSource;
    public AudioClip[] envelopeAudio;
    public AudioClip[] closeEnvelopeAudio;
    public AudioClip[] envelopeShuffleAudio;

    /// <summary>
    /// Read position inside selectionAudioSFX for ChooseSFX; it wraps back to 0 after the last
    /// entry.
    /// </summary>
    private int selectionSFXPlayed;
    /// <summary>
    /// Flipped on each ChooseSFX2 call, so successive rows alternate between the two close clips.
    /// </summary>
    private bool selectSFX;
    public EnvelopePositioner[] envelopeConfigurations;

    public Color easyColour = Color.green;
    public Color mediumColour = Color.yellow;
    public Color hardColour = Color.red;

    public float timeforShuffle = 0.5f;
	
    public float shuffleDelay = 0.25f;

    private int numberOfShuffles = 3;
    private int shuffleNumber;

    /// <summary>
    /// Number of envelopes in play, reset in Populate to the count of unlocked restaurants; it
    /// bounds the shuffle, the row closing and the configuration lookup.
    /// </summary>
    private int lockedLevel = 12;
    /// <summary>
    /// These values index envelopeShuffleAudio, so that array needs at least four clips.
    /// </summary>
    private int[] selectionAudioSFX = new int[] { 0, 1, 2, 3 };
    private Envelope[] envelopes = new Envelope[numberOfEnvelopes];
    /// <summary>
    /// Envelope counts for the first, second and third rows, copied from the chosen
    /// EnvelopePositioner.
    /// </summary>
    private int[] envelopesOnRowArray = new int[3];
    /// <summary>
    /// Entry k is where slot k sits; envelopes reach slots through envelopeShuffleArray.
    /// </summary>
    private Vector3[] positionArray = new Vector3[numberOfEnvelopes];

    private Envelope selectedEnvelope;

    private bool openedEnvelope = false;

    /// <summary>
    /// envelopeShuffleArray[i] is the slot that envelope i moves to next;
    /// previousEnvelopeShuffleArray keeps the last round for comparison.
    /// </summary>
    private int[] envelopeShuffleArray;
    private int[] previousEnvelopeShuffleArray;

    private KittyMessageUI kittyMessageNormalUI;
    private KittyMessageUI kittyMessageTapUI;

    /// <summary>
    /// Set when Populate finds another message still open; Update then shows the intro as soon as
    /// that message closes.
    /// </summary>
    private bool delayedStart;

    /// <summary>
    /// Polls two one-shot conditions each frame. openedEnvelope stops the open coroutine from
    /// starting again while the same stopped envelope stays selected.
    /// </summary>
    void Update()
    {
        if (delayedStart && !Top.IsKittyMessageOpen())
        {
            ShowKittyIntroMessage();
            delayedStart = false;
        }
        if (selectedEnvelope != null && !selectedEnvelope.IsMoving && !openedEnvelope)
        {
            openedEnvelope = true;
            StartCoroutine(OpenSelectedEnvelope(0.15f));
        }
    }

	/// <summary>
	/// Resets state for a fresh visit. Envelopes are created only on first use and reused
	/// afterwards; each is reset and given a depth of i*10 (0, 10, ... 110).
	/// </summary>
	public void Populate()
	{
        Top.ShowTutorialMessage("#tutorial21");
        lockedLevel = Progression.restaurantsUnlocked.Count;

        // Initialise Variables
        shuffleNumber = 0;
        selectedEnvelope = null;
        openedEnvelope = false;

        // Shuffle Info Setup
        envelopeShuffleArray = new int[lockedLevel];
        // Both arrays start as the identity arrangement, with envelope i in slot i, so the first
        // shuffle is compared against the starting layout.
        previousEnvelopeShuffleArray = new int[lockedLevel];

        for (int i = 0; i < envelopeShuffleArray.Length; i++)
        {
            envelopeShuffleArray[i] = i;
        }

        CopyEnvelopeArrayToPrevious();
        ToolBox.ShuffleThisArray(ref selectionAudioSFX);

		numberOfShuffles = 3;
        
		for(int i = 0; i < numberOfEnvelopes; i++)
		{
            if (envelopes[i] == null)
            {
                GameObject envelopeObj = NGUITools.AddChild(envelopeParent, envelopePrefab.gameObject);
                envelopes[i] = envelopeObj.GetComponent<Envelope>();
            }
            envelopes[i].ResetEnvelope();
			envelopes[i].UpdateDepth(i * 10);
		}

        // Must run before the loop below, which reads positionArray for all twelve envelopes.
        SetupPositions();

        // Set the initial positions of the envelopes
        for (int i = 0; i < numberOfEnvelopes; i++)
        {
            envelopes[i].transform.localPosition = positionArray[i];
        }

        AssignVenuesToEnvelopes();

        // Disable all envelopes until the shuffle starts
        DisableEnvelopeButtons();

        kittyMessageNormalUI = KittyMessageUI.MakeHUD();
        kittyMessageNormalUI.position = KittyMessageScreenPosition.TopCenter;
        
        kittyMessageTapUI = KittyMessageUI.MakeDefault();
        kittyMessageTapUI.position = KittyMessageScreenPosition.TopCenter;

        // The intro is shown now or deferred to Update; its finish callback drives the rest of the
        // sequence.
        if (!Top.IsKittyMessageOpen())
        {
            ShowKittyIntroMessage();
        }
        else
        {
            delayedStart = true;
        }

        // Hide Continue Button
        NGUITools.SetActive(continueButton.gameObject, false);
        NGUITools.SetActive(handPointerObject, false);
        NGUITools.SetActive(restaurantNameLabel.gameObject, false);
	}

    public void ChooseRestaurant()
    {
        // Relies on selectedEnvelope having been set by EnvelopePressed. The stat key is the first
        // column of the venue's name row plus " Restaurant".
        Top.dateVenue = selectedEnvelope.dateLocation;
        Top.dateVenueDifficulty = selectedEnvelope.DifficultyLevel;

        // The date-select sound plays only while the salon is locked, the same condition under
        // which NextScreenInFlow skips the fade.
        if(!Progression.salonUnlocked)
		{
			flowDatingAgency.DateSelectAudio();
		}
        
		string restaurant = ConversationData.restaurant_names[Top.dateVenue][0] + " Restaurant";
		Top.Stats.UpdateStat(restaurant);
		
        NextScreenInFlow();
    }

    public void DisableEnvelopeButtons()
    {
        // Covers all twelve envelopes, including the disabled ones.
        for (int i = 0; i < envelopes.Length; i++)
        {
            envelopes[i].collider.enabled = false;
        }
    }

    public void EnableEnvelopeButtons()
    {
        for (int i = 0; i < envelopes.Length; i++)
        {
            envelopes[i].collider.enabled = true;
        }
    }

    // onPress event on the envelope
    public void EnvelopePressed(Envelope envelope)
    {
		// Before any date is completed, only the envelope with dateLocation 1 is accepted. Any
		// other press shows #kittyenvelope02, and when that finishes OnMessageFinished brings back
		// the call to action.
		bool ignoreLocations = false;
		
		if(Player.DatesCompleted() == 0)
		{
			ignoreLocations = true;
		}
		
		if(!ignoreLocations || envelope.dateLocation == 1)
		{
			NGUITools.SetActive(handPointerObject, false);

	        // Input stays off from here on, so a second envelope cannot be picked during the
	        // reveal.
	        DisableEnvelopeButtons();

	        audioSource.PlayOneShot(envelopeAudio[0]);

	        selectedEnvelope = envelope;
	
	        restaurantNameLabel.text = envelope.dateVenue;
	
	        Top.Kitty.ForceHide();

	        // The other envelopes fade while the chosen one travels to (0, -10, 0) over 0.5s;
	        // Update opens it once that move has stopped.
	        for (int i = 0; i < numberOfEnvelopes; i++)
	        {
	            if (envelopes[i] != selectedEnvelope)
	            {
	                envelopes[i].FadeOut();
	            }
	            else
	            {
	                envelopes[i].MoveToPosition(new Vector3(0f, -10f, 0f), 0.5f, false);
	            }
	        }
		}
		else
		{
			KittyMessageUI kittyMessageCentre = KittyMessageUI.MakeDefault();
            kittyMessageCentre.position = KittyMessageScreenPosition.MiddleCenter;
			Top.Kitty.MessageFinished = OnMessageFinished;
			Top.Kitty.ShowHUD("#kittyenvelope02", kittyMessageCentre);
		}
    }

    public void RevealRestaurantNameLabel()
    {
        // The label text was already set from the envelope's venue when it was pressed.
        NGUITools.SetActive(restaurantNameLabel.gameObject, true);
        restaurantNameLabel.animation.Play("generalBounceIn");
        audioSource.PlayOneShot(envelopeAudio[2]);
    }

    public IEnumerator DoFinalAnimationSteps()
    {
        if (!Top.client.IsKittyPowers())
        {
            // With kitty powers off, it picks one of six lines from columns 4 to 9 of this row,
            // because Random.Range(0, 6) yields 0 to 5. Column 3 supplies the expression. The
            // continue button appears after 0.75s; with powers on it appears at once.
            string[] row = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary["#kitty_restaurant_chosen"]];
            string line = row[4 + Random.Range(0, 6)];
            line = line.Replace("@RestaurantName", selectedEnvelope.dateVenue);
            string expression = row[3];
            Top.Kitty.ShowMessage(line, expression, kittyMessageNormalUI);
            yield return new WaitForSeconds(0.75f);
        }

        NGUITools.SetActive(continueButton.gameObject, true);
    }

    private void ShowKittyIntroMessage()
    {
        string text = (string)ConversationData.englishText["#kittyenvelope03"];
        string expression = Top.Kitty.GetHUDExpression("#kittyenvelope03"); 
        Top.Kitty.ShowTitleMessage(text, expression, new Vector3(0f, 222f, 0f));
        // Registering OnIntroMessageFinished here means tapping through the intro starts the
        // envelope closing.
        Top.Kitty.MessageFinished = OnIntroMessageFinished;
        Top.Kitty.MakeCurrentMessageGlitzy();
        Top.Kitty.EnableTapToContinue();
    }
    /// <summary>
    /// Walks envelopes in index order one row at a time. Example: lockedLevel 5 with rows 3, 2, 0
    /// animates envelopes 0 to 2, waits 0.75s, animates 3 and 4, waits, and stops. The row counts
    /// are expected to add up to lockedLevel so the loop ends within the three rows.
    /// </summary>
    private IEnumerator CloseEnvelopes()
    {
        // Close envelopes in order of row, top - bottom
        int envelopesAnimated = 0;
        int row = 0;
        while (envelopesAnimated < lockedLevel)
        {
            int rowAmount = envelopesOnRowArray[row];
            for (int i = envelopesAnimated; i < (envelopesAnimated + rowAmount); i++)
            {
                envelopes[i].FlagEnterAnimation();
            }
            envelopesAnimated += rowAmount;
            row++;
            audioSource.PlayOneShot(closeEnvelopeAudio[ChooseSFX2()]);
            yield return new WaitForSeconds(0.75f);
        }

        // About a second passes before shuffling, with the message hidden halfway through.
        yield return new WaitForSeconds(0.5f);
        Top.Kitty.ForceHide();
        yield return new WaitForSeconds(0.5f);
        StartShuffle();
    }

    private void AssignVenuesToEnvelopes()
    {
        // Unlocked restaurant ids are shuffled, then envelope i takes id venueIndexes[i] with its
        // flag, name (column 1) and difficulty (column 2). A warning icon marks venues found in
        // the candidate's visited list.
        int[] venueIndexes = new int[Progression.restaurantsUnlocked.Count];

        for (int i = 0; i < venueIndexes.Length; i++ )
        {
            venueIndexes[i] = Progression.restaurantsUnlocked[i];
        }
        ToolBox.ShuffleThisArray(ref venueIndexes);

        for (int i = 0; i < venueIndexes.Length; i++)
        {
            int venueIndex = venueIndexes[i];

            envelopes[i].SetFlag(GetFlagForVenueID(venueIndex));
            envelopes[i].dateLocation = venueIndex;
            envelopes[i].dateVenue = (string)ConversationData.restaurant_names[venueIndex][1];
            envelopes[i].SetDifficultyLevel(GetDifficultyLevelFromString((string)ConversationData.restaurant_names[venueIndex][2]));

            //here we check to see if it has been visited 
            for (int j = 0; j < Top.candidate.candidateVisitedRestaurants.Length; j++)
            {
                if (Top.candidate.candidateVisitedRestaurants[j] == venueIndex)
                {
                    envelopes[i].ShowWarningIcon();
                    break;
                }
            }
        }
        // Only the first unlocked-count envelopes get venues; the remaining ones are disabled.
        for (int i = venueIndexes.Length; i < numberOfEnvelopes; i++)
        {
            envelopes[i].Disable();
        }
    }

    private string GetFlagForVenueID(int venueID)
    {
        // Venue ids 1 to 12 map to flag sprite names; any other id yields an empty string.
        switch (venueID)
        {
            case 1:
                return "flag_british";
            case 2:
                return "flag_french";
            case 3:
                return "flag_american";
            case 4:
                return "flag_italian";
            case 5:
                return "flag_chinese";
            case 6:
                return "flag_jamacian";
            case 7:
                return "flag_spanish";
            case 8:
                return "flag_indian";
            case 9:
                return "flag_german";
            case 10:
                return "flag_japanese";
            case 11:
                return "flag_greek";
            case 12:
                return "flag_swedish";
            default:
                return string.Empty;
        }

    }

    private int GetDifficultyLevelFromString(string str)
    {
        if(str == "Easy")
		{
			return 1;
		}
		else if(str == "Medium")
		{
			return 2;
		}
		else if(str == "Hard")
		{
			return 3;
		}
        
        // Default
        return 1;
    }

    private void StartShuffle()
    {        
        // Disable envelope buttons so that we can't press one during the shuffle.
        DisableEnvelopeButtons();

        // The loop sound runs for the whole sequence and is stopped by the coroutine after the
        // last round.
        shuffleLoop.Play();

        // Shuffle the envelopes in locked level only
        StartCoroutine(ShuffleEnvelopesCoroutine());
    }

    private void ShuffleEnvelopes(float timeToReachTarget)
    {
        // Below six envelopes the loop reshuffles while any envelope would land in the slot it
        // held last round, so every one visibly moves; from six up, the first shuffle is kept.
        // Example: with previous {0,1,2}, a draw of {1,0,2} is rejected because envelope 2 keeps
        // slot 2, and {1,2,0} is accepted.
        do
        {
            ToolBox.ShuffleThisArray(ref envelopeShuffleArray);
        }
        while (CompareEnvelopArrays() && lockedLevel < 6);
        CopyEnvelopeArrayToPrevious();

        // Shuffle the actual envelopes using the envelope array to set the correct target position
        for (int i = 0; i < envelopeShuffleArray.Length; i++)
        {
            // Only the first lockedLevel envelopes move, because the array has that length.
            envelopes[i].MoveToPosition(positionArray[envelopeShuffleArray[i]], timeToReachTarget, true);
        }

        // This counter ends ShuffleEnvelopesCoroutine; Populate resets it.
        shuffleNumber++;
        audioSource.PlayOneShot(envelopeShuffleAudio[ChooseSFX()]);
    }

    private IEnumerator ShuffleEnvelopesCoroutine()
    {
        // Runs numberOfShuffles rounds (3 from Populate), each waiting for the move plus
        // shuffleDelay; with the defaults that is 3 × 0.75 = 2.25s.
        while (shuffleNumber < numberOfShuffles)
        {
            ShuffleEnvelopes(timeforShuffle);
			yield return new WaitForSeconds(timeforShuffle + shuffleDelay);
        }
        EnableEnvelopeButtons();
        shuffleLoop.Stop();
        audioSource.PlayOneShot(envelopeAudio[4]);
        ShowKittyCallToAction();
		
		// On the first date the hand pointer sits on the venue-1 envelope, the only one
		// EnvelopePressed accepts then.
		if(Player.DatesCompleted() == 0)
		{
			for(int i = 0; i < envelopes.Length; i++)
			{
				if(envelopes[i].dateLocation == 1)
				{
					NGUITools.SetActive(handPointerObject, true);
					handPointerObject.transform.localPosition = envelopes[i].transform.localPosition;
					break;
				}
			}
		}
    }

    private IEnumerator OpenSelectedEnvelope(float delay)
    {
        // Started only from Update, after the selected envelope stops moving.
        yield return new WaitForSeconds(delay);
        selectedEnvelope.OpenEnvelope();
        selectedEnvelope.FlagExitAnimation();
        backgroundLamps.enabled = true;
        audioSource.PlayOneShot(envelopeAudio[1]);
    }

    private void SetupPositions()
    {
        // Picks the EnvelopePositioner whose GameObject name parses as an integer equal to
        // lockedLevel, for example one named "5" for five restaurants. With no match it only logs,
        // and positionArray and the row counts keep their earlier values.
        EnvelopePositioner envelopeConfiguration = null;

        // Work out which envelope configuration to use
        for (int i = 0; i < envelopeConfigurations.Length; i++)
        {
            int confingAmount;
            if (int.TryParse(envelopeConfigurations[i].name, out confingAmount))
            {
                if (confingAmount == lockedLevel)
                {
                    envelopeConfiguration = envelopeConfigurations[i];
                    break;
                }
            }
        }


        if (envelopeConfiguration != null)
        {
            positionArray = envelopeConfiguration.GetPositions();

            // Set the initial positions of the envelopes
            for (int i = 0; i < lockedLevel; i++)
            {
                envelopes[i].transform.localPosition = positionArray[i];
            }

            envelopesOnRowArray[0] = envelopeConfiguration.row1Amount;
            envelopesOnRowArray[1] = envelopeConfiguration.row2Amount;
            envelopesOnRowArray[2] = envelopeConfiguration.row3Amount;
        }
        else
        {
            Debug.Log("Error in envelope screen - positioning envelopes");
        }

    }

    private void OnIntroMessageFinished(string hash)
    {
        // Clearing the callback before starting the coroutine keeps later messages from restarting
        // the close sequence.
        Top.Kitty.MessageFinished = null;
        StartCoroutine(CloseEnvelopes());
    }

    private void ShowKittyCallToAction()
    {
        // Shown after shuffling ends and again after a rejected first-date press.
        string text = (string)ConversationData.englishText["#kittyenvelope01"];
        string expression = Top.Kitty.GetHUDExpression("#kittyenvelope01");
        Top.Kitty.ShowTitleMessage(text, expression, TopKittyMessage.TopCenterPosition);
        Top.Kitty.MakeCurrentMessageGlitzy();
    }

    // Kitty message handler events
    private void OnMessageFinished(string hash)
    {
        // The callback is cleared first; only #kittyenvelope02 leads back to the call to action.
        Top.Kitty.MessageFinished = null;
        if(hash == "#kittyenvelope02")
		{
			ShowKittyCallToAction();
		}
    }

    private void NextScreenInFlow()
    {
        Top.Kitty.ForceHide(false);
        
        // With the salon locked it advances at once; otherwise the overlay fades and OnFadeHalfway
        // advances at its midpoint.
        if (!Progression.salonUnlocked)
        {
            flowDatingAgency.NextScreen();
        }
        else
        {
            flowDatingAgency.fadeOverlay.FadeHalfway = OnFadeHalfway;
            flowDatingAgency.fadeOverlay.Populate();
        }
    }

    private void OnFadeHalfway()
    {
        // Cleared first so that a later use of the overlay does not call this handler again.
        flowDatingAgency.fadeOverlay.FadeHalfway = null;
        flowDatingAgency.NextScreen();
    }

    private bool CompareEnvelopArrays()
    {
        // Returns true as soon as any index matches, that is, when at least one envelope would
        // stay in place.
        for (int i = 0; i < envelopeShuffleArray.Length; i++)
        {
            if (envelopeShuffleArray[i] == previousEnvelopeShuffleArray[i])
            {
                return true;
            }
        }

        return false;
    }

    private void CopyEnvelopeArrayToPrevious()
    {
        for (int i = 0; i < envelopeShuffleArray.Length; i++)
        {
            previousEnvelopeShuffleArray[i] = envelopeShuffleArray[i];
        }
    }

    public int ChooseSFX()
    {
        // Reads the entry at the position, steps on, and reshuffles the bag when it runs out. It
        // returns the entry after the one read and recurses when the reshuffle puts the just-read
        // value first. Example: bag {2,0,3,1} at position 0 reads 2, moves to 1 and returns 0.
        int selectedSFX = selectionAudioSFX[selectionSFXPlayed];

        selectionSFXPlayed++;

        if (selectionSFXPlayed > selectionAudioSFX.Length - 1)
        {
            ToolBox.ShuffleThisArray(ref selectionAudioSFX);
            selectionSFXPlayed = 0;
        }

        if (selectionAudioSFX[selectionSFXPlayed] == selectedSFX)
        {
            return ChooseSFX();	//if same SFX is seleceted loop and grab next SFX.
        }
        else
        {
            return selectionAudioSFX[selectionSFXPlayed];
        }
    }

    public int ChooseSFX2()
    {
        // plays wooden then metal sfx upon closing envelopes
        selectSFX = !selectSFX;

        if (selectSFX == true)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
}
