/*
 * Plays one of three negative-score animations chosen by level, clamped to 1 to 3, and times
 * lightning bolts over its clouds. A new Play first stops the previous animation and its
 * coroutines, which cancels any pending hide or strike. TurnOff hides the animation's object once
 * the clip's length has passed.
 */
using UnityEngine;
using System.Collections;

public class NegativeScoringEffect : MonoBehaviour
{		
	public Animation negativeScoringAnim1, negativeScoringAnim2, negativeScoringAnim3;
	public LightningBolt[] lightningBolts;
	
	Animation currentAnimation;
	
	public GameObject[] cloudObjects1, cloudObjects2, cloudObjects3;
	
	public void Play( int level )
	{
		if (currentAnimation != null) 
		{
			StopAllCoroutines();
			currentAnimation.Stop();
			NGUITools.SetActive( currentAnimation.gameObject, false );
		}
	
		if( level < 1 ) 
		{
			level = 1;
		} 
		else if ( level > 3 ) 
		{
			level = 3;
		}
		if( level == 1 ) 
		{
			currentAnimation = negativeScoringAnim1;
		} 
		else if( level == 2 ) 
		{
			currentAnimation = negativeScoringAnim2;
		} else 
		{
			currentAnimation = negativeScoringAnim3;
		}
		currentAnimation.Play();
		
		StartCoroutine( TurnOff( currentAnimation.clip.length ) );
		StartCoroutine( DoLightning( currentAnimation.clip.length ) );
	}
	
	IEnumerator TurnOff( float delay ) 
	{
		// The object is turned on at the end of the current frame, after Play has started the
		// clip.
		yield return new WaitForEndOfFrame();
		NGUITools.SetActive( currentAnimation.gameObject, true );
		yield return new WaitForSeconds( delay );
		NGUITools.SetActive( currentAnimation.gameObject, false );
	}
	
	/// <summary>
	/// Strike times as fractions of clip length d: level 1 strikes at d/2, level 2 at d/8 and 5d/8,
	/// and level 3 at 0.1d, 0.35d, 0.6d and 0.7d. A 2 s level 3 clip therefore strikes at 0.2, 0.7,
	/// 1.2 and 1.4 s, using four bolts.
	/// </summary>
	IEnumerator DoLightning( float duration ) 
	{
		if( currentAnimation == negativeScoringAnim1 ) 
		{
			yield return new WaitForSeconds( duration / 2 );
			lightningBolts[ 1 ].Play( cloudObjects1[0].transform.localPosition );
		} else if ( currentAnimation == negativeScoringAnim2 ) 
		{
			yield return new WaitForSeconds( duration / 8 );
			lightningBolts[ 0 ].Play( cloudObjects2[0].transform.localPosition );
			yield return new WaitForSeconds( duration / 2 );
			lightningBolts[ 1 ].Play( cloudObjects2[1].transform.localPosition );
		} else if ( currentAnimation == negativeScoringAnim3 ) 
		{
			yield return new WaitForSeconds( duration / 10 );
			lightningBolts[ 0 ].Play( cloudObjects3[0].transform.localPosition );
			yield return new WaitForSeconds( duration / 4 );
			lightningBolts[ 1 ].Play( cloudObjects3[1].transform.localPosition );
			yield return new WaitForSeconds( duration / 4 );
			lightningBolts[ 2 ].Play( cloudObjects3[0].transform.localPosition );
			yield return new WaitForSeconds( duration / 10 );
			lightningBolts[ 3 ].Play( cloudObjects3[1].transform.localPosition );
		}
	}
}
