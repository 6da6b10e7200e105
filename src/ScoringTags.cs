/*
 * Shows a character's success level on a label as "L:" followed by the number.
 */
using UnityEngine;

public class ScoringTags : MonoBehaviour 
{
    public UILabel occupationLevel;
    public UILabel[] personalityPercent;

	public void FillHobbyTags(Character character){
		occupationLevel.text = "L:" + character.successLevel;
	}
}
