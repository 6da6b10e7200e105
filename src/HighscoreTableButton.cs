/*
 * Displays one leaderboard row. Setup writes the rank, Populate fills in the name, scores and
 * highlight, and SetTexture later swaps the placeholder for a picture. Clicking asks the highscore
 * screen for that player's full details.
 */
using UnityEngine;

public class HighscoreTableButton : MonoBehaviour
{
	public OnlineHighScoresScreen highscoreScreen;
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel currentScoreLabel;
	public UILabel bestScoreLabel;
	public UISprite backingSprite;
	public UISprite currentScoreSprite;
	public UITexture pictureTexture;
	public GameObject personalBestObject;
	public GameObject noPictureObject;
	
	private HighscoreEntryData entry;
	
	public HighscoreEntryData HighscoreData {
		get {
			return entry;
		}
	}
	
	public void Setup (int rank)
	{
		rankLabel.text = rank.ToString ();
	}
	
	public void Populate (HighscoreEntryData highscoreEntry, bool showPersonalBest, string spriteName)
	{
		entry = highscoreEntry;
		nameLabel.text = highscoreEntry.playerName;
		currentScoreLabel.text = highscoreEntry.currentScore.ToString ();
		bestScoreLabel.text = highscoreEntry.bestScore.ToString ();
		currentScoreSprite.spriteName = spriteName;
		if (showPersonalBest) {
			NGUITools.SetActive (personalBestObject, true);
		} else {
			NGUITools.SetActive (personalBestObject, false);
		}
		// Each Populate resets the row to the placeholder, so a row populated again does not keep
		// a previous picture until SetTexture supplies one.
		NGUITools.SetActive (noPictureObject, true);
		NGUITools.SetActive (pictureTexture.gameObject, false);
		
		// The local player's row is shown as "Me" on green; all other rows use pink.
		if (highscoreEntry.playerOnlineID == Player.onlineID) {
			backingSprite.spriteName = "button_green";
			nameLabel.text = "Me";
		} else {
			backingSprite.spriteName = "button_pink";
		}
	}
	
	public void SetTexture (Texture2D texture2D)
	{
		// A null texture is ignored and the placeholder stays.
		if (texture2D != null) {
			pictureTexture.mainTexture = texture2D;
			NGUITools.SetActive (noPictureObject, false);
			NGUITools.SetActive (pictureTexture.gameObject, true);
		}
	}
	
	void OnClick ()
	{
		highscoreScreen.GetFullFriendDetails (entry.playerOnlineID);
	}
}
