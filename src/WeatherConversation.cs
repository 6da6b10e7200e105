using UnityEngine;

/// <summary>
/// The player guesses the weather. The topic runs once per instance, because talkedAboutThisDate is
/// never reset by StartDialogue.
/// </summary>
public class WeatherConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	int[] intro1 = {1};
	int[] intro2 = {2};
	int[] startGoodWeather = {4};
	int[] startBadWeather = {5};
	int[] candidateSuccess = {6};
	int[] candidateWrongGoodWeather = {7};
	int[] candidateWrongBadWeather = {8};
	int[] endSuccess = {9, 11};
	int[] endFailure = {10, 11};
	int[] alreadyDiscussed = {12};
	int choice = 3;
	
	bool playerGuessRaining;
	bool playerCorrect;
	bool talkedAboutThisDate;

	public void StartDialogue() {
		dialogueSequence = 0;
		lineNumber = 0;
		// playerGuessRaining is not reset here because Choice always sets it before it is read.
		playerCorrect = false;
		ConversationTools.NewConversation(ref ConversationData.weather, gameObject);
		NextLine(); 
	}
	
	void SayLine(int[] arrayUsed) {
			if (lineNumber < arrayUsed.Length) { // checks if the conversation has already played any lines using this array		
		    	int lineID = arrayUsed[lineNumber]; 
		   		ConversationTools.NextLine(lineID);	 
			    lineNumber++;
			} else {
				NextSequence();
			}
	}
	
	void NextSequence() {
		dialogueSequence++;
		lineNumber = 0;
		NextLine();
	}
	
	// this method is called by a notification from the conversation holder object when a line is said
	public void NextLine() {
		switch (dialogueSequence) {
		case 0:// intro lines from candidate
			SayLine(intro1);
			break;
		case 1: // candidate said this in their previous dates, so it skips to the end.
			if (talkedAboutThisDate) {
				dialogueSequence = 10;
				lineNumber = 0;
				NextLine();
			} else {
				SayLine(intro2);
			}
			break;
		case 2: // player choice
			string[] strings = new string[2];
			strings[0] = (string)ConversationData.englishText["#weather" + "choice01"];
			strings[1] = (string)ConversationData.englishText["#weather" + "choice02"];
			ConversationTools.choiceBubble.Populate(ref strings, gameObject, choice);
			break;
		case 3: // candidate says unique line about if player said correct or incorrect weather
			if (playerGuessRaining) {
				SayLine(startBadWeather);
			} else {
				SayLine(startGoodWeather);
			}
			break;
		case 4: // candidate line in case of the player being correct
			if (playerCorrect) {
				SayLine(candidateSuccess);
			} else {
				if (restaurantFlow.rainingOutside) {
					SayLine(candidateWrongBadWeather);
				} else {
					SayLine(candidateWrongGoodWeather);
				}
			}
			break;
		case 5: // candidate final line on success
			if (playerCorrect)	{
				SayLine(endSuccess);
			} else {
				SayLine(endFailure);
			}
			break;
		case 6:
			EndOfDialogue();
			break;
		case 10: // for if the candidate has already discussed this
			SayLine(alreadyDiscussed);
			break;
		case 11:
			EndOfDialogue();
			break;
		}
	}// end of sequence
	
	public void EndOfDialogue() {
		talkedAboutThisDate = true;
		restaurantFlow.MoveFlowOn();
	}
	
	/// <summary>
	/// Button 0 means a guess of no rain. playerCorrect is only ever raised, so it relies on the
	/// reset in StartDialogue.
	/// </summary>
	public void Choice() {
		if (restaurantFlow.choiceBubble.chosenButtonNumber == 0) {
			playerGuessRaining = false;
			if (!restaurantFlow.rainingOutside) {
				playerCorrect = true;
			}
		} else {
			playerGuessRaining = true;
			if (restaurantFlow.rainingOutside) {
				playerCorrect = true;
			}
		}
		
		NextSequence();
	}
}
