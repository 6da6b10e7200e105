/*
 * Reports whether a seat shows a character, meaning any sprite name except "none".
 */
using UnityEngine;

public class FindInPictureCharacter : MonoBehaviour
{
	public UISprite characterSprite;
	public UISprite chairSprite;
	
	public bool HasCharacter 
	{
		get
		{
			return characterSprite.spriteName != "none";
		}
	}
}
