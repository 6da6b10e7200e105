/*
 * Draws one random Character on every body and gives every sprite the same randomly chosen atlas
 * entry.
 */
using UnityEngine;

public class CompressionTestScene : MonoBehaviour {

	public CharacterBody[] bodies;
	public UISprite[] sprites;
	
	void Start () {
		GenerateCharacters();
	}
	
	public void GenerateCharacters() {
		Character c = ScriptableObject.CreateInstance<Character>();
		c.NewRandomCharacter();
		
		// Ranges over 0..Count-1 of the first sprite's atlas and is reused for every sprite's own
		// atlas, so each atlas must hold at least that many entries.
		int count = Random.Range(0, sprites[0].atlas.spriteList.Count);
		
		foreach(CharacterBody body in bodies) {
			body.character = c;
			body.GenerateCharacter();
		}
		
		foreach(UISprite sprite in sprites) {
			sprite.spriteName = sprite.atlas.spriteList[count].name;
			sprite.MakePixelPerfect();
		}
	}
}
