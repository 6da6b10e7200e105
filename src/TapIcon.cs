/*
 * Animates a tap hint by switching the hand and target sprites between an up pose at y 100 and a
 * down pose at y 80 every swapTime seconds. Start shows the up pose first, and the target's
 * visibility follows showTarget on each swap.
 */
using UnityEngine;

public class TapIcon : MonoBehaviour
{
	public UISprite handSprite;
	public UISprite targetSprite;

	public float swapTime = 0.75f;
	public bool showTarget = true;

	private float timer;
	private bool swap = true;

	void Start ()
	{
		Swap ();
	}

	void Update ()
	{
		timer += Time.deltaTime;

		if (timer > swapTime)
		{
			Swap ();
		}
	}

	void Swap ()
	{
		timer = 0;

		if (swap)
		{
			handSprite.spriteName = "tap_hand";
			handSprite.transform.localPosition = new Vector3 (0, 100, 0);
			targetSprite.spriteName = "tap_aim";
		}
		else
		{
			handSprite.spriteName = "tap_hand_down";
			handSprite.transform.localPosition = new Vector3 (0, 80, 0);
			targetSprite.spriteName = "tap_aim_down";
		}

		handSprite.MakePixelPerfect ();
		targetSprite.MakePixelPerfect ();

		swap = !swap;

		NGUITools.SetActive (targetSprite.gameObject, showTarget);
	}
}
