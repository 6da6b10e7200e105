/*
 * Supplies the hairstyle topic's line IDs, choice ID and scoring to the physical appearance
 * conversation, with no gender offset. Opinion arrays are chosen by a score from -2 to 2.
 */
using UnityEngine;

public class PhysicalAppearanceDataProviderHairstyle : PhysicalAppearanceDataProvider {
	
    int[] start = {1};
    int[] candidateOpinionDR = {2, 3};
    int[] candidateOpinionR = {4, 5};
	int[] candidateOpinionY = {6, 7};
	int[] candidateOpinionG = {8, 9};
	int[] candidateOpinionDG = {10, 11};
	/// <summary>
	/// Here the already-asked line comes before the question, unlike the clothes ordering, so IDs
	/// cannot be copied between providers.
	/// </summary>
	int[] alreadyAsked = {12};
	int[] candidateQuestion = {13};
	int choice = 14;
	int[] clientOpinionDR = {15, 16};
    int[] clientOpinionR = {17, 18};
	int[] clientOpinionY = {19, 20};
	int[] clientOpinionG = {21, 22};
	int[] clientOpinionDG = {23, 24};
	int[] caughtLying = {25};
	int[] sameHair = {26};
	int[] samePositive = {27, 28};
	int[] sameNegative = {29, 30};
	
		
	public override int[] GetDialogueStart()
	{
		return start;
	}
			
	/// <summary>
	/// For example, a score of 0 returns {6, 7} and -1 returns {4, 5}.
	/// </summary>
	public override int[] GetDialogueCandidateOpinion(int score) {
		
		switch (score) {
		case 2:
			return candidateOpinionDG;
		case 1:
			return candidateOpinionG;
		case 0:
			return candidateOpinionY;
		case -1:
			return candidateOpinionR;
		case -2:
			return candidateOpinionDR;
		default:
			Debug.Log("error with candidate opinion");
			break;			
		}
		
		// Scores outside -2 to 2 are logged and fall back to the start line.
		return start;
	}
	
	public override int[] GetDialogueClientOpinion(int score) {
		
		switch (score) {
		case 2:
			return clientOpinionDG;
		case 1:
			return clientOpinionG;
		case 0:
			return clientOpinionY;
		case -1:
			return clientOpinionR;
		case -2:
			return clientOpinionDR;
		default:
			Debug.Log("error with candidate opinion");
			break;			
		}
		
		return start;
	}
	
	public override int[] GetDialogueCandidateQuestion()	{
	
		return candidateQuestion;
		
	}
	
	public override int[] GetDialogueAlreadyAsked() {
		
		return alreadyAsked;
	}
	
	public override int[] GetDialogueCaughtLying() {
		
		return caughtLying;
	}
	
	public override int GetScore(Character judge, Character subject) {
		return CharacterScoring.ScoreHairstyle(judge, subject);
	}
	
	public override int GetChoice() {
		 return choice;
	}
	
	/// <summary>
	/// Always false, so the conversation skips its same-style branch for this topic.
	/// </summary>
	public override bool SameStyle() {
		return false;
	}
	
	public override int[] GetSameStyle() {
		return sameHair;
	}
	
	public override int[] GetSameStyleReaction(bool positive) {
		
		if (positive) {
			return samePositive;
		} 
		
		return sameNegative;
	}
}
