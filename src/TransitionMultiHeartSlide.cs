/*
 * Slides three hearts to the right toward a target and fires TransitionFinished once all three
 * have arrived. On the way in, the hearts are released one at a time, every 0.2 seconds, in the
 * shuffled order of indexArray. Reset places them at the left offscreen position, clears the
 * counters, computes the midpoint and reshuffles the order; it must run before TransitionIn.
 * TransitionOut snaps all three to the midpoint and moves them together, because it sets every
 * animating flag at once.
 */
using UnityEngine;

public class TransitionMultiHeartSlide : MonoBehaviour
{
	public TransitionEventHandler TransitionFinished;

	private TransitionStage stage = TransitionStage.None;
	public float slideSpeed = 1000;

	public GameObject[] hearts;
	/// <summary>
	/// One flag per heart, so hearts needs at least three entries.
	/// </summary>
	private bool[] animating = new bool[3];

	public float offscreenPositionLeft;
	public float offscreenPositionRight;

	private float middlePosition;

	private float targetPosition;

	private float animationTimer;

	private int animationIndex;

	private int amountAtTargetPosition;

	private int[] indexArray = new int[3]{ 0, 1, 2 };
	
	void Update()
	{
		if(stage != TransitionStage.None)
		{
			if(animationIndex < 3)
			{
				animationTimer += Time.deltaTime;
				// A heart is released once more than 0.2 seconds have built up, so the three start
				// at about 0.2, 0.4 and 0.6 seconds.
				if(animationTimer > 0.2f)
				{
					animating[indexArray[animationIndex]] = true;
					animationIndex++;
					animationTimer = 0;
				}
			}
			
			for(int i = 0; i < animating.Length; i++)
			{
				if(animating[i])
				{
					Vector3 pos = hearts[i].transform.localPosition;
					pos.x += slideSpeed * Time.deltaTime;
					if(pos.x > targetPosition)
					{
						pos.x = targetPosition;
						animating[i] = false;
						// Counts arrivals; the transition ends when the third heart reaches the
						// target.
						amountAtTargetPosition++;
						if(amountAtTargetPosition == 3)
						{
							//completed transition
							if(TransitionFinished != null)
							{
								TransitionFinished(stage);
							}
							stage = TransitionStage.None;
						}
						
					}
					hearts[i].transform.localPosition = pos;
				}
			}
			
		}
	}
	
	public void Reset()
	{
		// Divides by two, so with -600 and 900 the hearts stop at the midpoint 150.
		middlePosition = (offscreenPositionLeft+offscreenPositionRight)/2.0f;
		amountAtTargetPosition = 0;
		animationIndex = 0;
		animationTimer = 0;
		
		for(int i = 0; i < 3; i++)
		{
			hearts[i].transform.localPosition = new Vector3(offscreenPositionLeft, hearts[i].transform.localPosition.y, hearts[i].transform.localPosition.z);
			animating[i] = false;
		}

		// Reshuffling here gives each transition in a new release order.
		ToolBox.ShuffleThisArray(ref indexArray);
	}
	
	public void TransitionIn()
	{
		stage = TransitionStage.In;
		targetPosition = middlePosition;
	}
	
	public void TransitionOut()
	{
		stage = TransitionStage.Out;
		targetPosition = offscreenPositionRight;

		for(int i = 0; i < 3; i++)
		{
			hearts[i].transform.localPosition = new Vector3(middlePosition, hearts[i].transform.localPosition.y, hearts[i].transform.localPosition.z);
			animating[i] = true;
		}

		amountAtTargetPosition = 0;

	}

}
