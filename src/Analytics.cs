/*
 * These methods send game events to FlurryAnalytics, building a string-to-string parameter
 * dictionary for each event. Most events log at once with a fresh dictionary. "Date Complete"
 * instead collects parameters across AddDateCompleteParameter calls, then sends and clears them in
 * DateComplete. LevelUp reads "Dates Completed" through playerStats, which PlayerStats assigns
 * right after creating this object. "Date Length" is a timed event started by StartDateLength and
 * ended by EndDateLength, both using the same event name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics 
{
	public PlayerStats playerStats;

	/// <summary>
	/// Holds parameters between DateComplete calls and is emptied after each send.
	/// </summary>
	private Dictionary<string,string> dateCompleteParameters = new Dictionary<string, string>();

	public void StartDateLength()
	{
		FlurryAnalytics.Instance().LogTimedEvent("Date Length");
	}

	public void EndDateLength()
	{
		FlurryAnalytics.Instance().EndTimedEvent("Date Length");
	}

	public void DateComplete()
	{
		FlurryAnalytics.Instance().LogEvent("Date Complete", dateCompleteParameters, false);
		// Clearing after the send makes the next date start with no parameters.
		dateCompleteParameters.Clear();
	}

	public void AddDateCompleteParameter(string parameter, string value)
	{
		// The first value for a key wins. Later calls with the same parameter are ignored until
		// DateComplete clears the dictionary.
		if( ! dateCompleteParameters.ContainsKey(parameter))
		{
			dateCompleteParameters.Add(parameter, value);
		}
	}

	public void DateStarted()
	{
		FlurryAnalytics.Instance().LogEvent("Date Started");
	}

	public void DateFailed(string dateFailedSection)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Fail Point", dateFailedSection);
		FlurryAnalytics.Instance().LogEvent("Date Failed", parameters, false);
	}

	public void CheatUsed(string cheatEventName)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Cheat Event", cheatEventName);
		FlurryAnalytics.Instance().LogEvent("Cheat Used", parameters, false);
	}

	public void ShopItemPurchased(string itemName, int playerLevel)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Item", itemName);
		parameters.Add("Player Level", playerLevel.ToString());
		FlurryAnalytics.Instance().LogEvent("Shop Item Bought", parameters, false);
	}

	public void LevelUp(int playerLevel)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Level", playerLevel.ToString());

		// GetStatValue returns 0 for a stat that was never recorded, and the cast drops any
		// fraction, so 4.7 is sent as "4".
		int datesCompleted = (int)playerStats.GetStatValue("Dates Completed");

		parameters.Add("Dates Completed", datesCompleted.ToString());

		FlurryAnalytics.Instance().LogEvent("Level Up", parameters, false);
	}

	public void AvatarCreated(Character avatarCharacter)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Gender", avatarCharacter.genderText);
		parameters.Add("Sexuality", GetSexualityString(avatarCharacter));

		parameters.Add("Stereotype", avatarCharacter.stereotypeText);
		// Each boolean personality trait is sent as one of its two labels.
		parameters.Add("Act/Rel", avatarCharacter.pActive ? "Active" : "Relaxed");
		parameters.Add("Con/Care", avatarCharacter.pControl ? "Controlling" : "Carefree");
		parameters.Add("Int/Ext", avatarCharacter.pIntro ? "Introvert" : "Extrovert");
		parameters.Add("Old/New", avatarCharacter.pOld ? "Old" : "New");
		parameters.Add("Rom/Spi", avatarCharacter.pRom ? "Romantic" : "Spicy");

		
		FlurryAnalytics.Instance().LogEvent("Avatar Created", parameters, false);
	}

	public void SalonUsed(string salonType)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Salon Type", salonType);
		FlurryAnalytics.Instance().LogEvent("Salon Used", parameters, false);
	}

	public void MiniGamePlayed(string miniGameName, bool success)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();

		// The success key names the venue difficulty so results are split by level. A difficulty
		// outside 1 to 3 sends only the game name.
		if(Top.dateVenueDifficulty == 1)
		{
			parameters.Add("Success Level 1", success.ToString());
		}
		else if(Top.dateVenueDifficulty == 2)
		{
			parameters.Add("Success Level 2", success.ToString());
		}
		else if(Top.dateVenueDifficulty == 3)
		{
			parameters.Add("Success Level 3", success.ToString());
		}


		parameters.Add("Game Name", miniGameName);

		FlurryAnalytics.Instance().LogEvent("Mini Game Played", parameters, false);
	}

	public void Prestiged(int prestigeLevel)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("Level", prestigeLevel.ToString());
		FlurryAnalytics.Instance().LogEvent("Prestiged", parameters, false);
	}

	/// <summary>
	/// Combines gender number 0 or 1 with sexuality number 0, 1 or 2 into one label. For example,
	/// gender 1 with sexuality 2 gives "Female_Bi". Any other number falls through to "Unknown".
	/// </summary>
	private string GetSexualityString(Character character)
	{
		if(character.genderNumber == 0) //male
		{
			if(character.sexualityNumber == 0)
			{
				return "Male_Straight";
			}
			else if(character.sexualityNumber == 1)
			{
				return "Male_Gay";
			}
			else if(character.sexualityNumber == 2)
			{
				return "Male_Bi";
			}
		}
		else if(character.genderNumber == 1) //female
		{
			if(character.sexualityNumber == 0)
			{
				return "Female_Straight";
			}
			else if(character.sexualityNumber == 1)
			{
				return "Female_Gay";
			}
			else if(character.sexualityNumber == 2)
			{
				return "Female_Bi";
			}
		}

		return "Unknown";
	}

}
