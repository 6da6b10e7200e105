// Stand-in for NGUI 3's value controls: UIToggle, UIInput, UIPopupList, UIProgressBar, UISlider and UIScrollBar.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { mValue = value; }
	}

	// A tap flips the value (the inspector-wired onChange handler is then what the host's click calls).
	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;

	bool mDoInit = true;
	string mValue = "";
	string mDefaultText = "";

	// The typed text; setting it shows it on the label.
	public string value
	{
		get
		{
			if (mDoInit) Init();
			return mValue;
		}
		set
		{
			if (mDoInit) Init();
			mValue = value ?? "";
			UpdateLabel();
		}
	}

	// What the label shows while nothing is typed (at first, the label's own text).
	public string defaultText
	{
		get
		{
			if (mDoInit) Init();
			return mDefaultText;
		}
		set
		{
			if (mDoInit) Init();
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	void Init()
	{
		mDoInit = false;
		if (label != null) mDefaultText = label.text;
	}

	public void UpdateLabel()
	{
		if (mDoInit) Init();
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}

	// There is no keyboard focus here.
	public void RemoveFocus() { }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	string mValue;

	public string value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}

	// Nothing is drawn, so there is no foreground to refresh.
	public void ForceUpdate() { }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }
