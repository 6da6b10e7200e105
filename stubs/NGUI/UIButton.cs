// Stand-in for NGUI 3's UIButtonColor, UIButton and UIButtonMessage: the colour and sprite a button shows, and where a click's message goes.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	bool mInitDone = false;
	Color mDefaultColor = Color.white;

	// The colour the button's widget shows at rest; setting it tints the widget.
	public Color defaultColor
	{
		get
		{
			if (!mInitDone) Init();
			return mDefaultColor;
		}
		set
		{
			if (!mInitDone) Init();
			mDefaultColor = value;
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
		}
	}

	void Init()
	{
		mInitDone = true;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
	}
}

public class UIButton : UIButtonColor
{
	string mNormalSprite;

	// The sprite the button shows at rest; setting it changes the button's own sprite.
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null)
			{
				UISprite s = GetComponent<UISprite>();
				mNormalSprite = s != null ? s.spriteName : "";
			}
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			UISprite s = GetComponent<UISprite>();
			if (s != null && !string.IsNullOrEmpty(value)) s.spriteName = value;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	// The object a click's message goes to (the message itself is wired in the scene).
	public GameObject target;
}
