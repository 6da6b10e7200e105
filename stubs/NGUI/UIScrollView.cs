// Stand-in for NGUI 3's UIScrollView and SpringPanel: programmatic moves of a scrolled panel; there is no dragging here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	// Moves the contents by a world-space offset, as NGUI does (through the view's own local space).
	public void MoveAbsolute(Vector3 absolute)
	{
		Vector3 a = transform.InverseTransformPoint(absolute);
		Vector3 b = transform.InverseTransformPoint(Vector3.zero);
		transform.localPosition = transform.localPosition + (a - b);
	}

	// Nothing is dragged, so there is no drag to end, no spring back and no scroll bars to follow.
	public void Press(bool pressed) { }

	public void ResetPosition() { }

	public void UpdateScrollbars() { }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	// Springs go's local position to pos on the player loop (adds or reuses the SpringPanel).
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float delta = NGUIRealTime.deltaTime;
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, SpringLerp(strength, delta));
		if ((after - target).magnitude < 0.1f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
	}

	// NGUI's spring: per millisecond the position closes 0.1% x strength of the remaining gap.
	static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float k = 0.001f * strength;
		if (k >= 1f) return 1f;
		if (k <= 0f) return 0f;
		return 1f - (float)System.Math.Pow(1.0 - k, ms);
	}
}
