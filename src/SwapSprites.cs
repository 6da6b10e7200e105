/*
 * Flips a UISprite between two sprite names every timeToSwap seconds, optionally making it
 * pixel-perfect. Start's first Swap sets swapped true, so spriteName1 shows first. Resetting
 * changeTimer to 0 drops any overshoot.
 */
using UnityEngine;

public class SwapSprites : MonoBehaviour
{
    public UISprite sprite;

    public bool makePixelPrefect = false;

	public string spriteName1 = string.Empty;
	public string spriteName2 = string.Empty;

	public float timeToSwap = 0.5f;
	private float changeTimer;

	private bool swapped = false;

	void Start ()
	{
		Swap ();
	}

	void Swap ()
	{
		changeTimer = 0;

		swapped = !swapped;

		if (swapped)
		{
			sprite.spriteName = spriteName1;
		}
		else
		{
			sprite.spriteName = spriteName2;
		}

        if (makePixelPrefect)
        {
            sprite.MakePixelPerfect();
        }
	}
	
	void Update ()
	{
		changeTimer += Time.smoothDeltaTime;
		
		if (changeTimer > timeToSwap)
		{
			Swap ();
		}
	}
}
