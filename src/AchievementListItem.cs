/*
 * Fills one achievement list row from the achievement table. It sets the title, the description, a
 * trophy sprite for the level and a locked or unlocked icon from the player's achievement manager.
 * It also sets one of two background colors, so callers can alternate rows.
 */
using UnityEngine;

public class AchievementListItem : MonoBehaviour
{
	public UISprite trophySprite;
	public UISprite unlockedSprite;
	public UISprite bgSprite;
	public UILabel titleLabel;
	public UILabel descriptionLabel;
	
	public Color bgColor1;
	public Color bgColor2;
	
	public void Populate(int achievementNumber, bool useColor1)
	{
		// Rows are offset by one, so achievementNumber 0 reads row 1. Columns are 0 ID, 1 trophy
		// level, 2 title and 3 description.
		string[] achievement = ConversationData.achievements[1 + achievementNumber];
		
		this.titleLabel.text = achievement[2];
		this.descriptionLabel.text = achievement[3];
		
		string trophyLevel = achievement[1];
		// A level other than these four leaves the sprite name as it was.
		if (trophyLevel == "Bronze")
		{
			this.trophySprite.spriteName = "trophy_bronze";
		}
		else if (trophyLevel == "Silver")
		{
			this.trophySprite.spriteName = "trophy_silver";
		}
		else if (trophyLevel == "Gold")
		{
			this.trophySprite.spriteName = "trophy_gold";
		}
		else if (trophyLevel == "Platinum")
		{
			this.trophySprite.spriteName = "trophy_platinum";
		}
		
		bool isUnlocked = Player.achievementManager.IsUnlocked(achievement[0]);
		if (isUnlocked)
		{
			this.unlockedSprite.spriteName = "accept";
		}
		else
		{
			this.unlockedSprite.spriteName = "locked_icon";
		}
		
		this.unlockedSprite.MakePixelPerfect();
		
		if (useColor1)
		{
			this.bgSprite.color = this.bgColor1;
		}
		else
		{
			this.bgSprite.color = this.bgColor2;
		}
		
		// This runs after the labels are filled, so it overwrites them only for index 26 while
		// that entry is locked.
		if (achievementNumber == 26 && !isUnlocked)
		{
			this.titleLabel.text = "secret";
			this.descriptionLabel.text = string.Empty;
		}
	}
}
