// Stand-in for NGUI 3's ActiveAnimation: plays a legacy Animation clip, enabling its object first when asked.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
	public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection, EnableCondition enableBeforePlay, DisableCondition disableCondition)
	{
		if (anim == null) return null;
		GameObject go = anim.gameObject;
		if (!NGUITools.GetActive(go))
		{
			if (enableBeforePlay != EnableCondition.EnableThenPlay) return null;
			NGUITools.SetActive(go, true);
		}
		ActiveAnimation aa = go.GetComponent<ActiveAnimation>();
		if (aa == null) aa = go.AddComponent<ActiveAnimation>();
		if (string.IsNullOrEmpty(clipName)) anim.Play();
		else anim.Play(clipName);
		return aa;
	}
}
