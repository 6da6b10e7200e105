/*
 * Static store for the player's Facebook profile fields and friend dictionaries. The strings start
 * empty and the dictionaries start null until something assigns them. Because every member is
 * static, the values are shared without creating an instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacebookStuff : ScriptableObject
{
	public static bool usesFacebook = false;

	public static bool permissionToPublishActions = false;

	public static string playerFacebookID = string.Empty;

	public static string firstName = string.Empty;

	public static string lastName = string.Empty;

	public static string gender = string.Empty;

	public static string locale = string.Empty;

	public static string emailAddress = string.Empty;

	public static string birthday = string.Empty;

	public static string sexuality = string.Empty;

	public static string location = string.Empty;

	public static Dictionary<string, string> fullFriendsList;

	public static Dictionary<string, string> friendsWithApp;
}
