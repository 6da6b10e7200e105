/*
 * Slides uiParent to the right along x at slideSpeed units per second until it reaches a target.
 * It then clamps to the target, raises TransitionFinished with the stage that finished and goes
 * idle. Reset must run first: it places the object at the left offscreen position and computes the
 * midpoint that TransitionIn targets. TransitionOut jumps to that midpoint and slides on to the
 * right offscreen position.
 */
using UnityEngine;

public class TransitionHorizontalSlide : MonoBehaviour
{
	public TransitionEventHandler TransitionFinished;

	public GameObject uiParent;
	private TransitionStage stage = TransitionStage.None;
	public float slideSpeed = 100;

	public float offscreenPositionLeft;
	public float offscreenPositionRight;

	private float middlePosition;

	private float targetPosition;

	void Update()
	{
		if(stage != TransitionStage.None)
		{
			Vector3 pos = uiParent.transform.localPosition;
			// Movement depends on frame time: with speed 100 and a frame of 0.02 seconds, it moves
			// 2 units.
			pos.x += slideSpeed * Time.deltaTime;
			// Only overshooting to the right ends the slide, so targets must lie to the right of
			// the start.
			if(pos.x > targetPosition)
			{
				pos.x = targetPosition;
				//completed transition
				if(TransitionFinished != null)
				{
					TransitionFinished(stage);
				}
				// The stage is cleared after the callback, so the handler still receives the
				// finished stage.
				stage = TransitionStage.None;
			}
			uiParent.transform.localPosition = pos;
		}
	}

	public void Reset()
	{
		uiParent.transform.localPosition = new Vector3(offscreenPositionLeft, uiParent.transform.localPosition.y, uiParent.transform.localPosition.z);

		middlePosition = (offscreenPositionLeft+offscreenPositionRight)/2.0f;

	}

	public void TransitionIn()
	{
		stage = TransitionStage.In;
		targetPosition = middlePosition;
	}

	public void TransitionOut()
	{
		uiParent.transform.localPosition = new Vector3(middlePosition, uiParent.transform.localPosition.y, uiParent.transform.localPosition.z);

		stage = TransitionStage.Out;
		targetPosition = offscreenPositionRight;
	}
	

}
