/*
 * Runs the short taxi-ride conversation after a restaurant date and routes the game to its next
 * screen. Populate resets all state, turns the date's client and candidate scores into opinion
 * levels from -2 to 2, draws both characters and starts the dialogue. NextLine is a step machine
 * keyed on dialogueSequence, and SayLine plays one entry of a speech array per call, advancing the
 * step when the array runs out. Choice receives the player's pick and, through Red, Yellow or
 * Green, sets the client line and candidate reaction. NextScreen turns the result into a flow code
 * plus analytics.
 */
using UnityEngine;
using System.Collections;

public class TaxiHomeScreen : MonoBehaviour {

    public FlowDate flowDate;
    public MiniConvTools miniConvTools;

    public Animation taxiAnim;

    public UISprite background;

    public CharacterBody client;
    public CharacterBody candidate;

    public SpeechBubble clientBubble;
    public SpeechBubble candidateBubble;

    public Earpiece earpiece;
    public VocalTools vocalTools;

    public UIButton catButton;
    public AudioClip[] catAudioClip;
    /// <summary>
    /// Coins paid by the cat button; stays 10 unless Populate finds the #date_cat_button row in the
    /// event scoring table.
    /// </summary>
    private int catCoins = 10;

    public FinalChoiceBubble finalChoiceBubble;
    public UIButton nextButton;
    public AudioClip taxiAudio;
    public AudioClip choiceBubbleAppear;
    public AudioSource ambiance;
    public AudioSource audioSource;

    /// <summary>
    /// Index of the next entry to play in the array passed to SayLine; reset to 0 whenever a step
    /// ends or a new array starts.
    /// </summary>
    private int lineNumber = 0;
    /// <summary>
    /// Current step of NextLine: 0 to 6 for a normal date and 10 to 12 for a bad one.
    /// </summary>
    private int dialogueSequence = 0;

    /// <summary>
    /// Each array lists, in order, the values handed to MiniConvTools.NextLine for one speech. The
    /// suffixes follow the opinion levels used below: DG for 2, LG for 1, Y for 0, LR for -1 and DR
    /// for -2.
    /// </summary>
    int[] clientThoughtDR = new int[] {2};
    int[] clientThoughtLR = new int[] {3};
    int[] clientThoughtY = new int[] {4};
    int[] clientThoughtLG = new int[] {5};
    int[] clientThoughtDG = new int[] {6};

    int[] clientFriends = new int[] {8};
    int[] candidateFriendsDR = new int[] {9,10};
    int[] candidateFriendsLR = new int[] {11,12};
    int[] candidateFriendsY = new int[] {13,14};
    int[] candidateFriendsLG = new int[] {15,16};
    int[] candidateFriendsDG = new int[] {17,18};

    int[] clientAgain = new int[] {19};
    int[] candidateAgainDR = new int[] {20,21};
    int[] candidateAgainLR = new int[] {22,23};
    int[] candidateAgainLG = new int[] {29,30};
    int[] candidateAgainDG = new int[] {31,32};
    int[] candidateAgainY = new int[] {24};
    /// <summary>
    /// Used only for the answer to Beg in step 4: Pos and Neg hold the replies to a positive or
    /// negative second pick.
    /// </summary>
    int[] candidateAgainYPos = new int[] {25,26};
    int[] candidateAgainYNeg = new int[] {27,28};

    int[] clientGoOut = new int[] {33};
    int[] candidateGoOutDR = new int[] {34,35};
    int[] candidateGoOutLR = new int[] {36,37};
    int[] candidateGoOutY = new int[] {38,39};
    int[] candidateGoOutLG = new int[] {40,41};
    int[] candidateGoOutDG = new int[] {42,43};

    int[] clientAbandon = new int[] {44};

    int[] candidateDate3DR = new int[] {45,46};
    int[] candidateDate3LR = new int[] {47,48};
    int[] candidateDate3Y = new int[] {49,50};
    int[] candidateDate3LG = new int[] {51,52};
    int[] candidateDate3DG = new int[] {53,54};

    /// <summary>
    /// choiceSpeech is the client's line and reactionSpeech the candidate's answer played in step
    /// 3; both are set by Red, Yellow or Green, and choiceSpeech again by Choice in step 4.
    /// </summary>
    private int[] choiceSpeech;
    private int[] reactionSpeech;

    public int dateScoreClient = 0;
    public int dateScoreCandidate = 0;
    /// <summary>
    /// clientOpinion and candidateAnswer are levels from -2 to 2 derived from the scores;
    /// clientChoice is 0, 1 or 2 for the red, yellow or green pick.
    /// </summary>
    private int clientOpinion = 0;
    private int clientChoice = 0;
    private int candidateAnswer = 0;

    public bool useFakeScores = false;
    public int fakeClientScore = 0;
    public int fakeCandidateScore = 0;
    public bool fakeBadDate = false;
    public int fakeNoOfDates = 2;
    /// <summary>
    /// Set by Yellow when the candidate's answer is 0, which makes step 4 ask a second question
    /// instead of ending.
    /// </summary>
    bool candidateMeh = false;



    /// <summary>
    /// Must run each time the screen opens: it clears all conversation state from the previous ride
    /// before reading the new date's scores.
    /// </summary>
    public void Populate()
    {
        lineNumber = 0;
        dialogueSequence = 0;
        dateScoreClient = 0;
        dateScoreCandidate = 0;
        clientOpinion = 0;
        clientChoice = 0;
        candidateAnswer = 0;
        candidateMeh = false;

        clientBubble.Hide();
        candidateBubble.Hide();
        finalChoiceBubble.target = gameObject;
        finalChoiceBubble.bubble.Hide();

        // Random.Range with integer bounds returns 0 to 9, so only 8 or 9 pass: the cat button
        // shows on about 2 rides in 10.
        if (UnityEngine.Random.Range(0, 10) > 7)
        {
            NGUITools.SetActive(catButton.gameObject, true);
        }
		else
		{
			NGUITools.SetActive(catButton.gameObject, false);
		}

        // These static fields are set after NewConversation; MiniConvTools.NextLine and the Anim
        // calls reach the bodies, bubbles and button through them.
        MiniConvTools.NewConversation(ref ConversationData.proposal, gameObject);
        MiniConvTools.clientBody = client;
        MiniConvTools.candidateBody = candidate;
        MiniConvTools.clientBubble = clientBubble;
        MiniConvTools.candidateBubble = candidateBubble;
        MiniConvTools.vocalTools = vocalTools;
        MiniConvTools.nextButton = nextButton;
        MiniConvTools.candidatePresent = true;
        MiniConvTools.HideNextButton();

        // Cleared here and set again only by Green when the candidate's answer is 2.
        Top.candidate.candidateReallyGoodDate = false;

        dateScoreClient = flowDate.restaurantFlow.dateScoring.clientScore;
        dateScoreCandidate = flowDate.restaurantFlow.dateScoring.candidateScore;

        // The threshold column depends on the character's success level: level 1 reads column 2
        // and level 3 reads column 4.
        int rowClient = 2 + (Top.client.successLevel - 1);
        // Rows 1 to 4 of the threshold table are tested in order, and the first one the score
        // reaches sets the level: row 1 gives 2 and row 4 gives -1, while a score below all four
        // gives -2. Example: with 30 in row 1 and 20 in row 2, a score of 25 gives 1.
        int rowCandidate = 2 + (Top.candidate.successLevel - 1);

        //Analytics Call
        if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[1][rowClient]))
        {
            clientOpinion = 2;
        }
        else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[2][rowClient]))
        {
            clientOpinion = 1;
        }
        else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[3][rowClient]))
        {
            clientOpinion = 0;
        }
        else if (dateScoreClient >= int.Parse(ConversationData.proposal_thresholds_scoring[4][rowClient]))
        {
            clientOpinion = -1;
        }
        else
        {
            clientOpinion = -2;
        }
        Top.Stats.Analytics.AddDateCompleteParameter("Client Opinion", clientOpinion.ToString());

        // Same ladder for the candidate's score, read from the candidate's own column.
        if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[1][rowCandidate]))
        {
            candidateAnswer = 2;
        }
        else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[2][rowCandidate]))
        {
            candidateAnswer = 1;
        }
        else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[3][rowCandidate]))
        {
            candidateAnswer = 0;
        }
        else if (dateScoreCandidate >= int.Parse(ConversationData.proposal_thresholds_scoring[4][rowCandidate]))
        {
            candidateAnswer = -1;
        }
        else
        {
            candidateAnswer = -2;
        }
        Top.Stats.Analytics.AddDateCompleteParameter("Candidate Opinion", candidateAnswer.ToString());

        client.character = Top.client;
        client.GenerateCharacter();
        candidate.character = Top.candidate;
        candidate.GenerateCharacter();

        taxiAnim.Play();
        audioSource.clip = taxiAudio;
        audioSource.Play();

        // A bad date removes the candidate from the scene and jumps straight to step 10, the
        // branch where the client is alone.
        if (flowDate.restaurantFlow.dateScoring.badDate == true)
        {
            NGUITools.SetActive(candidate.gameObject, false);
            dialogueSequence = 10;
        }
        else
        {
            NGUITools.SetActive(candidate.gameObject, true);
            dialogueSequence = 0;
        }

        // Runs step 0 or step 10 at once; both schedule the following step after two seconds.
        NextLine();

        Top.Stats.Analytics.AddDateCompleteParameter("Date Success", (!flowDate.restaurantFlow.dateScoring.badDate).ToString());
        Top.Stats.Analytics.AddDateCompleteParameter("Lies Told", flowDate.restaurantFlow.dateScoring.lies.ToString());
        Top.Stats.Analytics.AddDateCompleteParameter("Strikes", flowDate.restaurantFlow.dateScoring.candidateStrikes.ToString());

        string[] data = ConversationData.GetRowFromID("#date_cat_button", ConversationData.date_event_scoring);
        if (data != null)
        {
            // The event row holds one value per venue difficulty starting at index 1, so
            // difficulty 1 reads data[1] and difficulty 3 reads data[3].
            catCoins = int.Parse(data[1 + (Top.dateVenueDifficulty - 1)]);
        }


    }

    /// <summary>
    /// Plays the next entry of arrayUsed on each call. Once every entry has been played, the next
    /// call ends the step, resets lineNumber and runs the following step right away, so no click is
    /// spent on an empty line. Example with {9,10}: the first call plays 9, the second plays 10 and
    /// the third advances dialogueSequence.
    /// </summary>
    void SayLine(int[] arrayUsed)
    {
        if (lineNumber < arrayUsed.Length)
        {
            MiniConvTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
        {
            dialogueSequence++;
            lineNumber = 0;
            NextLine();

        }

    }

    /// <summary>
    /// Advances the conversation by one step; it is called by Populate, AutoNextLine and SayLine.
    /// Each step either plays a line, shows the choice bubble or leaves the screen.
    /// </summary>
    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:
                //Client Anim
                //Candidate Anim   
                MiniConvTools.AnimClient("characterAnim_enter_stand");
                MiniConvTools.AnimCandidate("characterAnim_enter_stand");
				
				flowDate.vocalTools.StopAll();
                MiniConvTools.HideNextButton();
                // The next button stays hidden while the entrance animation runs; the coroutine
                // moves to step 1 after 2 seconds.
                StartCoroutine(AutoNextLine(2f));
                dialogueSequence++;
                break;

            //Have a good/average/bad date
            case 1:
                // Plays the client's verdict on the date; a level outside -2 to 2 only logs an
                // error and leaves the step unchanged.
                switch (clientOpinion)
                {
                    case 2:
                        SayLine(clientThoughtDG);
                        break;
                    case 1:
                        SayLine(clientThoughtLG);
                        break;
                    case 0:
                        SayLine(clientThoughtY);
                        break;
                    case -1:
                        SayLine(clientThoughtLR);
                        break;
                    case -2:
                        SayLine(clientThoughtDR);
                        break;
                    default:
                        Debug.LogError("Error with client date score");
                        break;
                }

                break;



            //Mirror text
            case 2:
                //Choose
                MiniConvTools.HideNextButton();

                // Flags for the choice bubble. playerAnalyts is true only when the client's
                // opinion is below 1 and the candidate has had fewer than 2 dates. backout is true
                // when the opinion is negative or the candidate has had 2 or more dates. Example:
                // opinion 0 with 1 date gives true and false.
                bool playerAnalyts = false;
                bool backout = false;

                if (clientOpinion < 1)
                {
                    playerAnalyts = true;
                }
                else
                {
                    playerAnalyts = false;
                }

                if (Top.candidate.candidateNoOfDates >= 2)
                {
                    playerAnalyts = false;
                }

                if (clientOpinion < 0 || Top.candidate.candidateNoOfDates >= 2)
                {
                    backout = true;
                }

                finalChoiceBubble.Choice(gameObject, playerAnalyts, backout);
                audioSource.PlayOneShot(choiceBubbleAppear);

                // The cat bonus can no longer be taken once the choice appears.
                NGUITools.SetActive(catButton.gameObject, false);

                // The step moves to 3 before the player answers, so Choice sees 3 for the first
                // pick.
                dialogueSequence++;
                break;

            case 3:
                // Plays the reaction chosen by Red, Yellow or Green; after its last entry the step
                // becomes 4.
                SayLine(reactionSpeech);
                break;

            case 4:
                // When the candidate's answer was 0 after a yellow pick, Beg asks a second
                // question whose answer Choice handles at step 4; otherwise the ride ends.
                if (candidateMeh)
                {
                    NGUITools.SetActive(nextButton.gameObject, false);
                    finalChoiceBubble.Beg(gameObject);
                }
                else
                {
                    NextScreen();
                }
                break;

            case 5:
                // Continues choiceSpeech from its second entry, since Choice already played the
                // first.
                SayLine(choiceSpeech);
                break;

            case 6:
                NextScreen();
                break;

            //Bad Date
            case 10:
                // Bad-date branch: a sad entrance, then after 2 seconds the abandon line in step
                // 11, then step 12 leaves the screen.
                MiniConvTools.AnimClient("characterAnim_enter_stand_sad");
                MiniConvTools.HideNextButton();
                StartCoroutine(AutoNextLine(2f));
                dialogueSequence++;
                break;

            case 11:
                SayLine(clientAbandon);
                break;

            case 12:
                NextScreen();
                break;
            default:
                print("error in conversation sequence");
                break;
        }
    }

    /// <summary>
    /// Runs when the player picks in the choice bubble and reads chosenButtonScore. At step 3 a
    /// score of 2 goes to Green, 0 goes to Yellow and any other value goes to Red.
    /// </summary>
    public void Choice()
    {
        earpiece.Play();
        switch (dialogueSequence)
        {
            //Mirror text
            //Mirror chosen button / MEH?
            case 3:
                if (finalChoiceBubble.chosenButtonScore == 2)      //If Positive
                {
                    Green();
                }
                else if (finalChoiceBubble.chosenButtonScore == 0) //If MEH
                {
                    Yellow();
                }
                else                                      //If Negative/EVIL
                {
                    Red();
                }
                break;
            // Answer to Beg: a positive pick sets candidateAnswer to 0, which NextScreen turns
            // into See Again (flow 10) since clientChoice is still 1. A negative pick sets
            // clientChoice to 0, which gives Fail (flow 20). SayLine plays the first reply entry
            // here and step 5 plays the second.
            case 4:
                if (finalChoiceBubble.chosenButtonScore == 2)   //If pos
                {
                    choiceSpeech = candidateAgainYPos;
                    candidateAnswer = 0;
                }
                else if (finalChoiceBubble.chosenButtonScore == -2) //If neg
                {
                    choiceSpeech = candidateAgainYNeg;
                    clientChoice = 0;
                }

                SayLine(choiceSpeech);
                // Advancing to 5 makes the next NextLine continue the same array instead of
                // entering step 4 again.
                dialogueSequence++;
                break;

            default:
                Debug.Log("Error in dialogue sequence :" + dialogueSequence);
                break;

        }
    }

    /// <summary>
    /// Red pick: the client's line is clientFriends, and the candidate's reaction is picked from
    /// candidateAnswer.
    /// </summary>
    public void Red()
    {
        clientChoice = 0;
        choiceSpeech = clientFriends;

        switch (candidateAnswer)
        {
            case 2:
                reactionSpeech = candidateFriendsDG;
                break;
            case 1:
                reactionSpeech = candidateFriendsLG;
                break;
            case 0:
                reactionSpeech = candidateFriendsY;
                break;
            case -1:
                reactionSpeech = candidateFriendsLR;
                break;
            case -2:
                reactionSpeech = candidateFriendsDR;
                break;

            default:
                Debug.LogError("Error with scoring");
                break;
        }


        SayLine(choiceSpeech);
        // Reset after the single client line so that step 3 starts reactionSpeech at its first
        // entry; otherwise the reaction would begin at index 1 and lose its opening line.
        lineNumber = 0;
    }

    public void Yellow()
    {
        clientChoice = 1;
        choiceSpeech = clientAgain;

        switch (candidateAnswer)
        {

            case 2:
                reactionSpeech = candidateAgainDG;
                break;
            case 1:
                reactionSpeech = candidateAgainLG;
                break;
            case 0:
                reactionSpeech = candidateAgainY;
                // Only this case sets candidateMeh, which sends step 4 to Beg.
                candidateMeh = true;
                break;
            case -1:
                reactionSpeech = candidateAgainLR;
                break;
            case -2:
                reactionSpeech = candidateAgainDR;
                break;

            default:
                Debug.LogError("Error with scoring");
                break;
        }

        SayLine(choiceSpeech);
        lineNumber = 0;
    }

    /// <summary>
    /// Green pick: when the candidate has had 2 or more dates, the Date3 reactions replace the
    /// GoOut ones.
    /// </summary>
    public void Green()
    {


        clientChoice = 2;
        choiceSpeech = clientGoOut;

        if (Top.candidate.candidateNoOfDates >= 2)
        {
            switch (candidateAnswer)
            {
                case 2:
                    reactionSpeech = candidateDate3DG;
                    // An answer of 2 to the green pick is the only path that sets
                    // candidateReallyGoodDate.
                    Top.candidate.candidateReallyGoodDate = true;
                    break;
                case 1:
                    reactionSpeech = candidateDate3LG;
                    break;
                case 0:
                    reactionSpeech = candidateDate3Y;
                    break;
                case -1:
                    reactionSpeech = candidateDate3LR;
                    break;
                case -2:
                    reactionSpeech = candidateDate3DR;
                    break;
                default:
                    Debug.LogError("Error with scoring");
                    break;
            }
        }
        else
        {
            switch (candidateAnswer)
            {
                case 2:
                    reactionSpeech = candidateGoOutDG;
                    Top.candidate.candidateReallyGoodDate = true;
                    break;
                case 1:
                    reactionSpeech = candidateGoOutLG;
                    break;
                case 0:
                    reactionSpeech = candidateGoOutY;
                    break;
                case -1:
                    reactionSpeech = candidateGoOutLR;
                    break;
                case -2:
                    reactionSpeech = candidateGoOutDR;
                    break;
                default:
                    Debug.LogError("Error with scoring");
                    break;
            }
        }

        SayLine(choiceSpeech);
        lineNumber = 0;
    }

    /// <summary>
    /// Turns the outcome into a flow code for FlowDate and an analytics outcome. A bad date passes
    /// 30. Otherwise red passes 20, and yellow passes 10 (See Again) unless the candidate's answer
    /// is -1 or -2, which pass 30. Green passes 40 (Go Out) for an answer of 1 or 2 and 30 for an
    /// answer from -2 to 0.
    /// </summary>
    public void NextScreen()
    {
        if (flowDate.restaurantFlow.dateScoring.badDate)
        {
            flowDate.Flow(30);
        }
        else
        {
            switch (clientChoice)
            {
                //Fail
                case 0:
                    Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                    flowDate.Flow(20);
                    break;
                //Meh
                case 1:
                    switch (candidateAnswer)
                    {
                        case -2:
                            Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                            flowDate.Flow(30);
                            break;
                        case -1:
                            Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                            flowDate.Flow(30);
                            break;
                        default:
                            Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "See Again");
                            flowDate.Flow(10);
                            break;
                    }
                    break;
                //Go Out
                case 2:
                    if (Top.candidate.candidateNoOfDates >= 2)
                    {
                        switch (candidateAnswer)
                        {
                            case 1:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
                                flowDate.Flow(40);
                                break;
                            case 2:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
                                flowDate.Flow(40);
                                break;
                            default:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                                flowDate.Flow(30);
                                break;
                        }
                    }
                    else
                    {
                        switch (candidateAnswer)
                        {
                            case 1:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
                                flowDate.Flow(40);
                                break;
                            case 2:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Go Out");
                                flowDate.Flow(40);
                                break;
                            case -2:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                                flowDate.Flow(30);
                                break;
                            case -1:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                                flowDate.Flow(30);
                                break;
                            case 0:
                                Top.Stats.Analytics.AddDateCompleteParameter("Date Outcome", "Fail");
                                flowDate.Flow(30);
                                break;
                            default:
                                Debug.LogError("error with date level");
                                break;
                        }

                        break;
                    }
                    break;
                default:
                    Debug.LogError("Error with date level");
                    break;
            }
        }

        // Both analytics calls run after every branch, once the flow call has been made.
        Top.Stats.Analytics.EndDateLength();
        Top.Stats.Analytics.DateComplete();
    }

	/// <summary>
	/// Waits delay seconds of scaled time and then advances one step; used for the two-second
	/// entrance pauses.
	/// </summary>
	IEnumerator AutoNextLine(float delay)
	{
		yield return new WaitForSeconds(delay);
		NextLine();
	}

    /// <summary>
    /// Handler for the cat button. It plays one of the first two cat clips at random, so
    /// catAudioClip needs at least two entries, plus the money sound. It then hides the button, so
    /// the bonus pays once per ride, adds catCoins and counts the use.
    /// </summary>
    public void CatButton()
    {
        if (ToolBox.RandomBool())
        {
            audioSource.PlayOneShot(catAudioClip[0]);
        }
        else
        {
            audioSource.PlayOneShot(catAudioClip[1]);
        }

        flowDate.flowTop.sfxAudioSource.PlayOneShot(flowDate.restaurantFlow.moneyAudioClip);


        NGUITools.SetActive(catButton.gameObject, false);

        Top.AddCoinsToPlayer(((uint)catCoins));
        Top.Stats.UpdateStat("Cat Bonus");

        // The achievement check runs on every press once the stat reaches 25, not only on the
        // 25th.
        if (Top.Stats.GetStatValue("Cat Bonus") >= 25)
        {
            Top.UnlockAchievement("#achievement15");
        }
    }

}
