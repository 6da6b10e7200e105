/*
 * Builds daily and weekly Facebook letters that report the local player's place in two online
 * leaderboards, couples made and reputation, and adds them to the shared Facebook letter list.
 * Each Make method gets rank information for both tables and orders the two so the better result
 * is written first. It then builds the text from fixed rows of the ConversationData letter tables.
 * The Write methods set currentRankInformation, and for weekly letters also coinBonus, before
 * calling ProcessText, which reads those fields to fill placeholders. Daily paragraph counters
 * pick different row blocks for the first and second paragraph of a letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds the rank snapshot for one table. Ranks are 1-based with 1 as the best, and tableLength is
/// also the last place. playerAbove and playerBelow are the neighbouring entries, and either is
/// null at the matching end of the table.
/// </summary>
public class HighscoreTableRankInformation
{
	public int currentRank;
	public int previousRank;
	public int tableLength;
	public HighscoreEntryData playerBelow;
	public HighscoreEntryData playerAbove;
	public string tableName;
}

public class HighscoreTableLetterCreator
{
	/// <summary>
	/// Column index read from every ConversationData row used here.
	/// </summary>
	private const int colNumber = 1;
	
	/// <summary>
	/// Counts the paragraphs already written in the current daily letter. WriteDailyRankInformation
	/// uses these counts to choose the first or the second row block, and MakeDailyLetter resets
	/// both.
	/// </summary>
	private int numberOfDailyRankChanges = 0;
	private int numberOfDailySameRanks = 0;

	private int coinBonus = 0;
	private int coinsForLetter = 0;

	private HighscoreTableRankInformation currentRankInformation;

	private int dayOfWeeklyChallenge = 2;

	public void MakeWeeklyLetter()
	{
		// These are instance fields, and the two Write calls add to coinsForLetter, so the totals
		// are cleared for each new letter.
		coinBonus = 0;
		coinsForLetter = 0;

		// With false, the table is sorted by last week's rank and previousRank comes from the
		// entry's lastRank.
		HighscoreTableRankInformation coupleRankInfo = GetLeaderboardChangeInformation("matches_made", "Couples Made", false);
		HighscoreTableRankInformation reputationInfo = GetLeaderboardChangeInformation("reputation", "Reputation", false);

		// A weekly letter reports the finished week, so the current rank is replaced with last
		// week's. ProcessText then gives @lbplaces as 0 and @lbposition equal to @lblastposition.
		coupleRankInfo.currentRank = coupleRankInfo.previousRank;
		reputationInfo.currentRank = reputationInfo.previousRank;

		//Order from best to worst.
        HighscoreTableRankInformation[] rankInfos = new HighscoreTableRankInformation[2];
		// A lower rank is better, and on a tie couples are written first.
		if (coupleRankInfo.previousRank <= reputationInfo.previousRank)
		{
			rankInfos[0] = coupleRankInfo;
			rankInfos[1] = reputationInfo;
		}
        else 
		{
            rankInfos[0] = reputationInfo;
			rankInfos[1] = coupleRankInfo;
		}

		StringBuilder stringBuilder = new StringBuilder();

		stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[1][colNumber]));
		stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[2][colNumber]));
		stringBuilder.AppendLine();
		
        WriteWeeklyRankInformation(stringBuilder, rankInfos[0], false, false);
		stringBuilder.AppendLine();
        // The flag is true when the player was last in the first-written table. The second
        // paragraph uses it only if that table's player is also last, which selects the "bottom of
        // both" rows.
        WriteWeeklyRankInformation(stringBuilder, rankInfos[1], true, rankInfos[0].previousRank == rankInfos[0].tableLength);
		stringBuilder.AppendLine();
		// Closing rows 17 to 20 are the same in every weekly letter.
		stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[17][colNumber]));
		stringBuilder.AppendLine();
        stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[18][colNumber]));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[19][colNumber]));
		stringBuilder.AppendLine();
		stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_weekly[20][colNumber]));

		FacebookInformation newFBLetter = ScriptableObject.CreateInstance<FacebookInformation>();
		newFBLetter.letterSendDateTime = DateTime.UtcNow;
		// This is the total after both Write calls. Example: last in an 8-entry table gives 5
		// coins, and third in another 8-entry table gives 50, so the letter carries 55.
		newFBLetter.bonusCoins = coinsForLetter;
		newFBLetter.letterText = stringBuilder.ToString();
		Top.lettersFacebook.Add(newFBLetter);
	}

	public void MakeDailyLetter()
	{
		// Resetting per letter makes the first paragraph use the first row block.
		numberOfDailyRankChanges = 0;
		numberOfDailySameRanks = 0;

		// Sets the value used for @day in this letter and in later weekly letters.
		dayOfWeeklyChallenge = DateHelper.DayOfWeekAsInt(DateTime.UtcNow);

		// With true, the table is sorted by current rank and previousRank comes from the player's
		// saved weekly rank.
		HighscoreTableRankInformation coupleRankInfo = GetLeaderboardChangeInformation("matches_made", "Couples Made", true);
		HighscoreTableRankInformation reputationInfo = GetLeaderboardChangeInformation("reputation", "Reputation", true);

		// A positive value means the player climbed. Example: previous 5 and current 3 gives 2.
		int coupleRankGained = coupleRankInfo.previousRank - coupleRankInfo.currentRank;
		int reputationRankGained = reputationInfo.previousRank - reputationInfo.currentRank;

		bool rankedSame = (coupleRankInfo.currentRank == coupleRankInfo.previousRank && reputationInfo.currentRank == reputationInfo.previousRank);
	
		//Order from best to worst.
        HighscoreTableRankInformation[] rankInfos = new HighscoreTableRankInformation[2];
		// Couples go first if couples is at rank 1, if couples gained at least as much while
		// reputation is not at rank 1, or if nothing changed. Example: couples moves from 5 to 3
		// (gain 2) and reputation from 4 to 1 (gain 3, now top), so reputation goes first.
		if (coupleRankInfo.currentRank == 1 || (coupleRankGained >= reputationRankGained && reputationInfo.currentRank != 1) || rankedSame )
		{
			rankInfos[0] = coupleRankInfo;
			rankInfos[1] = reputationInfo;
		}
        else 
		{
            rankInfos[0] = reputationInfo;
			rankInfos[1] = coupleRankInfo;
		}

		StringBuilder stringBuilder = new StringBuilder();
		// The header rows depend on whether both tables kept their rank. A mixed result uses the
		// change rows.
		if ( rankedSame )
		{
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[1][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[2][colNumber]));
		}
		else 
		{
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[1][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[2][colNumber]));
		}
		stringBuilder.AppendLine();
		
		// The call order matters, because each call advances a paragraph counter that the next
		// call reads.
		WriteDailyRankInformation(stringBuilder, rankInfos[0]);
		stringBuilder.AppendLine();
		WriteDailyRankInformation(stringBuilder, rankInfos[1]);
		stringBuilder.AppendLine();
		
		if ( rankedSame )
		{
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[15][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[16][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[17][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_same[18][colNumber]));
		}
		else 
		{
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[17][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[18][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[19][colNumber]));
			stringBuilder.AppendLine(ProcessTextSimple(ConversationData.letters_facebook_change[20][colNumber]));
		}

		FacebookInformation newFBLetter = ScriptableObject.CreateInstance<FacebookInformation>();
		newFBLetter.letterSendDateTime = DateTime.UtcNow;
		// Daily letters carry no coins.
		newFBLetter.bonusCoins = 0;
		newFBLetter.letterText = stringBuilder.ToString();
		Top.lettersFacebook.Add(newFBLetter);
	}

	/// <summary>
	/// Appends two sentences for one table, each taken from a chosen row. A changed rank uses
	/// letters_facebook_change: rows 3–6 then 7–9 for the first changed paragraph, and rows 10–13
	/// then 14–16 for the second. An unchanged rank uses letters_facebook_same: rows 3–5 then 6–8,
	/// or rows 9–11 then 12–14. Only two calls happen per letter, so each counter is 0 or 1 here.
	/// </summary>
	private void WriteDailyRankInformation(StringBuilder sb,HighscoreTableRankInformation rankInformation)
	{
		// This must be set before any ProcessText call below, because ProcessText reads it.
		currentRankInformation = rankInformation;

		bool rankChange = rankInformation.currentRank != rankInformation.previousRank;

		if ( rankChange )
		{
			int firstRow = 3;
			if ( numberOfDailyRankChanges == 1 ) firstRow = 10;
			
			// First and last place are checked before direction, so dropping to last uses
			// firstRow+3 rather than +2. Since the rank changed, one of < or > always holds, so a
			// row is always appended.
			if ( rankInformation.currentRank == 1)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow + 1][colNumber]) + " ");
			}
			else if ( rankInformation.currentRank == rankInformation.tableLength )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow + 3][colNumber]) + " ");
			}
			else if ( rankInformation.currentRank < rankInformation.previousRank)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow][colNumber]) + " ");
			}
			else if ( rankInformation.currentRank > rankInformation.previousRank)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow + 2][colNumber]) + " ");
			}
			
			
			// The second sentence has only three variants: top, bottom and any other place.
			firstRow = 7;
			if ( numberOfDailyRankChanges == 1 ) firstRow = 14;
			
			if ( rankInformation.currentRank == 1)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow + 1][colNumber]));
			}
			else if ( rankInformation.currentRank == rankInformation.tableLength )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow + 2][colNumber]));
			}
			else
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_change[firstRow][colNumber]));
			}

			numberOfDailyRankChanges++;
		}
        else
		{
			// The unchanged case has three variants per sentence and no up or down row.
			int firstRow = 3;
			if ( numberOfDailySameRanks == 1 ) firstRow = 9;
			
			if ( rankInformation.currentRank == 1)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow + 1][colNumber]) + " ");
			}
			else if ( rankInformation.currentRank == rankInformation.tableLength )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow + 2][colNumber]) + " ");
			}
			else
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow][colNumber]) + " ");
			}

			firstRow = 6;
			if ( numberOfDailySameRanks == 1 ) firstRow = 12;

			if ( rankInformation.currentRank == 1)
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow + 1][colNumber]));
			}
			else if ( rankInformation.currentRank == rankInformation.tableLength )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow + 2][colNumber]));
			}
			else
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_same[firstRow][colNumber]));
			}

			numberOfDailySameRanks++;
		}
	}
	
	/// <summary>
	/// Writes the weekly sentences from previousRank, which equals currentRank here. The first
	/// paragraph uses rows 3–5 and then 6–8. The second paragraph uses rows 9–12 and then 13–16,
	/// and the +3 rows are reached only for the second paragraph when both tables are at the
	/// bottom.
	/// </summary>
	private void WriteWeeklyRankInformation(StringBuilder sb,HighscoreTableRankInformation rankInformation, bool secondParagraph, bool bottomInBothTables)
	{
		currentRankInformation = rankInformation;
		
		// The coins are computed before the text so that @coins shows this table's bonus.
		coinBonus = GetBonusCoinsForRank(rankInformation);
		coinsForLetter += coinBonus;
		
		int firstRow = 3;
		if ( secondParagraph ) firstRow = 9;
		
		if ( rankInformation.previousRank == 1)
		{
			sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow][colNumber]) + " ");
		}
		else if ( rankInformation.previousRank == rankInformation.tableLength )
		{
			if ( secondParagraph && bottomInBothTables )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 3][colNumber]) + " ");
			}
			else
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 2][colNumber]) + " ");
			}		
		}
		else
		{
			sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 1][colNumber]) + " ");
		}
		
		
		firstRow = 6;
		if ( secondParagraph ) firstRow = 13;
		
		if ( rankInformation.previousRank == 1)
		{
			sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow][colNumber]));
		}
		else if ( rankInformation.previousRank == rankInformation.tableLength )
		{
			if ( secondParagraph && bottomInBothTables )
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 3][colNumber]));
			}
			else
			{
				sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 2][colNumber]));
			}		
		}
		else
		{
			sb.Append(ProcessText(ConversationData.letters_facebook_weekly[firstRow + 1][colNumber]));
		}
	}

	/// <summary>
	/// Gets the local player's ranks and neighbours in one table. An absent player counts as last
	/// place.
	/// </summary>
	private HighscoreTableRankInformation GetLeaderboardChangeInformation(string onlineTableName, string displayTableName, bool dailyCheck)
	{
		// This is always the weekly table. dailyCheck changes only the sort key and where the
		// previous rank comes from.
		List<HighscoreEntryData> highscores = OnlineHighScores.Instance.GetHighscoreTable(onlineTableName, HighscoreTimespan.Weekly);
		if (dailyCheck)
		{
			// On equal ranks, the comparers put the local player first, so the scan below reaches
			// the player before the other tied entries.
			highscores.Sort(CompareRankDaily);
		}
		else
		{
			highscores.Sort(CompareRankLastWeek);
		}

		HighscoreTableRankInformation rankInformation = new HighscoreTableRankInformation();
		HighscoreEntryData playerInfo = null;

		// playerAbove is overwritten at each step, so it ends as the entry directly above the
		// player, or null if the player is first. If the player is absent, the loop ends with
		// playerAbove set to the last entry and playerBelow left null.
		for (int i = 0; i < highscores.Count; i++)
		{
			if (highscores[i].playerOnlineID == Player.onlineID)
			{
				playerInfo = highscores[i];

				if (i + 1 < highscores.Count)
				{
					rankInformation.playerBelow = highscores[i + 1];
				}
				break;
			}
			rankInformation.playerAbove = highscores[i];
		}

		if (dailyCheck)
		{
			rankInformation.previousRank = Player.highscoreSaveData.GetWeeklyRank(onlineTableName);
		}
		else
		{
			// playerInfo is null when the player has no entry; such a player counts as unranked.
			rankInformation.previousRank = playerInfo != null ? playerInfo.lastRank : int.MaxValue;
		}

		//Check for unranked placement so that they will be in last place
		if (rankInformation.previousRank == int.MaxValue)
		{
			// Example: in a table of 6 entries, an unranked player gets previousRank 6.
			rankInformation.previousRank = highscores.Count;
		}
		// An absent player is placed last, and an empty table gives rank 0.
		rankInformation.currentRank = playerInfo != null ? playerInfo.currentRank : highscores.Count;
		rankInformation.tableLength = highscores.Count;
		rankInformation.tableName = displayTableName;

		return rankInformation;
	}

	/// <summary>
	/// The result equals (tableLength - previousRank) * 10, with a minimum of 5. Example: in an
	/// 8-entry table, third place gives 70 - 20 = 50, and last place gives 0, which is raised to 5.
	/// </summary>
	private int GetBonusCoinsForRank(HighscoreTableRankInformation rankInformation)
	{
		int maxCoins = (rankInformation.tableLength - 1) * 10;
		int bonusCoins = maxCoins - ((rankInformation.previousRank - 1) * 10);
		if (bonusCoins < 5)
		{
			bonusCoins = 5;
		}
		return bonusCoins;
	}
	
	/// <summary>
	/// Fills only the placeholders that do not depend on a table, and is used for the header and
	/// closing rows.
	/// </summary>
	private string ProcessTextSimple(string text)
	{
		text = text.Replace("@playerfirstname", Player.character.customFirstName);
		text = text.Replace("@day", dayOfWeeklyChallenge.ToString() );

		return text;
	}
	
	private string ProcessText(string text)
	{
		// This is an absolute difference, so a rise and a fall of the same size read the same.
		// Example: moving from 7 to 4 gives 3.
		int placesChanged = Mathf.Abs(currentRankInformation.previousRank - currentRankInformation.currentRank);
		
		text = text.Replace("@coins", coinBonus.ToString());
		text = text.Replace("@lbname", currentRankInformation.tableName);
		text = text.Replace("@lbposition", ToolBox.GetNumberAsOrdinal(currentRankInformation.currentRank));
		text = text.Replace("@lblastposition", ToolBox.GetNumberAsOrdinal(currentRankInformation.previousRank));
		text = text.Replace("@lbplaces", placesChanged.ToString());

		// A missing neighbour or an empty name is written as "Unknown Player".
		if (currentRankInformation.playerAbove != null)
		{
			if (!string.IsNullOrEmpty(currentRankInformation.playerAbove.playerName))
			{
				text = text.Replace("@lbplayerabove", currentRankInformation.playerAbove.playerName);
			}
			else
			{
				text = text.Replace("@lbplayerabove", "Unknown Player");
			}
		}
		else
		{
			text = text.Replace("@lbplayerabove", "Unknown Player");
		}

		if (currentRankInformation.playerBelow != null)
		{
			if (!string.IsNullOrEmpty(currentRankInformation.playerBelow.playerName))
			{
				text = text.Replace("@lbplayerbelow", currentRankInformation.playerBelow.playerName);
			}
			else
			{
				text = text.Replace("@lbplayerbelow", "Unknown Player");
			}
		}
		else
		{
			text = text.Replace("@lbplayerbelow", "Unknown Player");
		}

		return text;

	}

	/// <summary>
	/// Orders entries by lastRank in ascending order. On a tie the local player comes first, and
	/// other tied entries compare equal.
	/// </summary>
	private int CompareRankLastWeek(HighscoreEntryData a,HighscoreEntryData b)
	{
		if ( a.lastRank < b.lastRank ) return -1;

		if ( a.lastRank > b.lastRank ) return 1;

		if (a.playerOnlineID == Player.onlineID) return -1;
		
		if (b.playerOnlineID == Player.onlineID) return 1;

		return 0;

	}

	/// <summary>
	/// Same ordering as CompareRankLastWeek, but keyed on currentRank.
	/// </summary>
	private int CompareRankDaily(HighscoreEntryData a,HighscoreEntryData b)
	{
		if ( a.currentRank < b.currentRank ) return -1;

		if ( a.currentRank > b.currentRank ) return 1;

		if (a.playerOnlineID == Player.onlineID) return -1;
		
		if (b.playerOnlineID == Player.onlineID) return 1;
		
		return 0;
		
	}
	
}
