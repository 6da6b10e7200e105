/*
 * Fills an awkward silence with two randomly chosen lines, then moves the restaurant flow on.
 * StartDialogue picks the ids and opens the conversation. Each NextLine call speaks one line, and
 * the call after the second line ends the dialogue.
 */
using System;
using UnityEngine;

public class AkwardSilence : MonoBehaviour
{
    public RestaurantFlow restaurantFlow;

    public AudioSource cough;

    int lineNumber;
    int dialogueSequence;

    int[] sayLine = new int[2];

    public void StartDialogue()
    {
        dialogueSequence = 0;
        lineNumber = 0;
        // Integer Range excludes the upper bound, so the first id is 1 to 11 and the second is 12
        // to 22.
        sayLine[0] = UnityEngine.Random.Range(1, 12);
        sayLine[1] = UnityEngine.Random.Range(12, 23);

        ConversationTools.NewConversation(ref ConversationData.akward_silence, gameObject);
        NextLine();
    }

    void SayLine(int[] arrayUsed)
    {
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
                SayLine(sayLine);
                break;
            case 1:
                // Sequence 1 is reached from NextSequence inside the same NextLine call that found
                // both lines spoken.
                EndOfDialogue();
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
}
