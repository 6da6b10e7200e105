/*
 * Keeps a tally of date outcomes, split by the date's hair colour, eye colour, star rating,
 * stereotype and personality traits, and stores that tally on a Character as a JSON string. Each
 * operation starts with ResetStats, which allocates zeroed arrays. Saved strings are then folded
 * in through GetStats and GetStatsFromString, which add onto the current arrays rather than
 * replace them. UpdateDateStats loads one character's string, adds one date and writes it back.
 * UpdateAvatarStats sums two strings into the online character, and CompareStats subtracts one
 * loaded instance from another.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// The public fields are the state all methods share. The array fields stay null until ResetStats
/// runs, so UpdateAvatarStats, UpdateDateStats and CompareStats each call it before touching them.
/// </summary>
public class AvatarStats : ScriptableObject
{
	/// <summary>
	/// Counts every date UpdateDateStats records, whatever its outcome, including a date type that
	/// reaches neither the successful nor the unsuccessful branch.
	/// </summary>
	public int totalNumberOfDatesBeenOn = 0;
	
	/// <summary>
	/// These two sum to totalNumberOfDatesBeenOn only while every recorded date type is Sucessful,
	/// PairedOff, WalkedOut or Rejected, because any other type raises the total alone.
	/// </summary>
	public int totalSuccessfulDates = 0;
	public int totalUnsuccessfulDates = 0;
	/// <summary>
	/// Counts only walk-outs where the candidate was flagged as a bad date. Other walk-outs go to
	/// the fudged-proposal arrays and leave this total alone.
	/// </summary>
	public int totalDatesWalkedOutOn = 0;
	
	/// <summary>
	/// Indexed by the date's colour_hair cast to int. The length comes from
	/// CharacterData.colour_hair_female when ResetStats runs, so a hair value at or past that
	/// length throws in UpdateDateStats.
	/// </summary>
	public int[] successfulDatesByHairColour;
	public int[] unsuccessfulDatesByHairColour;
	
	/// <summary>
	/// Indexed by the date's colour_eyes cast to int. The length is taken from
	/// CharacterData.colour_eyes at reset time.
	/// </summary>
	public int[] successfulDatesByEyeColour;
	public int[] unsuccessfulDatesByEyeColour;
	
	/// <summary>
	/// Four buckets for star ratings 1 to 4, each stored at the rating minus one.
	/// </summary>
	public int[] successfulDatesByStarRating;
	public int[] unsuccessfulDatesByStarRating;
	
	
	/// <summary>
	/// Stereotype arrays have ten buckets indexed by stereotypeNumber cast to int, so stereotype
	/// numbers must lie in 0 to 9.
	/// </summary>
	public int[] sucessfulDatesByStereotype;
	public int[] unsuccessfulDatesByStereotype;
	
	/// <summary>
	/// Filled only for PairedOff dates. They are split by the candidate's really-good-date flag, so
	/// per stereotype the two sum to that stereotype's PairedOff count.
	/// </summary>
	public int[] greatMatchesByStereotype;
	public int[] goodMatchesByStereotype;
	
	/// <summary>
	/// Rejected dates land in rejections. WalkedOut dates land in walkOuts when the candidate is
	/// flagged as a bad date, and in fudgedProposals otherwise.
	/// </summary>
	public int[] rejectionsByStereotype;
	public int[] walkOutsByStereotype;
	public int[] fudgedProposalsByStereotype;
	
	/// <summary>
	/// Counted on any date whose candidateNoOfDates is 2 or 3, before the outcome is looked at. A
	/// first date adds to neither array.
	/// </summary>
	public int[] secondDatesByStereotype;
	public int[] thirdDatesByStereotype;
	
	/// <summary>
	/// Pairings are counted only for PairedOff dates, in the array that matches a
	/// candidateNoOfDates of 1, 2 or 3.
	/// </summary>
	public int[] firstDateParingsByStereotype;
	public int[] secondDateParingsByStereotype;
	public int[] thirdDateParingsByStereotype;
	
	/// <summary>
	/// Ten rows by stereotype. Babies has ten columns indexed by the couple's numberOfKids (0 to
	/// 9); letter grades has eleven columns indexed by relationship level plus five (levels -5 to
	/// 5).
	/// </summary>
	public int[][] numberOfBabiesByStereotype;
	public int[][] letterGradesByStereotype;
	
	
	/// <summary>
	/// Personality arrays hold ten buckets in five pairs: 0/1 for pActive true/false, 2/3 for
	/// pControl, 4/5 for pIntro, 6/7 for pOld and 8/9 for pRom. Each counted date adds one to
	/// exactly one bucket of every pair, so a category's ten buckets sum to five times its date
	/// count.
	/// </summary>
	public int[] sucessfulDatesByPersonality;
	public int[] unsuccessfulDatesByPersonality;
	
	public int[] greatMatchesByPersonality;
	public int[] goodMatchesByPersonality;
	
	public int[] rejectionsByPersonality;
	public int[] walkOutsByPersonality;
	public int[] fudgedProposalsByPersonality;
	
	public int[] secondDatesByPersonality;
	public int[] thirdDatesByPersonality;
	
	public int[] firstDateParingsByPersonality;
	public int[] secondDateParingsByPersonality;
	public int[] thirdDateParingsByPersonality;
	
	/// <summary>
	/// Same row and column rules as the stereotype grids, with rows taken from the personality
	/// bucket numbers above.
	/// </summary>
	public int[][] numberOfBabiesByPersonality;
	public int[][] letterGradesByPersonality;
	
	/// <summary>
	/// Written into the JSON wrapper under version_number beside the data text.
	/// </summary>
	static readonly int saveVersionNumber = 1;
	
	/// <summary>
	/// Replaces every array with a new zeroed one instead of clearing in place, so arrays handed
	/// out earlier keep their old values. Hair and eye lengths follow CharacterData at call time;
	/// all other sizes are fixed.
	/// </summary>
	public void ResetStats()
	{
		totalNumberOfDatesBeenOn = 0;
		totalSuccessfulDates = 0;
		totalUnsuccessfulDates = 0;
		
		totalDatesWalkedOutOn = 0;
		
		// Both hair arrays take their length from the female hair palette. A saved hair section
		// with more values than this makes GetStatsFromString throw.
		successfulDatesByHairColour = new int[CharacterData.colour_hair_female.Length];
		unsuccessfulDatesByHairColour = new int[CharacterData.colour_hair_female.Length];
		
		successfulDatesByEyeColour = new int[CharacterData.colour_eyes.Length];
		unsuccessfulDatesByEyeColour = new int[CharacterData.colour_eyes.Length];
		
		successfulDatesByStarRating = new int[4];
		unsuccessfulDatesByStarRating = new int[4];
		
		sucessfulDatesByStereotype = new int[10];
		unsuccessfulDatesByStereotype = new int[10];
		
		greatMatchesByStereotype = new int[10];
		goodMatchesByStereotype = new int[10];
		rejectionsByStereotype = new int[10];
		walkOutsByStereotype = new int[10];
		fudgedProposalsByStereotype = new int[10];
		
		secondDatesByStereotype = new int[10];
		thirdDatesByStereotype = new int[10];
		
		firstDateParingsByStereotype = new int[10];
		secondDateParingsByStereotype = new int[10];
		thirdDateParingsByStereotype = new int[10];
		
		// Each row of a jagged array has to be allocated on its own. Rows are 10 wide for babies
		// and 11 for letter grades, matching the fixed loop bounds in WriteStatsToString,
		// GetStatsFromString and CompareStats.
		numberOfBabiesByStereotype = new int[10][];
		for (int i = 0; i < 10; i++)
		{
			numberOfBabiesByStereotype[i] = new int[10];
		}
		
		letterGradesByStereotype = new int[10][];
		for (int i = 0; i < 10; i++)
		{
			letterGradesByStereotype[i] = new int[11];
		}
		
		sucessfulDatesByPersonality = new int[10];
		unsuccessfulDatesByPersonality = new int[10];
		
		greatMatchesByPersonality = new int[10];
		goodMatchesByPersonality= new int[10];
		rejectionsByPersonality = new int[10];
		walkOutsByPersonality = new int[10];
		fudgedProposalsByPersonality = new int[10];
		
		secondDatesByPersonality = new int[10];
		thirdDatesByPersonality = new int[10];
		
		firstDateParingsByPersonality = new int[10];
		secondDateParingsByPersonality = new int[10];
		thirdDateParingsByPersonality = new int[10];
		
		numberOfBabiesByPersonality = new int[10][];
		for (int i = 0; i < 10; i++)
		{
			numberOfBabiesByPersonality[i] = new int[10];
		}
		
		letterGradesByPersonality = new int[10][];
		for (int i = 0; i < 10; i++)
		{
			letterGradesByPersonality[i] = new int[11];
		}
	}
	
	/// <summary>
	/// Sums the online character's saved tally and the local character's tally, and stores the
	/// result on the online character. The local string is not changed. An empty string just adds
	/// nothing, but a string that fails to parse throws out of here before anything is written.
	/// </summary>
	public void UpdateAvatarStats(Character localCharacter, Character onlineCharacter)
	{
		// The reset is required because GetStats adds onto the arrays; without it, counts left
		// from an earlier call on this instance would be added again.
		ResetStats();
		
		GetStats (onlineCharacter);
		GetStats (localCharacter);
		
		onlineCharacter.avatarStats = WriteStatsToString();
	}
	
	/// <summary>
	/// Records one finished date against mainCharacter's saved tally: it loads the tally, bumps the
	/// counters chosen by dateType and the candidate's flags, and writes the whole tally back.
	/// theirDate supplies the appearance, stereotype and trait indices, candidate supplies the date
	/// number and the good and bad flags, and coupleInfo is read only for PairedOff.
	/// </summary>
	public void UpdateDateStats(Character mainCharacter, Character theirDate, DateType dateType, MatchedCoupleInformation coupleInfo, Character candidate)
	{
		//Get the personality array
		List<int> candidatesPersonalities = new List<int>();
		// Each trait yields one index from its pair, so the list always holds five entries.
		// Example: pActive true, pControl false, pIntro true, pOld false and pRom true give 0, 3,
		// 4, 7, 8.
		if(theirDate.pActive)
		{
			candidatesPersonalities.Add(0);
		}
		else
		{
			candidatesPersonalities.Add(1);
		}
		
		if(theirDate.pControl)
		{
			candidatesPersonalities.Add(2);
		}
		else
		{
			candidatesPersonalities.Add(3);
		}
		
		if(theirDate.pIntro)
		{
			candidatesPersonalities.Add(4);
		}
		else
		{
			candidatesPersonalities.Add(5);
		}
		
		if(theirDate.pOld)
		{
			candidatesPersonalities.Add(6);
		}
		else
		{
			candidatesPersonalities.Add(7);
		}
		
		if(theirDate.pRom)
		{
			candidatesPersonalities.Add(8);
		}
		else
		{
			candidatesPersonalities.Add(9);
		}		
		
		// The reset comes before loading, so the loaded string is the only starting data and
		// nothing from an earlier call on this instance leaks in.
		ResetStats();
		
		// A saved string that fails to parse is left as it is, not written over with partial counts.
		try
		{
			GetStats (mainCharacter);
		}
		catch (Exception)
		{
			return;
		}
		
		// Counted before dateType is checked, so an unrecognised type still raises the total.
		totalNumberOfDatesBeenOn += 1;
		
		// A candidateNoOfDates of 1, or of any value other than 2 or 3, adds nothing here; first
		// dates are tracked only as pairings further down.
		if (candidate.candidateNoOfDates == 2)
		{
			secondDatesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				secondDatesByPersonality[candidatesPersonality] += 1;
			}
		}
		else if (candidate.candidateNoOfDates == 3)
		{
			thirdDatesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
			
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				thirdDatesByPersonality[candidatesPersonality] += 1;
			}
		}
		
		// Sucessful and PairedOff both count as successful here, but only PairedOff goes on to the
		// match, pairing, baby and grade counters.
		if (dateType == DateType.Sucessful || dateType == DateType.PairedOff)
		{
			totalSuccessfulDates += 1;
			
			successfulDatesByHairColour [(int)(theirDate.colour_hair)] += 1;
			successfulDatesByEyeColour [(int)(theirDate.colour_eyes)] += 1;
			// successLevel runs 1 to 4 and is shifted to a zero-based index. For example, a
			// successLevel of 3 lands in bucket 2, while 0 or 5 would throw.
			successfulDatesByStarRating [(int)(theirDate.successLevel) - 1] += 1;
			sucessfulDatesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				sucessfulDatesByPersonality[candidatesPersonality] += 1;
			}
		}
		else if (dateType == DateType.WalkedOut || dateType == DateType.Rejected)
		{
			totalUnsuccessfulDates += 1;
			
			unsuccessfulDatesByHairColour [(int)(theirDate.colour_hair)] += 1;
			unsuccessfulDatesByEyeColour [(int)(theirDate.colour_eyes)] += 1;
			unsuccessfulDatesByStarRating [(int)(theirDate.successLevel) - 1] += 1;
			unsuccessfulDatesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				unsuccessfulDatesByPersonality[candidatesPersonality] += 1;
			}
		}
		else
		{
			// An unknown type is logged but the method does not return, so the total still rises
			// and the tally is still written back.
			Debug.LogError ("Error with datetype: " + dateType);
		}
		
		if (dateType == DateType.PairedOff)
		{
			// Each PairedOff date takes exactly one of these two branches, so the great and good
			// counts together equal the PairedOff count.
			if (candidate.candidateReallyGoodDate == true)
			{
				greatMatchesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					greatMatchesByPersonality[candidatesPersonality] += 1;
				}
			}
			else
			{
				goodMatchesByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					goodMatchesByPersonality[candidatesPersonality] += 1;
				}
			}
			
			// A PairedOff date whose number is outside 1 to 3 still counts toward matches, babies
			// and grades, but toward no pairing array.
			if (candidate.candidateNoOfDates == 1)
			{
				firstDateParingsByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					firstDateParingsByPersonality[candidatesPersonality] += 1;
				}
			}
			else if (candidate.candidateNoOfDates == 2)
			{
				secondDateParingsByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					secondDateParingsByPersonality[candidatesPersonality] += 1;
				}
			}
			else if (candidate.candidateNoOfDates == 3)
			{
				thirdDateParingsByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					thirdDateParingsByPersonality[candidatesPersonality] += 1;
				}
			}
			
			// numberOfKids is used directly as the column, so it must be 0 to 9. For example, two
			// kids on a stereotype 4 date add one at row 4, column 2.
			numberOfBabiesByStereotype [(int)(theirDate.stereotypeNumber)] [coupleInfo.numberOfKids] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				numberOfBabiesByPersonality[candidatesPersonality] [coupleInfo.numberOfKids] += 1;
			}
			
			// The relationship level is shifted by five into a 0 to 10 column: a level of -2 lands
			// in column 3 and a level of 5 in column 10. GetRelationshipLevelForCouple is called
			// again for each update, six times in all for one date.
			letterGradesByStereotype [(int)(theirDate.stereotypeNumber)] [coupleInfo.GetRelationshipLevelForCouple() + 5] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				letterGradesByPersonality[candidatesPersonality] [coupleInfo.GetRelationshipLevelForCouple() + 5] += 1;
			}
		}
		else if (dateType == DateType.WalkedOut)
		{
			// A walk-out by a candidate flagged as a bad date raises totalDatesWalkedOutOn and the
			// walk-out arrays. Any other walk-out is filed as a fudged proposal, and the walk-out
			// total is left alone.
			if (candidate.candidateBadDate == true)
			{
				totalDatesWalkedOutOn += 1;
				
				walkOutsByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					walkOutsByPersonality[candidatesPersonality] += 1;
				}
			}
			else
			{
				fudgedProposalsByStereotype [(int)(theirDate.stereotypeNumber)] += 1;
				foreach(int candidatesPersonality in candidatesPersonalities)
				{
					fudgedProposalsByPersonality[candidatesPersonality] += 1;
				}
			}
		}
		else if (dateType == DateType.Rejected)
		{
			// Rejections have no total field of their own; totalUnsuccessfulDates above has
			// already counted this date.
			rejectionsByStereotype[(int)(theirDate.stereotypeNumber)] += 1;
			foreach(int candidatesPersonality in candidatesPersonalities)
			{
				rejectionsByPersonality[candidatesPersonality] += 1;
			}
		}
		
		// Replaces the character's string with the reloaded tally plus this one date.
		mainCharacter.avatarStats = WriteStatsToString();
	}

	/// <summary>
	/// Adds a character's saved tally onto the current arrays. A null or empty string is skipped
	/// here, so GetStatsFromString's empty-string branch, which would zero the arrays and drop
	/// anything already loaded, is never reached through this path.
	/// </summary>
	void GetStats(Character character)
	{
		if (String.IsNullOrEmpty(character.avatarStats))
		{
			return;
		}
		
		GetStatsFromString(character.avatarStats);
	}
	
	/// <summary>
	/// Flattens the tally into one text field and wraps it with the version number in a JSON
	/// object. The text is thirty-five sections joined by '@': the four totals first, then each
	/// array in the fixed order GetStatsFromString reads them back. Every array value is followed
	/// by ';', so each array section leaves an empty item after splitting.
	/// </summary>
	string WriteStatsToString()
	{
		var wrapper = new Dictionary<string,object>();
		wrapper.Add("version_number", saveVersionNumber);
		
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		
		// The four totals are separated by ';' with none after the last. For example, totals 5, 3,
		// 2 and 1 give '5;3;2;1@'.
		sb.Append(totalNumberOfDatesBeenOn);
		sb.Append(";");
		
		sb.Append(totalSuccessfulDates);
		sb.Append(";");
		sb.Append(totalUnsuccessfulDates);
		sb.Append(";");
		
		sb.Append(totalDatesWalkedOutOn);
		sb.Append("@");
		
		// Example: hair counts 1, 0 and 2 give '1;0;2;' before the next '@'. The number of values
		// follows the array's current length.
		for (int i = 0; i < successfulDatesByHairColour.Length; i++)
		{
			sb.Append(successfulDatesByHairColour[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < unsuccessfulDatesByHairColour.Length; i++)
		{
			sb.Append(unsuccessfulDatesByHairColour[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < successfulDatesByEyeColour.Length; i++)
		{
			sb.Append(successfulDatesByEyeColour[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < unsuccessfulDatesByEyeColour.Length; i++)
		{
			sb.Append(unsuccessfulDatesByEyeColour[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < successfulDatesByStarRating.Length; i++)
		{
			sb.Append(successfulDatesByStarRating[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < unsuccessfulDatesByStarRating.Length; i++)
		{
			sb.Append(unsuccessfulDatesByStarRating[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < sucessfulDatesByStereotype.Length; i++)
		{
			sb.Append(sucessfulDatesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < unsuccessfulDatesByStereotype.Length; i++)
		{
			sb.Append(unsuccessfulDatesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < greatMatchesByStereotype.Length; i++)
		{
			sb.Append(greatMatchesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < goodMatchesByStereotype.Length; i++)
		{
			sb.Append(goodMatchesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < rejectionsByStereotype.Length; i++)
		{
			sb.Append(rejectionsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < walkOutsByStereotype.Length; i++)
		{
			sb.Append(walkOutsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < fudgedProposalsByStereotype.Length; i++)
		{
			sb.Append(fudgedProposalsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < secondDatesByStereotype.Length; i++)
		{
			sb.Append(secondDatesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < thirdDatesByStereotype.Length; i++)
		{
			sb.Append(thirdDatesByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < firstDateParingsByStereotype.Length; i++)
		{
			sb.Append(firstDateParingsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < secondDateParingsByStereotype.Length; i++)
		{
			sb.Append(secondDateParingsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < thirdDateParingsByStereotype.Length; i++)
		{
			sb.Append(thirdDateParingsByStereotype[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		// Rows are written one after another with a fixed width of ten, so value [i][j] lands at
		// item i * 10 + j, the position GetStatsFromString reads it from. Row 2, column 3 is item
		// 23.
		for (int i = 0; i < numberOfBabiesByStereotype.Length; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				sb.Append(numberOfBabiesByStereotype[i][j]);
				sb.Append(";");
			}
		}
		
		sb.Append("@");
		
		// Eleven values per row here, so [i][j] lands at item i * 11 + j; row 1, column 4 is item
		// 15.
		for (int i = 0; i < letterGradesByStereotype.Length; i++)
		{
			for (int j = 0; j < 11; j++)
			{
				sb.Append(letterGradesByStereotype[i][j]);
				sb.Append(";");
			}
		}
		
		sb.Append("@");
		
		// Personality sections follow the stereotype ones in the same order, beginning at section
		// 21.
		for (int i = 0; i < sucessfulDatesByPersonality.Length; i++)
		{
			sb.Append(sucessfulDatesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < unsuccessfulDatesByPersonality.Length; i++)
		{
			sb.Append(unsuccessfulDatesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < greatMatchesByPersonality.Length; i++)
		{
			sb.Append(greatMatchesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < goodMatchesByPersonality.Length; i++)
		{
			sb.Append(goodMatchesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < rejectionsByPersonality.Length; i++)
		{
			sb.Append(rejectionsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < walkOutsByPersonality.Length; i++)
		{
			sb.Append(walkOutsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < fudgedProposalsByPersonality.Length; i++)
		{
			sb.Append(fudgedProposalsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < secondDatesByPersonality.Length; i++)
		{
			sb.Append(secondDatesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < thirdDatesByPersonality.Length; i++)
		{
			sb.Append(thirdDatesByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < firstDateParingsByPersonality.Length; i++)
		{
			sb.Append(firstDateParingsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < secondDateParingsByPersonality.Length; i++)
		{
			sb.Append(secondDateParingsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < thirdDateParingsByPersonality.Length; i++)
		{
			sb.Append(thirdDateParingsByPersonality[i]);
			sb.Append(";");
		}
		
		sb.Append("@");
		
		for (int i = 0; i < numberOfBabiesByPersonality.Length; i++)
		{
			for (int j = 0; j < 10; j++)
			{
				sb.Append(numberOfBabiesByPersonality[i][j]);
				sb.Append(";");
			}
		}
		
		sb.Append("@");
		
		for (int i = 0; i < letterGradesByPersonality.Length; i++)
		{
			for (int j = 0; j < 11; j++)
			{
				sb.Append(letterGradesByPersonality[i][j]);
				sb.Append(";");
			}
		}
		
		// The data travels as a plain string inside the JSON, so the '@' and ';' separators are
		// never parsed by the JSON layer.
		wrapper.Add("data", sb.ToString());
		
		string text = MiniJSON.Json.Serialize(wrapper);
		return text;
	}
	
	/// <summary>
	/// Parses a string made by WriteStatsToString and adds each value onto the arrays already held
	/// here; it never replaces them. Callers that want only this record must call ResetStats first,
	/// and the arrays must already exist, which ResetStats also ensures. A parse error is logged and
	/// thrown on, so the caller can keep a bad string from being written back.
	/// </summary>
	public void GetStatsFromString(string statsString)
	{
		// This branch replaces the arrays with zeroed ones and discards anything already added.
		// GetStats avoids it by skipping empty strings before calling here.
		if (string.IsNullOrEmpty(statsString))
		{
			ResetStats();
			Debug.Log ("Stats String Empty: " + statsString);
			return;
		}
		
		try
		{
			// A string that is not a JSON object gives null from the 'as' cast, and the lookups
			// that follow then throw into the catch below.
			var outer = MiniJSON.Json.Deserialize(statsString) as Dictionary<string,object>;
			int versionNumber = Convert.ToInt32(outer["version_number"]);
			string data = (string)outer["data"];
			
			// '@'[0] selects the character overload of Split. Sections are read by fixed index 0
			// to 34, so a string with fewer sections throws.
			string[] splitData = data.Split("@"[0]);
			
			string[] totalDateData = splitData[0].Split(";"[0]);
			// Totals are parsed without the empty check because their section has no trailing ';'.
			totalNumberOfDatesBeenOn += int.Parse(totalDateData[0]);
			totalSuccessfulDates += int.Parse(totalDateData[1]);
			totalUnsuccessfulDates += int.Parse(totalDateData[2]);
			totalDatesWalkedOutOn += int.Parse(totalDateData[3]);
			
			string[] successfulDatesByHairColourData = splitData[1].Split(";"[0]);
			// The loop runs over the parsed items, not the array. The empty item after the last
			// ';' is skipped by the check below, and a section with more real values than the
			// array has slots throws.
			for (int i = 0; i < successfulDatesByHairColourData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(successfulDatesByHairColourData[i]))
				{
					successfulDatesByHairColour[i] += int.Parse(successfulDatesByHairColourData[i]);
				}
			}
			
			string[] unsuccessfulDatesByHairColourData = splitData[2].Split(";"[0]);
			for (int i = 0; i < unsuccessfulDatesByHairColourData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(unsuccessfulDatesByHairColourData[i]))
				{
					unsuccessfulDatesByHairColour[i] += int.Parse(unsuccessfulDatesByHairColourData[i]);
				}
			}
			
			string[] successfulDatesByEyeColourData = splitData[3].Split(";"[0]);
			for (int i = 0; i < successfulDatesByEyeColourData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(successfulDatesByEyeColourData[i]))
				{
					successfulDatesByEyeColour[i] += int.Parse(successfulDatesByEyeColourData[i]);
				}
			}
			
			string[] unsuccessfulDatesByEyeColourData = splitData[4].Split(";"[0]);
			for (int i = 0; i < unsuccessfulDatesByEyeColourData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(unsuccessfulDatesByEyeColourData[i]))
				{
					unsuccessfulDatesByEyeColour[i] += int.Parse(unsuccessfulDatesByEyeColourData[i]);
				}
			}
			
			string[] successfulDatesByStarRatingData = splitData[5].Split(";"[0]);
			for (int i = 0; i < successfulDatesByStarRatingData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(successfulDatesByStarRatingData[i]))
				{
					// Star ratings are stored zero-based, so item 0 holds the one-star dates.
					successfulDatesByStarRating[i] += int.Parse(successfulDatesByStarRatingData[i]);
				}
			}
			
			string[] unsuccessfulDatesByStarRatingData = splitData[6].Split(";"[0]);
			for (int i = 0; i < unsuccessfulDatesByStarRatingData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(unsuccessfulDatesByStarRatingData[i]))
				{
					unsuccessfulDatesByStarRating[i] += int.Parse(unsuccessfulDatesByStarRatingData[i]);
				}
			}
			
			string[] sucessfulDatesByStereotypeData = splitData[7].Split(";"[0]);

			for (int i = 0; i < sucessfulDatesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(sucessfulDatesByStereotypeData[i]))
				{
					// Adding instead of assigning is what lets UpdateAvatarStats sum two saved
					// strings into one tally.
					sucessfulDatesByStereotype[i] += int.Parse(sucessfulDatesByStereotypeData[i]);
				}
			}
			
			string[] unsuccessfulDatesByStereotypeData = splitData[8].Split(";"[0]);
			for (int i = 0; i < unsuccessfulDatesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(unsuccessfulDatesByStereotypeData[i]))
				{
					unsuccessfulDatesByStereotype[i] += int.Parse(unsuccessfulDatesByStereotypeData[i]);
				}
			}
			
			string[] greatMatchesByStereotypeData = splitData[9].Split(";"[0]);
			for (int i = 0; i < greatMatchesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(greatMatchesByStereotypeData[i]))
				{
					greatMatchesByStereotype[i] += int.Parse(greatMatchesByStereotypeData[i]);
				}
			}
			
			string[] goodMatchesByStereotypeData = splitData[10].Split(";"[0]);
			for (int i = 0; i < goodMatchesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(goodMatchesByStereotypeData[i]))
				{
					goodMatchesByStereotype[i] += int.Parse(goodMatchesByStereotypeData[i]);
				}
			}
			
			string[] rejectionsByStereotypeData = splitData[11].Split(";"[0]);
			for (int i = 0; i < rejectionsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(rejectionsByStereotypeData[i]))
				{
					rejectionsByStereotype[i] += int.Parse(rejectionsByStereotypeData[i]);
				}
			}
			
			string[] walkoutsByStereotypeData = splitData[12].Split(";"[0]);
			for (int i = 0; i < walkoutsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(walkoutsByStereotypeData[i]))
				{
					walkOutsByStereotype[i] += int.Parse(walkoutsByStereotypeData[i]);
				}
			}
			
			string[] fudgedProposalsByStereotypeData = splitData[13].Split(";"[0]);
			for (int i = 0; i < fudgedProposalsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(fudgedProposalsByStereotypeData[i]))
				{
					fudgedProposalsByStereotype[i] += int.Parse(fudgedProposalsByStereotypeData[i]);
				}
			}
			
			string[] secondDatesByStereotypeData = splitData[14].Split(";"[0]);
			for (int i = 0; i < secondDatesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(secondDatesByStereotypeData[i]))
				{
					secondDatesByStereotype[i] += int.Parse(secondDatesByStereotypeData[i]);
				}
			}
			
			string[] thirdDatesByStereotypeData = splitData[15].Split(";"[0]);
			for (int i = 0; i < thirdDatesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(thirdDatesByStereotypeData[i]))
				{
					thirdDatesByStereotype[i] += int.Parse(thirdDatesByStereotypeData[i]);
				}
			}
			
			string[] firstDateParingsByStereotypeData = splitData[16].Split(";"[0]);
			for (int i = 0; i < firstDateParingsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(firstDateParingsByStereotypeData[i]))
				{
					firstDateParingsByStereotype[i] += int.Parse(firstDateParingsByStereotypeData[i]);
				}
			}
			
			string[] secondDateParingsByStereotypeData = splitData[17].Split(";"[0]);
			for (int i = 0; i < secondDateParingsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(secondDateParingsByStereotypeData[i]))
				{
					secondDateParingsByStereotype[i] += int.Parse(secondDateParingsByStereotypeData[i]);
				}
			}
			
			string[] thirdDateParingsByStereotypeData = splitData[18].Split(";"[0]);
			for (int i = 0; i < thirdDateParingsByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(thirdDateParingsByStereotypeData[i]))
				{
					thirdDateParingsByStereotype[i] += int.Parse(thirdDateParingsByStereotypeData[i]);
				}
			}
			
			// Read back with the fixed 10 by 10 layout that WriteStatsToString produces. A section
			// needs at least 100 items or the indexing throws; the written form has 101, the last
			// one empty.
			string[] numberOfBabiesByStereotypeData = splitData[19].Split(";"[0]);
			for (int i = 0; i < 10; i++) 
			{
				for (int j = 0; j < 10; j++)
				{
					if (!String.IsNullOrEmpty(numberOfBabiesByStereotypeData[i * 10 + j]))
					{
						numberOfBabiesByStereotype[i][j] += int.Parse(numberOfBabiesByStereotypeData[i * 10 + j]);
					}
				}
			}
			
			// Eleven columns per row, so this section needs at least 110 items.
			string[] letterGradesByStereotypeData = splitData[20].Split(";"[0]);
			for (int i = 0; i < 10; i++) 
			{
				for (int j = 0; j < 11; j++)
				{
					if (!String.IsNullOrEmpty(letterGradesByStereotypeData[i * 11 + j]))
					{
						letterGradesByStereotype[i][j] += int.Parse(letterGradesByStereotypeData[i * 11 + j]);	
					}
				}
			}
			
			
			
			// Personality sections begin at index 21 and mirror the stereotype sections in order
			// and layout.
			string[] sucessfulDatesByPersonalityData = splitData[21].Split(";"[0]);
			
			for (int i = 0; i < sucessfulDatesByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(sucessfulDatesByPersonalityData[i]))
				{
					sucessfulDatesByPersonality[i] += int.Parse(sucessfulDatesByPersonalityData[i]);
				}
			}
			
			string[] unsuccessfulDatesByPersonalityData = splitData[22].Split(";"[0]);
			for (int i = 0; i < unsuccessfulDatesByStereotypeData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(unsuccessfulDatesByPersonalityData[i]))
				{
					unsuccessfulDatesByPersonality[i] += int.Parse(unsuccessfulDatesByPersonalityData[i]);
				}
			}
			
			string[] greatMatchesByPersonalityData = splitData[23].Split(";"[0]);
			for (int i = 0; i < greatMatchesByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(greatMatchesByPersonalityData[i]))
				{
					greatMatchesByPersonality[i] += int.Parse(greatMatchesByPersonalityData[i]);
				}
			}
			
			string[] goodMatchesByPersonalityData = splitData[24].Split(";"[0]);
			for (int i = 0; i < goodMatchesByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(goodMatchesByPersonalityData[i]))
				{
					goodMatchesByPersonality[i] += int.Parse(goodMatchesByPersonalityData[i]);
				}
			}
			
			string[] rejectionsByPersonalityData = splitData[25].Split(";"[0]);
			for (int i = 0; i < rejectionsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(rejectionsByPersonalityData[i]))
				{
					rejectionsByPersonality[i] += int.Parse(rejectionsByPersonalityData[i]);
				}
			}
			
			string[] walkoutsByPersonalityData = splitData[26].Split(";"[0]);
			for (int i = 0; i < walkoutsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(walkoutsByPersonalityData[i]))
				{
					walkOutsByPersonality[i] += int.Parse(walkoutsByPersonalityData[i]);
				}
			}
			
			string[] fudgedProposalsByPersonalityData = splitData[27].Split(";"[0]);
			for (int i = 0; i < fudgedProposalsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(fudgedProposalsByPersonalityData[i]))
				{
					fudgedProposalsByPersonality[i] += int.Parse(fudgedProposalsByPersonalityData[i]);
				}
			}
			
			string[] secondDatesByPersonalityData = splitData[28].Split(";"[0]);
			for (int i = 0; i < secondDatesByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(secondDatesByPersonalityData[i]))
				{
					secondDatesByPersonality[i] += int.Parse(secondDatesByPersonalityData[i]);
				}
			}
			
			string[] thirdDatesByPersonalityData = splitData[29].Split(";"[0]);
			for (int i = 0; i < thirdDatesByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(thirdDatesByPersonalityData[i]))
				{
					thirdDatesByPersonality[i] += int.Parse(thirdDatesByPersonalityData[i]);
				}
			}
			
			string[] firstDateParingsByPersonalityData = splitData[30].Split(";"[0]);
			for (int i = 0; i < firstDateParingsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(firstDateParingsByPersonalityData[i]))
				{
					firstDateParingsByPersonality[i] += int.Parse(firstDateParingsByPersonalityData[i]);
				}
			}
			
			string[] secondDateParingsByPersonalityData = splitData[31].Split(";"[0]);
			for (int i = 0; i < secondDateParingsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(secondDateParingsByPersonalityData[i]))
				{
					secondDateParingsByPersonality[i] += int.Parse(secondDateParingsByPersonalityData[i]);
				}
			}
			
			string[] thirdDateParingsByPersonalityData = splitData[32].Split(";"[0]);
			for (int i = 0; i < thirdDateParingsByPersonalityData.Length; i++) 
			{
				if (!String.IsNullOrEmpty(thirdDateParingsByPersonalityData[i]))
				{
					thirdDateParingsByPersonality[i] += int.Parse(thirdDateParingsByPersonalityData[i]);
				}
			}
			
			// Flattened at i * 10 + j, the same as the stereotype babies grid.
			string[] numberOfBabiesByPersonalityData = splitData[33].Split(";"[0]);
			for (int i = 0; i < 10; i++) 
			{
				for (int j = 0; j < 10; j++)
				{
					if (!String.IsNullOrEmpty(numberOfBabiesByPersonalityData[i * 10 + j]))
					{
						numberOfBabiesByPersonality[i][j] += int.Parse(numberOfBabiesByPersonalityData[i * 10 + j]);
					}
				}
			}
			
			// Item 37 is row 3, column 4, since 3 * 11 + 4 = 37.
			string[] letterGradesByPersonalityData = splitData[34].Split(";"[0]);
			for (int i = 0; i < 10; i++) 
			{
				for (int j = 0; j < 11; j++)
				{
					if (!String.IsNullOrEmpty(letterGradesByPersonalityData[i * 11 + j]))
					{
						letterGradesByPersonality[i][j] += int.Parse(letterGradesByPersonalityData[i * 11 + j]);	
					}
				}
			}
		}
		
		catch (Exception e)
		{
			Debug.LogError ("Failed to parse stats string: " + e);
			throw;
		}
	}
	
	/// <summary>
	/// Fills this instance with newStats minus oldStats for every counter, giving what changed
	/// between two loaded tallies. Values go negative where the old count is higher. Loop bounds
	/// come from this instance's freshly reset arrays, so both inputs need arrays at least that
	/// long or the indexing throws.
	/// </summary>
	public void CompareStats (AvatarStats oldStats, AvatarStats newStats)
	{
		// The reset supplies the arrays the results go into. Every slot is then assigned, not
		// added to, so no earlier values remain.
		ResetStats ();
				
		// Example: 12 dates in newStats and 9 in oldStats give 3.
		totalNumberOfDatesBeenOn = newStats.totalNumberOfDatesBeenOn - oldStats.totalNumberOfDatesBeenOn;
		
		totalSuccessfulDates = newStats.totalSuccessfulDates - oldStats.totalSuccessfulDates;
		totalUnsuccessfulDates = newStats.totalUnsuccessfulDates - oldStats.totalUnsuccessfulDates;
		
		totalDatesWalkedOutOn = newStats.totalDatesWalkedOutOn - oldStats.totalDatesWalkedOutOn;
		
		// Hair and eye bounds follow this instance's CharacterData-derived lengths, so inputs
		// reset with a shorter palette would throw here.
		for (int j = 0; j < successfulDatesByHairColour.Length; j++)
		{
			successfulDatesByHairColour[j] = newStats.successfulDatesByHairColour[j] - oldStats.successfulDatesByHairColour[j];
		}
		
		for (int j = 0; j < unsuccessfulDatesByHairColour.Length; j++)
		{
			unsuccessfulDatesByHairColour[j] = newStats.unsuccessfulDatesByHairColour[j] - oldStats.unsuccessfulDatesByHairColour[j];
		}
		
		for (int j = 0; j < successfulDatesByEyeColour.Length; j++)
		{
			successfulDatesByEyeColour[j] = newStats.successfulDatesByEyeColour[j] - oldStats.successfulDatesByEyeColour[j];
		}
		
		for (int j = 0; j < unsuccessfulDatesByEyeColour.Length; j++)
		{
			unsuccessfulDatesByEyeColour[j] = newStats.unsuccessfulDatesByEyeColour[j] - oldStats.unsuccessfulDatesByEyeColour[j];
		}
		
		for (int j = 0; j < successfulDatesByStarRating.Length; j++)
		{
			successfulDatesByStarRating[j] = newStats.successfulDatesByStarRating[j] - oldStats.successfulDatesByStarRating[j];
		}
		
		for (int j = 0; j < unsuccessfulDatesByStarRating.Length; j++)
		{
			unsuccessfulDatesByStarRating[j] = newStats.unsuccessfulDatesByStarRating[j] - oldStats.unsuccessfulDatesByStarRating[j];
		}

		//Stats by Stereotype

		for (int j = 0; j < sucessfulDatesByStereotype.Length; j++)
		{
			sucessfulDatesByStereotype[j] = newStats.sucessfulDatesByStereotype[j] - oldStats.sucessfulDatesByStereotype[j];
		}
		
		for (int j = 0; j < unsuccessfulDatesByStereotype.Length; j++)
		{
			unsuccessfulDatesByStereotype[j] = newStats.unsuccessfulDatesByStereotype[j] - oldStats.unsuccessfulDatesByStereotype[j];
		}
		
		for (int j = 0; j < greatMatchesByStereotype.Length; j++)
		{
			greatMatchesByStereotype[j] = newStats.greatMatchesByStereotype[j] - oldStats.greatMatchesByStereotype[j];
		}
		
		for (int j = 0; j < goodMatchesByStereotype.Length; j++)
		{
			goodMatchesByStereotype[j] = newStats.goodMatchesByStereotype[j] - oldStats.goodMatchesByStereotype[j];
		}
		
		for (int j = 0; j < rejectionsByStereotype.Length; j++)
		{
			rejectionsByStereotype[j] = newStats.rejectionsByStereotype[j] - oldStats.rejectionsByStereotype[j];
		}
		
		for (int j = 0; j < walkOutsByStereotype.Length; j++)
		{
			walkOutsByStereotype[j] = newStats.walkOutsByStereotype[j] - oldStats.walkOutsByStereotype[j];
		}
		
		for (int j = 0; j < fudgedProposalsByStereotype.Length; j++)
		{
			fudgedProposalsByStereotype[j] = newStats.fudgedProposalsByStereotype[j] - oldStats.fudgedProposalsByStereotype[j];
		}
		
		for (int j = 0; j < secondDatesByStereotype.Length; j++)
		{
			secondDatesByStereotype[j] = newStats.secondDatesByStereotype[j] - oldStats.secondDatesByStereotype[j];
		}
		
		for (int j = 0; j < thirdDatesByStereotype.Length; j++)
		{
			thirdDatesByStereotype[j] = newStats.thirdDatesByStereotype[j] - oldStats.thirdDatesByStereotype[j];
		}
		
		for (int j = 0; j < firstDateParingsByStereotype.Length; j++)
		{
			firstDateParingsByStereotype[j] = newStats.firstDateParingsByStereotype[j] - oldStats.firstDateParingsByStereotype[j];
		}
		
		for (int j = 0; j < secondDateParingsByStereotype.Length; j++)
		{
			secondDateParingsByStereotype[j] = newStats.secondDateParingsByStereotype[j] - oldStats.secondDateParingsByStereotype[j];
		}
		
		for (int j = 0; j < thirdDateParingsByStereotype.Length; j++)
		{
			thirdDateParingsByStereotype[j] = newStats.thirdDateParingsByStereotype[j] - oldStats.thirdDateParingsByStereotype[j];
		}
		
		// The fixed 10 by 10 bounds match the allocation in ResetStats.
		for (int j = 0; j < 10; j++)
		{
			for (int k = 0; k <  10; k++)
			{
				numberOfBabiesByStereotype[j][k] = newStats.numberOfBabiesByStereotype[j][k] - oldStats.numberOfBabiesByStereotype[j][k];
			}
		}
		
		for (int j = 0; j < 10; j++)
		{
			for (int k = 0; k <  11; k++)
			{
				letterGradesByStereotype[j][k] = newStats.letterGradesByStereotype[j][k] - oldStats.letterGradesByStereotype[j][k];
			}
		}

		//Stats by Personality Trait
		
		for (int j = 0; j < sucessfulDatesByPersonality.Length; j++)
		{
			sucessfulDatesByPersonality[j] = newStats.sucessfulDatesByPersonality[j] - oldStats.sucessfulDatesByPersonality[j];
		}
		
		for (int j = 0; j < unsuccessfulDatesByPersonality.Length; j++)
		{
			unsuccessfulDatesByPersonality[j] = newStats.unsuccessfulDatesByPersonality[j] - oldStats.unsuccessfulDatesByPersonality[j];
		}
		
		for (int j = 0; j < greatMatchesByPersonality.Length; j++)
		{
			greatMatchesByPersonality[j] = newStats.greatMatchesByPersonality[j] - oldStats.greatMatchesByPersonality[j];
		}
		
		for (int j = 0; j < goodMatchesByPersonality.Length; j++)
		{
			goodMatchesByPersonality[j] = newStats.goodMatchesByPersonality[j] - oldStats.goodMatchesByPersonality[j];
		}
		
		for (int j = 0; j < rejectionsByPersonality.Length; j++)
		{
			rejectionsByPersonality[j] = newStats.rejectionsByPersonality[j] - oldStats.rejectionsByPersonality[j];
		}
		
		for (int j = 0; j < walkOutsByPersonality.Length; j++)
		{
			walkOutsByPersonality[j] = newStats.walkOutsByPersonality[j] - oldStats.walkOutsByPersonality[j];
		}
		
		for (int j = 0; j < fudgedProposalsByPersonality.Length; j++)
		{
			fudgedProposalsByPersonality[j] = newStats.fudgedProposalsByPersonality[j] - oldStats.fudgedProposalsByPersonality[j];
		}
		
		for (int j = 0; j < secondDatesByPersonality.Length; j++)
		{
			secondDatesByPersonality[j] = newStats.secondDatesByPersonality[j] - oldStats.secondDatesByPersonality[j];
		}
		
		for (int j = 0; j < thirdDatesByPersonality.Length; j++)
		{
			thirdDatesByPersonality[j] = newStats.thirdDatesByPersonality[j] - oldStats.thirdDatesByPersonality[j];
		}
		
		for (int j = 0; j < firstDateParingsByPersonality.Length; j++)
		{
			firstDateParingsByPersonality[j] = newStats.firstDateParingsByPersonality[j] - oldStats.firstDateParingsByPersonality[j];
		}
		
		for (int j = 0; j < secondDateParingsByPersonality.Length; j++)
		{
			secondDateParingsByPersonality[j] = newStats.secondDateParingsByPersonality[j] - oldStats.secondDateParingsByPersonality[j];
		}
		
		for (int j = 0; j < thirdDateParingsByPersonality.Length; j++)
		{
			thirdDateParingsByPersonality[j] = newStats.thirdDateParingsByPersonality[j] - oldStats.thirdDateParingsByPersonality[j];
		}
		
		// Personality grids use the same fixed bounds as the stereotype grids above.
		for (int j = 0; j < 10; j++)
		{
			for (int k = 0; k <  10; k++)
			{
				numberOfBabiesByPersonality[j][k] = newStats.numberOfBabiesByPersonality[j][k] - oldStats.numberOfBabiesByPersonality[j][k];
			}
		}
		
		// All eleven letter-grade columns are compared, from level -5 at column 0 up to level 5 at
		// column 10.
		for (int j = 0; j < 10; j++)
		{
			for (int k = 0; k <  11; k++)
			{
				letterGradesByPersonality[j][k] = newStats.letterGradesByPersonality[j][k] - oldStats.letterGradesByPersonality[j][k];
			}
		}
	}
}
