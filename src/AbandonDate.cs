/*
 * Plays the exit conversation in which the candidate walks out, then moves the date flow to its
 * next screen. StartDialogue picks one of nine line-id options and opens the abandon_date
 * conversation. Each NextLine call then advances one step through three sequences: the used1
 * lines, then the irritated exit with the used2 line, then flowDate.NextScreen.
 */
using System;
using UnityEngine;

public class AbandonDate : MonoBehaviour {

    public RestaurantFlow restaurantFlow;

    int lineNumber;
    int dialogueSequence;
    int[] used1, used2;

    /// <summary>
    /// Each numbered pair is one option: two opening line ids and one closing line id.
    /// </summary>
    int[] exitA1 = { 1, 2 };
    int[] exitA2 = { 3 };
    int[] exitB1 = { 5, 6 };
    int[] exitB2 = { 7 };
    int[] exitC1 = { 9, 10 };
    int[] exitC2 = { 11 };
    int[] exitD1 = { 13, 14 };
    int[] exitD2 = { 15 };
    int[] exitE1 = { 17, 18 };
    int[] exitE2 = { 19 };
    int[] exitF1 = { 21, 22 };
    int[] exitF2 = { 23 };
    int[] exitG1 = { 25, 26 };
    int[] exitG2 = { 27 };
    int[] exitH1 = { 29, 30 };
    int[] exitH2 = { 31 };
    int[] exitI1 = { 33, 34 };
    int[] exitI2 = { 35 };  


    public void StartDialogue()
    {
        // Picked first so used1 and used2 are set before the first NextLine reads them.
        PickDialogueOption();
        dialogueSequence = 0;
        lineNumber = 0;

        ConversationTools.NewConversation(ref ConversationData.abandon_date, gameObject);
        NextLine();
    }

    void SayLine(int[] arrayUsed)
    {
        // When the array runs out, NextSequence re-enters NextLine in the same call. Example with
        // {1, 2} and {3}: the calls speak 1, then 2, then 3 with the exit animation, and the
        // fourth call reaches NextScreen.
        if (lineNumber < arrayUsed.Length)
        {
            ConversationTools.NextLine(arrayUsed[lineNumber]);
            lineNumber++;
        }
        else
        {
            NextSequence();
        }
    }

    void NextSequence()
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
                SayLine(used1);
                break;
            case 1:
                // This sits inside the case, so it is reissued on each NextLine call made in
                // sequence 1.
                restaurantFlow.AnimCandidate("characterAnim_exit_irritated");
                restaurantFlow.candidateBody.charAnim.idleAnimate = false;
                SayLine(used2);
                break;
            case 2:
                restaurantFlow.flowDate.NextScreen();
                break;
            default:
                print("error in conversation sequence");
                break;
        }
    }

    public void EndOfDialogue()
    {
        print("EndOfDialogue");
        restaurantFlow.MoveFlowOn();
    }

    void PickDialogueOption()
    {
        int x;

        // Integer Range excludes 9, giving 0 to 8, one value per case.
        x = UnityEngine.Random.Range(0, 9);

        switch (x)
        {
            case 0:
                used1 = exitA1;
                used2 = exitA2;

                break;
            case 1:
                used1 = exitB1;
                used2 = exitB2;

                break;
            case 2:
                used1 = exitC1;
                used2 = exitC2;

                break;
            case 3:
                used1 = exitD1;
                used2 = exitD2;

                break;
            case 4:
                used1 = exitE1;
                used2 = exitE2;

                break;
            case 5:
                used1 = exitF1;
                used2 = exitF2;

                break;
            case 6:
                used1 = exitG1;
                used2 = exitG2;

                break;
            case 7:
                used1 = exitH1;
                used2 = exitH2;

                break;
            case 8:
                used1 = exitI1;
                used2 = exitI2;

                break;
        }
    }
}
