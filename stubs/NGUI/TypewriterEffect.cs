// Stand-in for NGUI 3's TypewriterEffect, with the Setup/Pause/Resume/ForceEnd/Finished members the game's copy has: reveals its UILabel's text over time, then raises Finished.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public delegate void FinishedHandler();

	public int charsPerSecond = 20;
	public FinishedHandler Finished;

	UILabel mLabel;
	string mFullText = "";
	int mOffset = 0;
	float mNextChar = 0f;
	bool mActive = false;
	bool mPaused = false;

	// Takes the label on this object and its current text as the text to reveal, from nothing.
	public void Setup()
	{
		mLabel = GetComponent<UILabel>();
		mFullText = mLabel != null ? mLabel.text : "";
		mOffset = 0;
		mNextChar = 0f;
		mActive = true;
	}

	public void Pause()
	{
		mPaused = true;
	}

	public void Resume()
	{
		mPaused = false;
	}

	// Shows the whole text now and raises Finished.
	public void ForceEnd()
	{
		if (!mActive) return;
		mOffset = mFullText.Length;
		if (mLabel != null) mLabel.text = mFullText;
		Finish();
	}

	// One more character each 1/charsPerSecond seconds of the player loop.
	protected void Update()
	{
		if (!mActive || mPaused) return;
		mNextChar += NGUIRealTime.deltaTime * Mathf.Max(1, charsPerSecond);
		int n = (int)mNextChar;
		if (n > 0)
		{
			mNextChar -= n;
			mOffset = Mathf.Min(mFullText.Length, mOffset + n);
		}
		if (mLabel != null) mLabel.text = mFullText.Substring(0, mOffset);
		if (mOffset >= mFullText.Length) Finish();
	}

	void Finish()
	{
		mActive = false;
		enabled = false;
		if (Finished != null) Finished();
	}
}
