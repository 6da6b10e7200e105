using UnityEngine;

/// <summary>
/// Comments on the player's lateness. Once any array runs out, the flow jumps to step 3 and ends.
/// </summary>
public class PunctualityConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	int minutesLate;
	int[] onTime = {1, 2};
	int[] annoyedLate = {3, 4, 5};
	int[] angryLate = { 6, 7, 8};
	int[] dontCareLateWeak = {10, 11, 12}; // weak means it's just a slightly late time, slightlyLateTimeMins
	int[] dontCareLateStrong = {13, 14, 15};

	

	/// <summary>
	/// A client who did not use the salon skips the whole conversation.
	/// </summary>
	public void StartDialogue() {
		if (Top.client.clientUsedSalon) {
			minutesLate = Top.client.clientMinutesLate;
			lineNumber = 0;
			dialogueSequence = GetStartingDialogSequence();
			print(dialogueSequence);
			ConversationTools.NewConversation(ref ConversationData.punctuality, gameObject);
			ConversationTools.minutesLate = minutesLate.ToString();
			NextLine();
		} else {
			EndOfDialogue();
		}
	}
	
	void SayLine(int[] arrayUsed) {
			if (lineNumber < arrayUsed.Length) { // checks if the conversation has already played any lines using this array		
		    	int lineID = arrayUsed[lineNumber]; 
		   		ConversationTools.NextLine(lineID);	 
			    lineNumber++;
			} else {
				dialogueSequence = 3;
				NextLine();
			}
	}
	
	// this method is called by a notification from the conversation holder object when a line is said
	public void NextLine() {
		switch (dialogueSequence) {
		case 0: // just says number of minutes late
			SayLine(onTime);
			break;
		case 1: // candidate is worried the player will get annoyed as they have formed an attachment
			if (minutesLate <= restaurantFlow.slightlyLateTimeMins) {
				SayLine(annoyedLate);
			} else {
				SayLine(angryLate);
			}
			break;
		case 2: // candidate isn't attached to the player yet, so indifferent to how late the player was
			if (minutesLate <= restaurantFlow.slightlyLateTimeMins) {
				SayLine(dontCareLateWeak);
			} else {
				SayLine(dontCareLateStrong);
			}
			break;
		case 3:
			EndOfDialogue();
			break;
		}
	}// end of dialogue sequence
	
	void EndOfDialogue() {
		restaurantFlow.MoveFlowOn();
	}
	
	/// <summary>
	/// Zero or negative lateness counts as on time. Otherwise a success level of 2 or more picks
	/// the attached reaction, and a lower level picks the indifferent one.
	/// </summary>
	int GetStartingDialogSequence() {
		if (minutesLate <= 0) {
			return 0;
		} else if (Top.candidate.successLevel >= 2) {
			return 1;
		} else {
			return 2;
		}
	}
}
