/*
 * Loops a UISprite through spriteNames, advancing one frame each time more than swapTime seconds
 * pass and wrapping to the first. Start already advances once, so with spriteNumber 0 the first
 * frame shown is index 1.
 */
using UnityEngine;





using UnityEngine.SocialPlatforms;



public class SimpleAnim : MonoBehaviour {
	public UISprite sprite;
	public string[] spriteNames;
	public int spriteNumber;
	private float timer;
	public float swapTime = .1f;
	
	void Start(){
		SwapSprite();
	}
	
	void Update(){
		timer = timer + Time.deltaTime;
		if (timer > swapTime){
			
			SwapSprite();
			
		}
	}
	
	void SwapSprite(){
		timer = 0;
			spriteNumber = spriteNumber +1;
			if (spriteNumber >= spriteNames.Length) spriteNumber = 0;
			sprite.spriteName = spriteNames[spriteNumber];
			sprite.MakePixelPerfect();
	}
}
