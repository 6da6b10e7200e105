/*
 * Makes a candle flicker by giving its alpha tween a random duration between bottomTime and
 * topTime and reversing its direction on each call.
 */
using UnityEngine;

public class CandleLight : MonoBehaviour {

	public TweenAlpha alphaTween;
	
	public float topTime = 1.0f;
	public float bottomTime = 0.3f;
	
	public void ChangeTime(){
		float nTime = Random.Range(bottomTime, topTime);
		
		alphaTween.duration = nTime;
		alphaTween.Toggle();
	}
}
