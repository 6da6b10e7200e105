/*
 * Shows a debug string by writing it into one assigned UI label.
 */
using UnityEngine;

public class CharacterGenerator : MonoBehaviour 
{
	//public variables
	public UILabel debugLabel;
	
	public void DebugPrint(string text)
	{
		debugLabel.text = text;
	}
}
