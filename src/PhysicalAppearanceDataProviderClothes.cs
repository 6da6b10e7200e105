/*
 * Supplies the clothes topic's line IDs, choice ID and scoring to the physical appearance
 * conversation. Opinion arrays are picked by a score from -2 to 2. SameStyle is the only check
 * among the clothes, face and hairstyle providers that can return true, and when it does it sends
 * the conversation to its same-style branch.
 */
using UnityEngine;

public class PhysicalAppearanceDataProviderClothes : PhysicalAppearanceDataProvider {
	
    /// <summary>
    /// These are line IDs in the clothes conversation data; no offset is added to them, since only
    /// the face category sets a nonzero offset.
    /// </summary>
    int[] start = {1};
    int[] candidateOpinionDR = {2, 3};
    int[] candidateOpinionR = {4, 5};
	int[] candidateOpinionY = {6, 7};
	int[] candidateOpinionG = {8, 9};
	int[] candidateOpinionDG = {10, 11};
	int[] candidateQuestion = {12};
	int choice = 13;
	
	int[] clientOpinionDR = {14, 15};
    int[] clientOpinionR = {16, 17};
	int[] clientOpinionY = {18, 19};
	int[] clientOpinionG = {20, 21};
	int[] clientOpinionDG = {22, 23};
	int[] alreadyAsked = {24};
	int[] caughtLying = {25};	
	int[] sameClothesStyle = {26};
	int[] samePositive = {27, 28};
	int[] sameNegative = {29, 30};
	
		
	public override int[] GetDialogueStart()
	{
		return start;
	}
			
	/// <summary>
	/// Maps the score to a band; for example, 1 returns {8, 9} and -2 returns {2, 3}.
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
		
		// Any score outside -2 to 2 is logged and falls back to the start line.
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
		return CharacterScoring.ScoreClothes(judge, subject);
	}
	
	public override int GetChoice() {
		 return choice;
	}
	
	/// <summary>
	/// True only when gender, inner and outer clothing and both clothing colours all match between
	/// client and candidate.
	/// </summary>
	public override bool SameStyle() {
		if (Top.client.genderNumber == Top.candidate.genderNumber) {
			if (Top.client.clothing_outer == Top.candidate.clothing_outer) {
				if(Top.client.clothing_inner == Top.candidate.clothing_inner) {
					if (Top.client.colour_clothes_inner == Top.candidate.colour_clothes_inner) {
						if (Top.client.colour_clothes_outer == Top.candidate.colour_clothes_outer) {
							return true;
						}
					}
				}			
			}
		}
		return false;
	}
	
	public override int[] GetSameStyle() {
		return sameClothesStyle;
	}
	
	public override int[] GetSameStyleReaction(bool positive) {
		
		if (positive) {
			return samePositive;
		} 
		
		return sameNegative;
	}
}
