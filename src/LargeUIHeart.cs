/*
 * Treats a left and a right half sprite as one heart and keeps their alpha in step.
 */
using UnityEngine;

public class LargeUIHeart : MonoBehaviour
{
	public UISprite heartLeftSprite;
	public UISprite heartRightSprite;

	public float alpha
	{
		get
		{
			// Reads the left half only; the setter keeps the right half equal to it.
			return heartLeftSprite.alpha;
		}
		set
		{
			if(value != heartLeftSprite.alpha)
			{
				heartLeftSprite.alpha = value;
				heartRightSprite.alpha = value;
			}
		}
	}

	void Awake()
	{
		if(heartLeftSprite == null || heartRightSprite == null)
		{
			SetupHeartSprites();
		}
	}
	private void SetupHeartSprites()
	{
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		for(int i=0; i<sprites.Length; i++)
		{
			// Children left of local x = 0 become the left half and all others the right half. If
			// several sit on one side, the last one found wins.
			if(sprites[i].transform.localPosition.x < 0)
			{
				heartLeftSprite = sprites[i];
			}
			else
			{
				heartRightSprite = sprites[i];
			}
		}

		
	}
}
