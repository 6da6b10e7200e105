/*
 * Keeps a listener GameObject for the TwitterSNS plugin and, while enabled, subscribes handlers to
 * fifteen TwitterSNSAgent events. Each handler only writes a Debug.Log line naming the event plus
 * its error text or returned data, and only when debug is true. Handlers are added in OnEnable and
 * removed in OnDisable in matching pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public class TwitterSNSListener : MonoBehaviour
{
	/// <summary>
	/// Defaults to true, so logging is on unless it is turned off in the inspector or in code.
	/// </summary>
	public bool debug = true;
	
    /// <summary>
    /// Static, so it is shared by every TwitterSNSListener and outlives scene loads;
    /// RetainGameObject receives it by reference and can change it.
    /// </summary>
    private static bool _instanceFound = false;
	
	void Awake () 
	{
		// The listener object is passed to the agent before the TwitterSNS instance is requested.
		TwitterSNSAgent.RetainGameObject(ref _instanceFound,gameObject,null);
		TwitterSNS.Instance();
	}
	
	/// <summary>
	/// Subscribing here rather than in Awake attaches the handlers again each time the component is
	/// re-enabled, and the removals in OnDisable keep it to one subscription per event.
	/// </summary>
	void OnEnable()
	{
		TwitterSNSAgent.OnUserLoggedIn += OnUserLoggedIn;
		TwitterSNSAgent.OnUserFailedToLogIn += OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut += OnUserLoggedOut;
		TwitterSNSAgent.OnScreenShotPosted += OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot += OnFailedToPostScreenShot;
		TwitterSNSAgent.OnMessagePosted += OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage += OnFailedToPostMessage;
		TwitterSNSAgent.OnUserInfoArrived += OnUserInfoArrived;
		TwitterSNSAgent.OnFailedToGetUserInfo += OnFailedToGetUserInfo;
		TwitterSNSAgent.OnUserTimelineDataArrived += OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData += OnFailedToGetUserTimelineData;
		TwitterSNSAgent.OnImagePosted += OnImagePosted;
		TwitterSNSAgent.OnFailedToPostImage += OnFailedToPostImage;
		TwitterSNSAgent.OnUserFollowed += OnUserFollowed;
		TwitterSNSAgent.OnFailedToFollowUser += OnFailedToFollowUser;
	}
	
	/// <summary>
	/// Each += in OnEnable has a matching -= here; an event added above needs both, or the static
	/// event keeps a reference to this component after it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		TwitterSNSAgent.OnUserLoggedIn -= OnUserLoggedIn;
		TwitterSNSAgent.OnUserFailedToLogIn -= OnUserFailedToLogIn;
		TwitterSNSAgent.OnUserLoggedOut -= OnUserLoggedOut;
		TwitterSNSAgent.OnScreenShotPosted -= OnScreenShotPosted;
		TwitterSNSAgent.OnFailedToPostScreenShot -= OnFailedToPostScreenShot;
		TwitterSNSAgent.OnMessagePosted -= OnMessagePosted;
		TwitterSNSAgent.OnFailedToPostMessage -= OnFailedToPostMessage;
		TwitterSNSAgent.OnUserInfoArrived -= OnUserInfoArrived;
		TwitterSNSAgent.OnFailedToGetUserInfo -= OnFailedToGetUserInfo;
		TwitterSNSAgent.OnUserTimelineDataArrived -= OnUserTimelineDataArrived;
		TwitterSNSAgent.OnFailedToGetUserTimelineData -= OnFailedToGetUserTimelineData;
		TwitterSNSAgent.OnImagePosted -= OnImagePosted;
		TwitterSNSAgent.OnFailedToPostImage -= OnFailedToPostImage;
		TwitterSNSAgent.OnUserFollowed -= OnUserFollowed;
		TwitterSNSAgent.OnFailedToFollowUser -= OnFailedToFollowUser;

	}
	
    /// <summary>
    /// Each handler takes the parameters its agent event passes; with debug off, none of them does
    /// anything.
    /// </summary>
    void OnUserLoggedIn()
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnUserLoggedIn() Fired.");
    }

    void OnUserFailedToLogIn(string err)
    {
		if (debug) Debug.Log(GetType().ToString() + " - OnUserFailedToLogIn() Fired. Error: " + err);
    }

    void OnUserLoggedOut()
    {
		if (debug) Debug.Log(GetType().ToString() + " - OnUserLoggedOut() Fired.");
    }
	
	void OnScreenShotPosted()
	{
        if (debug) Debug.Log(GetType().ToString() + " - OnScreenShotPosted() Fired.");
	}
	
    void OnFailedToPostScreenShot(string err)
    {
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToPostScreenShot() Fired. Error: " + err );
    }

    void OnImagePosted()
    {
		if (debug) Debug.Log(GetType().ToString() + " - OnImagePosted() Fired.");
    }
	
	void OnFailedToPostImage(string err)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToPostImage() Fired. Error: " + err );
	}

    void OnMessagePosted()
    {
        if (debug) Debug.Log(GetType().ToString() + " - OnMessagePosted() Fired.");
    }

    void OnFailedToPostMessage(string err)
    {
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToPostMessage() Fired. Error: " + err );
    }	   
	
	/// <summary>
	/// With null statuses only the header line is logged; otherwise each status logs its index, id,
	/// creation date and text.
	/// </summary>
	private void OnUserTimelineDataArrived(List<TwitterTimelineStatus> statuses)
	{
		if (debug) 
		{
			Debug.Log(GetType().ToString() + " - OnUserTimelineDataArrived() Fired.");
			if (statuses != null)
			{
				for (int i=0; i< statuses.Count; i++)
				{
					Debug.Log("StatusInfo["+ i + "]: id -> " + statuses[i].id + ", dateCreated -> " + 
						statuses[i].dateCreated + ", text -> " + statuses[i].text);
				}
			}
		}
	}
	
	private void OnFailedToGetUserTimelineData(string err)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToGetUserTimelineData() Fired. Error: " + err );
	}
	
	private void OnUserInfoArrived(TwitterUserInfo userInfo)
	{
		// Logs the id and screen name of the returned user.
		if (debug) Debug.Log(GetType().ToString() + " - OnUserInfoArrived Fired. id -> " + userInfo.id  + ", screenName -> " + userInfo.screenName);
	}
	
	private void OnFailedToGetUserInfo(string err)
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToGetUserInfo() Fired. Error: " + err );
	}

	private void OnUserFollowed(string userScreenName) 
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnUserFollowed() Fired. userScreenName: " + userScreenName );
	}
	
	/// <summary>
	/// Receives both the screen name that could not be followed and the error text.
	/// </summary>
	private void OnFailedToFollowUser(string userScreenName, string err) 
	{
		if (debug) Debug.Log(GetType().ToString() + " - OnFailedToFollowUser() Fired. userScreenName -> " + userScreenName + ", Error -> " + err);
	}
}
