// Stand-in for the Facebook Unity SDK's FBResult: the text, error and picture of one answer.
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }

	public string Error { get; private set; }

	public Texture2D Texture { get; internal set; }
}
