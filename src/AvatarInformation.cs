/*
 * Builds and stores a periodic letter on how the player's shared avatar has fared on dates.
 * MakeNewAvatarLetter turns the player's saved stats string and a downloaded character's stats
 * string into AvatarStats objects, and has CompareStats fill a third one. StatsSinceLastDownload
 * reduces that third object to percentages, a kid count and best and worst traits, all held in
 * fields. If enough days and dates have passed, MakeLetterString joins text rows from
 * ConversationData.letters_avatar, fills their @ markers from those fields, and the letter is
 * appended to Top.lettersAvatar. The first stored letter supplies the previous figures for the
 * increase and decrease sentences, and SaveImpl and LoadImpl keep those figures across a reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarInformation : LetterInformationBase
{
	
	#region Constructor
	/// <summary>
	/// The retriever creates instances through ScriptableObject.CreateInstance. Each one starts as
	/// an unread avatar letter stamped with the current UTC time. Its placeholder text is replaced
	/// only when MakeNewAvatarLetter or TestLetter actually produces a letter.
	/// </summary>
	private AvatarInformation ()
	{
		
		typeOfLetter = TypeOfLetter.AvatarLetter;
		letterSendDateTime = System.DateTime.UtcNow;
		letterText = "Avatar Letter!";
		letterRead = false;
		
	}

	/// <summary>
	/// Minimum number of whole days after Player.lastDownloadedAvatar before another letter may be
	/// made.
	/// </summary>
	private int daysBetweenLetters = 1;
	/// <summary>
	/// Minimum count of dates in the compared stats before a letter is made; with 10, a player with
	/// only 9 new dates gets no letter.
	/// </summary>
	private int datesBetweenLetters = 10;
	
	#endregion
	
	#region Saving/Loading
	//! Current version
	private static readonly int saveVersionNumber = 1;
	/// <summary>
	/// Stores the three totals (kids, success percentage and married percentage) plus the dream and
	/// worst traits. A later letter reads those totals from Top.lettersAvatar[0] as its previous
	/// values, so they must survive a reload. The personality arrays are copied into
	/// List&lt;bool&gt; before they go into the dictionary.
	/// </summary>
	protected override Dictionary<string, object> SaveImpl ()
	{
		Dictionary<string, object> saveDict = new Dictionary<string, object> ();
		
		//Add the version number
		saveDict.Add ("version_number", saveVersionNumber);
				
		saveDict.Add ("numberOfKids", this.numberOfKids);
		saveDict.Add ("successfuDatesPercentage", this.successfuDatesPercentage);
		saveDict.Add ("timesMarriedPercentage", this.timesMarriedPercentage);

		saveDict.Add ("dreamStereotype", this.dreamStereotype);
		saveDict.Add ("dreamEyeColour", this.dreamEyeColour);
		saveDict.Add ("dreamHairColour", this.dreamHairColour);

		saveDict.Add ("worstStereotype", this.worstStereotype);
		saveDict.Add ("worstEyeColour", this.worstEyeColour);
		saveDict.Add ("worstHairColour", this.worstHairColour);

		List<bool> dreamPList = new List<bool>(this.dreamPersonality);
		saveDict.Add ("dreamPersonality", dreamPList);

		List<bool> worstPList = new List<bool>(this.worstPersonality);
		saveDict.Add ("worstPersonality", worstPList);

		return saveDict;
		
	}
	
	/// <summary>
	/// Reads each key through System.Convert, so a number that comes back as another numeric type
	/// still converts; a missing key throws KeyNotFoundException. The personality lists come back
	/// as IList and are rebuilt into bool arrays through ToolBox.
	/// </summary>
	protected override void LoadImpl (Dictionary<string, object> loadDict)
	{
		this.dreamPersonality = new bool[5];
		this.worstPersonality = new bool[5];
		//Extract the version number
		int versionNumber = System.Convert.ToInt32 (loadDict ["version_number"]);

		this.numberOfKids = System.Convert.ToInt32 (loadDict ["numberOfKids"]);
		this.successfuDatesPercentage = System.Convert.ToSingle (loadDict ["successfuDatesPercentage"]);
		this.timesMarriedPercentage = System.Convert.ToSingle (loadDict ["timesMarriedPercentage"]);
		
		this.dreamStereotype = System.Convert.ToInt32 (loadDict ["dreamStereotype"]);
		this.dreamEyeColour = System.Convert.ToInt32 (loadDict ["dreamEyeColour"]);
		this.dreamHairColour = System.Convert.ToInt32 (loadDict ["dreamHairColour"]);
		
		this.worstStereotype = System.Convert.ToInt32 (loadDict ["worstStereotype"]);
		this.worstEyeColour = System.Convert.ToInt32 (loadDict ["worstEyeColour"]);
		this.worstHairColour = System.Convert.ToInt32 (loadDict ["worstHairColour"]);
		
		this.dreamPersonality = ToolBox.ConvertIListToBoolList(loadDict["dreamPersonality"] as IList).ToArray();
		this.worstPersonality = ToolBox.ConvertIListToBoolList(loadDict["worstPersonality"] as IList).ToArray();

	}
	#endregion

	/// <summary>
	/// Set by MakeNewAvatarLetter and TestLetter so the caller can tell whether this instance
	/// became a stored letter.
	/// </summary>
	public bool newAvatarLetter;
	/// <summary>
	/// The old stats come from the player's saved string and the new stats from the downloaded
	/// character; CompareStats fills comparedStats from both, and every figure in the letter is
	/// derived from comparedStats.
	/// </summary>
	private AvatarStats oldAvatarStats;
	private AvatarStats newAvatarStats;
	private AvatarStats comparedStats;
	
	/// <summary>
	/// True when Top.lettersAvatar already held a letter when this one was built; only then are the
	/// increase and decrease sentences written.
	/// </summary>
	private bool secondLetter;
	
	private int noOfDates;
	/// <summary>
	/// These direction flags and absolute changes are measured against the previous letter and are
	/// read only when secondLetter is true.
	/// </summary>
	private bool successfulIncrease;
	private float successChange;
	private float walkouts;
	private bool marriageIncrease;
	private float marriageChange;
	private bool kidsIncrease;
	private int noOfKidsChange;
	
	private string bestActivity = string.Empty;
	private string bestOrganisation = string.Empty;
	private string bestSocial = string.Empty;
	private string bestTradition = string.Empty;
	private string bestSpicyness = string.Empty;
	
	/// <summary>
	/// Set by the second-best scans in StatsSinceLastDownload; the eye and hair values start at 1,
	/// like the dream and worst colours.
	/// </summary>
	private int secondBestStereotype;	
	private int secondBestHairColour = 1;	
	private int secondBestEyeColour = 1;	
	
	/// <summary>
	/// Column read from every row of ConversationData.letters_avatar.
	/// </summary>
	private int columnNumber = 1;
	public int numberOfKids;
	public float successfuDatesPercentage;
	public float unsuccessfulDatesPercentage;
	public float timesMarriedPercentage;

	public int dreamStereotype = 1;	
	public int dreamEyeColour = 1;	
	public int dreamHairColour = 1;
	public bool[] dreamPersonality;

	public int worstStereotype = 1;	
	public int worstHairColour = 1;	
	public int worstEyeColour = 1;
	public bool[] worstPersonality;

	/// <summary>
	/// Order matters here. comparedStats must be filled before StatsSinceLastDownload runs.
	/// StatsSinceLastDownload must run before the date check, because noOfDates comes from it.
	/// MakeLetterString runs only after every field is set.
	/// </summary>
	public void MakeNewAvatarLetter (Character oldCharacter, Character newCharacter)
	{
		// This is checked before the instance is added to Top.lettersAvatar, so the very first
		// letter has secondLetter false and carries no change sentences.
		if (Top.lettersAvatar.Count > 0) {
			
			secondLetter = true;
			
		}
		
		oldAvatarStats = ScriptableObject.CreateInstance<AvatarStats> ();
		oldAvatarStats.ResetStats ();
		
		oldAvatarStats.GetStatsFromString (oldCharacter.avatarStats);

		newAvatarStats = ScriptableObject.CreateInstance<AvatarStats> ();
		newAvatarStats.ResetStats ();
			
		newAvatarStats.GetStatsFromString (newCharacter.avatarStats);

		comparedStats = ScriptableObject.CreateInstance<AvatarStats> ();
		comparedStats.ResetStats ();
		
		comparedStats.CompareStats (oldAvatarStats, newAvatarStats);
		
		StatsSinceLastDownload ();
		
		System.DateTime today = DateHelper.ResetTime (System.DateTime.UtcNow);

		// Has it been long enough since the last letter, with enough dates?
		if (DateHelper.ResetTime(Player.lastDownloadedAvatar).AddDays (daysBetweenLetters) <= today
			&& noOfDates >= datesBetweenLetters) {
			
			newAvatarLetter = true;

			letterText = MakeLetterString ();
		
			// Adding this instance makes any later letter a second letter. When the check fails,
			// the instance is not stored and no letter text is built.
			Top.lettersAvatar.Add (this);
		
			Debug.Log("New Avatar Letter: " + letterText);

		} else {
			
			newAvatarLetter = false;
			
			Debug.Log("Not passed criteria! Dates " + noOfDates + " : " + Player.lastDownloadedAvatar.AddDays (daysBetweenLetters));

		}
		
	}

	/// <summary>
	/// Derives every letter figure from comparedStats. The previous values come from the first
	/// stored letter, or stay 0 when no letter exists. So on a first letter each change equals the
	/// current value: a success rate of 40 gives a successChange of 40.
	/// </summary>
	private void StatsSinceLastDownload ()
	{
		
		// work out same information as for the letter
		float oldTimesMarriedPercentage = 0;
		float oldSuccessfuDatesPercentage = 0;
		int oldNoKids = 0;

		if (secondLetter) {
			
			oldTimesMarriedPercentage = Top.lettersAvatar [0].timesMarriedPercentage;
			oldSuccessfuDatesPercentage = Top.lettersAvatar [0].successfuDatesPercentage;
			oldNoKids = Top.lettersAvatar [0].numberOfKids;

		}
		
		// New five-entry arrays are made on each run, one entry per personality pair filled below.
		dreamPersonality = new bool[5];
		worstPersonality = new bool[5];

		noOfDates = comparedStats.totalNumberOfDatesBeenOn;

		// Percentages are rounded to whole numbers: 7 successful out of 18 dates gives 38.9, which
		// is stored as 39. The unsuccessful and walked-out percentages below follow the same rule.
		successfuDatesPercentage = Mathf.RoundToInt (comparedStats.totalSuccessfulDates * 100f / comparedStats.totalNumberOfDatesBeenOn);
		successChange = Mathf.Abs (successfuDatesPercentage - oldSuccessfuDatesPercentage);

		// Only a strictly greater value counts as an increase; an equal percentage takes the
		// decrease branch.
		if (successfuDatesPercentage > oldSuccessfuDatesPercentage) {
			
			successfulIncrease = true;
			
		} 
		else {
			
			successfulIncrease = false;
			
		}
		
		unsuccessfulDatesPercentage = Mathf.RoundToInt (comparedStats.totalUnsuccessfulDates * 100f / comparedStats.totalNumberOfDatesBeenOn);

		walkouts = Mathf.RoundToInt (comparedStats.totalDatesWalkedOutOn * 100f / comparedStats.totalNumberOfDatesBeenOn);

		// STEREOTYPE AND MARRIAGE (8 is friends, 9 and 10 is committed and married)
		// First, work out the total number of grades, then the number of marriages and work out the percentage
		int totalGradesNumber = 0;
		
		// first go through each stereotype
		for (int i=0; i<10; i++) {
			
			// second go through each grade column
			for (int j=0; j<11; j++) {
				
				// The denominator sums all 10 stereotypes across all 11 grade columns, 0 to 10.
				totalGradesNumber += comparedStats.letterGradesByStereotype [i] [j];
				
			}
			
		}
		
		int totalMarriageNumber = 0;
		
		for (int i=0; i<10; i++) {
			
			// Grade columns 9 and 10 count as marriages; for example, 6 of 40 grades gives 15
			// percent.
			totalMarriageNumber += comparedStats.letterGradesByStereotype [i] [9] + comparedStats.letterGradesByStereotype [i] [10];
			
		}
		
		timesMarriedPercentage = Mathf.RoundToInt (totalMarriageNumber * 100f / totalGradesNumber);
		marriageChange = Mathf.Abs (timesMarriedPercentage - oldTimesMarriedPercentage);

		if (timesMarriedPercentage > oldTimesMarriedPercentage) {
			
			marriageIncrease = true;
			
		} 
		else {
			
			marriageIncrease = false;
			
		}
		
		numberOfKids = 0;
		
		for (int i=0; i<10; i++) {
			
			// Each stereotype's column k is weighted by k, and column 0 is not counted. A row with
			// [1]=2 and [3]=1 adds 2 + 3 = 5 kids.
			numberOfKids += comparedStats.numberOfBabiesByStereotype [i] [1]
				+ comparedStats.numberOfBabiesByStereotype [i] [2] * 2
					+ comparedStats.numberOfBabiesByStereotype [i] [3] * 3
					+ comparedStats.numberOfBabiesByStereotype [i] [4] * 4
					+ comparedStats.numberOfBabiesByStereotype [i] [5] * 5
					+ comparedStats.numberOfBabiesByStereotype [i] [6] * 6
					+ comparedStats.numberOfBabiesByStereotype [i] [7] * 7
					+ comparedStats.numberOfBabiesByStereotype [i] [8] * 8
					+ comparedStats.numberOfBabiesByStereotype [i] [9] * 9;
			
		}

		noOfKidsChange = Mathf.Abs (numberOfKids - oldNoKids);

		// Unlike the other two flags, this one uses >=, so an unchanged kid count reads as an
		// increase.
		if (numberOfKids >= oldNoKids) {
			
			kidsIncrease = true;
			
		} 
		else {
			
			kidsIncrease = false;
			
		}
		
		// DREAM AND NIGHTMARE STEREOTYPES

		dreamStereotype = 0;		
		worstStereotype = 0;	

		int dreamNumber = 0;
		int nightmareNumber = 0;
		
		// Only the first 10 stereotype entries are scanned. A strict > keeps the lowest index on a
		// tie, and with no positive counts both stereotypes stay 0.
		for (int i=0; i<10; i++) {

			if (comparedStats.sucessfulDatesByStereotype[i] > dreamNumber) {
				
				dreamNumber = comparedStats.sucessfulDatesByStereotype[i];
				
				dreamStereotype = i;
				
			}

			if (comparedStats.unsuccessfulDatesByStereotype[i] > nightmareNumber) {
				
				nightmareNumber = comparedStats.unsuccessfulDatesByStereotype[i];
				
				worstStereotype = i;
				
			}

		}
		
		int secondDream = 0;
		
		// work out the second best stereotype
		for (int i=0; i<comparedStats.sucessfulDatesByStereotype.Length; i++) {
			
			if (comparedStats.sucessfulDatesByStereotype [i] > secondDream && dreamNumber > secondDream) {
				
				secondDream = comparedStats.sucessfulDatesByStereotype [i];
				
				secondBestStereotype = i;
				
			}
			
		}
		
		// EYE AND HAIR COLOUR

		dreamEyeColour = 1;
		// Here the colours default to 1 rather than 0 when no count is positive. The scan runs
		// over the successful array's length and reads the unsuccessful array at the same indices.
		worstEyeColour = 1;

		int dreamEyeNumber = 0;
		int nightmareEyeNumber = 0;
		
		for (int i=0; i<comparedStats.successfulDatesByEyeColour.Length; i++) {
			
			if (comparedStats.successfulDatesByEyeColour[i] > dreamEyeNumber) {
				
				dreamEyeNumber = comparedStats.successfulDatesByEyeColour[i];
				
				dreamEyeColour = i;
				
			}

			if (comparedStats.unsuccessfulDatesByEyeColour[i] > nightmareEyeNumber) {
				
				nightmareEyeNumber = comparedStats.unsuccessfulDatesByEyeColour[i];
				
				worstEyeColour = i;
				
			}

		}
		
		int secondDateEyeColour = 0;
		
		for (int i=0; i<comparedStats.successfulDatesByEyeColour.Length; i++) {
			
			if (comparedStats.successfulDatesByEyeColour [i] > secondDateEyeColour && dreamEyeNumber > secondDateEyeColour ) {
				
				secondDateEyeColour = comparedStats.successfulDatesByEyeColour [i];
				
				secondBestEyeColour = i;
				
			}
			
		}
		
		
		// Hair colour uses the same best, worst and second-best pattern as eye colour.
		dreamHairColour = 1;
		worstHairColour = 1;

		int dreamHairNumber = 0;
		int nightmareHairNumber = 0;
		
		for (int i=0; i<comparedStats.successfulDatesByHairColour.Length; i++) {
			
			if (comparedStats.successfulDatesByHairColour[i] > dreamHairNumber) {
				
				dreamHairNumber = comparedStats.successfulDatesByHairColour[i];
				
				dreamHairColour = i;
				
			}	

			if (comparedStats.unsuccessfulDatesByHairColour[i] > nightmareHairNumber) {
				
				nightmareHairNumber = comparedStats.unsuccessfulDatesByHairColour[i];
				
				worstHairColour = i;
				
			}

		}
		
		int secondDateHairColour = 0;
		
		for (int i=0; i<comparedStats.successfulDatesByHairColour.Length; i++) {
			
			if (comparedStats.successfulDatesByHairColour [i] > secondDateHairColour && dreamHairNumber > secondDateHairColour ) {
				
				secondDateHairColour = comparedStats.successfulDatesByHairColour [i];
				
				secondBestHairColour = i;
				
			}
			
		}

		// Each personality category compares a pair of adjacent columns: 0/1, 2/3, 4/5, 6/7 and
		// 8/9. The first column wins only with strictly more dates, so a tie stores false and uses
		// the second text key.
		if (comparedStats.sucessfulDatesByPersonality [0] > comparedStats.sucessfulDatesByPersonality [1]) {
			
			bestActivity = (string)ConversationData.englishText ["#perscat01"];

			this.dreamPersonality[0] = true;
			
		} else {
			
			bestActivity = (string)ConversationData.englishText ["#perscat02"];

			this.dreamPersonality[0] = false;
			
		}
		
		if (comparedStats.sucessfulDatesByPersonality [2] > comparedStats.sucessfulDatesByPersonality [3]) {
			
			bestOrganisation = (string)ConversationData.englishText ["#perscat03"];
			this.dreamPersonality[1] = true;
			
		} else {
			
			bestOrganisation = (string)ConversationData.englishText ["#perscat04"];
			this.dreamPersonality[1] = false;
			
		}
		
		if (comparedStats.sucessfulDatesByPersonality [4] > comparedStats.sucessfulDatesByPersonality [5]) {
			
			bestSocial = (string)ConversationData.englishText ["#perscat05"];
			this.dreamPersonality[2] = true;

		} else {
			
			bestSocial = (string)ConversationData.englishText ["#perscat06"];
			this.dreamPersonality[2] = false;

		}
		
		if (comparedStats.sucessfulDatesByPersonality [6] > comparedStats.sucessfulDatesByPersonality [7]) {
			
			bestTradition = (string)ConversationData.englishText ["#perscat07"];
			this.dreamPersonality[3] = true;

		} else {
			
			bestTradition = (string)ConversationData.englishText ["#perscat08"];
			this.dreamPersonality[3] = false;

		}
		
		if (comparedStats.sucessfulDatesByPersonality [8] > comparedStats.sucessfulDatesByPersonality [9]) {
			
			bestSpicyness = (string)ConversationData.englishText ["#perscat09"];
			this.dreamPersonality[4] = true;

		} else {
			
			bestSpicyness = (string)ConversationData.englishText ["#perscat10"];
			this.dreamPersonality[4] = false;

		}

		// Same column pairs over unsuccessful dates; only the flags are stored, with no text for
		// the worst side.
		if (comparedStats.unsuccessfulDatesByPersonality [0] > comparedStats.unsuccessfulDatesByPersonality [1]) {
			
			this.worstPersonality[0] = true;
			
		} else {

			this.worstPersonality[0] = false;
			
		}
		
		if (comparedStats.unsuccessfulDatesByPersonality [2] > comparedStats.unsuccessfulDatesByPersonality [3]) {
			
			this.worstPersonality[1] = true;
			
		} else {

			this.worstPersonality[1] = false;
			
		}
		
		if (comparedStats.unsuccessfulDatesByPersonality [4] > comparedStats.unsuccessfulDatesByPersonality [5]) {
			
			this.worstPersonality[2] = true;

		} else {

			this.worstPersonality[2] = false;

		}
		
		if (comparedStats.unsuccessfulDatesByPersonality [6] > comparedStats.unsuccessfulDatesByPersonality [7]) {
			
			this.worstPersonality[3] = true;

		} else {

			this.worstPersonality[3] = false;

		}
		
		if (comparedStats.unsuccessfulDatesByPersonality [8] > comparedStats.unsuccessfulDatesByPersonality [9]) {
			
			this.worstPersonality[4] = true;

		} else {

			this.worstPersonality[4] = false;

		}
		
	}

	/// <summary>
	/// Joins rows of ConversationData.letters_avatar at columnNumber, choosing the optional rows
	/// from the fields StatsSinceLastDownload set, then replaces the @ markers with values. Row 1,
	/// rows 2 to 4 and the closing rows 19 to 22 are always included. "\n\n" and "\n" start new
	/// paragraphs, while " " joins sentences within one.
	/// </summary>
	private string MakeLetterString ()
	{
		
		string returnString = string.Empty;
		
		returnString += ConversationData.letters_avatar[1][columnNumber];
		
		returnString += "\n\n" + ConversationData.letters_avatar [2] [columnNumber];
		returnString += " " + ConversationData.letters_avatar [3] [columnNumber];
		returnString += " " + ConversationData.letters_avatar [4] [columnNumber];
		
		// Rows 5 and 6 are the success-direction sentences, written only on a second letter.
		if (secondLetter) {
			
			if (successfulIncrease) {
				
				returnString += " " + ConversationData.letters_avatar [5] [columnNumber];
				
			} else {
				
				returnString += " " + ConversationData.letters_avatar [6] [columnNumber];
				
			}
			
		}
		
		// The marriage row needs both a positive married percentage and a positive success
		// percentage; rows 8 and 9 add the direction on a second letter.
		if (timesMarriedPercentage > 0 && successfuDatesPercentage > 0) {
			
			returnString += "\n" + ConversationData.letters_avatar [7] [columnNumber];
			
			if (secondLetter) {
				
				if (marriageIncrease) {
					
					returnString += " " + ConversationData.letters_avatar [8] [columnNumber];
					
				} else {
					
					returnString += " " + ConversationData.letters_avatar [9] [columnNumber];
					
				}
				
			}
			
		}
		
		if (numberOfKids > 0 && successfuDatesPercentage > 0) {
			
			returnString += "\n" + ConversationData.letters_avatar [10] [columnNumber];
			
			if (secondLetter) {
				
				if (kidsIncrease) {
					
					returnString += " " + ConversationData.letters_avatar [11] [columnNumber];
					
				} else {
					
					returnString += " " + ConversationData.letters_avatar [12] [columnNumber];
					
				}
				
			}
			
		}
		
		// Row 13 is written when any dates were unsuccessful, and row 14 is added when walkouts
		// are above zero.
		if (unsuccessfulDatesPercentage > 0) {
			
			returnString += "\n" + ConversationData.letters_avatar [13] [columnNumber];
			
			if (walkouts > 0) {
				
				returnString += " " + ConversationData.letters_avatar [14] [columnNumber];
				
			}
			
		}
		
		// Rows 15 to 18 are written unless this is a second letter with both successful and
		// unsuccessful dates.
		if (successfuDatesPercentage > 0 && unsuccessfulDatesPercentage > 0 && secondLetter) {
			
		}
		
		else {
			
			if (successfuDatesPercentage > 0) {
				
				returnString += "\n" + ConversationData.letters_avatar [15] [columnNumber];
				returnString += " " + ConversationData.letters_avatar [16] [columnNumber];
				
				// Row 17 is added only when the best stereotype equals the player's own stereotype
				// and differs from secondBestStereotype.
				if (secondBestStereotype != dreamStereotype && dreamStereotype == Player.character.stereotypeNumber) {
					
					returnString += " " + ConversationData.letters_avatar [17] [columnNumber];
					
				}
	
			}
			
			if (unsuccessfulDatesPercentage > 0) {
				
				returnString += " " + ConversationData.letters_avatar [18] [columnNumber];
				
			}
			
		}
		
		returnString += "\n\n" + ConversationData.letters_avatar [19] [columnNumber];
		returnString += "\n" + ConversationData.letters_avatar [20] [columnNumber];
		returnString += "\n" + ConversationData.letters_avatar [21] [columnNumber];
		
		returnString += "\n\n" + ConversationData.letters_avatar [22] [columnNumber];
		
		// Now change all the markers to actual information
		
		returnString = returnString.Replace ("@playerfirstname", Player.character.customFirstName);
		
		// Markers are replaced across the whole text whatever rows were included, and a float such
		// as 39f prints as "39". The Increase and Decrease markers both receive the same absolute
		// change, because the chosen row supplies the direction.
		returnString = returnString.Replace ("@noOfDates", noOfDates + string.Empty);

		returnString = returnString.Replace ("@successfulDatesTotal", successfuDatesPercentage + string.Empty);
		returnString = returnString.Replace ("@successfulDatesIncrease", successChange + string.Empty);
		returnString = returnString.Replace ("@successfulDatesDecrease", successChange + string.Empty);
			
		returnString = returnString.Replace ("@percentageMarriedTotal", timesMarriedPercentage + string.Empty);
		returnString = returnString.Replace ("@percentageMarriedIncrease", marriageChange + string.Empty);
		returnString = returnString.Replace ("@percentageMarriedDecrease", marriageChange + string.Empty);
		
		returnString = returnString.Replace ("@noOfKidsTotal", numberOfKids + string.Empty);
		returnString = returnString.Replace ("@noOfKidsIncrease", noOfKidsChange + string.Empty);
		returnString = returnString.Replace ("@noOfKidsDecrease", noOfKidsChange + string.Empty);
		
		returnString = returnString.Replace ("@unsuccessfulDates", unsuccessfulDatesPercentage + string.Empty);
		
		returnString = returnString.Replace ("@walkouts", walkouts + string.Empty);

		// A stereotype index cast to StereoType prints the enum member's name. Each colour index
		// selects a row of its colour table and reads column 0; hair always uses
		// colour_hair_female.
		returnString = returnString.Replace ("@bestStereotype", (StereoType)dreamStereotype + string.Empty);
		returnString = returnString.Replace ("@bestHairColour", CharacterData.colour_hair_female[dreamHairColour][0] + string.Empty);
		returnString = returnString.Replace ("@bestEyeColour", CharacterData.colour_eyes[dreamEyeColour][0] + string.Empty);
		
		returnString = returnString.Replace ("@bestActivity", bestActivity + string.Empty);
		returnString = returnString.Replace ("@bestOrganisation", bestOrganisation + string.Empty);
		returnString = returnString.Replace ("@bestSocial", bestSocial + string.Empty);
		returnString = returnString.Replace ("@bestTradition", bestTradition + string.Empty);
		returnString = returnString.Replace ("@bestSpiciness", bestSpicyness + string.Empty);
		
		returnString = returnString.Replace ("@secondBestStereotype", (StereoType)secondBestStereotype + string.Empty);
		returnString = returnString.Replace ("@secondBestHairColour", CharacterData.colour_hair_female[secondBestHairColour][0] + string.Empty);
		returnString = returnString.Replace ("@secondBestEyeColour", CharacterData.colour_eyes[secondBestEyeColour][0] + string.Empty);
		
		returnString = returnString.Replace ("@worstStereotype", (StereoType)worstStereotype + string.Empty);
		returnString = returnString.Replace ("@worstHairColour", CharacterData.colour_hair_female[worstHairColour][0] + string.Empty);
		returnString = returnString.Replace ("@worstEyeColour", CharacterData.colour_eyes[worstEyeColour][0] + string.Empty);
			
		return returnString;
		
	}
	
	/// <summary>
	/// Builds and stores a letter from fixed sample values, bypassing the stats comparison and both
	/// the day and date checks.
	/// </summary>
	public void TestLetter ()
	{
		
		TestLetterValues ();
		
		newAvatarLetter = true;
			
		letterText = MakeLetterString ();
			
		Top.lettersAvatar.Add (this);
			
		Debug.Log ("New Avatar Letter: " + letterText);
		
	}
	
	/// <summary>
	/// The sample describes a second letter with success up 42 and marriage down 8, at 100 percent
	/// success and 0 unsuccessful, so the branches for no unsuccessful dates are taken. Both
	/// personality arrays stay all false.
	/// </summary>
	private void TestLetterValues ()
	{

		secondLetter = true;
		noOfDates = 18;
		successfulIncrease = true;
		successChange = 42;
		walkouts = 15;
		marriageIncrease = false;
		marriageChange = 8;
		kidsIncrease = true;
		noOfKidsChange = 12;
		
		bestActivity = "Lazy";
		bestOrganisation = "Carefree";
		bestSocial = "Extrovert";
		bestTradition = "Modern";
		bestSpicyness = "Spicy";
		
		secondBestStereotype = 3;
		secondBestHairColour = 3;
		secondBestEyeColour = 3;

		numberOfKids = 18;
		successfuDatesPercentage = 100;
		unsuccessfulDatesPercentage = 0;
		timesMarriedPercentage = 14;

		this.dreamStereotype = 1;
		this.dreamEyeColour = 1;
		this.dreamHairColour = 1;
		
		this.dreamPersonality = new bool[5];

		this.worstStereotype = 2;
		this.worstHairColour = 2;
		this.worstEyeColour = 2;
		
		this.worstPersonality = new bool[5];
		
	}
	
}
