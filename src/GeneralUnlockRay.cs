/*
 * Pulses the sprite alpha between 0.25 and 1 on a sine wave, each instance at a random phase
 * offset.
 */
using UnityEngine;

public class GeneralUnlockRay : MonoBehaviour {
	
	private const float fadeSpeed = 7.5f;
	private const float minAlpha = 0.25f;
	private UISprite sprite;
	private float timeOffset;
	
	void Start () {
		sprite = GetComponent<UISprite>();
		timeOffset = Random.Range (0.0f, 5.0f);
	}
	
	void Update () {
		sprite.alpha = Mathf.Lerp (minAlpha, 1.0f, (Mathf.Sin (fadeSpeed * (Time.time + timeOffset)) + 1) / 2);
	}
}
