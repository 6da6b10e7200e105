// Stand-in for NGUI 3's UILabel: keeps its text and colours and sizes itself from the text at a fixed character size.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	// Nothing is rendered, so every character counts this wide and every line this tall.
	const float CharWidth = 10f;
	const float LineHeight = 24f;

	string mText = "";
	Color mEffectColor = Color.black;
	Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f);
	Overflow mOverflow = Overflow.ShrinkContent;
	bool mChanged = false;
	bool mScaleLocked = false;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText == value) return;
			mText = value;
			mChanged = true;
		}
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			if (mOverflow == value) return;
			mOverflow = value;
			mChanged = true;
		}
	}

	public override int width
	{
		get { return base.width; }
		set
		{
			if (base.width == value) return;
			base.width = value;
			mChanged = true;
		}
	}

	// True unless the text plainly can't be shown in the label's rectangle at the fixed character
	// size: a word wider than the label, or (when the height doesn't follow the text) more lines
	// than the height holds.
	public bool fitsInLabel
	{
		get
		{
			if (mOverflow == Overflow.ResizeFreely) return true;
			bool wordTooLong;
			float longest;
			int lines = CountLines(mText, width, out wordTooLong, out longest);
			if (wordTooLong) return false;
			if (mOverflow == Overflow.ResizeHeight && !mScaleLocked) return true;
			return lines * LineHeight <= height;
		}
	}

	// Brings the label's size up to date with its text now, as NGUI does on its next update.
	public void CalculateBounds()
	{
		ProcessText();
	}

	// Sizes the label for the current text, then keeps that size while the text changes (a
	// typewriter revealing the text must not resize it).
	public void LockScale()
	{
		ProcessText();
		mScaleLocked = true;
	}

	public void UnlockScale()
	{
		mScaleLocked = false;
		mChanged = true;
	}

	protected override void OnUpdate()
	{
		if (mChanged) ProcessText();
	}

	void ProcessText()
	{
		if (mScaleLocked) return;
		mChanged = false;
		if (mOverflow == Overflow.ResizeFreely)
		{
			bool wordTooLong;
			float longest;
			int lines = CountLines(mText, 0f, out wordTooLong, out longest);
			base.width = Mathf.Max(2, Mathf.RoundToInt(longest));
			height = Mathf.Max(2, Mathf.RoundToInt(lines * LineHeight));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			bool wordTooLong;
			float longest;
			int lines = CountLines(mText, width, out wordTooLong, out longest);
			height = Mathf.Max(2, Mathf.RoundToInt(lines * LineHeight));
		}
	}

	// Lines the text takes when wrapped at maxWidth (no wrapping when maxWidth <= 0), breaking
	// at spaces; a word wider than maxWidth is broken over as many lines as it needs.
	static int CountLines(string s, float maxWidth, out bool wordTooLong, out float longest)
	{
		wordTooLong = false;
		longest = 0f;
		if (string.IsNullOrEmpty(s)) return 0;
		int lines = 0;
		string[] paragraphs = s.Split('\n');
		for (int p = 0; p < paragraphs.Length; ++p)
		{
			string para = paragraphs[p].TrimEnd('\r');
			if (maxWidth <= 0f)
			{
				lines++;
				longest = Mathf.Max(longest, para.Length * CharWidth);
				continue;
			}
			int lineChars = 0;
			lines++;
			string[] words = para.Split(' ');
			for (int w = 0; w < words.Length; ++w)
			{
				int len = words[w].Length;
				if (len * CharWidth > maxWidth)
				{
					wordTooLong = true;
					int perLine = Mathf.Max(1, (int)(maxWidth / CharWidth));
					if (lineChars > 0) lines++;
					lines += (len - 1) / perLine;
					lineChars = len - ((len - 1) / perLine) * perLine;
				}
				else if (lineChars == 0 && w == 0)
				{
					lineChars = len;
				}
				else if ((lineChars + 1 + len) * CharWidth <= maxWidth)
				{
					lineChars += 1 + len;
				}
				else
				{
					lines++;
					lineChars = len;
				}
				longest = Mathf.Max(longest, lineChars * CharWidth);
			}
		}
		return lines;
	}
}
