/*
 * Cycles three sprites as a looping animation. Each time the accumulated smoothed frame time
 * passes changeTime, it shows one sprite and hides the other two.
 */
using UnityEngine;

public class AnimateWater : MonoBehaviour 
{
	public float changeTime = 1.0f;
	public UISprite sprite1;
	public UISprite sprite2;
	public UISprite sprite3;
	
	private float timer = 0.0f;
	private int usedSprite = 0;
	
	private void Update () 
	{
		timer += Time.smoothDeltaTime;
	
		if (timer > changeTime)
		{
			// Resetting to zero instead of subtracting changeTime drops the overshoot, so each
			// interval runs slightly longer than changeTime.
			timer = 0.0f;
			ChangeSprite();
		}
	}
	
	private void ChangeSprite()
	{
		// usedSprite starts at 0, so the first change shows sprite2. The order is then 1, 2, 0, 1,
		// and so on, with default handling 0.
		usedSprite ++;
		if (usedSprite > 2) usedSprite = 0;
		
		switch(usedSprite)
		{
			default:
				NGUITools.SetActive(this.sprite1.gameObject, true);
				NGUITools.SetActive(this.sprite2.gameObject, false);
				NGUITools.SetActive(this.sprite3.gameObject, false);
				break;
			case 1:
				NGUITools.SetActive(this.sprite1.gameObject, false);
				NGUITools.SetActive(this.sprite2.gameObject, true);
				NGUITools.SetActive(this.sprite3.gameObject, false);
				break;
			case 2:
				NGUITools.SetActive(this.sprite1.gameObject, false);
				NGUITools.SetActive(this.sprite2.gameObject, false);
				NGUITools.SetActive(this.sprite3.gameObject, true);
				break;
		}
	}
}
