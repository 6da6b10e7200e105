// Stand-in for the Facebook Unity SDK's FB class (v6-style global API): a plain local sign-in with one user.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void InitDelegate();

public delegate void HideUnityDelegate(bool isUnityShown);

public delegate void FacebookDelegate(FBResult result);

/// <summary>
/// One local user, its id and name from the settings FB_USER_ID and FB_USER_NAME. Login
/// succeeds at once; API answers graph calls about that user (and its empty friends list)
/// straight away, from the calling frame.
/// </summary>
public static class FB
{
	static bool initialized;

	public static bool IsLoggedIn { get; private set; }

	static string UserId {
		get { return Setting("FB_USER_ID", "100000000000001"); }
	}

	static string UserName {
		get { return Setting("FB_USER_NAME", "Local Player"); }
	}

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return string.IsNullOrEmpty(value) ? fallback : value;
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		initialized = true;
		if (onInitComplete != null) {
			onInitComplete();
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		if (!initialized) {
			Answer(callback, new FBResult(string.Empty, "FB.Login called before FB.Init"));
			return;
		}
		IsLoggedIn = true;
		Dictionary<string, object> auth = new Dictionary<string, object>();
		auth["is_logged_in"] = true;
		auth["user_id"] = UserId;
		auth["granted_scopes"] = scope;
		Answer(callback, new FBResult(MiniJSON.Json.Serialize(auth)));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	/// <summary>
	/// "me" (or the user's id) with an optional fields list, and "&lt;user&gt;/picture".
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (!IsLoggedIn) {
			Answer(callback, new FBResult(string.Empty, "An active access token must be used to query information about the current user."));
			return;
		}
		string path = query ?? string.Empty;
		string fields = null;
		int q = path.IndexOf('?');
		if (q >= 0) {
			foreach (string pair in path.Substring(q + 1).Split('&')) {
				if (pair.StartsWith("fields=")) {
					fields = Uri.UnescapeDataString(pair.Substring(7));
				}
			}
			path = path.Substring(0, q);
		}
		string[] parts = path.Trim('/').Split('/');
		bool isUser = parts[0] == "me" || parts[0] == UserId;
		if (isUser && parts.Length == 1) {
			Answer(callback, new FBResult(MiniJSON.Json.Serialize(UserFields(fields))));
		}
		else if (isUser && parts.Length == 2 && parts[1] == "picture") {
			FBResult result = new FBResult(string.Empty);
			result.Texture = new Texture2D(64, 64);
			Answer(callback, result);
		}
		else {
			Answer(callback, new FBResult(string.Empty, "Unsupported get request: " + query));
		}
	}

	static Dictionary<string, object> UserFields(string fields)
	{
		Dictionary<string, object> user = new Dictionary<string, object>();
		foreach (string field in TopLevelFields(fields ?? "id,name")) {
			if (field == "name") {
				user["name"] = UserName;
			}
			else if (field == "friends") {
				Dictionary<string, object> friends = new Dictionary<string, object>();
				friends["data"] = new List<object>();
				user["friends"] = friends;
			}
		}
		// The graph always answers with the id.
		user["id"] = UserId;
		return user;
	}

	/// <summary>
	/// "id,name,friends.limit(100).fields(name,id)" gives id, name, friends.
	/// </summary>
	static List<string> TopLevelFields(string fields)
	{
		List<string> names = new List<string>();
		int depth = 0;
		int start = 0;
		for (int i = 0; i <= fields.Length; i++) {
			char c = i < fields.Length ? fields[i] : ',';
			if (c == '(' || c == '{') {
				depth++;
			}
			else if (c == ')' || c == '}') {
				depth--;
			}
			else if (c == ',' && depth == 0) {
				string field = fields.Substring(start, i - start).Trim();
				int end = field.IndexOfAny(new[] { '.', '{', '(' });
				names.Add(end >= 0 ? field.Substring(0, end) : field);
				start = i + 1;
			}
		}
		return names;
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null) {
			callback(result);
		}
	}
}
