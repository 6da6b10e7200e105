/*
 * Plays the post-game speech bubble and tip box clips on the attached Animation component, and
 * forwards the finish calls to two optional callbacks. Stop snaps both clips to their final
 * frames.
 */
using UnityEngine;

public class AnalysisSpeechBubble : MonoBehaviour
{
	public delegate void EventHandler();
	public EventHandler BubbleAnimationFinished;
	public EventHandler TipAnimationFinished;
	
	// Animation
	public void BubbleAnimateInFinished()
	{
		// Without a subscriber, the call does nothing.
		if (BubbleAnimationFinished != null)
		{
			BubbleAnimationFinished();	
		}
	}
	
	public void TipAnimateInFinished()
	{
		if (TipAnimationFinished != null)
		{
			TipAnimationFinished();
		}	
	}

	public void PlaySpeechBubbleAnimation()
	{
		animation["postGameSpeechBubble"].speed = 1.0f;
		animation.Play("postGameSpeechBubble");
	}
	
	public void PlaySpeechBubbleAnimationReverse()
	{
		// At speed -1 the clip starts from its set time, so jumping to its length makes it run
		// from the last frame back to the first.
		animation["postGameSpeechBubble"].speed = -1.0f;
		animation["postGameSpeechBubble"].time = animation["postGameSpeechBubble"].length;
		animation.Play("postGameSpeechBubble");
	}
	
	public void PlayTipAnimation()
	{
		animation.Play("postGameTipBox");
	}
	
	// Stops anm and sets to final position
	public void Stop()
	{
		animation.Stop();
		
		animation.Play("postGameSpeechBubble");
		// Setting the time to the clip end and calling Sample applies the final pose at once.
		// Disabling the state afterwards keeps it from advancing.
		AnimationState tipBubbleState = animation["postGameSpeechBubble"];
		tipBubbleState.enabled = true;
		tipBubbleState.time = tipBubbleState.clip.length;
		animation.Sample();
		tipBubbleState.enabled = false;
		
		animation.Play("postGameTipBox");
		AnimationState tipBoxState = animation["postGameTipBox"];
		tipBoxState.enabled = true;
		tipBoxState.time = tipBoxState.clip.length;
		animation.Sample();
		tipBoxState.enabled = false;
	}
}
