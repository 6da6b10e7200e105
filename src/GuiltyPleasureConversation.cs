/*
 * Runs the guilty-pleasure conversation as a numbered state machine. StartDialogue resets state
 * and shows the first line. Each later NextLine call shows one line from the array picked by
 * dialogueSequence. A step that opens a choice bubble or the lie wheel shows no line and waits
 * until Choice, GoodLie, BadLie or CancelLie is called back. Reaching step 8, or the skip-to-end
 * state 100, marks slot 6 of Top.candidate.hadConversation and hands control back to
 * restaurantFlow.
 */
using UnityEngine;

public class GuiltyPleasureConversation : MonoBehaviour {
    public RestaurantFlow restaurantFlow;

    /// <summary>
    /// lineNumber indexes the current array. dialogueSequence is 0 to 8 on the main path, 50 after
    /// a bad lie, 75 for awkward silence and 100 for skipping to the end.
    /// </summary>
    private int clientGPScore, candidateGPScore, lineNumber, dialogueSequence;
    private bool badLiar, skipToEnd;

	public bool talkedAboutBefore;
    private bool akwardSilence;

    /// <summary>
    /// Set by Choice at step 5 and read when scoring at step 7.
    /// </summary>
    private string chosenClientGP = string.Empty;
	private string chosenCandidateGP = string.Empty;

    //Make arrays
    private int[] start1 = new int[] { 1 };
    private int[] start2 = new int[] { 2 };
    /// <summary>
    /// Each array lists line indices, shown one per NextLine call. The DR to DG sets are picked by
    /// a score from -2 (DR) to 2 (DG).
    /// </summary>
    private int[] responceDR = new int[] { 6, 7 };
    private int[] responceR = new int[] { 8, 9 };
    private int[] responceY = new int[] { 10, 11 };
    private int[] responceG = new int[] { 12, 13 };
    private int[] responceDG = new int[] { 14, 15 };
    private int[] middle1 = new int[] { 16 };
    private int[] middle2 = new int[] { 18 };
    private int[] reactionDR = new int[] { 19, 20 };
    private int[] reactionR = new int[] { 21, 22 };
    private int[] reactionY = new int[] { 23, 24 };
    private int[] reactionG = new int[] { 25, 26 };
    private int[] reactionDG = new int[] { 27, 28 };
    private int[] sharedGuiltyPleasure = new int[] { 29, 30 };
    private int[] lying = new int[] { 31 };
    private int[] sharedBefore = new int[] { 3 };
    private int[] veryPersonal = new int[] { 4 };


    /// <summary>
    /// Passed to the choice bubble's Populate. Neither index appears in the line arrays above.
    /// </summary>
    private int choice1 = 5;
    private int choice2 = 17;

    //Starts the Dialogue System
    public void StartDialogue() {
        //Reset Number
        dialogueSequence = 0;
        lineNumber = 0;
        badLiar = false;
        skipToEnd = false;
		akwardSilence = false;

		// Slot 6 is set by EndOfDialogue and AkwardSilence, so a later run on a date after the
		// first takes the sharedBefore path.
		talkedAboutBefore = Top.candidate.hadConversation[6];

        //Set the conversation subset
        ConversationTools.NewConversation(ref ConversationData.guilty_pleasure, gameObject);

        // Kept here for the match test at step 2, and also handed to ConversationTools.
        chosenCandidateGP = Top.candidate.guiltyPleasure;
        ConversationTools.chosenCandidateGP = chosenCandidateGP;

        //Start Dialogue
        NextLine();
    }

    //Say line with array (pass array, and any bool toggling)
    private void SayLine(int[] arrayUsed) {
        //Check if there are lines left in subset of data
        if (lineNumber < arrayUsed.Length) {
            //Next Line
            ConversationTools.NextLine(arrayUsed[lineNumber]);

            //Add one to line number for next collect
            lineNumber = lineNumber + 1;
        } else {
            //If skipping To end
            if (akwardSilence) {
                // The flags are checked in this order, so awkward silence wins over skipping and
                // skipping wins over a bad lie. badLiar is cleared so state 50 runs once.
                dialogueSequence = 75;
                lineNumber = 0;
                NextLine();
            } else if (skipToEnd) {
                dialogueSequence = 100;
                lineNumber = 0;
                NextLine();
            } else if (badLiar) {
                badLiar = false;
                dialogueSequence = 50;
                lineNumber = 0;
                NextLine();
            } else {
                NextSequence();
            }
        }
    }

    //Next sequence (reset line number and go to next line in sequence)
    private void NextSequence() {
        dialogueSequence = dialogueSequence + 1;
        lineNumber = 0;
        NextLine();
    }

    //Next Line (to decide what array to use)
    public void NextLine() {
        switch (dialogueSequence) {
            case 0:
                SayLine(start1);
                break;

            case 1:
                //If first date
                if (Top.candidate.candidateNoOfDates < 1) {
                    SayLine(veryPersonal);
                    // Setting skipToEnd after SayLine still works, because the flag is only read
                    // once the array is used up.
                    skipToEnd = true;
                } else if (talkedAboutBefore) {
                    SayLine(sharedBefore);
                    skipToEnd = true;
                } else {
                    SayLine(start2);
                    // Marked only on the path that asks about the guilty pleasure.
                    Top.candidate.revealGP = true;
                }
                break;

            case 2:
                // If the candidate's guilty pleasure matches any of the client's hobbies or their
                // guilty pleasure, the conversation ends after the shared lines. Otherwise no line
                // is said and the flow pauses until Choice.
                if ((chosenCandidateGP == Top.client.hobby1) || (chosenCandidateGP == Top.client.hobby2) ||
                    (chosenCandidateGP == Top.client.hobby3) || (chosenCandidateGP == Top.client.guiltyPleasure)) {
                    SayLine(sharedGuiltyPleasure);
                    skipToEnd = true;
                } else {
                    //Get the score of the Client's like for the chosen candidate's job
                    candidateGPScore = CharacterScoring.ScoreHobby(chosenCandidateGP, Top.client);

                    //Launch the bubble
                    restaurantFlow.choiceBubble.Populate(candidateGPScore, gameObject, choice1);
                }
                break;

            case 3:
                if (lineNumber == 1 && badLiar) {
                    SayLine(lying);
                } else {
                    //Select correct array for candidates believe in job
                    switch (restaurantFlow.choiceBubble.chosenButtonScore) {
                        case 2:
                            SayLine(responceDG);
                            break;

                        case 1:
                            SayLine(responceG);
                            break;

                        case 0:
                            SayLine(responceY);
                            break;

                        case -1:
                            SayLine(responceR);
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
                //Set chosenClient's GP
                var randomGP = new string[3];
                randomGP[0] = Top.client.guiltyPleasure;
                // RandomHobby compares against randomGP while slot 2 is still null.
                randomGP[1] = RandomHobby(randomGP);
                randomGP[2] = RandomHobby(randomGP);

                // Flags pair index by index with randomGP, so only the real entry is marked true.
                var flags = new bool[] { true, false, false };

                //Launch the bubble
                restaurantFlow.choiceBubble.Populate(ref randomGP, ref flags, gameObject, choice2);
                break;

            case 6:
                SayLine(middle2);
                break;

            // The candidate scores whatever the player picked at step 5, whether it was true or a
            // lie.
            case 7:
                //Get the score of the Candidate's reaction
                clientGPScore = CharacterScoring.ScoreHobby(chosenClientGP, Top.candidate);

                //Select correct array for client's believe in job
                switch (clientGPScore) {
                    case 2:
                        SayLine(reactionDG);
                        break;

                    case 1:
                        SayLine(reactionG);
                        break;

                    case 0:
                        SayLine(reactionY);
                        break;

                    case -1:
                        SayLine(reactionR);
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

            //If other person lies with liar's explanation
            case 50:
                SayLine(lying);
                skipToEnd = true;
                break;

            case 75:
                AkwardSilence();
                break;

            //If skipping to the end
            case 100:
                EndOfDialogue();
                break;

            default:
                print("error in conversation sequence");
                break;
        }
    }

    /// <summary>
    /// Also marks slot 6, the same as EndOfDialogue.
    /// </summary>
    public void AkwardSilence() {
        print("Akward");

        Top.candidate.hadConversation[6] = true;

        //Send to Restaurantflow AKWARD SILENCE
        restaurantFlow.AkwardSilence();
    }

    //Send EOD to Restaurantflow
    public void EndOfDialogue() {
        print("EndOfDialogue");

        // Marks the subject as discussed before control returns to restaurantFlow.
        Top.candidate.hadConversation[6] = true;

        //Send to Restaurantflow
        restaurantFlow.MoveFlowOn();
    }

    /*              CALLED FROM SUBJECT BUTTON               */
    //If Player tells truth
    public void Truth() {
        // Moves from step 2 to step 3.
        NextSequence();
    }

    //If Player tells Lie
    public void Lie() {
        //Launch wheel for GOOD/BAD lie
        restaurantFlow.wheelOfFortune.Populate(gameObject);
    }

    //If Player tells Good Lie from wheel
    public void GoodLie() {
        NextSequence();
    }

    //If Player tells bad Lie from wheel
    public void BadLie() {
        badLiar = true;
        NextSequence();
    }

    //Declared from 'Cancel' button on wheel_of_fortune
    public void CancelLie() {
        // Only steps 2 and 5 open a bubble, so cancelling the wheel shows that bubble again.
        switch (dialogueSequence) {
            case 2:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;

            case 5:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;
        }
    }

    public void Choice() {
        switch (dialogueSequence) {
            case 2:
                // chosenButtonTruth decides whether the answer goes straight on or through the lie
                // wheel.
                candidateGPScore = restaurantFlow.choiceBubble.chosenButtonScore;
                if (restaurantFlow.choiceBubble.chosenButtonTruth) { Truth(); } else { Lie(); }
                break;

            case 5:
                chosenClientGP = restaurantFlow.choiceBubble.chosenButtonName;
                ConversationTools.chosenClientGP = chosenClientGP;

                // Picking the real guilty pleasure moves straight on. Any other choice is a lie
                // and goes to the wheel.
                if (chosenClientGP == Top.client.guiltyPleasure) {
                    NextSequence();
                } else {
                    restaurantFlow.wheelOfFortune.Populate(gameObject);
                }
                break;

            default:
                Debug.LogError("Error in Dialogue sequence: " + dialogueSequence);
                break;
        }
    }

    //Random hobby
    private string RandomHobby(string[] alreadyChosen) {
        // With int arguments Random.Range excludes the maximum, and a minimum of 1 also skips row
        // 0. With 10 rows this picks 1 to 9, and column 0 of that row is the hobby name.
        int hobbyNumber = Random.Range(1, CharacterData.interests.Length);
        string hobby = CharacterData.interests[hobbyNumber][0];
        bool repeats = false;

        for (int i = 0; i < alreadyChosen.Length; i++) {
            if (hobby == alreadyChosen[i]) { repeats = true; }
        }

        // Also rejects any hobby that either character really has, so every decoy is distinct from
        // all real answers.
        if (hobby == Top.candidate.hobby1 || hobby == Top.candidate.hobby2 || hobby == Top.candidate.hobby3 || hobby == Top.candidate.guiltyPleasure ||
            hobby == Top.client.hobby1 || hobby == Top.client.hobby2 || hobby == Top.client.hobby3 || hobby == Top.client.guiltyPleasure) { repeats = true; }

        if (repeats == false) {
            return hobby;
        } else {
            // Rerolls by recursion until a hobby passes both checks.
            return RandomHobby(alreadyChosen);
        }
    }
}
