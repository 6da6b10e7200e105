// Stand-in for Unity 4's UnityEngine.Social and UnityEngine.SocialPlatforms: one local user whose Authenticate succeeds; achievements kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		bool underage { get; }
		IUserProfile[] friends { get; }
		void LoadFriends(Action<bool> callback);
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also declares users, scores, leaderboards and achievement
	/// descriptions; this stub's interface has only these seven members.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void ReportScore(long score, string board, Action<bool> callback);
	}

	// The in-memory platform: one local user, achievements as reported.
	public class Local : ISocialPlatform
	{
		sealed class LocalUser : ILocalUser
		{
			bool m_authenticated;
			public void Authenticate(Action<bool> callback) { m_authenticated = true; if (callback != null) callback(true); }
			public bool authenticated { get { return m_authenticated; } }
			public bool underage { get { return false; } }
			public IUserProfile[] friends { get { return new IUserProfile[0]; } }
			public void LoadFriends(Action<bool> callback) { if (callback != null) callback(true); }
			public string userName { get { return "Player"; } }
			public string id { get { return "local-player"; } }
			public bool isFriend { get { return false; } }
			public UserState state { get { return UserState.Online; } }
		}

		sealed class Achievement : IAchievement
		{
			internal Local m_platform;
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100.0; } }
			public bool hidden { get { return false; } }
			public DateTime lastReportedDate { get; internal set; }
			public void ReportProgress(Action<bool> callback) { m_platform.ReportProgress(id, percentCompleted, callback); }
		}

		readonly LocalUser m_user = new LocalUser();
		readonly Dictionary<string, Achievement> m_achievements = new Dictionary<string, Achievement>();

		public ILocalUser localUser { get { return m_user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!m_user.authenticated || string.IsNullOrEmpty(achievementID)) { if (callback != null) callback(false); return; }
			Achievement a;
			if (!m_achievements.TryGetValue(achievementID, out a))
				m_achievements[achievementID] = a = new Achievement { id = achievementID, m_platform = this };
			// Progress never goes back.
			if (progress > a.percentCompleted) a.percentCompleted = progress;
			a.lastReportedDate = DateTime.Now;
			if (callback != null) callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] list = new IAchievement[m_achievements.Count];
			int i = 0;
			foreach (Achievement a in m_achievements.Values) list[i++] = a;
			if (callback != null) callback(list);
		}

		public IAchievement CreateAchievement() { return new Achievement { m_platform = this }; }
		public void ShowAchievementsUI() { Debug.Log("Social: achievements UI"); }
		public void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI"); }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(m_user.authenticated); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static ISocialPlatform s_active;

		public static ISocialPlatform Active
		{
			get { if (s_active == null) s_active = new Local(); return s_active; }
			set { s_active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		internal static void Reset() { s_active = null; }
	}
}
