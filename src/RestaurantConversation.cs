/*
 * Plays one short restaurant comment, chosen from the candidate's restaurant history and success
 * level, then hands control back to the restaurant flow. StartDialogue picks the array and may set
 * a bonus score. Each NextLine call plays the next line of that array, adding the bonus to the
 * candidate after the first line and to the client after the second.
 */
using UnityEngine;

public class RestaurantConversation : MonoBehaviour {
	
	public RestaurantFlow restaurantFlow;
	
	int lineNumber;
	int dialogueSequence;
	int[] arrayToUse;
	int scoreForHarderRestaurant;
	int characterToScore;
	int[] positiveDate1 = {1, 2};
	int[] positiveDate2 = {3, 4};
	int[] positiveDate3 = {5, 6};
	int[] harderRestaurant1 = {7, 8};
	int[] harderRestaurant2 = {9, 10};
	int[] harderRestaurant3 = {11, 12};
	int[] negativeDateBackToBack = {13, 14};
	int[] negativeAllThreeDates = {15, 16};
	int[] negativeRevisit = {17, 18};
	int[] unimpressed3Star = {19, 20};
	int[] unimpressed2Star = {21, 22};
	

	public void StartDialogue() {
		lineNumber = 0;
		dialogueSequence = 0;
		scoreForHarderRestaurant = 0;
		characterToScore = 0;
		// Must run before NextLine, since it sets scoreForHarderRestaurant, which case 0 reads
		// after each line.
		arrayToUse = GetStartingDialogArray();
		ConversationTools.NewConversation(ref ConversationData.restaurant, gameObject);
		
		NextLine(); 
	}
	
	void SayLine(int[] arrayUsed) {
			if (lineNumber < arrayUsed.Length) { // checks if the conversation has already played any lines using this array		
		    	int lineID = arrayUsed[lineNumber]; 
		   		ConversationTools.NextLine(lineID);	 
			    lineNumber++;
			} else {
				dialogueSequence++;
				NextLine();
			}
	}
	
	// this method is called by a notification from the conversation holder object when a line is said
	public void NextLine() {
		switch (dialogueSequence) {
		case 0:
			SayLine(arrayToUse);
			// this afterwards does a conditional adding score
			if (scoreForHarderRestaurant > 0) {
				// With a two-line array, the first call scores the candidate and the second scores
				// the client; the third call ends the dialogue inside SayLine, then finds
				// characterToScore at 2, so nothing is added again.
				if (characterToScore == 0) {
					restaurantFlow.dateScoring.AddCandidateScore(scoreForHarderRestaurant);
					characterToScore++;
				} else if (characterToScore == 1) { // this is so the candidate gets scored first in case of candidateRestaurantDislike, then the client
					restaurantFlow.dateScoring.AddClientScore(scoreForHarderRestaurant);
					characterToScore++;
				}
			}
			break;
		case 1:
			EndOfDialogue();
			break;
		}
	}// end of sequence 
	
	void EndOfDialogue() {
		restaurantFlow.MoveFlowOn();
	}
	
	int[] GetStartingDialogArray() {
		// Entries of candidateVisitedRestaurants are indexed by date number, with the current date
		// at noOfDates; the checks run from the most to the least severe repeat.
		int noOfDates = Top.candidate.candidateNoOfDates;
		if (noOfDates == 0) {
			return GetCandidateLikesRestaurant(1); // i only pass numbers to use unique dialogue for the 2nd and 3rd restaurants
		} else if (noOfDates >= 2 
		&& Top.candidate.candidateVisitedRestaurants[noOfDates] == Top.candidate.candidateVisitedRestaurants[noOfDates - 1]
		&& Top.candidate.candidateVisitedRestaurants[noOfDates] == Top.candidate.candidateVisitedRestaurants[noOfDates - 2]) {
			// For example, visits {4, 4, 4} on the third date give this array, while {4, 6, 4}
			// fail here and match the revisit check below.
			return negativeAllThreeDates;
		} else if (noOfDates >= 2 
		&& Top.candidate.candidateVisitedRestaurants[noOfDates] == Top.candidate.candidateVisitedRestaurants[noOfDates - 2]) {
			return negativeRevisit;
		} else if (Top.candidate.candidateVisitedRestaurants[noOfDates] == Top.candidate.candidateVisitedRestaurants[noOfDates - 1]) {
			return negativeDateBackToBack;
		} else if (noOfDates == 1) {
			return GetCandidateLikesRestaurant(2);
		} else {
			// On a third or later date, unique dialogue 3 is used only if the second visit is set
			// (above -1) and differs from the first; otherwise 2 is used.
			int restaurantForScore = 2;
			if (Top.candidate.candidateVisitedRestaurants[1] > -1 
			&& Top.candidate.candidateVisitedRestaurants[1] != Top.candidate.candidateVisitedRestaurants[0]) {
				restaurantForScore = 3;
			}
			return GetCandidateLikesRestaurant(restaurantForScore);
		}
	}
	
	int[] GetCandidateLikesRestaurant(int uniqueRestaurantNumber) {
		
		// The unimpressed arrays return early, leaving scoreForHarderRestaurant at 0, so no bonus
		// is given.
		if (Top.candidate.successLevel == 4) {
			if (Top.dateVenueDifficulty < 3) { // 0 just a bar 1 - club bar 2 theme bar 3 restaurant (harder to please with lower venues)
				return unimpressed3Star;
			}
		} else if (Top.candidate.successLevel == 3) {
			if (Top.dateVenueDifficulty < 2) {
				return unimpressed2Star;
			}
		}
		
		if (Top.candidate.successLevel == 1) {
			if (Top.dateVenueDifficulty == 2) {
				scoreForHarderRestaurant = 10;
			} else if (Top.dateVenueDifficulty == 3) {
				scoreForHarderRestaurant = 20;
			}
		}
		
		// For example, successLevel 2 at venue difficulty 3 sets 10 points and selects the harder
		// restaurant array.
		if (Top.candidate.successLevel == 2) {
			if (Top.dateVenueDifficulty == 2) {
				scoreForHarderRestaurant = 5;
			} else if (Top.dateVenueDifficulty == 3) {
				scoreForHarderRestaurant = 10;
			}
		}
		
		if (Top.candidate.successLevel == 3) {
			if (Top.dateVenueDifficulty == 3) {
				scoreForHarderRestaurant = 5;
			}
		}
		

		if (scoreForHarderRestaurant > 0) {
			return GetHardRestaurantConversation(uniqueRestaurantNumber);
		} else {
			return GetPositiveConversation(uniqueRestaurantNumber);
		}		
	}
	
	/// <summary>
	/// Any number other than 1 or 2 selects the third array.
	/// </summary>
	int[] GetPositiveConversation(int uniqueRestaurantNumber) {
		if (uniqueRestaurantNumber == 1) {
			return positiveDate1;
		} else if (uniqueRestaurantNumber == 2) {
			return positiveDate2;
		} else {
			return positiveDate3;
		}
	}
	
	int[] GetHardRestaurantConversation(int uniqueRestaurantNumber) {
		if (uniqueRestaurantNumber == 1) {
			return harderRestaurant1;
		} else if (uniqueRestaurantNumber == 2) {
			return harderRestaurant2;
		} else {
			return harderRestaurant3;
		}
	}
}
