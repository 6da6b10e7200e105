/*
 * Holds one stereotype's name and score labels and, on Awake, tints every one of them with the
 * configured text colour.
 */
using UnityEngine;

public class StereotypeScoreColumn : MonoBehaviour 
{
	//public variables
	public UILabel stereotypeName;
	public UILabel[] clothesScore, headwareScore;
	public Color textColor = Color.white;

	void Awake()
	{
		stereotypeName.color = textColor;
		foreach(UILabel label in clothesScore)
		{
			label.color = textColor;
		}
		foreach(UILabel label in headwareScore)
		{
			label.color = textColor;
		}
	}
}
