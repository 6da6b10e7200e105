/*
 * Blinks a neon sign by swapping which sprite set, inner or outer, is lit every timeToChange
 * seconds. TurnOff sets both sets to off and disables the component so Update stops swapping.
 */
using UnityEngine;

public class Neon : MonoBehaviour
{
	public UISprite[] innerSprite, outerSprite;
	
	public float timeToChange = 1.0f;
	float changeTimer;
	
	bool innerOn;
	
	/// <summary>
	/// The first Swap flips innerOn from false to true, so the inner set lights first.
	/// </summary>
	void Start()
	{
		Swap();
	}
	
	public void TurnOff()
	{
		foreach( UISprite sprite in innerSprite ) 
		{
			sprite.spriteName = "neon_inner_off";
		}
		foreach( UISprite sprite in outerSprite ) 
		{
			sprite.spriteName = "neon_outer_off";
		}
		enabled = false;
	}
	
	void Swap()
	{
		changeTimer = 0;
		innerOn = !innerOn;
		if( innerOn ) 
		{
			foreach( UISprite sprite in innerSprite ) 
			{
				sprite.spriteName = "neon_inner_on";
			}
			foreach( UISprite sprite in outerSprite ) 
			{
				sprite.spriteName = "neon_outer_off";
			}
		} else
		{
			foreach( UISprite sprite in innerSprite ) 
			{
				sprite.spriteName = "neon_inner_off";
			}
			foreach( UISprite sprite in outerSprite ) 
			{
				sprite.spriteName = "neon_outer_on";
			}
		}
	}
	
	void Update()
	{
		changeTimer = changeTimer + Time.smoothDeltaTime;
		if( changeTimer > timeToChange )
		{
			Swap();
		}
	}
}
