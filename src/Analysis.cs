using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Results screen after a date: scores the outcome, applies coins, reputation and XP to the player,
/// updates hearts and strikes, records stats and saves. Populate must run before the animation
/// callbacks use the stacked coin data.
/// </summary>
public class Analysis : MonoBehaviour 
{
	// New date type concept
	public enum CharacterType
	{
		Client = 0,
		Candidate = 1
	}
	
	// Reference to other required parts of the game
	public FlowDate flowDate = null;
	public Animation anim = null;
	public UISprite background = null;
	public UIButton nextButton = null;
	
	// Refenreces to characters
	public CharacterBody clientBody = null;
	public CharacterBody candidateBody = null;
	
	// Reference to the heart widget
	public Hearts hearts = null;
	
	// Reference to name badge script
	public NameBadge nameBadge = null;
	
	// Reference to dialogue and analysis widgets
	public UILabel clientName = null;
	public UILabel candidateName = null;
	public UILabel screenTitle = null;
	public UILabel screenSummary = null;
	public UILabel clientComment = null;
	public UILabel candidateComment = null;
	public UILabel xpLabel = null;
	public UILabel reputationLabel = null;
	public UILabel clientTipLabel = null;
	public UILabel candidateTipLabel = null;
	public UILabel totalTipsLabel = null;
	public UILabel feeLabel = null;
	public UILabel reputationFeeLabel = null;
	public UILabel totalCoinsLabel = null;
	public UILabel dateBonusCoinsLabel = null;
	public UILabel avatarCoinsLabel = null;
	public UILabel dateBonusTitleLabel = null;
	public UIPanel characterUIPanel = null;
	
	// Widgets for success/reject record of client and candidate
	public UISprite[] clientStars = null;
	public UISprite[] candidateStars = null;
	public UILabel clientVIP = null;
	public UILabel candidateVIP = null;
	
	public UISprite realPlayerClient = null;
	public UISprite realPlayerCandidate = null;
	public UITexture clientFBTexture = null;
	public UITexture candidateFBTexture = null;

	// Animation components for XP scoring
	public TweenAlpha xpTweenAlpha = null;
	public TweenAlpha reputationTweenAlpha = null;
	
	// Used for badge fading in/out
	public FadeOutWidget idCardInfoWidget = null;
	
	public GameObject coinsParentObject = null;
	
	public GameObject xpRepParentObject = null;
	
	public GameObject candidateTipObject = null;
	
	public GameObject clientTipObject = null;
	
	// The manager which handles animations for our analysis screen 
	// also callbacks for completion of animations and audio being played
	public AnalysisAnimation analysisAnim = null;
	
	// Refence to analysis bubble
	public AnalysisSpeechBubble analysisBubble = null;
	
	// Vars for results of the date
	public DateType howDateWent; 
	private MatchedCoupleInformation coupleInfo = null;
	
	// Vars storing xp/rep values
	public int xp = 0;
	public int reputation = 0;
	private int feeCharged = 0;
	private int clientTip = 0;
	private int candidateTip = 0;
	private int totalCoins = 0;
	private Color textColour;
	private bool canAdvance = false;
	
	private int previousReputationTotal = 0;
	private int previousReputationLevel = 0;
	
	public int PreviousReputationTotal
	{
		get 
		{
			return previousReputationTotal;
		}
	}
	
	public int PreviousReputationLevel
	{
		get 
		{
			return previousReputationLevel;
		}
	}
	
	// Animation for client based on success/failure
	public Animation clientAnimation = null;
	
	// Hold a list of coin animations to play based on dialogue read out to the player
	private Stack coinAnimationStack = new System.Collections.Stack();
	public Stack CoinAnimationStack
	{
		get{ return coinAnimationStack; }
	}
    
    /// <summary>
    /// Order matters: ScoreAnalysis sets coupleInfo (only on PairedOff) before the stats objects
    /// read it, and it changes candidateNoOfDates and client strikes before the database removal,
    /// the stats and the save.
    /// </summary>
    public void Populate()
    {
		// Stop any audio playing from the date flow
		flowDate.vocalTools.StopAll();

        NGUITools.SetActive(nextButton.gameObject, false);
		
		// Zeroed on every call because this component is reused for each date and the fields would
		// otherwise carry the last date's values.
		xp = 0;
		reputation = 0;
		feeCharged = 0;
		clientTip = 0;
		candidateTip = 0;
		totalCoins = 0;
		coupleInfo = null;
		
		// Populate the name badge
		nameBadge.Populate();
		
		// Populate the characters
		clientBody.character = Top.client;
		candidateBody.character = Top.candidate;
		clientBody.GenerateCharacter ();
		candidateBody.GenerateCharacter ();
		
		// Set idle animations
		clientBody.charAnim.playerIdles = true;
		candidateBody.charAnim.playerIdles = true;

		// Set character names
		if (Top.client.facebookFriend == true)
		{
			// Use their Facebook name
			clientName.text = Top.client.customFirstName;
		}
		else
		{
			// Just use their first name
			clientName.text = Top.client.firstName;
		}
		
		if (Top.candidate.facebookFriend == true)
		{
			// Use their Facebook name
			candidateName.text = Top.candidate.customFirstName;
		}
		else
		{
			// Just use their first name
			candidateName.text = Top.candidate.firstName;
		}
		
		// Make sure Facebook textures are loaded on this screen
		OnlineHighScores.Instance.LoadFacebookPictures();
		
		// Set in-game avatar badges (online, facebook)
		if (Top.client.realAvatar == true)
        {
			// The badge, scale and picture are set per branch; every path also sets the picture
			// parent active or inactive so a picture from an earlier date never shows with the
			// wrong badge.
			if (Top.client.facebookFriend == true)
			{
				realPlayerClient.spriteName = "facebook";
				realPlayerClient.MakePixelPerfect();
				realPlayerClient.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
				
				// Get Facebook avatar
				Texture2D picture = OnlineHighScores.Instance.GetPictureForOnlineID(Top.client.onlineID);
				if (picture != null)
				{
					NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, true);
					clientFBTexture.mainTexture = picture;
				}
				else
				{
					// Prevent conflicting images
					NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
				}
			}
			else
			{
				realPlayerClient.spriteName = "online";
				realPlayerClient.MakePixelPerfect();
				
				// Prevent conflicting images
				NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
			}
			
			NGUITools.SetActive(realPlayerClient.gameObject, true);
        }
		else
		{
			// Prevent conflicting images
			NGUITools.SetActive(clientFBTexture.transform.parent.gameObject, false);
			
			NGUITools.SetActive(realPlayerClient.gameObject, false);
		}

		if (Top.candidate.realAvatar == true)
        {
			if (Top.candidate.facebookFriend == true)
			{
				realPlayerCandidate.spriteName = "facebook";
				realPlayerCandidate.MakePixelPerfect();
				realPlayerCandidate.transform.localScale = new Vector3(0.6f, 0.6f, 1.0f);
				
				// Get Facebook avatar
				Texture2D picture = OnlineHighScores.Instance.GetPictureForOnlineID(Top.candidate.onlineID);
				if (picture != null)
				{
					NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, true);
					candidateFBTexture.mainTexture = picture;
				}
				else
				{
					// Prevent conflicting images
					NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
				}
			}
			else
			{
				realPlayerCandidate.spriteName = "online";
				realPlayerCandidate.MakePixelPerfect();
				
				// Prevent conflicting images
				NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
			}
			
			NGUITools.SetActive(realPlayerCandidate.gameObject, true);
        }
		else
		{
			// Prevent conflicting images
			NGUITools.SetActive(candidateFBTexture.transform.parent.gameObject, false);
			
			NGUITools.SetActive(realPlayerCandidate.gameObject, false);
		}

		// Set total coins earned in label
		totalCoinsLabel.text = "0";
		
		
		// Create analysis, determine result of date, and add xp and score
		ScoreAnalysis();

		// Create Stats object in case client remembers candidate
		AvatarStats clientCandidateStats = ScriptableObject.CreateInstance<AvatarStats>();
		AvatarStats candidateClientStats = ScriptableObject.CreateInstance<AvatarStats>();
		// Both stats objects get Top.candidate as the last argument in either direction;
		// coupleInfo is null unless the date paired off.
		clientCandidateStats.UpdateDateStats(Top.client, Top.candidate, howDateWent, coupleInfo, Top.candidate);
		candidateClientStats.UpdateDateStats(Top.candidate, Top.client, howDateWent, coupleInfo, Top.candidate);
		
		// Remove entry from local database, as we don't need this anymore
		if (Top.client.IsKittyPowers() == true)
        {
			// Kitty team requests handling
			CreateCharacters.KittyDateCheck();
        }
		else 
		{
			//removing this char from game database and upload to online DB
			CreateCharacters.RemoveDatabaseCharacters(howDateWent == DateType.PairedOff);
		}
		
		// Update relevanat stats and check for achievement unlock
		UpdatePlayerStatsAndAchievements();
	
		// Update number of dates
		Top.datesSinceRateGamePopup++;
		
		// Do a quick save (for connection dropout)
        Player.SaveGame();
		
		// Start animation for the analysis
		anim.Play();
		// The second argument is true only for PairedOff and Sucessful, the two good outcomes.
		StartCoroutine(analysisAnim.StartAnimation(1.35f, 
			howDateWent == DateType.PairedOff || howDateWent == DateType.Sucessful));
    }
    
	/// <summary>
	/// Reads every reward from rows of proposal_outcomes_scoring, picking the column by success
	/// level or by player reputation level. Row layout: 1-5 tips, 6+ venue proposal result, 11-15
	/// reputation, 18 fee, 21-22 date reputation bonus, 25-29 XP, 30-31 date bonus coins, 34 real
	/// avatar bonus.
	/// </summary>
	private void ScoreAnalysis()
    {
        // Incremented first, so a candidate's first date reads 1 and the bonus below starts from
        // the second date.
        Top.candidate.candidateNoOfDates++;
 
		// First, get the lines from the comments 
		int clientCommentLine = GetCommentSpreadsheetLine(
			Mathf.RoundToInt(flowDate.restaurantFlow.dateScoring.clientScore), Top.client.successLevel);
		int candidateCommentLine = GetCommentSpreadsheetLine(
			Mathf.RoundToInt(flowDate.restaurantFlow.dateScoring.candidateScore), Top.candidate.successLevel);
		int clientAnimLine = 0;
		int candidateAnimLine = 0;
		
		// Second, figure out the title 
		string title = string.Empty;
		string summary = string.Empty;
		
		// Venue difficulty starts at 1, so difficulty 1 reads row 6, difficulty 2 reads row 7.
		int venueValue = Top.dateVenueDifficulty - 1;
		int clientProposalResult = int.Parse(ConversationData.proposal_outcomes_scoring[6 + venueValue][Top.client.successLevel]);
		int candidateProposalResult = int.Parse(ConversationData.proposal_outcomes_scoring[6 + venueValue][Top.candidate.successLevel]);

		int dateBonusTotal = 0;
		int dateRepTotal = 0;
		int clientRep = 0;
		int candidateRep = 0;
		int clientXP = 0;
		int candidateXP = 0;
		// Find out if candidate has been dated enough times for a date bonus
		if(Top.candidate.candidateNoOfDates > 1)
		{
			int dateNumberValue = 0;
			
			// Set date number value
			if (Top.candidate.candidateNoOfDates >= 3)
			{
				dateNumberValue = 1;
				dateBonusTitleLabel.text = "3rd Date Bonus";
			}
			else
			{
				dateBonusTitleLabel.text = "2nd Date Bonus";
			}

            int clientCoins = int.Parse(ConversationData.proposal_outcomes_scoring[30 + dateNumberValue][Top.client.successLevel]);
            int candidateCoins = int.Parse(ConversationData.proposal_outcomes_scoring[30 + dateNumberValue][Top.candidate.successLevel]);
			// dateBonusTotal is only added to XP below, while dateRepTotal goes into coins and the
			// "date_bonus" label.
			dateBonusTotal = clientCoins + candidateCoins;
			dateRepTotal = int.Parse(ConversationData.proposal_outcomes_scoring[21 + dateNumberValue][Player.reputationLevel]);
		}
		
		int avatarValue = 0;
		if(Top.client.realAvatar == true)
		{
            // Added once per real-player character, so two real avatars give twice the row 34
            // value.
            avatarValue += int.Parse(ConversationData.proposal_outcomes_scoring[34][Player.reputationLevel]);
		}
		
		if(Top.candidate.realAvatar == true)
		{
            avatarValue += int.Parse(ConversationData.proposal_outcomes_scoring[34][Player.reputationLevel]);
		}
		
        switch (howDateWent)
        {
            case DateType.Failed:
                // Set last date type
                Top.lastDateType = DateType.Failed;
                Top.candidate.candidateBadDate = true;

                // Remove hearts from candidate
                Top.candidate.candidateHearts = 0;

                // Donate a heart from client
                if (Top.client.IsKittyPowers() == true)
                {
                    // Reset client strikes
                    Top.client.clientStrikes = 0;
                }
                else
                {
                    Top.client.clientStrikes += 1;
                }
                // In failure cases the heart widget shows the client's strikes, not the
                // candidate's hearts.
                hearts.noOfHearts = Top.client.clientStrikes;

                // Enable broken heart mode
                hearts.InBrokenHeartMode = true;

                // Figure out if this was a bad date
                title = "Dumped!";
                summary = "That didn't go so well";
                textColour = Color.red;

                // Three strikes removes the client from the lobby and replaces the comment with
                // the abandoned line.
                if (Top.client.clientStrikes < 3)
                {
                    // Overwrite client comment
                    if (flowDate.restaurantFlow.dateScoring.extremelyLate == true)
                    {
                        // 22 and 21 are rows of post_date_comments; anim lines are starting
                        // columns, with speechVoice added for the text and the column before
                        // giving the expression.
                        clientCommentLine = 22;		// Ruined last chance
                        clientAnimLine = 6;			// Anim line for difficult situations				
                    }
                    else
                    {
                        clientAnimLine = 11; 		// Anim line for success
                    }
                }
                else
                {
                    // Overwrite client comment
                    clientCommentLine = 21;		// Was abandoned
                    clientAnimLine = 6;	 		// Anim line for difficult situations
                    RemoveClientFromLobby();
                }

                if (flowDate.restaurantFlow.dateScoring.extremelyLate == true)
                {
                    // Candidate ruined last chance
                    candidateCommentLine = 22;
                    candidateAnimLine = 11;
                }
                else
                {
                    // Overwrite candidate animation
                    candidateAnimLine = 16;
                }

                // Set all relevant results
                clientTip = int.Parse(ConversationData.proposal_outcomes_scoring[2][Top.client.successLevel]);
                candidateTip = int.Parse(ConversationData.proposal_outcomes_scoring[2][Top.candidate.successLevel]);
                
				// Remove fee payment is result is bad
				if (clientTip > 0)
				{
					clientTip += clientProposalResult;
				}
				
				if (candidateTip > 0)
				{
					candidateTip += candidateProposalResult;
				}
                clientRep = int.Parse(ConversationData.proposal_outcomes_scoring[12][Top.client.successLevel]);
                candidateRep = int.Parse(ConversationData.proposal_outcomes_scoring[12][Top.candidate.successLevel]);
                reputationLabel.color = Color.red;
				
				clientXP = int.Parse(ConversationData.proposal_outcomes_scoring[26][Top.client.successLevel]);
				candidateXP = int.Parse(ConversationData.proposal_outcomes_scoring[26][Top.candidate.successLevel]);
				
				// Players reputation level dictates how much the date will cost
				feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
                break;
            case DateType.Sucessful:
				// Save the last date type for bonus match points for bunny and/or cat person
				if (clientCommentLine <= 11)
				{
					Top.lastDateType = DateType.LikedCandidate;
				}
				else if (clientCommentLine >= 14)
				{
					Top.lastDateType = DateType.DislikedCandidate;
				}
				else
				{
					Top.lastDateType = DateType.Sucessful;
				}
				
                // Set the skip lobby bool to true in order to save re-spawning a new client
                Top.skipLobby = true;

                // Give candidate a heart - if less 3, it will refresh the hearts
                Top.candidate.candidateHearts++;
                hearts.noOfHearts = Top.candidate.candidateHearts;

                title = "Date Successful!";
                summary = "Their relationship has grown!";
                textColour = Color.yellow;

                clientAnimLine = 6;
                candidateAnimLine = 6;

                clientRep = int.Parse(ConversationData.proposal_outcomes_scoring[13][Top.client.successLevel]);
                candidateRep = int.Parse(ConversationData.proposal_outcomes_scoring[13][Top.candidate.successLevel]);
				
				clientXP = int.Parse(ConversationData.proposal_outcomes_scoring[27][Top.client.successLevel]);
				candidateXP = int.Parse(ConversationData.proposal_outcomes_scoring[27][Top.candidate.successLevel]);
				
				// Tips are added to fee payment
				clientTip = clientProposalResult + int.Parse(ConversationData.proposal_outcomes_scoring[3][Top.client.successLevel]);
				candidateTip = candidateProposalResult + int.Parse(ConversationData.proposal_outcomes_scoring[3][Top.candidate.successLevel]);

                reputationLabel.color = Color.green;
				
				// Players reputation level dictates how much the date will cost
				feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
                break;
            case DateType.PairedOff:
                // Set last date type
                Top.lastDateType = DateType.PairedOff;

                // Give candidate max hearts
                Top.candidate.candidateHearts = 3;
                hearts.noOfHearts = Top.candidate.candidateHearts;

                title = "Congratulations!";
                summary = "They've become a couple!";
                textColour = Color.green;

                clientAnimLine = 6;
                candidateAnimLine = 6;
				
				// goodIndex moves each lookup to the next row for a really good date, for example
				// tip row 5 instead of 4 and XP row 29 instead of 28.
				int goodIndex = 0;
				if (Top.candidate.candidateReallyGoodDate == true)
				{
					// Move to great date index
					goodIndex = 1;
				}

                clientRep = int.Parse(ConversationData.proposal_outcomes_scoring[14 + goodIndex][Top.client.successLevel]);
                candidateRep = int.Parse(ConversationData.proposal_outcomes_scoring[14 + goodIndex][Top.candidate.successLevel]);
				
				clientXP = int.Parse(ConversationData.proposal_outcomes_scoring[28 + goodIndex][Top.client.successLevel]);
				candidateXP = int.Parse(ConversationData.proposal_outcomes_scoring[28 + goodIndex][Top.candidate.successLevel]);

				// Tips are always highest in any result
				clientTip = clientProposalResult + int.Parse(ConversationData.proposal_outcomes_scoring[4 + goodIndex][Top.client.successLevel]);
				candidateTip = candidateProposalResult + int.Parse(ConversationData.proposal_outcomes_scoring[4 + goodIndex][Top.candidate.successLevel]);

                reputationLabel.color = Color.green;
				
				// Players reputation level dictates how much the date will cost
				feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
				
				// Date finished successfully, create matched couple letter
				CreateMatchedCoupleLetter();

				// Remove both from database and lobby
				RemoveCandidateFromDatabase();
                RemoveClientFromLobby();
                break;
            case DateType.Rejected:
                // Set last date type
                Top.lastDateType = DateType.Rejected;

                // Remove hearts from candidate
                Top.candidate.candidateHearts = 0;
                Top.candidate.candidateBadDate = true;

                // Donate a heart from client
                if (Top.client.IsKittyPowers() == true)
                {
                    Top.client.clientStrikes = 0;
                }
                else
                {
                    Top.client.clientStrikes += 1;
                }
                hearts.noOfHearts = Top.client.clientStrikes;

                // Enable broken heart mode
                hearts.InBrokenHeartMode = true;

                // Figure out if this was a bad date
                title = "Date Rejected!";
                summary = "Their relationship won't continue!";
                textColour = Color.red;

                if (Top.client.clientStrikes < 3)
                {
                    clientAnimLine = 16;
                    Top.skipLobby = true;
                }
                else
                {
                    // Overwrite client comment
                    clientCommentLine = 21;		// Was abandoned
                    clientAnimLine = 6;	 		// Anim line for difficult situations
                    RemoveClientFromLobby();
                }

                candidateAnimLine = 11;

                // Set all relevant results
                clientTip = int.Parse(ConversationData.proposal_outcomes_scoring[1][Top.client.successLevel]);
                candidateTip = int.Parse(ConversationData.proposal_outcomes_scoring[1][Top.candidate.successLevel]);
                
				// Remove fee payment is result is bad
				if (clientTip > 0)
				{
					clientTip += clientProposalResult;
				}
				
				if (candidateTip > 0)
				{
					candidateTip += candidateProposalResult;
				}

                clientRep = int.Parse(ConversationData.proposal_outcomes_scoring[11][Top.client.successLevel]);
                candidateRep = int.Parse(ConversationData.proposal_outcomes_scoring[11][Top.candidate.successLevel]);
				
				clientXP = int.Parse(ConversationData.proposal_outcomes_scoring[25][Top.client.successLevel]);
				candidateXP = int.Parse(ConversationData.proposal_outcomes_scoring[25][Top.candidate.successLevel]);

                reputationLabel.color = Color.green;
				
				// Players reputation level dictates how much the date will cost
				feeCharged = int.Parse(ConversationData.proposal_outcomes_scoring[18][Player.reputationLevel]);
                break;
        }
		
		// Add/subtract rep/xp from things
        reputation = clientRep + candidateRep;
        xp = clientXP + candidateXP;
		
		// At level 20 no XP is given, and since the date bonus is only added when xp is positive
		// it is dropped too.
		if(Player.level == 20)
		{
			xp = 0;
		}
		
		// Add any bonus
		if (xp > 0)
		{
			xp += dateBonusTotal;
		}
		
		// Update labels for comments and scores
		clientComment.text = "\"" + ConversationData.post_date_comments[clientCommentLine][clientAnimLine + Top.client.speechVoice] + "\"";
		clientBody.charAnim.ChangeExpression(ConversationData.post_date_comments[clientCommentLine][(clientAnimLine - 1)]);
		
		candidateComment.text = "\"" + ConversationData.post_date_comments[candidateCommentLine][candidateAnimLine + Top.candidate.speechVoice] + "\"";
		candidateBody.charAnim.ChangeExpression(ConversationData.post_date_comments[candidateCommentLine][(candidateAnimLine - 1)]);
		
		screenTitle.text = title;
		screenTitle.color = textColour;
		screenSummary.text = summary;
		xpLabel.text = "" + xp;
		
		// Set reputation label
		if (reputation > 0)
		{
			reputationLabel.text = "+" + reputation;
		}
		else
		{
			reputationLabel.text = "" + reputation;
		}
		
		// Set date increment cost
		feeLabel.text = feeCharged.ToString();
		
		// Set tips in labels
		clientTipLabel.text = clientTip.ToString();
		candidateTipLabel.text = candidateTip.ToString();
		totalTipsLabel.text = (clientTip + candidateTip).ToString();
		
		// Set reputation incrrement cost
		reputationFeeLabel.text = nameBadge.GetReputationTextFromLevel(Player.reputationLevel);
		reputationFeeLabel.color = nameBadge.GetReputationColourFromLevel(Player.reputationLevel);
		
		// Set bonus cost
		dateBonusCoinsLabel.text = dateRepTotal.ToString();
		
		// Set avatar bonus cost
		avatarCoinsLabel.text = avatarValue.ToString();

		// Calculate total coin value
		totalCoins = feeCharged + clientTip + candidateTip + dateRepTotal + avatarValue;
		
		// Save before date stats
		int startingLevel = Player.level;

		// Save previous reputation values
		previousReputationTotal = Player.reputationTotal;
		previousReputationLevel = Player.reputationLevel;
		
		// Update player xp and reputation and level, and coins
		Player.xpTotal += (uint)xp;
		Top.AddCoinsToPlayer((uint)totalCoins, false);
		Player.reputationTotal += reputation;
		Player.UpdateLevelAndReputation();
        
		// Check for level up
		if (Player.level > startingLevel)
		{
			Top.levelUp = true;
		}
		
		// Fill date stars
		FillDateSuccessStars(Top.client, clientStars, clientVIP);
		FillDateSuccessStars(Top.candidate, candidateStars, candidateVIP);
		
		// Create coin animations for dialoge
		if (avatarValue > 0)
		{
			coinAnimationStack.Push(new CoinAnimationDataHelper("avatar", avatarValue));
		}
		
		if (dateRepTotal > 0)
		{
			coinAnimationStack.Push(new CoinAnimationDataHelper("date_bonus", dateRepTotal));
		}
		
		if (feeCharged > 0)
		{
			coinAnimationStack.Push(new CoinAnimationDataHelper("fee", feeCharged));
		}
		
		if (clientTip + candidateTip > 0)
		{
			coinAnimationStack.Push(new CoinAnimationDataHelper("tip", clientTip + candidateTip));
		}
    }
    
    // Callnback for proceeding to outcome
    public void NextButton()
	{
		if (canAdvance == true)
        {
            switch (howDateWent)
            {
                case DateType.Failed:
                case DateType.Rejected:
                    if (Top.client.clientStrikes > 2)
                    {
						flowDate.flowTop.BackToTitleScreen();
                    }
                    else
                    {
						flowDate.flowTop.BackToTitleScreen();
                    }
                    break;
                case DateType.Sucessful:
					flowDate.flowTop.BackToTitleScreen();
                    break;
                case DateType.PairedOff:
                    flowDate.flowTop.BackToTitleScreen();
                    break;
            }
        }
		else
		{
			// Skip the animations
			analysisAnim.SkipAnimation();
			
			// Hide the button
			HideNextButton();
		}
	}

    // Update matching across both sheets to work with language
    // This is messey due to the way the rest of the spreadsheet data works
    int GetCommentSpreadsheetLine(int score, int successLevel)
    {
        // Offset to first column
        int CommentColumnToUse = 1 + (successLevel - 1);

        // Check the comment scoring
        for (int i = 1; i < ConversationData.post_date_comments.Length; i++)
        {
            // Get the score for the row
            int SpreadsheetScore = 0;
            if (int.TryParse(ConversationData.post_date_comments[i][CommentColumnToUse], out SpreadsheetScore) == true)
            {
                // Check the score
                if (score >= SpreadsheetScore)
                {
                    return i;
                }
            }
        }

        print("error with score: " + score);

        // With no matching row it retries with the score raised by 10 and recurses until a
        // threshold is reached; it never ends if no row in the column parses as a number.
        return GetCommentSpreadsheetLine(score + 10, successLevel);
    }

	
    /// <summary>
    /// Success levels 1-3 fill that many stars; 4 fills all three and shows the VIP label. The
    /// arrays need at least three sprites.
    /// </summary>
    void FillDateSuccessStars(Character character, UISprite[] starSpriteArray, UILabel VIPLabel)
    {
        switch (character.successLevel)
        {
            case 1:
				NGUITools.SetActive(VIPLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star_empty";
                starSpriteArray[2].spriteName = "star_empty";
                break;
            case 2:
				NGUITools.SetActive(VIPLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star_empty";
                break;
            case 3:
				NGUITools.SetActive(VIPLabel.gameObject, false);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star";
                break;
			case 4:
				// VIP upgrade!
				NGUITools.SetActive(VIPLabel.gameObject, true);
                starSpriteArray[0].spriteName = "star";
                starSpriteArray[1].spriteName = "star";
                starSpriteArray[2].spriteName = "star";
                break;
            default:
                // Error!
				Debug.LogError("error with success level"); 
                break;
        }

        starSpriteArray[0].MakePixelPerfect();
        starSpriteArray[1].MakePixelPerfect();
        starSpriteArray[2].MakePixelPerfect();
    }
    
    /// <summary>
    /// Uploads and stamps a time only when the candidate was still in the list, so a second call
    /// does nothing.
    /// </summary>
    private void RemoveCandidateFromDatabase()
    {
        if (Top.databaseList.Contains(Top.candidate) == true)
        {
            Top.databaseList.Remove(Top.candidate);
			
			// Update SAVE DATA database
			OnlineCharacter onlineComponent = Top.go.AddComponent<OnlineCharacter>();
			onlineComponent.UploadDatabaseCharacter(Top.candidate);
			
			// Update last date time in progression array
			if (Top.candidate.realAvatar == true)
			{
				UsedAvatarInformationEntry info = Progression.usedAvatarInfo.GetEntry(Top.candidate.onlineID);
				if (info != null)
				{
					info.lastUsedDateTime = System.DateTime.UtcNow;
				}
			}
        }
    }
    
	private void RemoveClientFromLobby()
    {
        if (Top.queueList.Contains(Top.client) == true)
        {
            Top.queueList.Remove(Top.client);
			
			// Update SAVE DATA database
			OnlineCharacter onlineComponent = Top.go.AddComponent<OnlineCharacter>();
			onlineComponent.UploadDatabaseCharacter(Top.client);
			
			// Update last date time in progression array
			if (Top.client.realAvatar == true)
			{
				UsedAvatarInformationEntry info = Progression.usedAvatarInfo.GetEntry(Top.client.onlineID);
				if (info != null)
				{
					info.lastUsedDateTime = System.DateTime.UtcNow;
				}
			}

            // queueSize never drops below 1.
            if (Top.queueSize > 1)
            {
                Top.queueSize--;
            }

            // Clearing skipLobby and setting refillLobby makes the next round refill the lobby
            // with a new client.
            Top.skipLobby = false;
            Top.refillLobby = true;
            Top.clientChosen = false;

            if (Top.client.IsKittyPowers() == true)
            {
                Top.defeatedKitty = true;
            }
        }
    }
	
	private void CreateMatchedCoupleLetter()
    {
        // Create a matched couple object to hold information on relationship
		coupleInfo = ScriptableObject.CreateInstance<MatchedCoupleInformation>();
		coupleInfo.client = Top.client;
		coupleInfo.candidate = Top.candidate;
		
		// Set couple dates
		coupleInfo.coupleStartDateTime = System.DateTime.UtcNow;
		// The letter is due one hour after pairing unless the rescheduling below brings it
		// forward.
		coupleInfo.letterSendDateTime = System.DateTime.UtcNow + System.TimeSpan.FromHours(1);
		
		// Initialize matcher
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(Top.client, Top.candidate);
		
		// Populate values
		coupleInfo.PopulateFromMatcher(matcher);
		
		// Update details
		coupleInfo.UpdateRelationshipStatus();
		coupleInfo.liesTold = Top.candidate.candidateLiesNumber;
		
		// Useful for debugging in debug letter scoring
		coupleInfo.debugCharacterMatcher = matcher;
		
		// Check for a gift
		if (coupleInfo.relationshipStatus == CoupleRelationshipStatus.Positive)
		{
			int chance = coupleInfo.GetGiftProbabilityFromClient();
			if (Random.Range(0, 100) < chance)
			{
				// Set gift ID
				coupleInfo.letterGiftID = coupleInfo.GetGiftFromCouple();
			}
		}
		
		// Babies made stat
		Top.Stats.UpdateStat("Babies Made", (float)coupleInfo.numberOfKids);
		if (Top.Stats.GetStatValue("Babies Made") >= 50)
		{
			Top.UnlockAchievement("#achievement29");
		}
		
		// Make sure player isn't facing Kitty Powers before adding into past couples list
		if (Top.client.IsKittyPowers() == false)
		{
			// Newest couple first; the rescheduling loop depends on this order.
			Top.lettersPastCouples.Insert(0, coupleInfo);
		}
		
		// Find script on debug canvas dynamically
		DebugLetterScoring debugLetterScoring = (DebugLetterScoring)FindObjectOfType(typeof(DebugLetterScoring));
		if (debugLetterScoring != null)
		{
			// Call update
			debugLetterScoring.UpdateUI(matcher, coupleInfo);
		}
		
		// Reschedule letters - lets have a maximum of 3 same time (in-game) letters
		int previousMatchesCount = 0;
		// Walks from newest to oldest until the first letter already sent. From the third pending
		// letter on, each is due now, so at most two stay in the future.
		for (int i = 0; i < Top.lettersPastCouples.Count; i++)
		{
			// Stop at the first letter whose send time has already passed
			if (Top.lettersPastCouples[i].letterSendDateTime < System.DateTime.UtcNow)
			{
				break;
			}
			
			// Count letters
			previousMatchesCount++;
			
			// if at capacity for simulatenous letters (3) then bump this up to be right now
			if (previousMatchesCount >= 3)
			{
				Top.lettersPastCouples[i].letterSendDateTime = System.DateTime.UtcNow;
			}
		}
		
		Top.Stats.UpdateStat("Matches Made");
    }

	public void ShowNextButton()
	{
		ShowNextButton(true);
	}

	/// <summary>
	/// Only the final button shows reputation level tutorials and allows NextButton to leave the
	/// screen; before that a press skips the animation.
	/// </summary>
	public void ShowNextButton(bool isFinalNextButton)
	{
		NGUITools.SetActive(nextButton.gameObject, true);

		if (isFinalNextButton == true)
        {
			if (previousReputationLevel < Player.reputationLevel)
			{
				Top.ShowTutorialMessage("#tutorial31");
			}
			else if (previousReputationLevel > Player.reputationLevel)
			{
				Top.ShowTutorialMessage("#tutorial32");
			}

			canAdvance = true;
        }
	}

	public void HideNextButton()
	{
		NGUITools.SetActive(nextButton.gameObject, false); 
	}
	
	private void UpdatePlayerStatsAndAchievements()
	{
		// Update dates complete and check for achievement
		Top.Stats.UpdateStat("Dates Completed");
		if (Player.DatesCompleted() >= 100)
		{
			Top.UnlockAchievement("#achievement28");
		}
		
		// Update total xp
		Top.Stats.UpdateStat("Promotion Points Earned", (float)xp);
		
		// Update total reputation points rise/fall
		if (reputation < 0)
		{
			Top.Stats.UpdateStat("Reputation Down", Mathf.Abs(reputation));
		}
		else if (reputation > 0)
		{
			Top.Stats.UpdateStat("Reputation Up", reputation);
		}
		
		//Update mean reputation score
		Top.Stats.UpdateStat("Reputation", reputation);
			
		// A bad date counts as an abandonment even when the outcome was Failed, so the Rejections
		// stat is skipped for it.
		if (flowDate.restaurantFlow.dateScoring.badDate == true)
        {
			// Update abandons
			Top.Stats.UpdateStat("Abandonments");
			if (Top.Stats.GetStatValue("Abandonments") >= 10)
			{
				Top.UnlockAchievement("#achievement13");
			}
		}
		else if (howDateWent == DateType.Failed)
		{
			// Upate rejections
			Top.Stats.UpdateStat("Rejections");
		}
		else if (howDateWent == DateType.PairedOff)
		{
			// Update matches
			if (Top.candidate.candidateNoOfDates == 1)
			{
				Top.Stats.UpdateStat("First Date Pairings");
			}
			else if (Top.candidate.candidateNoOfDates == 2)
			{
				Top.Stats.UpdateStat("Second Date Pairings");
			}
			else if (Top.candidate.candidateNoOfDates == 3)
			{
				Top.Stats.UpdateStat("Third Date Pairings");
			}
			
			// Check for good/not so great date
			if (Top.candidate.candidateReallyGoodDate == true)
			{
				Top.Stats.UpdateStat("Great Matches");
			}
			else
			{
				Top.Stats.UpdateStat("Good Matches");
			}

			// Check for same sex date
			if (Top.client.genderNumber == Top.candidate.genderNumber)
			{
				Top.Stats.UpdateStat("Same Sex Couples");
				if (Top.Stats.GetStatValue("Same Sex Couples") >= 50)
				{
					Top.UnlockAchievement("#achievement23");
				}
			}

			// Check for number of facebook friends matched
			int count = 0;
			if (Top.client.facebookFriend == true)
			{
				count++;
			}

			if (Top.candidate.facebookFriend == true)
			{
				count++;
			}

			if (count > 0)
			{
				Top.Stats.UpdateStat("Facebook Friends Matched", count);
			}

			if (Top.Stats.GetStatValue("Facebook Friends Matched") >= 3)
			{
				Top.UnlockAchievement("#achievement14");
			}
			
			// Only lies told during this date count, found by subtracting the starting count.
			if ((flowDate.restaurantFlow.dateScoring.lies - flowDate.restaurantFlow.dateScoring.startingLies) >= 4)
			{
				Top.UnlockAchievement("#achievement30");
			}
			
			CheckAndUpdateTypeAchievements();
		}
		
		// Check for no spend dates
		if((howDateWent == DateType.PairedOff) || (howDateWent == DateType.Sucessful))
		{
			if (flowDate.coinsSpentOnDate == 0)
			{
				// Requires more than one completed date, so the very first date cannot unlock it.
				if(Player.DatesCompleted() > 1)
				{
					Top.UnlockAchievement("#achievement24");
				}
			}
		}
		
		if (Top.candidate.candidateNoOfDates == 2)
		{
			Top.Stats.UpdateStat("Second Dates");
		}
		else if (Top.candidate.candidateNoOfDates == 3)
		{
			Top.Stats.UpdateStat("Third Dates");
		}
		
		// Update online leaderboard scores
		if (string.IsNullOrEmpty(Player.onlineID) == false)
		{
			PlayerStatsDB.Instance.UpdatePlayer(false, false);
		}
	}

	/// <summary>
	/// Each achievement needs a pairing of two given stereotype numbers in either order; only the
	/// first match in the chain unlocks.
	/// </summary>
	private void CheckAndUpdateTypeAchievements()
	{
		// Check stereotype achievements
		if (((Top.client.stereotypeNumber == 0) && (Top.candidate.stereotypeNumber == 1)) ||
			((Top.client.stereotypeNumber == 1) && (Top.candidate.stereotypeNumber == 0)))
		{
			Top.UnlockAchievement("#achievement18");
		}
		else if (((Top.client.stereotypeNumber == 9) && (Top.candidate.stereotypeNumber == 6)) ||
			((Top.client.stereotypeNumber == 6) && (Top.candidate.stereotypeNumber == 9)))
		{
			Top.UnlockAchievement("#achievement19");
		}
		else if (((Top.client.stereotypeNumber == 5) && (Top.candidate.stereotypeNumber == 4)) ||
			((Top.client.stereotypeNumber == 4) && (Top.candidate.stereotypeNumber == 5)))
		{
			Top.UnlockAchievement("#achievement20");
		}
		else if (((Top.client.stereotypeNumber == 3) && (Top.candidate.stereotypeNumber == 2)) ||
			((Top.client.stereotypeNumber == 2) && (Top.candidate.stereotypeNumber == 3)))
		{
			Top.UnlockAchievement("#achievement21");
		}
		else if (((Top.client.stereotypeNumber == 7) && (Top.candidate.stereotypeNumber == 8)) ||
			((Top.client.stereotypeNumber == 8) && (Top.candidate.stereotypeNumber == 7)))
		{
			Top.UnlockAchievement("#achievement22");
		}
	}
}
