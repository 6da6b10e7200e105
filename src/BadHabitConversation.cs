/*
 * Runs the bad-habit conversation as a state machine. dialogueSequence picks a step inside
 * NextLine, and SayLine plays that step's dialog rows one per call, then moves to the next step or
 * to a special branch. NextLine is called once at start and again each time ConversationTools
 * sends the NextLine message to this object. Steps 2 and 5 stop on the choice bubble and resume
 * through Choice. A lie hands control to the wheel of fortune, and the flow comes back through
 * GoodLie, BadLie or CancelLie. ScoreBH rates a habit by summing the judging character's trait
 * columns in CharacterData.bad_habits.
 */
using UnityEngine;

public class BadHabitConversation : MonoBehaviour
{
    public RestaurantFlow restaurantFlow;
    private string chosenClientBH = string.Empty;
    private string chosenCandidateBH = string.Empty;
    private int clientBHScore;
    private int candidateBHScore;
    /// <summary>
    /// Index into the current step's row array. It is reset to 0 whenever the step changes, so each
    /// step starts at its first row.
    /// </summary>
    private int lineNumber;
    /// <summary>
    /// Current step: 0 to 8 is the normal path, 50 plays the lying row, 75 leads to the awkward
    /// silence and 100 ends the conversation.
    /// </summary>
    private int dialogueSequence;
    /// <summary>
    /// Set by BadLie. SayLine consumes it once, when the current step's rows run out, by jumping to
    /// step 50.
    /// </summary>
    private bool badLiar;
    /// <summary>
    /// Once set, the current step's rows still finish, and then SayLine jumps to step 100.
    /// </summary>
    private bool skipToEnd;
    /// <summary>
    /// Copied from hadConversation[7] at start. Both endings set that slot, so a later run of this
    /// conversation with the same candidate takes the sharedBefore branch.
    /// </summary>
    public bool talkedAboutBefore;
    private bool akwardSilence;

    /// <summary>
    /// Each number is a row index into ConversationData.bad_habit, passed to
    /// ConversationTools.NextLine. Two-entry arrays take two presses to finish.
    /// </summary>
    private int[] start1 = { 1 };
    private int[] start2 = { 2 };
    private int[] responceDR = { 6, 7 };
    private int[] responceY = { 8, 9 };
    private int[] responceDG = { 10, 11 };
    private int[] middle1 = { 12 };
    private int[] middle2 = { 14 };
    private int[] reactionDR = { 15, 16 };
    private int[] reactionY = { 17, 18 };
    private int[] reactionDG = { 19, 20 };
    private int[] sharedBadHabit = {21, 22};
    private int[] lying = {23};
    private int[] sharedBefore = { 3 };
    private int[] veryPersonal = { 4 };
    /// <summary>
    /// Row indexes handed to the choice bubble for the question about the candidate's habit
    /// (choice1) and the client's habit (choice2).
    /// </summary>
    private int choice1 = 5;
    private int choice2 = 13;

    public void StartDialogue()
    {
        // All per-conversation state is reset here, because the flags would otherwise carry over
        // from the previous date handled by this component.
        dialogueSequence = 0;
        lineNumber = 0;
        badLiar = false;
        skipToEnd = false;
        akwardSilence = false;
        talkedAboutBefore = Top.candidate.hadConversation[7];
        // Registers this gameObject as the receiver of later NextLine messages sent by
        // ConversationTools.
        ConversationTools.NewConversation(ref ConversationData.bad_habit, gameObject);
        chosenCandidateBH = Top.candidate.badHabit;
        // Copied into ConversationTools so that @CandidateBadHabit in the dialog text resolves to
        // this habit.
        ConversationTools.chosenCandidateBH = chosenCandidateBH;
        NextLine();
    }

    private void SayLine(int[] arrayUsed)
    {
        if (lineNumber < arrayUsed.Length)
        {
            ConversationTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
        {
            // When the rows are used up, the exits are checked in priority order: awkward silence,
            // skip to end, bad lie, then the next step. Each exit resets lineNumber so the new
            // step starts at its first row.
            if (akwardSilence)
            {
                dialogueSequence = 75;
                lineNumber = 0;
                NextLine();
            }
            else if (skipToEnd)
            {
                dialogueSequence = 100;
                lineNumber = 0;
                NextLine();
            }
            else if (badLiar)
            {
                // Cleared before the jump so that step 50 ends through skipToEnd instead of
                // diverting to itself again.
                badLiar = false;
                dialogueSequence = 50;
                lineNumber = 0;
                NextLine();
            }
            else
            {
                NextSequence();
            }
        }
    }

    private void NextSequence()
    {
        dialogueSequence++;
        lineNumber = 0;
        NextLine();
    }

    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:
                SayLine(start1);
                break;
            case 1:
                // The flag is set after SayLine. On a first date, the first call plays row 4. The
                // next call finds the array used up and, with skipToEnd now true, jumps to 100 and
                // ends.
                if (Top.candidate.candidateNoOfDates < 1)
                {
                    SayLine(veryPersonal);
                    skipToEnd = true;
                }
                else if (talkedAboutBefore)
                {
                    SayLine(sharedBefore);
                    skipToEnd = true;
                }
                else
                {
                    SayLine(start2);
                    // Set on every call through this branch, including the call that moves on to
                    // step 2.
                    Top.candidate.revealBH = true;
                }
                break;
            case 2:
                // When both have the same habit, rows 21 and 22 play and the conversation ends
                // without a choice.
                if (chosenCandidateBH == Top.client.badHabit)
                {
                    SayLine(sharedBadHabit);
                    skipToEnd = true;
                }
                else
                {
                    // The client judges the candidate's habit, and this score is given to the
                    // bubble. The step then waits for Choice, which overwrites candidateBHScore
                    // with the chosen button's score.
                    candidateBHScore = ScoreBH(chosenCandidateBH, Top.client);
                    restaurantFlow.choiceBubble.Populate(candidateBHScore, gameObject, choice1);
                }
                break;
            case 3:
                // After a bad lie, the first call plays a response row (lineNumber becomes 1). The
                // second call comes here, and because lying has only one row, SayLine finds it
                // used up and diverts to step 50. Step 50 plays row 23 and then ends.
                if ((lineNumber == 1) && badLiar)
                {
                    SayLine(lying);
                }
                else
                {
                    // Uses the chosen button's score. Scores +1 and +2 share one response, as do
                    // -1 and -2.
                    switch (restaurantFlow.choiceBubble.chosenButtonScore)
                    {
                        case 2:
                            SayLine(responceDG);
                            break;
                        case 1:
                            SayLine(responceDG);
                            break;
                        case 0:
                            SayLine(responceY);
                            break;
                        case -1:
                            SayLine(responceDR);
                            break;
                        case -2:
                            SayLine(responceDR);
                            break;
                        default:
                            print("error in job category");
                            break;
                    }
                }
                break;
            case 4:
                SayLine(middle1);
                break;
            case 5:
                
                // Slot 0 holds the client's real habit and slots 1 and 2 hold random decoys.
                // RandomBH sees the partly filled array, so slot 2 cannot repeat slot 1. isTrue
                // marks only slot 0 as the truthful answer.
                string[] chosenBHString1 = new string[3];
                chosenBHString1[0] = Top.client.badHabit;
                chosenBHString1[1] = RandomBH(chosenBHString1);
                chosenBHString1[2] = RandomBH(chosenBHString1);
                bool[] isTrue = { true, false, false };
                restaurantFlow.choiceBubble.Populate(ref chosenBHString1, ref isTrue, gameObject, choice2);
                break;
            case 6:
                SayLine(middle2);
                break;
            case 7:
                // The candidate judges whichever habit the player picked, which may be a decoy.
                clientBHScore = ScoreBH(chosenClientBH, Top.candidate);
                switch (clientBHScore)
                {
                    case 2:
                        SayLine(reactionDG);
                        break;
                    case 1:
                        SayLine(reactionDG);
                        break;
                    case 0:
                        SayLine(reactionY);
                        break;
                    case -1:
                        SayLine(reactionDR);
                        break;
                    case -2:
                        SayLine(reactionDR);
                        break;
                    default:
                        print("error in job category");
                        break;
                }
                break;
            case 8:
                EndOfDialogue();
                break;
            // Plays the single lying row, and skipToEnd then sends the next call to step 100.
            case 50:
                SayLine(lying);
                skipToEnd = true;
                break;
            case 75:
                AkwardSilence();
                break;
            case 100:
                EndOfDialogue();
                break;
            default:
                print("error in conversation sequence");
                break;
        }
    }

    /// <summary>
    /// Marks conversation slot 7 as had, the same as EndOfDialogue does, so talkedAboutBefore is
    /// true the next time.
    /// </summary>
    public void AkwardSilence()
    {
        print("Akward");
        Top.candidate.hadConversation[7] = true;
        restaurantFlow.AkwardSilence();
    }

    public void EndOfDialogue()
    {
        print("EndOfDialogue");
        Top.candidate.hadConversation[7] = true;
        restaurantFlow.MoveFlowOn();
    }

    public void Truth()
    {
        NextSequence();
    }

    public void Lie()
    {
        restaurantFlow.wheelOfFortune.Populate(gameObject);
    }

    public void GoodLie()
    {
        NextSequence();
    }

    public void BadLie()
    {
        badLiar = true;
        NextSequence();
    }

    /// <summary>
    /// Reopens the choice bubble for the step that opened the lie (2 or 5). At any other step
    /// nothing happens.
    /// </summary>
    public void CancelLie()
    {
        switch (dialogueSequence)
        {
            case 2:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;
            case 5:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// At step 2 the chosen button's truth flag decides between moving on and lying. At step 5 the
    /// picked name is compared with the client's real habit, and any other name counts as a lie.
    /// </summary>
    public void Choice()
    {
        switch (dialogueSequence)
        {
            case 2:
                candidateBHScore = restaurantFlow.choiceBubble.chosenButtonScore;
                if (restaurantFlow.choiceBubble.chosenButtonTruth)
                {
                    Truth();
                }
                else
                {
                    Lie();
                }
                break;
            case 5:
                chosenClientBH = restaurantFlow.choiceBubble.chosenButtonName;
                ConversationTools.chosenClientBH = chosenClientBH;
                if (chosenClientBH == Top.client.badHabit)
                {
                    NextSequence();
                }
                else
                {
                    restaurantFlow.wheelOfFortune.Populate(gameObject);
                }
                break;
            default:
                Debug.LogError("Error in Dialogue sequence: " + dialogueSequence);
                break;
        }
    }

    /// <summary>
    /// Picks a row from index 1 up to the last row, since Random.Range's int upper bound is
    /// exclusive and row 0 is never drawn. It takes the name in column 0 and retries by recursion
    /// while that name is already chosen or belongs to the client or the candidate. The table
    /// therefore needs enough other habits, or the recursion never stops.
    /// </summary>
    private string RandomBH(string[] alreadyChosen)
    {
        int l = Random.Range(1, CharacterData.bad_habits.Length);
        string r = CharacterData.bad_habits[l][0];
        bool check = false;

        for (int i = 0; i < alreadyChosen.Length; i++)
        {
            if (r == alreadyChosen[i])
            {
                check = true;
            }
        }

        if ((r == Top.client.badHabit) || (r == Top.candidate.badHabit))
        {
            check = true;
        }

        if (check == false)
        {
            return r;
        }
        else
        {
            return RandomBH(alreadyChosen);
        }
    }

    /// <summary>
    /// Each of the five traits selects an even key when true and an odd key when false (0/1, 2/3 …
    /// 8/9). The key plus 1 is the column, because column 0 holds the name. Example: summed values
    /// 1, 1, 0, 1, 1 give 4, which is clamped to 2. chosen must be a key in badHabitDictionary.
    /// </summary>
    private int ScoreBH(string chosen, Character judging)
    {
        int score = 0;
        int[] traitKey = new int[5];

        if (judging.pActive)
        {
            traitKey[0] = 0;
        }
        else
        {
            traitKey[0] = 1;
        }

        if (judging.pControl)
        {
            traitKey[1] = 2;
        }
        else
        {
            traitKey[1] = 3;
        }

        if (judging.pIntro)
        {
            traitKey[2] = 4;
        }
        else
        {
            traitKey[2] = 5;
        }

        if (judging.pOld)
        {
            traitKey[3] = 6;
        }
        else
        {
            traitKey[3] = 7;
        }

        if (judging.pRom)
        {
            traitKey[4] = 8;
        }
        else
        {
            traitKey[4] = 9;
        }

        for (int i = 0; i < 5; i++)
        {
            score += int.Parse(CharacterData.bad_habits[(int)CharacterData.badHabitDictionary[chosen]][traitKey[i] + 1]);
        }

        if (score > 2)
        {
            score = 2;
        }
        else if (score < -2)
        {
            score = -2;
        }
        return score;
    }
}
