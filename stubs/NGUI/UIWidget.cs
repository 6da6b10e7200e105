// Stand-in for NGUI 3's UIRect, UIWidget, UIBasicSprite, UISprite and UITexture: they keep what is set and draw nothing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// Anchors are not laid out here; nothing moves.
	public void UpdateAnchors() { }

	// NGUI refreshes a rect every frame; here only labels have work to do (OnUpdate).
	public void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate() { }
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public virtual Texture mainTexture
	{
		get { return null; }
		set { }
	}

	// Nothing is drawn, so a widget never belongs to a draw call.
	public UIDrawCall drawCall
	{
		get { return null; }
	}

	public void MarkAsChanged() { }

	// The widget's rectangle in its own local space, from its pivot and size: x0, y0, x1, y1.
	internal Vector4 localRect
	{
		get
		{
			float px = 0.5f, py = 0.5f;
			switch (mPivot)
			{
				case Pivot.TopLeft: px = 0f; py = 1f; break;
				case Pivot.Top: py = 1f; break;
				case Pivot.TopRight: px = 1f; py = 1f; break;
				case Pivot.Left: px = 0f; break;
				case Pivot.Right: px = 1f; break;
				case Pivot.BottomLeft: px = 0f; py = 0f; break;
				case Pivot.Bottom: py = 0f; break;
				case Pivot.BottomRight: px = 1f; py = 0f; break;
			}
			float x0 = -px * width;
			float y0 = -py * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	// A field so that a scene (and the scene-data stand-in) gives every sprite its atlas.
	public UIAtlas atlas;

	string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}

	public override Texture mainTexture
	{
		get { return atlas != null ? atlas.texture : null; }
		set { }
	}

	public UISpriteData GetAtlasSprite()
	{
		return atlas != null ? atlas.GetSprite(mSpriteName) : null;
	}

	// Sizes the widget to its sprite; a blank sprite (missing art) keeps the current size.
	public void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		int x = sp.width + sp.paddingLeft + sp.paddingRight;
		int y = sp.height + sp.paddingTop + sp.paddingBottom;
		if (x <= 0 || y <= 0) return;
		if ((x & 1) == 1) ++x;
		if ((y & 1) == 1) ++y;
		width = x;
		height = y;
	}
}

public class UITexture : UIBasicSprite
{
	// A field so that a scene (and the scene-data stand-in) gives every texture widget its material.
	public Material material;

	Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (material != null ? material.mainTexture : null); }
		set { mTexture = value; }
	}
}
