/*
 * Static hub shared by the conversation scripts. It holds the current dialog table and target
 * object, and turns one table row into a spoken or thought line with animation, voice, score
 * changes and an occasional kitty aside. It fills @placeholders in the text from static strings
 * that the conversation scripts set beforehand. Populate must run after restaurantFlow is assigned
 * and before any line plays, because it caches every body, bubble and button used later. A
 * conversation calls NewConversation, then NextLine(row) per row. The next button appears 0.25 s
 * after a line starts, and NextButton either shows a pending kitty message or sends NextLine back
 * to the conversation object.
 */
using UnityEngine;
using System.Collections;

public class ConversationTools : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static methods start and stop coroutines through it.
    /// </summary>
    public static ConversationTools instance;
    /// <summary>
    /// Static, so it must be assigned before Populate reads the bodies, bubbles and buttons from
    /// it.
    /// </summary>
    public static RestaurantFlow restaurantFlow;
    /// <summary>
    /// Object that receives the NextLine message on each next-button press, set by NewConversation.
    /// </summary>
    private static GameObject dialogTarget;
    /// <summary>
    /// Rows of the current conversation. The columns used are 0 text key, 1 speaker, 2 animation
    /// suffix, 3 speech or thought, 4 kitty key, and optionally 10 client score, 11 candidate score
    /// and 12 strike.
    /// </summary>
    public static string[][] dialogArray;

    private static CharacterBody clientBody;
    private static CharacterBody candidateBody;
    public static MakeWaiter waiter;
    private static CharacterBody exBody;
    private static SmallKitty kitty;
    /// <summary>
    /// For each kitty row, six flags for the six variant letters a to f, used to rotate variants.
    /// </summary>
    private static bool[,] kittySaidLine;

    private static SpeechBubble clientBubble;
    private static SpeechBubble candidateBubble;
    public static SpeechBubble waiterBubble;
    private static SpeechBubble exBubble;

    public static VocalTools vocalTools;
    public static WheelOfFortune wheelOfFortune;
    public static ChoiceBubble choiceBubble;

    private static UIButton nextButton;

    /// <summary>
    /// When false, NextButton moves the restaurant flow on instead of messaging the dialog target.
    /// </summary>
    public static bool inConversation = true;

    /// <summary>
    /// Set when a kitty line has been chosen. The next button press then shows the kitty message
    /// instead of advancing the dialog.
    /// </summary>
    private static bool showKittyNext = false;
    private static string kittyLine = string.Empty;
    private static string kittyExpression = string.Empty;
    /// <summary>
    /// Allows at most one kitty message per conversation. NewConversation resets it.
    /// </summary>
    private static bool kittyShownThisConversation = false;
    private KittyMessageUI kittyMessageUI;

    /// <summary>
    /// Values substituted into dialog text by DialogLine. Conversation scripts must set them before
    /// the line that uses them plays.
    /// </summary>
    public static string chosenClientJob = string.Empty;
    public static string chosenClientJobArticle = "a";
    public static string chosenClientHobby = string.Empty;
    public static string chosenClientGP = string.Empty;
    public static string chosenClientBH = string.Empty;
    public static string chosenClientHoroscope = string.Empty;
    public static string chosenCandidateJob = string.Empty;
    public static string chosenCandidateJobArticle = "a";
    public static string chosenCandidateHobby = string.Empty;
    public static string chosenCandidateGP = string.Empty;
    public static string chosenCandidateBH = string.Empty;
    public static string chosenCandidateHoroscope = string.Empty;

    public static string personalityQuestion = string.Empty;
    public static string personalityAnswerA = string.Empty;
    public static string personalityAnswerB = string.Empty;
    public static string personalityClientAnswer = string.Empty;
    public static string personalityCandidateAnswer = string.Empty;
    public static string personalityPositive = string.Empty;
    public static string personalityNegative = string.Empty;

    public static string foodTemperature = string.Empty;
    public static string meatType = string.Empty;
    public static string selectedFood = string.Empty;

    public static string clientMakeUp = string.Empty;
    public static string clientFacialHair = string.Empty;
    public static string candidateMakeUp = string.Empty;
    public static string candidateFacialHair = string.Empty;

    public static string clientEyeColour = string.Empty;
    public static string clientHairColour = string.Empty;
    public static string candidateEyeColour = string.Empty;
    public static string candidateHairColour = string.Empty;

    public static string minutesLate = string.Empty;
    public static string phoneNumber = string.Empty;
    public static string tipPercentage = string.Empty;
    public static string exName = string.Empty;
    public static string defaultString = string.Empty;
    public static string candidateDessert = string.Empty;
    public static string clientDessert = string.Empty;
   
    /// <summary>
    /// Parsed from the current row by NextLine and consumed, then reset, by Line.
    /// </summary>
    private static int clientScore = 0;
    private static int candidateScore = 0;
    private static int strike = 0;

    private static bool addClientScore = false;
    private static bool addCandidateScore = false;
    private static bool addStrike = false;

    /// <summary>
    /// Shuffled in place by CorrectKittyHash, so the order carries from one call to the next.
    /// </summary>
    private static int[] kittyLineChoice = {0, 1, 2, 3, 4, 5};
    /// <summary>
    /// When true, the next row carrying a client score adds nothing, and the flag is cleared.
    /// </summary>
    public static bool clientLying = false;

    void Awake()
    {
        instance = this;
    }

    public void Populate()
    {
        // Sized from the kitty dictionary's count at this moment, with one row per kitty key and
        // six variant columns.
        kittySaidLine = new bool[ConversationData.kittyDictionary.Count, 6];
        clientBody = restaurantFlow.clientBody;
        candidateBody = restaurantFlow.candidateBody;
        exBody = restaurantFlow.exBody;
        waiter = restaurantFlow.waiter;

        clientBubble = restaurantFlow.clientBubble;
        candidateBubble = restaurantFlow.candidateBubble;
        waiterBubble = restaurantFlow.waiterBubble;
        exBubble = restaurantFlow.exBubble;

        wheelOfFortune = restaurantFlow.wheelOfFortune;
        choiceBubble = restaurantFlow.choiceBubble;

        vocalTools = restaurantFlow.vocalTools;

        nextButton = restaurantFlow.nextButton;

        kittyMessageUI = KittyMessageUI.MakeDefault();
        // Kitty messages are shown at the top centre and are not dismissed by tapping. The next
        // button advances instead.
        kittyMessageUI.tapToContinue = false;
        kittyMessageUI.position = KittyMessageScreenPosition.TopCenter;
    }

    public static void NewConversation(ref string[][] dArray, GameObject dTarget)
    {
        inConversation = true;
        dialogArray = dArray;
        dialogTarget = dTarget;
        // Re-arms the one-kitty-per-conversation limit for the new conversation.
        kittyShownThisConversation = false;
    }

    public void HideAll()
    {
        // Clears every bubble, the wheel, the choice bubble and the next button before anything
        // new is shown.
        Top.Kitty.ForceHide();

        clientBubble.Hide();
        candidateBubble.Hide();
        waiterBubble.Hide();
        exBubble.Hide();

        NGUITools.SetActive(wheelOfFortune.gameObject, false);
        NGUITools.SetActive(choiceBubble.gameObject, false);

        HideNextButton();
    }

    public void NextButton()
    {
        HideAll();
        // A pending kitty message takes this press. The following press then advances the dialog
        // as usual.
        if (!showKittyNext)
        {
            if (inConversation)
            {
                dialogTarget.SendMessage("NextLine");
            }
            else
            {
                restaurantFlow.MoveFlowOn();
            }
        }
        else
        {
            Top.Kitty.ShowMessage(kittyLine, kittyExpression, kittyMessageUI);
            showKittyNext = false;
            // The next button is brought back after the usual delay, and all characters return to
            // idle variety while the kitty speaks.
            instance.StartCoroutine(ShowNextButton());

            clientBody.charAnim.idleVariety = true;
            candidateBody.charAnim.idleVariety = true;
            waiter.characterBody.charAnim.idleVariety = true;
            exBody.charAnim.idleVariety = true;
        }
    }

    public static void NextLine(int lineNumber)
    {
        // Hiding first stops any pending ShowNextButton left by the previous line, before this
        // line's animation starts a new one.
        HideNextButton();
        string[] dialogLine = dialogArray[lineNumber];
        string charHash = dialogLine[1];
        string speakOrThink = dialogLine[3];
        string hashCode = dialogLine[0];
        string animHash = "characterAnim_" + dialogLine[2];
        string kittyHash = dialogLine[4];

        // Optional score columns. Each flag is true only when the cell parses as an int. Example:
        // "3" in column 10 sets clientScore to 3 with addClientScore true, while an empty cell
        // leaves the flag false.
        if (dialogLine.Length >= 11)
        {
            addClientScore = int.TryParse(dialogLine[10], out clientScore);
        }
        if (dialogLine.Length >= 12)
        {
            addCandidateScore = int.TryParse(dialogLine[11], out candidateScore);
        }
        if (dialogLine.Length >= 13)
        {
            // Only whether column 12 parses matters. A parsable number adds exactly one strike,
            // and its value is not passed on.
            addStrike = int.TryParse(dialogLine[12], out strike);
        }

        Line(charHash, speakOrThink, hashCode, animHash, kittyHash);
    }

    private static void Line(string character, string thought, string dialogHash, string animationName, string kittyHash)
    {
        // These defaults stay in place for an unknown speaker. That case logs an error and skips
        // animation and text, but the score and kitty steps below still run.
        SpeechBubble speechBubble = clientBubble;
        int speechVoice = Top.client.speechVoice;
        bool error = false;
        
        if (character == "client")
        {
            speechBubble = clientBubble;
            speechVoice = Top.client.speechVoice;
        }
        else if (character == "candidate")
        {
            speechBubble = candidateBubble;
            speechVoice = Top.candidate.speechVoice;
        }
        else if (character == "waiter")
        {
            speechBubble = waiterBubble;
            speechVoice = Top.waiter.speechVoice;
        }
        else if (character == "ex")
        {
            speechBubble = exBubble;
            speechVoice = exBody.character.speechVoice;
        }
        else
        {
            Debug.LogError("!: " + character);
            Debug.LogError("Error with dialog line:" + dialogHash);
            error = true;
        }

        string speechAppend = string.Empty;
        // Voices 0 to 3 append a to d to the text key. Example: key K spoken with voice 1 looks up
        // K plus "b". Any other voice number adds no suffix, so the bare key is looked up.
        if (speechVoice == 0)
        {
            speechAppend = "a";
        }
        else if (speechVoice == 1)
        {
            speechAppend = "b";
        }
        else if (speechVoice == 2)
        {
            speechAppend = "c";
        }
        else if (speechVoice == 3)
        {
            speechAppend = "d";
        }

        if (!error)
        {
            if (character == "client")
            {
                AnimClient(animationName);
            }
            else if (character == "candidate")
            {
                AnimCandidate(animationName);
            }
            else if (character == "waiter")
            {
                AnimWaiter(animationName);
            }
            else if (character == "ex")
            {
                AnimExPartner(animationName);
            }
            else
            {
                Debug.LogError("Error with dialog line:" + dialogHash);
            }

            dialogHash = dialogHash + speechAppend;

            // Column 3 must be exactly "speech" or "thought". Anything else logs an error and no
            // text appears.
            if (thought == "speech")
            {
                speechBubble.NextLine(DialogLine(dialogHash));
            }
            else if (thought == "thought")
            {
                speechBubble.NextThought(DialogLine(dialogHash));
            }
            else
            {
                Debug.LogError("Error in spreadsheet Thought/Speech column : " + dialogHash);
            }
        }

        if(addClientScore)
        {
            // clientLying works as a one-shot: it drops one client score and is then cleared.
            if (clientLying == false)
            {
                restaurantFlow.dateScoring.AddClientScore(clientScore);
            }
            else
            {
                clientLying = false;
            }
        }
        if (addCandidateScore)
        {
            restaurantFlow.dateScoring.AddCandidateScore(candidateScore);

        }
        if (addStrike)
        {
            restaurantFlow.dateScoring.AddAStrike();
        }
        // Reset so that a later row without score columns adds nothing, since NextLine only sets
        // these flags when the columns exist.
        addClientScore = false;
        addCandidateScore = false;
        addStrike = false;

        if (!string.IsNullOrEmpty(kittyHash) && !ConversationData.kittyDictionary.ContainsKey(kittyHash))
        {
            Debug.LogWarning("Tried to play kitty hash " + kittyHash + " but it does not exist in kitty dictionary.");
        }
        //Kitty Check
        if (!kittyShownThisConversation && !string.IsNullOrEmpty(kittyHash) && ConversationData.kittyDictionary.ContainsKey(kittyHash))
        {
            // With kitty powers, the chance stays 0. Random.Range(0f, 1f) includes 0, so the line
            // shows only on an exact 0 roll. Otherwise the text "1/4" gives 0.25, and text without
            // a slash gives 1, so the line always shows.
            float kittyChance = 0;
            // Columns 2 and 3 of the kitty_introduction row found through kittyDictionary hold the
            // chance text and the expression.
            string kittyWillSayChance = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][2];
            string kittyExpressionForThisLine = ConversationData.kitty_introduction[(int)ConversationData.kittyDictionary[kittyHash]][3];

            if (!Top.client.IsKittyPowers())
            {
                string[] kittyChanceStrings = kittyWillSayChance.Split('/');
                if (kittyChanceStrings.Length == 1)
                {
                    kittyChance = 1;
                }
                else
                {
                    kittyChance = float.Parse(kittyChanceStrings[0]) / float.Parse(kittyChanceStrings[1]);
                }
            }

            int columnNumber = 0;

            string originalKittyHashCode = kittyHash;
            // The returned key has a variant letter appended. The unsuffixed key is kept because
            // only it is a key in kittyDictionary.
            kittyHash = CorrectKittyHash(kittyHash, columnNumber);

            kittyLine = DialogLine(kittyHash);

            // An empty text shows no kitty message. A non-empty one still has to pass the chance
            // roll.
            if (kittyLine != string.Empty)
            {
                float chanceResult = Random.Range(0f, 1f);
                if (chanceResult <= kittyChance)
                {
                    kittySaidLine[(int)ConversationData.kittyDictionary[originalKittyHashCode], columnNumber] = true;
                    // The message is not shown now. NextButton shows it on the next press and
                    // clears this flag.
                    showKittyNext = true;
                    kittyExpression = kittyExpressionForThisLine;
                    kittyShownThisConversation = true;
                }
            }
            else
            {
                kittySaidLine[(int)ConversationData.kittyDictionary[originalKittyHashCode], columnNumber] = true;
            }
        }
    }

    /// <summary>
    /// Shuffles the shared variant order and scans the six flags of this key's row, stopping at the
    /// first one not yet marked. If all six are marked, the row is cleared and the first entry of a
    /// fresh shuffle is used. The chosen number from 0 to 5 becomes the suffix letter a to f.
    /// </summary>
    public static string CorrectKittyHash(string hash, int columnNumber)
    {
        bool forceChange = true;
        ToolBox.ShuffleThisArray(ref kittyLineChoice);
        for (int i = 0; i < 6; i++)
        {
            columnNumber = kittyLineChoice[i];
            if (kittySaidLine[(int)ConversationData.kittyDictionary[hash], i] == false)
            {
                forceChange = false;
                break;
            }
        }

        if (forceChange)
        {
            for (int i = 0; i < 6; i++)
            {
                kittySaidLine[(int)ConversationData.kittyDictionary[hash], i] = false;
            }
            ToolBox.ShuffleThisArray(ref kittyLineChoice);
            columnNumber = kittyLineChoice[0];
        }
        if (columnNumber == 0)
        {
            hash += 'a';
        }
        else if (columnNumber == 1)
        {
            hash += 'b';
        }
        else if (columnNumber == 2)
        {
            hash += 'c';
        }
        else if (columnNumber == 3)
        {
            hash += 'd';
        }
        else if (columnNumber == 4)
        {
            hash += 'e';
        }
        else if (columnNumber == 5)
        {
            hash += 'f';
        }
        else
        {
            Debug.LogError("Incorrect Line Number: " + columnNumber);
        }
        return hash;
    }

    private static string DialogLine(string dialogHash)
    {
        string a = ConversationData.englishText[dialogHash] as string;

        // Characters linked as social friends use their custom names instead of their generated
        // ones.
        if (Top.client.facebookFriend)
        {
            a = a.Replace("@ClientFirstName", Top.client.customFirstName);
            a = a.Replace("@ClientLastName", Top.client.customLastName);
        }
        else
        {
            a = a.Replace("@ClientFirstName", Top.client.firstName);
            a = a.Replace("@ClientLastName", Top.client.lastName);
        }
        if (Top.candidate.facebookFriend)
        {
            a = a.Replace("@CandidateFirstName", Top.candidate.customFirstName);
            a = a.Replace("@CandidateLastName", Top.candidate.customLastName);
        }
        else
        {
            a = a.Replace("@CandidateFirstName", Top.candidate.firstName);
            a = a.Replace("@CandidateLastName", Top.candidate.lastName);
        }

        // The article is rewritten before the placeholder is replaced, because ChangeDialogArticle
        // finds the placeholder by locating the first '@'. The client occupation is replaced
        // before the candidate check, so that placeholder no longer comes first.
        if (a.Contains("@ClientOccupation"))
        {
            a = ChangeDialogArticle(a, chosenClientJobArticle);
        }
        a = a.Replace("@ClientOccupation", chosenClientJob);
        if (a.Contains("@CandidateOccupation"))
        {
            a = ChangeDialogArticle(a, chosenCandidateJobArticle);
        }
        a = a.Replace("@CandidateOccupation", chosenCandidateJob);

        a = a.Replace("@ClientInterest", chosenClientHobby);
        a = a.Replace("@CandidateInterest", chosenCandidateHobby);

        a = a.Replace("@ClientGuiltyPleasure", chosenClientGP);
        a = a.Replace("@CandidateGuiltyPleasure", chosenCandidateGP);

        a = a.Replace("@ClientBadHabit", chosenClientBH);
        a = a.Replace("@CandidateBadHabit", chosenCandidateBH);

        a = a.Replace("@ClientHoroscope", chosenClientHoroscope);
        a = a.Replace("@CandidateHoroscope", chosenCandidateHoroscope);

        a = a.Replace("@PersonalityQuestion", personalityQuestion);
        a = a.Replace("@PersonalityAnswerA", personalityAnswerA);
        a = a.Replace("@PersonalityAnswerB", personalityAnswerB);
        a = a.Replace("@PersonalityCandidateAnswer", personalityCandidateAnswer);
        a = a.Replace("@PersonalityClientAnswer", personalityClientAnswer);
        a = a.Replace("@PersonalityPositive", personalityPositive);
        a = a.Replace("@PersonalityNegative", personalityNegative);

        a = a.Replace("@SelectedFood", selectedFood);
        a = a.Replace("@FoodTemperature", foodTemperature);
        a = a.Replace("@MeatType", meatType);

        a = a.Replace("@minutesLate", minutesLate);
        a = a.Replace("@phoneNumber", phoneNumber);
        a = a.Replace("@TipPerc", tipPercentage);
        a = a.Replace("@ExName", exName);
        a = a.Replace("@DefaultString", defaultString);
        a = a.Replace("@candidateDessert", candidateDessert);
        a = a.Replace("@clientDessert", clientDessert);

        a = a.Replace("@ClientMakeUp", clientMakeUp);
        a = a.Replace("@ClientFacialHair", clientFacialHair);
        a = a.Replace("@CandidateMakeUp", candidateMakeUp);
        a = a.Replace("@CandidateFacialHair", candidateFacialHair);

        a = a.Replace("@ClientEyeColour", clientEyeColour);
        a = a.Replace("@ClientHairColour", clientHairColour);
        a = a.Replace("@CandidateEyeColour", candidateEyeColour);
        a = a.Replace("@CandidateHairColour", candidateHairColour);

        return a;
    }

    private static string ChangeDialogArticle(string line, string article)
    {
        int place = line.IndexOf("@");
        if (place >= 0)
        {
            int articlePlace = -1;
            for (int i = place; i >= 0; i--)
            {
                if (line[i] == 'a')
                {
                    articlePlace = i;
                    break;
                }
            }
            if (articlePlace >= 0)
            {
                line = line.Remove(articlePlace, place - articlePlace);
                line = line.Insert(articlePlace, article + " ");
            }
        }
        return line;
    }

    /// <summary>
    /// Restarts the speaker's animation, schedules the next button, plays the matching voice clip,
    /// and turns idle variety off only for the speaker, so the other three keep idling. The next
    /// three methods repeat this for the other characters.
    /// </summary>
    public static void AnimClient(string animation)
    {
        if (clientBody.charAnim.anim.isPlaying)
        {
            clientBody.charAnim.anim.Stop();
        }

        clientBody.charAnim.anim.Play(animation);

        instance.StartCoroutine(ShowNextButton());
        vocalTools.PlayClient(animation);

        clientBody.charAnim.idleVariety = false;
        candidateBody.charAnim.idleVariety = true;
        waiter.characterBody.charAnim.idleVariety = true;
        exBody.charAnim.idleVariety = true;
    }

    /// <summary>
    /// Same steps as AnimClient with the candidate as speaker.
    /// </summary>
    public static void AnimCandidate(string animation)
    {
        if (candidateBody.charAnim.anim.isPlaying)
        {
            candidateBody.charAnim.anim.Stop();
        }

        candidateBody.charAnim.anim.Play(animation);

        instance.StartCoroutine(ShowNextButton());
        vocalTools.PlayCandidate(animation);

        clientBody.charAnim.idleVariety = true;
        candidateBody.charAnim.idleVariety = false;
        waiter.characterBody.charAnim.idleVariety = true;
        exBody.charAnim.idleVariety = true;
    }

    /// <summary>
    /// Same steps with the waiter as speaker. The voice goes through PlayOther with the waiter's
    /// character.
    /// </summary>
    public static void AnimWaiter(string animation)
    {
        if (waiter.characterBody.charAnim.anim.isPlaying)
        {
            waiter.characterBody.charAnim.anim.Stop();
        }

        waiter.characterBody.charAnim.anim.Play(animation);

        instance.StartCoroutine(ShowNextButton());
        vocalTools.PlayOther(animation, waiter.characterBody.character);

        clientBody.charAnim.idleVariety = true;
        candidateBody.charAnim.idleVariety = true;
        waiter.characterBody.charAnim.idleVariety = false;
        exBody.charAnim.idleVariety = true;
    }

    /// <summary>
    /// Same steps with the ex partner as speaker. The voice goes through PlayOther with the ex's
    /// character.
    /// </summary>
    public static void AnimExPartner(string animation)
    {
        if (exBody.charAnim.anim.isPlaying)
        {
            exBody.charAnim.anim.Stop();
        }

        exBody.charAnim.anim.Play(animation);

        instance.StartCoroutine(ShowNextButton());
        vocalTools.PlayOther(animation, exBody.character);

        clientBody.charAnim.idleVariety = true;
        candidateBody.charAnim.idleVariety = true;
        waiter.characterBody.charAnim.idleVariety = true;
        exBody.charAnim.idleVariety = false;
    }

    public static void HideNextButton()
    {
        // Stops every coroutine on instance, not only a pending ShowNextButton, so no earlier
        // delay can reveal the button after it is hidden.
        instance.StopAllCoroutines();
        NGUITools.SetActive(nextButton.gameObject, false);
    }

    /// <summary>
    /// Reveals the next button 0.25 s after a line starts, unless HideNextButton stops it first.
    /// </summary>
    public static IEnumerator ShowNextButton()
    {
        yield return new WaitForSeconds(0.25f);
        NGUITools.SetActive(nextButton.gameObject, true);
    }
}
