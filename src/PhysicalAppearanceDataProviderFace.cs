/*
 * Supplies the face topic's line IDs, which are spaced two apart because the conversation adds an
 * offset of 1 when the speaker's genderNumber is 1. Opinion arrays are chosen by a score from -2
 * to 2, and SameStyle always returns false.
 */
using UnityEngine;

public class PhysicalAppearanceDataProviderFace : PhysicalAppearanceDataProvider {

    int[] startMale = {1};
	int[] candidateOpinionMaleDR = {3, 5};
    int[] candidateOpinionMaleR = {7, 9};
	int[] candidateOpinionMaleY = {11, 13};
	int[] candidateOpinionMaleG = {15, 17};
	int[] candidateOpinionMaleDG = {19, 21};
	int[] candidateQuestionMale = {23};
	int choice = 25;
	
	int[] clientOpinionMaleDR = {27, 29};
    int[] clientOpinionMaleR = {31, 33};
	int[] clientOpinionMaleY = {35, 37};
	int[] clientOpinionMaleG = {39, 41};
	int[] clientOpinionMaleDG = {43, 45};
	int[] alreadyAskedMale = {47};
	int[] caughtLying = {49};
			
	int[] sameFaceDecor = {50};
	int[] samePositive = {52, 54};
	int[] sameNegative = {56, 58};
		
	public override int[] GetDialogueStart() {
		return startMale;
	}
	
	public override int[] GetDialogueCandidateOpinion(int score) {
			switch (score) {
			case 2:
				return candidateOpinionMaleDG;
			case 1:
				return candidateOpinionMaleG;
			case 0:
				return candidateOpinionMaleY;
			case -1:
				return candidateOpinionMaleR;
			case -2:
				return candidateOpinionMaleDR;
			default:
				Debug.Log("error with candidate opinion");
				break;			
			}
		
		// Out-of-range scores are logged and return the start line.
		return startMale;
	}
	
	public override int[] GetDialogueClientOpinion(int score) {
			switch (score) {
			case 2:
				return clientOpinionMaleDG;
			case 1:
				return clientOpinionMaleG;
			case 0:
				return clientOpinionMaleY;
			case -1:
				return clientOpinionMaleR;
			case -2:
				return clientOpinionMaleDR;
			default:
				Debug.Log("error with candidate opinion");
				break;			
			}
		
		return startMale;
	}
	
	public override int[] GetDialogueCandidateQuestion() {
			return candidateQuestionMale;
	}
	
	public override int[] GetDialogueAlreadyAsked() {
		return alreadyAskedMale;
		
	}
	
	public override int[] GetDialogueCaughtLying() {
		return caughtLying;
	}
	
	public override int GetScore(Character judge, Character subject) {
		return CharacterScoring.ScoreFace(judge, subject);
	}
	
	public override int GetChoice() {
		 return choice;		
	}
	
	/// <summary>
	/// Always false, so this topic never takes the same-style branch; it goes to the already-asked
	/// line or to the candidate opinion instead.
	/// </summary>
	public override bool SameStyle() {
		return false;
	}
	
	public override int[] GetSameStyle() {
		return sameFaceDecor;
	}
	
	public override int[] GetSameStyleReaction(bool positive) {
	
		if (positive) {
			return samePositive;
		} 
		
		return sameNegative;
	}
}
