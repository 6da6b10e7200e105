/*
 * Base for an item that crosses the screen horizontally while bobbing. Setup sets speed and bob by
 * difficulty and picks a random side and height. Subclasses call NormalPositionUpdate each frame
 * and supply Clicked, and EndOfEvent passes the outcome to flyingDateItemEvent.
 */
using UnityEngine;

public abstract class FlyingDateItem : MonoBehaviour 
{
	public FlyingDateItemEvent flyingDateItemEvent;
	protected const float offscreenPosition = 650;
	
	public enum Direction { LeftToRight, RightToLeft };
	protected Direction direction;
	/// <summary>
	/// Base path point without the bob; the sine offset is added only when the transform is
	/// written.
	/// </summary>
	protected Vector3 position;
	
	public float minSpawnPosY = -100;
	public float maxSpawnPosY = 100;
	protected float horizontalMoveSpeed = 10.0f;
	protected float verticalMoveOffset = 200.0f;
	protected float verticalOffsetSpeed = 1.0f;
	
	protected bool movingAcrossScreen = true;
	
	private bool canClick = true;
	
	public void Populate()
	{
		Setup();
	}
	
	protected virtual void Setup()
	{
		//set stats based on Top.dateVenueDifficulty - default is 1
		if (Top.dateVenueDifficulty == 3)
		{
			horizontalMoveSpeed = 675.0f;
			verticalMoveOffset = 80.0f;
			verticalOffsetSpeed = 5.0f;
		}
		else if(Top.dateVenueDifficulty == 2)
		{
			horizontalMoveSpeed = 600.0f;
			verticalMoveOffset = 75.0f;
			verticalOffsetSpeed = 3.5f;
		}
		else
		{
			horizontalMoveSpeed = 550.0f;
			verticalMoveOffset = 40.0f;
			verticalOffsetSpeed = 2.5f;
		}
		
		// Random.Range(0, 2) with ints gives 0 or 1, so each side is equally likely.
		direction = (Direction)Random.Range(0, 2);
		
		if (direction == Direction.LeftToRight)
		{
			position.x = -offscreenPosition;
		}
		else
		{
			position.x = offscreenPosition;
		}
		
		position.y = Random.Range(minSpawnPosY, maxSpawnPosY);		
		
		transform.localPosition = position;
		movingAcrossScreen = true;
		canClick = true;
	}

	protected void NormalPositionUpdate()
	{
		if (direction == Direction.LeftToRight)
		{
			position.x += horizontalMoveSpeed * Time.deltaTime;
			
			// Passing 650 units beyond the centre counts as a miss.
			if (position.x > offscreenPosition)
			{
				EndOfEvent(false);
			}
		}
		else
		{
			position.x -= horizontalMoveSpeed * Time.deltaTime;
			
			if (position.x < -offscreenPosition)
			{
				EndOfEvent(false);
			}
		}
		
		// Time.time drives the sine, so the bob phase is not tied to spawn time. At difficulty 3
		// the item swings ±80 units about 0.8 times per second.
		float verticalValue = Mathf.Sin (Time.time * verticalOffsetSpeed) * verticalMoveOffset;
		
		Vector3 positionToMoveTo = position + new Vector3(0, verticalValue, 0);
		transform.localPosition = positionToMoveTo;
	}
	
	void OnPress()
	{
		// Only the first press counts until Setup runs again; it also stops the event's flying
		// loop sound.
		if (canClick)
		{
			Clicked();
			canClick = false;
			
			flyingDateItemEvent.flyLoopAudioSource.Stop();
		}
	}
	
	protected abstract void Clicked();
	
	protected void EndOfEvent(bool didCollect)
	{
		flyingDateItemEvent.EndOfEvent(didCollect);
	}
}
