/*
 * Debug panel actions: level up, coins, reputation, uploading the save, and forcing which
 * minigames run mid-date and at the end of a date. The forced minigames are held in the static
 * midDateEvent and endDateEvent fields, where -1 means the default flow. Any other value v refers
 * to row v + 1 of ConversationData.minigame_names. FillInMiniGameText turns those values into the
 * label text and the useDebug flags, so it runs after every change.
 */
using System;
using UnityEngine;

public class DebugPauseScreen : MonoBehaviour
{
	public void Populate()
	{
		this.namebadge.Populate();
		this.FillInMiniGameText();
	}

	private void FillInMiniGameText()
	{
		if (DebugPauseScreen.midDateEvent == -1)
		{
			this.middleMinigameLabel.text = "(default flow)";
			DebugPauseScreen.useDebugMidEvent = false;
		}
		else
		{
			// Column 1 of row midDateEvent + 1 holds the displayed name.
			this.middleMinigameLabel.text = ConversationData.minigame_names[DebugPauseScreen.midDateEvent + 1][1];
			DebugPauseScreen.useDebugMidEvent = true;
		}
		if (DebugPauseScreen.endDateEvent == -1)
		{
			this.endMinigameLabel.text = "(default flow)";
			DebugPauseScreen.useDebugEndEvent = false;
		}
		else
		{
			this.endMinigameLabel.text = ConversationData.minigame_names[DebugPauseScreen.endDateEvent + 1][1];
			DebugPauseScreen.useDebugEndEvent = true;
		}
	}

	public void BackToPauseMenu()
	{
		this.pauseMenu.MainScreen();
	}

	private void ReturnToTitle()
	{
		this.pauseMenu.UnPaused();
		this.pauseMenu.flowTop.BackToTitleScreen();
	}

	/// <summary>
	/// Below the level cap of 20, this sets Top.levelUp, raises the level and returns to the title
	/// screen.
	/// </summary>
	public void LevelUpScreen()
	{
		if (Player.level < 20)
		{
			Top.levelUp = true;
			this.LevelUp();
			this.ReturnToTitle();
		}
	}

	public void AddCoins()
	{
		Top.AddCoinsToPlayer(100u);
		Debug.Log("+100 Coins");
	}

	private void LevelUp()
	{
		if (Player.level < 20)
		{
			// Sets the XP total to column 2 of the threshold row for the next level. For example,
			// at level 5 it reads row 6, and UpdateLevel then recalculates the level.
			uint xpTotal = uint.Parse(ConversationData.level_thresholds[Player.level + 1][2]);
			Player.xpTotal = xpTotal;
			Player.UpdateLevel();
			NameBadge nameBadge = (NameBadge)UnityEngine.Object.FindObjectOfType(typeof(NameBadge));
			if (nameBadge != null)
			{
				nameBadge.FillScores(false, false);
			}
		}
	}

	public void ReputationUp()
	{
		Player.reputationTotal += 15;
		Player.UpdateReputation();
		NameBadge nameBadge = (NameBadge)UnityEngine.Object.FindObjectOfType(typeof(NameBadge));
		if (nameBadge != null)
		{
			nameBadge.FillScores(true, false);
		}
	}

	public void ReputationDown()
	{
		Player.reputationTotal -= 15;
		Player.UpdateReputation();
		NameBadge nameBadge = (NameBadge)UnityEngine.Object.FindObjectOfType(typeof(NameBadge));
		if (nameBadge != null)
		{
			nameBadge.FillScores(true, false);
		}
	}

	/// <summary>
	/// Scans forward from the row after the current one (midDateEvent + 2) for a row whose column 2
	/// is "Mid", and stores that row minus one. When none remain, it wraps back to -1.
	/// </summary>
	public void MidMinigameUp()
	{
		bool found = false;
		for (int i = DebugPauseScreen.midDateEvent + 2; i < ConversationData.minigame_names.Length; i++)
		{
			if (ConversationData.minigame_names[i][2] == "Mid")
			{
				DebugPauseScreen.midDateEvent = i - 1;
				found = true;
				break;
			}
		}
		if (!found)
		{
			DebugPauseScreen.midDateEvent = -1;
		}
		this.FillInMiniGameText();
	}

	/// <summary>
	/// The current row is midDateEvent + 1, so the scan starts one row below it. From -1 the loop
	/// never runs and the value stays -1.
	/// </summary>
	public void MidMinigameDown()
	{
		bool found = false;
		for (int i = DebugPauseScreen.midDateEvent; i >= 0; i--)
		{
			if (ConversationData.minigame_names[i][2] == "Mid")
			{
				DebugPauseScreen.midDateEvent = i - 1;
				found = true;
				break;
			}
		}
		if (!found)
		{
			DebugPauseScreen.midDateEvent = -1;
		}
		this.FillInMiniGameText();
	}

	/// <summary>
	/// Same scan as MidMinigameUp, but for rows marked "End".
	/// </summary>
	public void EndMinigameUp()
	{
		bool found = false;
		for (int i = DebugPauseScreen.endDateEvent + 2; i < ConversationData.minigame_names.Length; i++)
		{
			if (ConversationData.minigame_names[i][2] == "End")
			{
				DebugPauseScreen.endDateEvent = i - 1;
				found = true;
				break;
			}
		}
		if (!found)
		{
			DebugPauseScreen.endDateEvent = -1;
		}
		this.FillInMiniGameText();
	}

	public void EndMinigameDown()
	{
		bool found = false;
		for (int i = DebugPauseScreen.endDateEvent; i >= 0; i--)
		{
			if (ConversationData.minigame_names[i][2] == "End")
			{
				DebugPauseScreen.endDateEvent = i - 1;
				found = true;
				break;
			}
		}
		if (!found)
		{
			DebugPauseScreen.endDateEvent = -1;
		}
		this.FillInMiniGameText();
	}

	/// <summary>
	/// Only runs once a character exists. It adds an UploadSaveFile component to Top.go and starts
	/// the upload.
	/// </summary>
	public void UploadSaveFile()
	{
		if (Player.createdCharacter)
		{
			UploadSaveFile uploadSaveFile = Top.go.AddComponent<UploadSaveFile>();
			uploadSaveFile.Upload();
		}
	}

	public PauseMenu pauseMenu;

	public NameBadge namebadge;

	public UILabel middleMinigameLabel;

	public UILabel endMinigameLabel;

	public static bool useDebugMidEvent = false;

	public static bool useDebugEndEvent = false;

	/// <summary>
	/// Static, so the choice persists across scene loads. FlowDate reads it when deciding whether
	/// to prepare minigame 8.
	/// </summary>
	public static int midDateEvent = -1;

	public static int endDateEvent = -1;
}
