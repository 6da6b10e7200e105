// Stand-in for the Twitter SNS plugin's TwitterSNSAgent: the plugin's events and its listener object.
#pragma warning disable 0067 // the plugin raises these; nothing here posts messages, logs in or follows
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterSNSAgent
{
	public static event Action OnUserLoggedIn;
	public static event Action<string> OnUserFailedToLogIn;
	public static event Action OnUserLoggedOut;
	public static event Action OnScreenShotPosted;
	public static event Action<string> OnFailedToPostScreenShot;
	public static event Action OnMessagePosted;
	public static event Action<string> OnFailedToPostMessage;
	public static event Action<TwitterUserInfo> OnUserInfoArrived;
	public static event Action<string> OnFailedToGetUserInfo;
	public static event Action<List<TwitterTimelineStatus>> OnUserTimelineDataArrived;
	public static event Action<string> OnFailedToGetUserTimelineData;
	public static event Action OnImagePosted;
	public static event Action<string> OnFailedToPostImage;
	public static event Action<string> OnUserFollowed;
	public static event Action<string, string> OnFailedToFollowUser;

	/// <summary>
	/// The first listener object is kept across scene loads; a later one is destroyed.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, object owner)
	{
		if (instanceFound) {
			UnityEngine.Object.Destroy(gameObject);
		}
		else {
			instanceFound = true;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
	}

	internal static void RaiseImagePosted()
	{
		if (OnImagePosted != null) {
			OnImagePosted();
		}
	}

	internal static void RaiseFailedToPostImage(string error)
	{
		if (OnFailedToPostImage != null) {
			OnFailedToPostImage(error);
		}
	}
}
