/*
 * Copies the counters of an AvatarStats object into a grid of UI labels: four overall totals, then
 * one table each for hair colour, eye colour, star rating, stereotype and personality. Each table
 * loop runs over the rows wired up on its AvatarDataTop, not over the stats arrays. So every stats
 * array must hold at least as many entries as there are rows, plus one for hair and eye colour,
 * which skip entry 0. Populate is the only entry point and overwrites every label it touches, so
 * calling it again with new stats refreshes the whole view.
 */
using UnityEngine;

public class OnlineAvatarGUI : MonoBehaviour
{
	/// <summary>
	/// Holds the stats from the most recent Populate call; it is only read inside that call.
	/// </summary>
	private AvatarStats avatarStats;

	public UILabel totalDates;
	public UILabel totalSuccessful;
	public UILabel totalUnsuccessful;
	public UILabel totalWalkouts;

	/// <summary>
	/// Each AvatarDataTop holds a dataCategory array of rows, and each row holds a dataLabel array
	/// whose column meaning is fixed by index in the loops below.
	/// </summary>
	public AvatarDataTop hairColour;
	public AvatarDataTop eyeColour;
	public AvatarDataTop starRating;
	public AvatarDataTop stereotype;
	public AvatarDataTop personality;

	public void Populate(AvatarStats avatarStatistics)
	{
		avatarStats = avatarStatistics;

		// Adding string.Empty turns the number into its decimal text through string concatenation;
		// every label assignment in this method uses the same conversion.
		totalDates.text = avatarStats.totalNumberOfDatesBeenOn + string.Empty;
		totalSuccessful.text = avatarStats.totalSuccessfulDates + string.Empty;
		totalUnsuccessful.text = avatarStats.totalUnsuccessfulDates + string.Empty;
		totalWalkouts.text = avatarStats.totalDatesWalkedOutOn + string.Empty;

		// Hair and eye colour rows are shifted by one, so row 0 shows stats entry 1 and entry 0 is
		// never displayed. For example, 5 rows read entries 1 to 5, so those arrays need a length
		// of at least 6.
		for (int i = 0; i < hairColour.dataCategory.Length; i++)
		{
			hairColour.dataCategory[i].dataLabel[0].text = avatarStats.successfulDatesByHairColour[i + 1] + string.Empty;
			hairColour.dataCategory[i].dataLabel[1].text = avatarStats.unsuccessfulDatesByHairColour[i + 1] + string.Empty;
		}

		for (int i = 0; i < eyeColour.dataCategory.Length; i++)
		{
			eyeColour.dataCategory[i].dataLabel[0].text = avatarStats.successfulDatesByEyeColour[i + 1] + string.Empty;
			eyeColour.dataCategory[i].dataLabel[1].text = avatarStats.unsuccessfulDatesByEyeColour[i + 1] + string.Empty;
		}

		// Star rating rows map one to one, so row 0 shows entry 0.
		for (int i = 0; i < starRating.dataCategory.Length; i++)
		{
			starRating.dataCategory[i].dataLabel[0].text = avatarStats.successfulDatesByStarRating[i] + string.Empty;
			starRating.dataCategory[i].dataLabel[1].text = avatarStats.unsuccessfulDatesByStarRating[i] + string.Empty;
		}

		// Stereotype rows have 32 columns. Columns 0 to 11 each show one per-stereotype counter.
		// Columns 12 to 21 show the ten baby counts, entries 0 to 9. Columns 22 to 31 show letter
		// grades in reverse order. The inner babies array needs at least 10 entries and the grades
		// array at least 11.
		for (int i = 0; i < stereotype.dataCategory.Length; i++)
		{
			stereotype.dataCategory[i].dataLabel[0].text = avatarStats.sucessfulDatesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[1].text = avatarStats.unsuccessfulDatesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[2].text = avatarStats.greatMatchesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[3].text = avatarStats.goodMatchesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[4].text = avatarStats.rejectionsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[5].text = avatarStats.walkOutsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[6].text = avatarStats.fudgedProposalsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[7].text = avatarStats.secondDatesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[8].text = avatarStats.thirdDatesByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[9].text = avatarStats.firstDateParingsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[10].text = avatarStats.secondDateParingsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[11].text = avatarStats.thirdDateParingsByStereotype[i] + string.Empty;
			stereotype.dataCategory[i].dataLabel[12].text = avatarStats.numberOfBabiesByStereotype[i][0] + string.Empty;
			stereotype.dataCategory[i].dataLabel[13].text = avatarStats.numberOfBabiesByStereotype[i][1] + string.Empty;
			stereotype.dataCategory[i].dataLabel[14].text = avatarStats.numberOfBabiesByStereotype[i][2] + string.Empty;
			stereotype.dataCategory[i].dataLabel[15].text = avatarStats.numberOfBabiesByStereotype[i][3] + string.Empty;
			stereotype.dataCategory[i].dataLabel[16].text = avatarStats.numberOfBabiesByStereotype[i][4] + string.Empty;
			stereotype.dataCategory[i].dataLabel[17].text = avatarStats.numberOfBabiesByStereotype[i][5] + string.Empty;
			stereotype.dataCategory[i].dataLabel[18].text = avatarStats.numberOfBabiesByStereotype[i][6] + string.Empty;
			stereotype.dataCategory[i].dataLabel[19].text = avatarStats.numberOfBabiesByStereotype[i][7] + string.Empty;
			stereotype.dataCategory[i].dataLabel[20].text = avatarStats.numberOfBabiesByStereotype[i][8] + string.Empty;
			stereotype.dataCategory[i].dataLabel[21].text = avatarStats.numberOfBabiesByStereotype[i][9] + string.Empty;
			// Grades are read from entry 10 down to entry 0, so column 22 shows entry 10 and
			// column 31 shows entry 0. Eleven entries fit into ten columns because entries 6 and 5
			// share one column.
			stereotype.dataCategory[i].dataLabel[22].text = avatarStats.letterGradesByStereotype[i][10] + string.Empty;
			stereotype.dataCategory[i].dataLabel[23].text = avatarStats.letterGradesByStereotype[i][9] + string.Empty;
			stereotype.dataCategory[i].dataLabel[24].text = avatarStats.letterGradesByStereotype[i][8] + string.Empty;
			stereotype.dataCategory[i].dataLabel[25].text = avatarStats.letterGradesByStereotype[i][7] + string.Empty;
			// Entries 6 and 5 are added as numbers before the conversion to text. For example, 2
			// and 3 display as "5", not "23".
			stereotype.dataCategory[i].dataLabel[26].text = (avatarStats.letterGradesByStereotype[i][6] + avatarStats.letterGradesByStereotype[i][5]) + string.Empty;
			stereotype.dataCategory[i].dataLabel[27].text = avatarStats.letterGradesByStereotype[i][4] + string.Empty;
			stereotype.dataCategory[i].dataLabel[28].text = avatarStats.letterGradesByStereotype[i][3] + string.Empty;
			stereotype.dataCategory[i].dataLabel[29].text = avatarStats.letterGradesByStereotype[i][2] + string.Empty;
			stereotype.dataCategory[i].dataLabel[30].text = avatarStats.letterGradesByStereotype[i][1] + string.Empty;
			stereotype.dataCategory[i].dataLabel[31].text = avatarStats.letterGradesByStereotype[i][0] + string.Empty;

		}

		// Personality rows use exactly the same 32-column layout as the stereotype rows above,
		// including the reversed grades and the merged entries 6 and 5.
		for (int i = 0; i < personality.dataCategory.Length; i++)
		{
			personality.dataCategory[i].dataLabel[0].text = avatarStats.sucessfulDatesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[1].text = avatarStats.unsuccessfulDatesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[2].text = avatarStats.greatMatchesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[3].text = avatarStats.goodMatchesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[4].text = avatarStats.rejectionsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[5].text = avatarStats.walkOutsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[6].text = avatarStats.fudgedProposalsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[7].text = avatarStats.secondDatesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[8].text = avatarStats.thirdDatesByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[9].text = avatarStats.firstDateParingsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[10].text = avatarStats.secondDateParingsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[11].text = avatarStats.thirdDateParingsByPersonality[i] + string.Empty;
			personality.dataCategory[i].dataLabel[12].text = avatarStats.numberOfBabiesByPersonality[i][0] + string.Empty;
			personality.dataCategory[i].dataLabel[13].text = avatarStats.numberOfBabiesByPersonality[i][1] + string.Empty;
			personality.dataCategory[i].dataLabel[14].text = avatarStats.numberOfBabiesByPersonality[i][2] + string.Empty;
			personality.dataCategory[i].dataLabel[15].text = avatarStats.numberOfBabiesByPersonality[i][3] + string.Empty;
			personality.dataCategory[i].dataLabel[16].text = avatarStats.numberOfBabiesByPersonality[i][4] + string.Empty;
			personality.dataCategory[i].dataLabel[17].text = avatarStats.numberOfBabiesByPersonality[i][5] + string.Empty;
			personality.dataCategory[i].dataLabel[18].text = avatarStats.numberOfBabiesByPersonality[i][6] + string.Empty;
			personality.dataCategory[i].dataLabel[19].text = avatarStats.numberOfBabiesByPersonality[i][7] + string.Empty;
			personality.dataCategory[i].dataLabel[20].text = avatarStats.numberOfBabiesByPersonality[i][8] + string.Empty;
			personality.dataCategory[i].dataLabel[21].text = avatarStats.numberOfBabiesByPersonality[i][9] + string.Empty;
			personality.dataCategory[i].dataLabel[22].text = avatarStats.letterGradesByPersonality[i][10] + string.Empty;
			personality.dataCategory[i].dataLabel[23].text = avatarStats.letterGradesByPersonality[i][9] + string.Empty;
			personality.dataCategory[i].dataLabel[24].text = avatarStats.letterGradesByPersonality[i][8] + string.Empty;
			personality.dataCategory[i].dataLabel[25].text = avatarStats.letterGradesByPersonality[i][7] + string.Empty;
			personality.dataCategory[i].dataLabel[26].text = (avatarStats.letterGradesByPersonality[i][6] + avatarStats.letterGradesByPersonality[i][5]) + string.Empty;
			personality.dataCategory[i].dataLabel[27].text = avatarStats.letterGradesByPersonality[i][4] + string.Empty;
			personality.dataCategory[i].dataLabel[28].text = avatarStats.letterGradesByPersonality[i][3] + string.Empty;
			personality.dataCategory[i].dataLabel[29].text = avatarStats.letterGradesByPersonality[i][2] + string.Empty;
			personality.dataCategory[i].dataLabel[30].text = avatarStats.letterGradesByPersonality[i][1] + string.Empty;
			personality.dataCategory[i].dataLabel[31].text = avatarStats.letterGradesByPersonality[i][0] + string.Empty;
		}

	}


}
