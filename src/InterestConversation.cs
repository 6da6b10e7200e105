using UnityEngine;

public class InterestConversation : MonoBehaviour {
    public RestaurantFlow restaurantFlow;

    //Score for liking/hating a hobby, Last line for choice bubble, Line Number, Dialogue Sequence number,
    private int clientHobbyScore, candidateHobbyScore, lineNumber, dialogueSequence;
    private bool badLiar, skipToEnd, akwardSilence;

    //If player has discussed this subject before. Public for access via Question Collum
    public bool talkedAboutBefore1, talkedAboutBefore2, talkedAboutBefore3;

    private string chosenClientHobby = string.Empty;
    private string chosenCandidateHobby = string.Empty;

    //Make arrays
    private int[] start = new int[] { 1 };
    private int[] sayInterest = new int[] { 3 };
    private int[] loveInterest = new int[] { 4 };
    private int[] mistaken = new int[] { 5 };
    private int[] askedAlready = new int[] { 6 };
    private int[] responceDR = new int[] { 8, 9 };
    private int[] responceR = new int[] { 10, 11 };
    private int[] responceY = new int[] { 12, 13 };
    private int[] responceG = new int[] { 14, 15 };
    private int[] responceDG = new int[] { 16, 17 };
    private int[] middle1 = new int[] { 18 };
    private int[] middle2 = new int[] { 20 };
    private int[] reactionDR = new int[] { 21, 22 };
    private int[] reactionR = new int[] { 23, 24 };
    private int[] reactionY = new int[] { 25, 26 };
    private int[] reactionG = new int[] { 27, 28 };
    private int[] reactionDG = new int[] { 29, 30 };
    private int[] sharedInterest = new int[] { 31, 32 };
    private int[] lying = new int[] { 33 };

    private int choice1 = 2;
    private int choice2 = 7;
    private int choice3 = 19;

    //Starts the Dialogue System
    public void StartDialogue() {
        //Reset Number
        dialogueSequence = 0;
        lineNumber = 0;
        badLiar = false;
        skipToEnd = false;
        akwardSilence = false;

        // Slots 1 to 3 track the candidate's three hobbies in order; they are read once at start,
        // so step 3 sees values from before this talk.
        talkedAboutBefore1 = Top.candidate.hadConversation[1];
        talkedAboutBefore2 = Top.candidate.hadConversation[2];
        talkedAboutBefore3 = Top.candidate.hadConversation[3];

        //Set the conversation subset
        ConversationTools.NewConversation(ref ConversationData.interestA, gameObject);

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
                SayLine(start);
                break;

            case 1:
                //Set flags and trigger Bubble
                var randomHobbies_1 = new string[5];
                randomHobbies_1[0] = Top.candidate.hobby1;
                randomHobbies_1[1] = Top.candidate.hobby2;
                randomHobbies_1[2] = Top.candidate.hobby3;
                randomHobbies_1[3] = RandomHobby(randomHobbies_1);
                randomHobbies_1[4] = RandomHobby(randomHobbies_1);

                ToolBox.ShuffleThisArray(ref randomHobbies_1);

                restaurantFlow.choiceBubble.Populate(ref randomHobbies_1, gameObject, choice1);
                break;

            case 2:
                SayLine(sayInterest);
                break;

            case 3:
                //Which hobby did the player choose?
                if (chosenCandidateHobby == Top.candidate.hobby1) {
                    if (talkedAboutBefore1) {
                        SayLine(askedAlready);
                        skipToEnd = true;
                    } else {
                        SayLine(loveInterest);
                        // Marked at once rather than at the end, so leaving early still records
                        // it.
                        Top.candidate.hadConversation[1] = true;
                    }
                } else if (chosenCandidateHobby == Top.candidate.hobby2) {
                    if (talkedAboutBefore2) {
                        SayLine(askedAlready);
                        skipToEnd = true;
                    } else {
                        SayLine(loveInterest);
                        Top.candidate.hadConversation[2] = true;
                    }
                } else if (chosenCandidateHobby == Top.candidate.hobby3) {
                    if (talkedAboutBefore3) {
                        SayLine(askedAlready);
                        skipToEnd = true;
                    } else {
                        SayLine(loveInterest);
                        Top.candidate.hadConversation[3] = true;
                    }
                } else {
                    SayLine(mistaken);
                    skipToEnd = true;
                }
                break;

            case 4:
                //If client has the same hobby, skip
                if (chosenCandidateHobby == Top.client.hobby1 || chosenCandidateHobby == Top.client.hobby2 || chosenCandidateHobby == Top.client.hobby3) {
                    SayLine(sharedInterest);
                    skipToEnd = true;

                    //Else launch choice bubble for candidateHobbyScore
                } else {
                    //Get the score of the Client's like for the chosen candidate's hobby
                    candidateHobbyScore = CharacterScoring.ScoreHobby(chosenCandidateHobby, Top.client);

                    //Launch the bubble
                    restaurantFlow.choiceBubble.Populate(candidateHobbyScore, gameObject, choice2);
                }
                break;

            case 5:
                //Get the score of the chosen candidate's hobby for the reaction (and handle fail)
                if (lineNumber == 1 && badLiar) {
                    SayLine(lying);
                } else {
                    //Select correct array for candidates believe in hobby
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

            case 6:
                //If candidate strike limit has been reached then send to end of dialogue, else continue to say line for wheel choice
                if (restaurantFlow.dateScoring.candidateStrikes >= 3) {
                    EndOfDialogue();
                } else {
                    SayLine(middle1);
                }
                break;

            case 7:
                //Set flags and trigger Bubble
                var randomHobbies_2 = new string[5];
                randomHobbies_2[0] = Top.client.hobby1;
                randomHobbies_2[1] = Top.client.hobby2;
                randomHobbies_2[2] = Top.client.hobby3;
                randomHobbies_2[3] = RandomHobby(randomHobbies_2);
                randomHobbies_2[4] = RandomHobby(randomHobbies_2);
                
                // All three real client hobbies are flagged true; only the two decoys count as
                // lies.
                var flags = new bool[] { true, true, true, false, false };

                restaurantFlow.choiceBubble.Populate(ref randomHobbies_2, ref flags, gameObject, choice3);
                break;

            case 8:
                //Wheel rolled, Murph asks the client's opinion
                SayLine(middle2);
                break;

            case 9:
                //If the client has the hobby that has already been discussed, skip to EOD, else continue
                if (chosenClientHobby == Top.client.hobby1 && Top.candidate.interestConversation[0] == true || chosenClientHobby == Top.client.hobby2 && Top.candidate.interestConversation[1] == true ||
                    chosenClientHobby == Top.client.hobby3 && Top.candidate.interestConversation[2] == true) {
                    //Skip to end
                    SayLine(askedAlready);
                    skipToEnd = true;
                } else {
                    //Get the score of the Candidate's reaction
                    clientHobbyScore = CharacterScoring.ScoreHobby(chosenClientHobby, Top.candidate);

                    //Select correct array for candidates believe in hobby
                    switch (clientHobbyScore) {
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
                }
                break;

            case 10:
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
    /// Unlike the other conversations, this records nothing in hadConversation or
    /// interestConversation.
    /// </summary>
    public void AkwardSilence() {
        print("Akward");

        //Send to Restaurantflow AKWARD SILENCE
        restaurantFlow.AkwardSilence();
    }

    //Send EOD to Restaurantflow
    public void EndOfDialogue() {
        //Mark the client's chosen hobby as discussed
        if (chosenClientHobby == Top.client.hobby1) {
            Top.candidate.interestConversation[0] = true;
        } else if (chosenClientHobby == Top.client.hobby2) {
            Top.candidate.interestConversation[1] = true;
        } else if (chosenClientHobby == Top.client.hobby3) {
            Top.candidate.interestConversation[2] = true;
        }

        //Send to Restaurantflow
        restaurantFlow.MoveFlowOn();
    }

    /*              CALLED FROM SUBJECT BUTTON               */
    //If Player tells truth
    public void Truth() {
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
        switch (dialogueSequence) {
            //Cancel from opinion bubble
            case 4:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;

            //Cancel from client's hobby bubble
            case 7:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;
        }
    }

    public void Choice() {
        switch (dialogueSequence) {
            case 1:
                chosenCandidateHobby = restaurantFlow.choiceBubble.chosenButtonName;
                ConversationTools.chosenCandidateHobby = chosenCandidateHobby;

                NextSequence();
                break;

            case 4:
                if (restaurantFlow.choiceBubble.chosenButtonTruth) { Truth(); } else { Lie(); }
                break;

            case 7:
                chosenClientHobby = restaurantFlow.choiceBubble.chosenButtonName;
                ConversationTools.chosenClientHobby = chosenClientHobby;

                // Any of the three real client hobbies avoids the wheel.
                if (chosenClientHobby == Top.client.hobby1 || chosenClientHobby == Top.client.hobby2 || chosenClientHobby == Top.client.hobby3) {
                    NextSequence();
                } else {
                    restaurantFlow.wheelOfFortune.Populate(gameObject);
                }
                break;

            default:
                Debug.LogError("Error in Choice Sequence: " + dialogueSequence);
                break;
        }
    }

    //Random hobby
    private string RandomHobby(string[] alreadyChosen) {
        int hobbyNumber = Random.Range(1, CharacterData.interests.Length);
        string hobby = CharacterData.interests[hobbyNumber][0];
        bool repeats = false;

        for (int i = 0; i < alreadyChosen.Length; i++) {
            if (hobby == alreadyChosen[i]) { repeats = true; }
        }

        if (hobby == Top.candidate.hobby1 || hobby == Top.candidate.hobby2 || hobby == Top.candidate.hobby3 || hobby == Top.candidate.guiltyPleasure ||
            hobby == Top.client.hobby1 || hobby == Top.client.hobby2 || hobby == Top.client.hobby3 || hobby == Top.client.guiltyPleasure) { repeats = true; }

        if (repeats == false) {
            return hobby;
        } else {
            return RandomHobby(alreadyChosen);
        }
    }
}
