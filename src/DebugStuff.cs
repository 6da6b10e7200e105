/*
 * Keeps one DebugStuff across scene loads and sets Top.isDebug from whether the safe frame starts
 * active. Outside the editor it forces debug off, marks deviceAspectRatio and deactivates itself.
 * ToggleSafeFrame flips the flag, Top.isDebug and the frame's visibility together.
 */
using System;
using UnityEngine;

public class DebugStuff : MonoBehaviour
{
	private void Awake()
	{
		if (DebugStuff.Instance)
		{
			// A later copy destroys itself, so the first instance and its settings are kept.
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
		else
		{
			DebugStuff.Instance = this;
			UnityEngine.Object.DontDestroyOnLoad(this);
			this.isDebug = NGUITools.GetActive(this.safeFrame.gameObject);
			if (!Application.isEditor)
			{
				this.isDebug = false;
				this.deviceAspectRatio = true;
				NGUITools.SetActive(base.gameObject, false);
			}
			Top.isDebug = this.isDebug;
		}
	}

	public void ToggleSafeFrame()
	{
		this.isDebug = !this.isDebug;
		Top.isDebug = this.isDebug;
		NGUITools.SetActive(this.safeFrame.gameObject, this.isDebug);
	}

	private static DebugStuff Instance;

	public bool isDebug = true;

	public bool deviceAspectRatio;

	public UITexture safeFrame;

	public UIButton safeFrameButton;
}
