using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the arrival scene: a normal intro with name checks at sequences 0 to 4, or at sequences 10
/// to 14 the walk-out shown when the client is very late.
/// </summary>
public class StartOfDate : MonoBehaviour
{
	public RestaurantFlow restaurantFlow;
	
	public AudioClip enterAudio;
	
	// Arrays for choosing which lines to say
	private int[] start1 = new int[]{1,2,3}; // First date
	private int[] start2 = new int[]{5,6}; // Second date
	private int[] start3 = new int[]{8,9,10,11}; // Third date
	private int[] veryLate1 = new int[]{13}; // Date 30+ minutes late
	private int[] veryLate2 = new int[]{14};
	private int[] sharedFirstName = new int[]{15,16}; // If both have the same first name
	private int[] sharedLastName = new int[]{17,18,19,20}; // If both have the lastname
	
	private int lineNumber;
	private int dialogueSequence;
	
	private bool skipToEnd; // not used yet
	private bool badLiar; // not used yet
	
	private int minutesLate;
	
    public void StartDialogue()
	{
		minutesLate = Top.client.clientMinutesLate;
		dialogueSequence = 0;
		
		// At 30 or more minutes late with the defaults, the date is marked bad and runs the
		// walk-out sequence instead of the intro.
		if(minutesLate >= restaurantFlow.extremelyLateTimeMins)
		{
			dialogueSequence = 10;
			restaurantFlow.dateScoring.badDate = true;
			restaurantFlow.dateScoring.extremelyLate = true;
		}
		
		lineNumber = 0;
		ConversationTools.NewConversation(ref ConversationData.introduction, this.gameObject);
		NextLine();
	}
	
	private void SayLine(int[] arrayUsed)
	{
		// Says one line per call; once the array is used up, the next call moves to the next
		// sequence.
		if(lineNumber < arrayUsed.Length)
		{
			ConversationTools.NextLine(arrayUsed[lineNumber]);
			lineNumber++;
		}
		else if(skipToEnd) // not used yet
		{
			dialogueSequence = 100;
			lineNumber = 0;
			NextLine();
		}
		else if(badLiar) // not used yet
		{
			badLiar = false;
			dialogueSequence = 20;
			lineNumber = 0;
			NextLine();
		}
		else
		{
			NextSequence();			
		}
	}
	
	private void NextSequence()
	{
		dialogueSequence++;
		lineNumber = 0;
		NextLine();		
	}
	
	private IEnumerator StartDialogueSequence()
	{
		yield return new WaitForSeconds(.5f);
		restaurantFlow.PlaySoundEffect(enterAudio);
		yield return new WaitForSeconds(1.5f);
		NextSequence();
	}
	
	public void NextLine()
	{
		switch(dialogueSequence)
		{
			case 0: // begin the intro
				NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, true);
				NGUITools.SetActive(restaurantFlow.clientBody.gameObject, true);
				
                // A late client arrives alone, so only the client plays the enter animation.
                if (minutesLate <=0)
				{
					ConversationTools.AnimClient( "characterAnim_enter01" );
					ConversationTools.AnimCandidate( "characterAnim_enter02" );
				}
				else
				{
					ConversationTools.AnimClient( "characterAnim_enter01" );
				}
				
				ConversationTools.HideNextButton();
				StartCoroutine(StartDialogueSequence());
				break;
			case 1: //@Intro Conversation
				// A candidateNoOfDates of 2 or more uses the third-date lines.
				if(Top.candidate.candidateNoOfDates == 0) // First date with candidate
                    SayLine(start1);
				else if(Top.candidate.candidateNoOfDates == 1) // Second date with candidate
                    SayLine(start2);
				else
					SayLine(start3); // Third, or last date
				break;
			case 2: //@Shared Name Check - First name
				if(Top.client.firstName == Top.candidate.firstName)
				{
					SayLine(sharedFirstName);
				}
				else
					NextSequence();
				break;
			case 3: //@Shared Name Check - Last name
				if(Top.client.lastName == Top.candidate.lastName)
				{
					SayLine(sharedLastName);
				}
				else
					NextSequence();
				break;
			case 4: // End of conversation, bring up the next button
				EndOfDialogue();
				break;
            
			// Sequence for when the player is super late for the date
			case 10: // Candidate has left
				// This step advances the sequence itself without starting the next line, so the
				// next line waits for the following NextLine call.
				ConversationTools.AnimClient( "characterAnim_enter01" );
                NGUITools.SetActive(restaurantFlow.candidateBody.gameObject, false);
				dialogueSequence++;
				break;
			case 11: // Player tries to justify lateness
				SayLine(veryLate1);
				break;
			case 12: // Waiter enters
				EnterWaiter();
				break;
			case 13:
				SayLine(veryLate2);
				break;
			case 14:
				// Leaves the restaurant straight away, without going through the rest of the flow
				// stages.
				restaurantFlow.flowDate.NextScreen();
				break;
			// default, jumping out of conversation
			default:
				print("error in conversation sequence");
				break;
		}
	}
	
	public void EndOfDialogue()
	{
        restaurantFlow.MoveFlowOn();
	}
	
	// If late, show the waiter come in
	private void EnterWaiter()
	{
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, false);
		restaurantFlow.waiter.Neutral();
        restaurantFlow.waiter.Enter();
		restaurantFlow.waiter.charAnim.ChangeExpression("default backward down");
		StartCoroutine(WaiterEnteredSequence());
	}
	
	private IEnumerator WaiterEnteredSequence()
	{
		yield return new WaitForSeconds(1f);
		// Moves the sequence on only after the waiter has had a second to enter.
		dialogueSequence++;
		NextLine();
		NGUITools.SetActive(restaurantFlow.nextButton.gameObject, true);
	}
}
