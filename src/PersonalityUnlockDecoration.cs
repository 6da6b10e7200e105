/*
 * Makes every child UISprite shimmer by swinging its alpha between 0.5 and 1 on a sine wave, each
 * sprite with its own random phase so they fade out of step.
 */
using System;
using UnityEngine;

public class PersonalityUnlockDecoration : MonoBehaviour
{
	private const float minAlpha = 0.5f;
	private UISprite[] sprites;
	private float[] timeOffset;

	public float fadeSpeed = 2f;

	private void Start()
	{
		// Children are collected once at Start, so sprites added later are never animated.
		sprites = GetComponentsInChildren<UISprite>();
		timeOffset = new float[sprites.Length];

		for (int i = 0; i < sprites.Length; i++)
		{
			// A random time offset of 0 to 5 s shifts each sprite's position on the wave.
			timeOffset[i] = UnityEngine.Random.Range(0f, 5f);
		}
	}

	private void Update()
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			// The sine's range of -1..1 is mapped to 0..1 and then lerped into 0.5..1. At the
			// default fadeSpeed of 2, a full cycle lasts about 3.14 s.
			sprites[i].alpha = Mathf.Lerp(minAlpha, 1f, (Mathf.Sin(fadeSpeed * (Time.time + timeOffset[i])) + 1f)/2f);
		}
	}
}
