/*
 * Flashes a lightning bolt under a cloud. Play places and shows the bolt, and PlayAnimation runs
 * its alpha and scale tweens forward, waits one scale duration, runs them back and hides the
 * object.
 */
using UnityEngine;
using System.Collections;

public class LightningBolt : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;
	
	public void Play(Vector3 cloudPosition)
	{
		transform.localPosition = cloudPosition - new Vector3(0, 16, 0);
		NGUITools.SetActive(gameObject, true);
		// Stopping any running sequence lets a repeat call restart the flash instead of two
		// sequences driving the same tweens.
		StopAllCoroutines();
		StartCoroutine(PlayAnimation());
	}
	
	IEnumerator PlayAnimation()
	{
		tweenAlpha.PlayForward();
		// Resetting between the PlayForward calls rewinds each tween to its start, so a bolt
		// replayed mid-flash begins again from the first frame.
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		
		tweenScale.PlayForward();
		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
		
		transform.rotation = Quaternion.Euler(0,0,Random.Range(-20.0f,20.0f));
		
		// Both waits use the scale tween's duration; the alpha tween's own duration is not
		// consulted.
		yield return new WaitForSeconds(tweenScale.duration);
		
		tweenAlpha.PlayReverse();
		tweenScale.PlayReverse();
		
		yield return new WaitForSeconds(tweenScale.duration);
		
		NGUITools.SetActive(gameObject, false);
	}
}
