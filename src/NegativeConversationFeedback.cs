/*
 * Plays a short feedback animation in parts: the top element slides in at once, the bottom follows
 * 0.3 s later, and when playThree is set the middle follows 0.35 s after that. The whole object
 * hides 1.1 s after the last part starts, and each part fades out through its InPosition callback.
 */
using UnityEngine;
using System.Collections;

public class NegativeConversationFeedback : MonoBehaviour
{
	public TweenPosition topTweenPosition;
	public TweenAlpha topTweenAlpha;
	
	public TweenPosition middleTweenPosition;
	public TweenAlpha middleTweenAlpha;
	
	public TweenPosition bottomTweenPosition;
	public TweenAlpha bottomTweenAlpha;
	
	void Start()
	{
		StartAnimation( true );
	}
	
	/// <summary>
	/// Middle and bottom stay inactive until ContinueSequence turns them on. All tweens are reset
	/// first so a repeated call starts from the beginning.
	/// </summary>
	public void StartAnimation( bool playThree )
	{
		NGUITools.SetActive(gameObject, true);
		NGUITools.SetActive(middleTweenAlpha.gameObject, false);
		NGUITools.SetActive(bottomTweenAlpha.gameObject, false);
		
		topTweenPosition.ResetToBeginning();
		topTweenAlpha.PlayForward();
		topTweenAlpha.ResetToBeginning();
		
		middleTweenPosition.ResetToBeginning();
		middleTweenAlpha.PlayForward();
		middleTweenAlpha.ResetToBeginning();
		
		bottomTweenPosition.ResetToBeginning();
		bottomTweenAlpha.PlayForward();
		bottomTweenAlpha.ResetToBeginning();
		
		topTweenPosition.PlayForward();
		topTweenAlpha.PlayForward();
		
		StartCoroutine( ContinueSequence( playThree ) );
	}
	
	IEnumerator ContinueSequence ( bool playThree )
	{
		yield return new WaitForSeconds( 0.3f );
		NGUITools.SetActive( bottomTweenAlpha.gameObject, true );
		bottomTweenPosition.PlayForward();
		bottomTweenAlpha.PlayForward();
		if( playThree ) {
			yield return new WaitForSeconds( 0.35f );
			NGUITools.SetActive( middleTweenAlpha.gameObject, true );
			middleTweenPosition.PlayForward();
			middleTweenAlpha.PlayForward();	
		}
		
		// Total run is 1.4 s with two parts and 1.75 s with three.
		yield return new WaitForSeconds( 1.1f );
		NGUITools.SetActive(gameObject, false);
	}
	
	public void TopInPosition()
	{
		topTweenAlpha.PlayReverse();
	}
	
	public void MiddleInPosition()
	{
		middleTweenAlpha.PlayReverse();
	}
	
	public void BottomInPosition()
	{
		bottomTweenAlpha.PlayReverse();
	}
}
