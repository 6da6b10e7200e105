// Stand-in for NGUI 3's UIPanel, UIRoot and UIDrawCall: a panel keeps its alpha and clipping, the root scales itself; nothing is drawn.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None = 0,
		SoftClip = 3,
	}

	public Material dynamicMaterial { get; set; }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;
	UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	Vector4 mClipRange = Vector4.zero;
	Vector2 mClipSoftness = new Vector2(4f, 4f);

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	// Centre x, y and size z, w of the clipped area in the panel's local space.
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	// The clipped area, or the whole screen when the panel doesn't clip.
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping != UIDrawCall.Clipping.None) return mClipRange;
			return new Vector4(0f, 0f, Screen.width, Screen.height);
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	// Fixed size, the style the game's manualHeight is for: manualHeight pixels are the UI camera's 2 world units high.
	void Update()
	{
		float size = 2f / manualHeight;
		transform.localScale = new Vector3(size, size, size);
	}
}
