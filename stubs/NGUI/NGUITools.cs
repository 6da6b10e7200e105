// Stand-in for NGUI 3's NGUITools and NGUIMath: child creation, activation, destruction and widget bounds.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab as a child of parent at the parent's origin, unrotated and unscaled.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Destroys obj; a GameObject leaves its parent at once so it no longer counts as a child.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	// NGUI's activation: on activating, an object none of whose children is active also has
	// them activated, recursively (the old nested-activation scheme); deactivating turns off
	// the object alone.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		int count = t.childCount;
		for (int i = 0; i < count; ++i)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < count; ++i)
			Activate(t.GetChild(i));
	}

	// Panels are not rebuilt here: nothing is drawn.
	public static void MarkParentAsChanged(GameObject go) { }
}

public static class NGUIMath
{
	// Bounds of the widgets under trans (itself included, inactive ones skipped), in world space.
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, null, false);
	}

	// Bounds of the widgets under trans (itself included), in trans's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return WidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return WidgetBounds(trans, trans, considerInactive);
	}

	static Bounds WidgetBounds(Transform trans, Transform relativeTo, bool considerInactive)
	{
		if (trans == null) return new Bounds(Vector3.zero, Vector3.zero);
		List<UIWidget> widgets = new List<UIWidget>();
		CollectWidgets(trans, considerInactive, widgets);
		bool any = false;
		Vector3 min = Vector3.zero;
		Vector3 max = Vector3.zero;
		for (int i = 0; i < widgets.Count; ++i)
		{
			UIWidget w = widgets[i];
			Vector4 r = w.localRect;
			for (int c = 0; c < 4; ++c)
			{
				Vector3 p = new Vector3((c & 1) == 0 ? r.x : r.z, (c & 2) == 0 ? r.y : r.w, 0f);
				p = w.transform.TransformPoint(p);
				if (relativeTo != null) p = relativeTo.InverseTransformPoint(p);
				if (!any)
				{
					min = p;
					max = p;
					any = true;
				}
				else
				{
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
			}
		}
		if (!any) return new Bounds(Vector3.zero, Vector3.zero);
		return new Bounds((min + max) * 0.5f, max - min);
	}

	static void CollectWidgets(Transform t, bool considerInactive, List<UIWidget> list)
	{
		if (!considerInactive && !t.gameObject.activeInHierarchy) return;
		UIWidget[] ws = t.GetComponents<UIWidget>();
		for (int i = 0; i < ws.Length; ++i)
			if (considerInactive || ws[i].enabled) list.Add(ws[i]);
		for (int i = 0; i < t.childCount; ++i)
			CollectWidgets(t.GetChild(i), considerInactive, list);
	}
}

// NGUI's RealTime: the frame's time step regardless of Time.timeScale, so that NGUI animations
// run on while the game is paused.
internal static class NGUIRealTime
{
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}

	public static float time
	{
		get { return Time.unscaledTime; }
	}
}
