/*
 * Connects to Google Play Games and syncs achievements. Initialize activates the platform and
 * signs the user in; on success, LoadAchievements fetches the server's list and
 * ProcessLoadedAchievements re-reports each locally unlocked achievement the server still shows as
 * incomplete. UnlockAchievement maps an achievement hash to its platform ID through column 7 of
 * the achievements table and reports full progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;





using UnityEngine.SocialPlatforms;


using System.Collections.Generic;


public class SocialStuff {

	public static string achievementListName = string.Empty;
	private static int achievementIDColumn;
	
	public static void Initialize()
	{
		Debug.Log ("Social: Google");
		
		GooglePlayGames.PlayGamesPlatform.Activate ();
		
		achievementIDColumn = 7;
		achievementListName = "Google Play";
		
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	
	static void ProcessAuthentication(Boolean success)
	{
		if (success)
		{
			Debug.Log ("Authenticated, checking achievements");
			
			// Request loaded achievements, and register a callback to process them
			LoadAchievements ();
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	static void LoadAchievements() {
		Social.LoadAchievements (ProcessLoadedAchievements);
	}
	
	static void ProcessLoadedAchievements(IAchievement[] achievements) {
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
		
		List<string> list = Player.achievementManager.GetUnlockList ();
				
		for (int i=0; i<list.Count; i++) {
			
			string[] row = ConversationData.GetRowFromID (list[i],ConversationData.achievements);
			
			for (int j=0; j<achievements.Length; j++) {
				
				// Only incomplete server entries are matched, and the break stops after the first
				// match, so each local unlock is reported at most once per load.
				if (! achievements[j].completed) {
					
					string googleID = row[achievementIDColumn];
					if (googleID == achievements[j].id) {
						UnlockAchievement (list[i]);
						break;
					}
				}
			}
		}
		
	}
	
	public static void UnlockAchievement(string achievementHash) {
		// Used when the hash has no row in the table.
		string achievementID = "achievement01";
		string[] row = ConversationData.GetRowFromID(achievementHash, ConversationData.achievements);
		if (row != null) {
			achievementID = row[achievementIDColumn];
		}
		UpdateAchievement (achievementID, 100.0);
	}
	private static void UpdateAchievement(string achievementID, double progress) {
		// When the user is not signed in, the report is skipped and nothing retries it.
		if (Social.localUser.authenticated) {
			Social.ReportProgress(achievementID, progress, result => {
				if (result)
					Debug.Log("Successfully reported achievement progress: " +achievementID+ " - " +progress);
					else
						Debug.Log("Failed to report achievement");
			});
		}
	}
	

	
	public static void ShowAchievements() {
		Social.ShowAchievementsUI();
	}
	
	public static void RateGame() {
		// Opens the game's store page through the market URL scheme.
		Application.OpenURL ("market://details?id=com.example.matchgame");
	}
	
	
	
}
