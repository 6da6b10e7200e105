/*
 * A test harness that creates 30 random characters and passes them to a CharacterPortraitMaker
 * atlas. FillScreen lays out one clone of testSprite for each sprite in that atlas, in overlapping
 * rows. Start must run first, since it resets the maker and creates the characters and the sprite
 * list. FillScreen destroys the clones from earlier calls before laying out new ones.
 */
using System.Collections;
using UnityEngine;

public class CharacterPortraitTesting : MonoBehaviour {
	public CharacterPortraitMaker characterPortraitMaker;
	public UISprite testSprite;
	
	public Character[] characterArray;
	
	public ArrayList spriteArray;
	
	public int startXPos;
	public int startYPos;
	
	private int xPos;
	private int yPos;
	
	// Use this for initialization
	void Start () {
		characterPortraitMaker.Reset();
		
		characterArray = new Character[30];
		
		for(int i = 0; i < characterArray.Length; i++)
		{
			characterArray[i] = ScriptableObject.CreateInstance<Character>();
			characterArray[i].NewRandomCharacter();
		}
		spriteArray = new ArrayList();
	}
	
	public void AddCharacter()
	{
		characterPortraitMaker.characterScale = 0.35f;
		characterPortraitMaker.SetPanelClip(new Vector2(0, 42), new Vector2(500, 170));
		characterPortraitMaker.AddCharactersToAtlas(characterArray, true);
	}
	public void FillScreen()
	{
		// Removes the clones from a previous layout so repeated calls do not stack duplicates.
		if(spriteArray.Count != 0)
		{
			foreach(GameObject go in spriteArray)
			{
				DestroyImmediate(go);
			}
			spriteArray.Clear();
		}
		xPos = startXPos;
		yPos = startYPos;
		for(int i = 0; i < testSprite.atlas.spriteList.Count; i++)
		{
			GameObject go = Instantiate(testSprite.gameObject) as GameObject;
			go.transform.parent = testSprite.transform.parent;
			UISprite sprite = go.GetComponent<UISprite>();
			sprite.spriteName = testSprite.atlas.spriteList[i].name;
			// Depth falls with the index, so earlier sprites draw over later ones where they
			// overlap.
			sprite.depth = -i;
			sprite.MakePixelPerfect();
			go.name = sprite.spriteName;
			spriteArray.Add(go);
			
			
			// Stepping by two-thirds of the width makes neighbours overlap.
			xPos += (sprite.width * 2)/3;
			// Wraps once x passes the mirror of the start position. For example, with startXPos
			// -400 and width 90, it wraps past 490, the next row starts at -310, and y rises by
			// 0.6 of the height.
			if(xPos > -(startXPos - sprite.width))
			{
				yPos += (int)(sprite.height * 0.6f);
				xPos = (startXPos + sprite.width);
			}
			go.transform.localPosition = new Vector3(xPos, yPos, 0);
					NGUITools.SetActive(go, true);
		}
	}
	
	/**
	 * Event Handling
	 */
	private void HandleCharacterAdded(string characterName, bool success)
	{
		if(success)
		{
			Debug.Log("Added character " + characterName);
		} else {
			Debug.Log("Could not add character " + characterName + ". The texture is probably full.");
		}
	}
}
