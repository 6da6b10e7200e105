/*
 * Runs the gift part of a date when a gift was picked for it (Top.dateGiftNumber above -1), and
 * otherwise hands straight back to restaurantFlow. dialogueSequence walks fixed steps: opening
 * line, box, birthday or anticipation line, present, reaction by score, an extra reaction for an
 * expensive gift, then the end. Text steps advance one row per NextLine call through SayLine,
 * while the box and present steps advance themselves after a timed delay. UpdateGiftState must run
 * before any scoring, because it fixes giftNumber and uses the gift up.
 */
using UnityEngine;
using System.Collections;
using System;

public class GiftConversation : MonoBehaviour
{
    public RestaurantFlow restaurantFlow;
    public GiftEvent giftEvent;

    private int lineNumber;
    private int dialogueSequence;

    private int giftNumber;
    private bool expensiveGift;
    private bool isCandidateBirthday;
    private int candidateGiftScore;

    private int[] start = { 1 };
    private int[] candidateAnticipate = { 2 };
    private int[] reactionDR = { 3, 4 };
    private int[] reactionR = { 5, 6 };
    private int[] reactionY = { 7, 8 };
    private int[] reactionG = { 9, 10 };
    private int[] reactionDG = { 11, 12 };
    private int[] expensiveBad = { 13, 14 };
    private int[] expensiveMeh = { 15, 16 };
    private int[] expensiveGood = { 17, 18 };
    private int[] candidateBirthday = { 19, 20 };

    public void StartDialogue()
    {
        lineNumber = 0;
        dialogueSequence = 0;
        candidateGiftScore = 0;

        ConversationTools.NewConversation(ref ConversationData.gifts, gameObject);


        // UpdateGiftState resets Top.dateGiftNumber to -1, so a second start without a new gift
        // ends immediately.
        if (Top.dateGiftNumber > -1)
        {
            giftEvent.Populate();
            UpdateGiftState();

            DateTime thisMoment = DateTime.UtcNow;
            // Compares day and month against the UTC date, not local time.
            if ((Top.candidate.birthdayDay == thisMoment.Day) && (Top.candidate.birthdayMonth == thisMoment.Month))
            {
                isCandidateBirthday = true;
            }
            else
            {
                isCandidateBirthday = false;
            }

            NextLine();
        }
        else
        {
            EndOfDialogue();
        }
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
            // With no rows left, the step advances. A step that plays no rows must move on by
            // other means, as steps 1, 3 and 5 do.
            dialogueSequence++;
            lineNumber = 0;
            NextLine();
        }
    }

    public void NextLine()
    {
        switch (dialogueSequence)
        {
            case 0:

                SayLine(start);
                break;
            case 1:
                giftEvent.BringInBox();
                // Timed steps advance themselves. AdvanceConversationAfterDelay bumps the step and
                // calls NextLine.
                StartCoroutine(AdvanceConversationAfterDelay(.75f));
                break;
            case 2:
                if (isCandidateBirthday)
                {
                    SayLine(candidateBirthday);
                }
                else
                {
                    SayLine(candidateAnticipate);
                }
                break;
            case 3:
                // Table rows are one ahead of gift numbers. Column 4 holds the name of the
                // present's body.
                int realGiftNumber = giftNumber + 1;
               
                string giftBodyName = ConversationData.gift_information[realGiftNumber][4];
                giftEvent.BringInPresent(giftBodyName);

                StartCoroutine(AdvanceConversationAfterDelay(2));
                
                break;
            case 4:
                candidateGiftScore = ScoreGift(Top.candidate);
                // Only scores from -2 to 2 map to a reaction. Any other value just prints a
                // message and plays nothing.
                switch (candidateGiftScore)
                {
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
                        print("error in gift category");
                        break;
                }
                break;
            case 5:
                if (expensiveGift)
                {
                    switch (candidateGiftScore)
                    {
                        case 1:
                        case 2:
                            SayLine(expensiveGood);
                            break;
                        case 0:
                            SayLine(expensiveMeh);
                            break;
                        case -2:
                        case -1:
                            SayLine(expensiveBad);
                            break;
                        default:
                            print("error in gift category");
                            break;
                    }
                }
                else
                {
                    // Gifts that are not expensive skip their extra reaction and end at once.
                    lineNumber = 0;
                    dialogueSequence = 6;
                    NextLine();
                }
                break;
            case 6:
                EndOfDialogue();
                break;
        }
    }

    void EndOfDialogue()
    {
        restaurantFlow.MoveFlowOn();
    }

    private void UpdateGiftState()
    {
        giftNumber = Top.dateGiftNumber;

        int realGiftNumber = giftNumber + 1;
        // Column 6 equal to 1 marks a gift as not expensive. Any other number marks it as
        // expensive.
        int expensiveNumber = int.Parse(ConversationData.gift_information[realGiftNumber][6]);
        if (expensiveNumber == 1)
        {
            expensiveGift = false;
        }
        else
        {
            expensiveGift = true;
        }
        // Uses up one owned gift, never going below 0.
        Progression.giftsOwned[giftNumber] = Mathf.Max(Progression.giftsOwned[giftNumber] - 1, 0);
        Top.dateGiftNumber = -1;
    }

    private int ScoreGift(Character judging)
    {
        int realGiftNumber = giftNumber + 1;
        // Column 9 is read when genderNumber is 0, and column 8 otherwise. A 0 there gives -2
        // regardless of stereotype. Otherwise column 10 plus stereotypeNumber gives the score.
        // Example: stereotype 3 reads column 13. A missing or unparsable cell yields 0.
        int typeColumn = judging.genderNumber == 0 ? 9 : 8;
        int typeValue = int.Parse(ConversationData.gift_information[realGiftNumber][typeColumn]);

        if (typeValue == 0)
        {
            return -2;
        }
        else
        {
            int otherColumn = 10 + judging.stereotypeNumber;
            int output = 0;
            if (otherColumn < ConversationData.gift_information[realGiftNumber].Length)
            {
                int.TryParse(ConversationData.gift_information[realGiftNumber][otherColumn], out output);
            }
            
            return output;
        }
    }

    private IEnumerator AdvanceConversationAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Resets the row index and advances one step before continuing, the same way SayLine does
        // when a step's rows run out.
        lineNumber = 0;
        dialogueSequence++;
        NextLine();
    }

}
