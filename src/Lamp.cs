/*
 * Blinks two rows of lamp sprites in opposite alternating patterns. Update accumulates smoothed
 * frame time and calls Swap each time the total passes timeToChange, and Swap flips the on flag
 * and rewrites every sprite. TurnOff sets every lamp to the off sprite and disables the component,
 * which stops Update.
 */
using UnityEngine;

public class Lamp : MonoBehaviour
{
#region Public Fields
	public UISprite[] leftLamp;		//array of any sprites we want flashing;
	public UISprite[] rightLamp;	//array of any sprites we want flashing;
	public string onSpriteName = "lamp_on";
	public string offSpriteName = "lamp_off";
	public float timeToChange = 1;
#endregion 
#region Private Fields
	private float changeTimer = 0;
	private bool on = false;
#endregion 
#region Unity Methods
	void Start ()
	{
		// on starts false, so this first Swap puts the lamps into the on pattern immediately.
		Swap();
	}
#endregion 
#region Setup Methods
	public void TurnOff()
	{
		foreach(UISprite lamp in leftLamp)
		{
            lamp.spriteName = offSpriteName;
		}
		
		foreach(UISprite lamp in rightLamp)
		{
            lamp.spriteName = offSpriteName;
		}
		
		enabled = false;
	}
	
	void Swap () //swaps the ones on and the ones off.
	{
		changeTimer = 0.0f;
		// With on true, left lamps at even indices and right lamps at odd indices light up. For
		// example, three lamps per side gives left on-off-on and right off-on-off, and the next
		// swap inverts both.
		on = !on;
		
		if(on)
		{
			for(int x = 0; x < leftLamp.Length; x++)
			{
				if(x % 2 == 0)
				{
					leftLamp[x].spriteName = onSpriteName;
				}
				else
				{
					leftLamp[x].spriteName = offSpriteName;
				}
				
				leftLamp[x].MakePixelPerfect();	
			}
			
			for(int y = 0; y < rightLamp.Length; y++)
			{
				if(y % 2 == 0)
				{
					rightLamp[y].spriteName = offSpriteName;
				}
				else
				{
					rightLamp[y].spriteName = onSpriteName;
				}
				
				rightLamp[y].MakePixelPerfect();
			}
		}
		else
		{
			for(int x = 0; x < leftLamp.Length; x++)
			{
				if(x % 2 == 0)
				{
					leftLamp[x].spriteName = offSpriteName;
				}
				else
				{
					leftLamp[x].spriteName = onSpriteName;
				}
				
				leftLamp[x].MakePixelPerfect();	
			}
			
			for(int y = 0; y < rightLamp.Length; y++)
			{
				if(y % 2 == 0)
				{
					rightLamp[y].spriteName = onSpriteName;
				}
				else
				{
					rightLamp[y].spriteName = offSpriteName;
				}
				
				rightLamp[y].MakePixelPerfect();
			}
		}
	}
#endregion 
#region Animation Methods
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		changeTimer += Time.smoothDeltaTime;
		if(changeTimer > timeToChange)
		{
			Swap();
		}
	}
#endregion 
}
