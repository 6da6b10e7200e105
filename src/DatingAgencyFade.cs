/*
 * Fades this object's alpha in, fires FadeHalfway at full fade, waits 0.25 seconds, fades back out
 * and deactivates itself.
 */
using UnityEngine;
using System.Collections;

public class DatingAgencyFade : MonoBehaviour {

	public delegate void EventHandler();
	public EventHandler FadeHalfway;
	public TweenAlpha tweenAlpha;
	
	public void Populate ()
	{
		NGUITools.SetActive(gameObject, true);
		StartCoroutine(DoFade());
	}
	
	IEnumerator DoFade ()
	{
		// Resetting between the two PlayForward calls restarts the tween from its beginning.
		tweenAlpha.PlayForward();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		yield return new WaitForSeconds(tweenAlpha.duration);
		
		if (FadeHalfway != null)
		{
			FadeHalfway();
		}
		
		yield return new WaitForSeconds(0.25f);
		tweenAlpha.PlayReverse();
		yield return new WaitForSeconds(tweenAlpha.duration);
		NGUITools.SetActive(gameObject, false);
	}
}
