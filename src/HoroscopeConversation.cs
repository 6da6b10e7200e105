using UnityEngine;

public class HoroscopeConversation : MonoBehaviour {
    public RestaurantFlow restaurantFlow;

    /// <summary>
    /// chosenHoroscopeNumber is a zero-based sign index from 0 to 11, matching RandomHoroscope's
    /// range.
    /// </summary>
    private int matchScore, chosenHoroscopeNumber, lineNumber, dialogueSequence;
    private bool badLiar, skipToEnd;

    public bool talkedAboutBefore;
    private bool akwardSilence;

    /// <summary>
    /// The opinion the client voices, which may be a lie from the step 2 bubble and can differ from
    /// Top.client.horoscopeBelief.
    /// </summary>
    private bool clientSaysTheyBelieve;
    private bool skippedClientBubble;

    private string chosenClientHoroscope = string.Empty;
	private string chosenCandidateHoroscope = string.Empty;

    //Make arrays
    private int[] start = new int[] { 1 };
    private int[] askedAlready = new int[] { 2 };
    private int[] negativeCandidate = new int[] { 4 };
    private int[] positiveCandidate = new int[] { 5 };
    private int[] negativeClient = new int[] { 6 };
    private int[] positiveClient = new int[] { 7 };
    /// <summary>
    /// Line indices into the horoscopes data set.
    /// </summary>
    private int[] middle1 = new int[] { 8, 9 };
    private int[] middle2 = new int[] { 11 };
    private int[] reactionDR = new int[] { 12, 13 };
    private int[] reactionR = new int[] { 14, 15 };
    private int[] reactionY = new int[] { 16, 17 };
    private int[] reactionG = new int[] { 18, 19 };
    private int[] reactionDG = new int[] { 20, 21 };
    private int[] bothHate = new int[] { 22, 23 };
    private int[] caughtlying = new int[] { 24 };
    private int[] differentOpinions = new int[] { 25 };

    private int choice1 = 3;
    private int choice2 = 10;

    //Starts the Dialogue System
    public void StartDialogue() {
        //Reset Number
        dialogueSequence = 0;
        lineNumber = 0;
        badLiar = false;
        skipToEnd = false;
		akwardSilence = false;
		skippedClientBubble = false;

		// Slot 5 of hadConversation belongs to horoscopes.
		talkedAboutBefore = Top.candidate.hadConversation[5];

        //Set the conversation subset
        ConversationTools.NewConversation(ref ConversationData.horoscopes, gameObject);

        chosenCandidateHoroscope = Top.candidate.horoscopeText;
        ConversationTools.chosenCandidateHoroscope = chosenCandidateHoroscope;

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
                //If subject has been talked about before
                if (talkedAboutBefore) {
                    SayLine(askedAlready);
                    skipToEnd = true;

                    //Else Murph asks client's opinion
                } else if (Top.candidate.horoscopeBelief == true) {
                    SayLine(positiveCandidate);
                } else {
                    SayLine(negativeCandidate);
                }
                break;

            case 2:
                //Declare variables
                int answerNumber = 0;

                //Get what the other person thinks of this prediction
                if (Top.client.horoscopeBelief == true) {
                    answerNumber = 2;
                    clientSaysTheyBelieve = true;
                } else if (Top.client.horoscopeBelief == false) {
                    answerNumber = -2;
                    clientSaysTheyBelieve = false;
                }

                //If both candidate and client have same sentiments, then skip opinion bubble
                if (Top.client.horoscopeBelief == Top.candidate.horoscopeBelief) {
                    NextSequence();

                    //Else give choices 'Say truth' and 'Lie that'
                } else {
                    restaurantFlow.choiceBubble.PopulateHoroscope(answerNumber, gameObject, choice1);
                }
                break;

            case 3:
                //Client's opinion
                if (clientSaysTheyBelieve == true) {
                    SayLine(positiveClient);
                } else {
                    SayLine(negativeClient);
                }
                break;

            case 4:
                //If both say they believe
                if (clientSaysTheyBelieve == true && Top.candidate.horoscopeBelief == true) {
                    SayLine(middle1);
                } else if (clientSaysTheyBelieve == false && Top.candidate.horoscopeBelief == false) {
                    // Set before SayLine, but still only takes effect when the array runs out, so
                    // the line is still said.
                    skipToEnd = true;
                    SayLine(bothHate);
                } else {
                    skipToEnd = true;
                    SayLine(differentOpinions);
                }
                break;

            case 5:
                //Get answer number of candidate horoscope based on actual horoscope
                matchScore = int.Parse(ConversationData.horoscopes_scoring[Top.client.horoscopeNumber + 1][Top.candidate.horoscopeNumber + 1]);

                //If answer is GREAT 2
                if (matchScore == 2) {
                    // A perfect match skips the client bubble; step 7 reuses this matchScore and
                    // must not read the bubble.
                    skippedClientBubble = true;

                    chosenHoroscopeNumber = Top.client.horoscopeNumber;
                    chosenClientHoroscope = Top.client.horoscopeText;
                    ConversationTools.chosenClientHoroscope = chosenClientHoroscope;

                    NextSequence();

                    //Not GREAT, join conversation process
                } else {
                    //3 Choices
                    var flags = new bool[] { true, false, false };
					// Slot 0 is the real sign and the only one flagged true. The zeros are
					// placeholders, so sign 0 can never be drawn as a decoy.
					var horoscopesArray = new int[3] { Top.client.horoscopeNumber, 0, 0};

                    //Get 3 options
                    horoscopesArray[1] = RandomHoroscope(ref horoscopesArray);
                    horoscopesArray[2] = RandomHoroscope(ref horoscopesArray);
				
                    restaurantFlow.choiceBubble.Populate(ref horoscopesArray, ref flags, gameObject, choice2);
                }
                break;

            case 6:
                //Wheel rolled, Murph asks the client's opinion
                SayLine(middle2);
                break;

            case 7:
                if (!skippedClientBubble) {
                    //Get chosen client horoscope
                    chosenHoroscopeNumber = restaurantFlow.choiceBubble.chosenButtonScore;

                    //Get the score of the candidate's reaction
                    matchScore = int.Parse(ConversationData.horoscopes_scoring[chosenHoroscopeNumber + 1][Top.candidate.horoscopeNumber + 1]);
                }

                //Select correct array for candidates horoscope, not great castigation
                switch (matchScore) {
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
                        print("error in horoscope category");
                        break;
                }
                break;

            case 8:
                EndOfDialogue();
                break;

            //If other person lies with liar's explanation
            case 50:
                // Flag set before the line, so the caught-lying line plays and then the talk ends.
                skipToEnd = true;
                SayLine(caughtlying);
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

    public void AkwardSilence() {
        print("Akward");

        Top.candidate.hadConversation[5] = true;

        //Send to Restaurantflow AKWARD SILENCE
        restaurantFlow.AkwardSilence();
    }

    //Send EOD to Restaurantflow
    public void EndOfDialogue() {
        Top.candidate.hadConversation[5] = true;

        //Send to Restaurantflow
        restaurantFlow.MoveFlowOn();
    }

    /*              CALLED FROM WHEEL OF FORTUNE               */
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
            //Cancel from Opinion Bubble
            case 2:
            case 5:
                NGUITools.SetActive(ConversationTools.choiceBubble.gameObject, true);
                break;
        }
    }

    /*              CALLED FROM SUBJECT BUTTON               */
    public void Choice() {
        switch (dialogueSequence) {
            case 2:
                // Button 0 is the truthful opinion; any other button states the opposite belief
                // and goes to the lie wheel.
                if (restaurantFlow.choiceBubble.chosenButtonNumber == 0) {
                    clientSaysTheyBelieve = Top.client.horoscopeBelief;
                    NextSequence();
                } else {
                    clientSaysTheyBelieve = !Top.client.horoscopeBelief;
                    restaurantFlow.wheelOfFortune.Populate(gameObject);
                }
                break;

            case 5:
                chosenHoroscopeNumber = restaurantFlow.choiceBubble.chosenButtonScore;
                chosenClientHoroscope = restaurantFlow.choiceBubble.chosenButtonName;
                ConversationTools.chosenClientHoroscope = chosenClientHoroscope;

                //If the horoscope number is the REAL horoscope, continue to next sequence, else, launch wheel
                if (chosenHoroscopeNumber == Top.client.horoscopeNumber) {
                    NextSequence();
                } else {
                    restaurantFlow.wheelOfFortune.Populate(gameObject);
                }
                break;

            default:
                Debug.LogError("Error in Dialog Sequence");
                break;
        }
    }

    //Random horoscope
    private int RandomHoroscope(ref int[] alreadyChosen) {
        // Random.Range with int arguments excludes the upper bound, giving 0 to 11. It recurses
        // until the value is unused.
        int reRollInt = Random.Range(0, 12);
        bool repeats = false;

        for (int i = 0; i < alreadyChosen.Length; i++) {
            if (reRollInt == alreadyChosen[i]) { repeats = true; }
        }

        if (repeats) { return RandomHoroscope(ref alreadyChosen); }
        return reRollInt;
    }
}
