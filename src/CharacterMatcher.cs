/*
 * Scores how well two characters suit each other, once from each side and once for traits they
 * share, then weights the scores into one percentage per character. MatchCharacters reads columns
 * of the static CharacterData tables through their row-index dictionaries to fill the two
 * CharacterMatcherCharInformation records and the shared properties. CalculateFinalScores then
 * weights every category with rows of ConversationData.letter_scoring. Each category's weighted
 * points and its share of the total are kept in PercentageDictionary under keys ending in 1 or 2.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scores from one side: how that character rates the other. TotalMatchScore is the weighted
/// percentage from ScoreCharacter.
/// </summary>
public class CharacterMatcherCharInformation {

	public int JobScore {get;set;}
	public int JobIncomeBonus {get;set;}
	public int Hobby1 {get;set;}
	public int Hobby2 {get;set;}
	public int Hobby3 {get;set;}
	public int GuiltyPleasure {get;set;}
	public int BadHabit {get;set;}
	public int EyeColourPreference {get;set;}
	public int HairColourPreference {get;set;}
	public int Horoscope {get;set;}
	public int TotalMatchScore {get;set;}
}

public class CharacterMatcher {

	public CharacterMatcher(){
		Character1 = new CharacterMatcherCharInformation();
		Character2 = new CharacterMatcherCharInformation();
	}
	
	/// <summary>
	/// Character1 holds char1's view of char2, and Character2 the reverse. Each MatchCharacters
	/// call overwrites both records.
	/// </summary>
	public CharacterMatcherCharInformation Character1 {get; private set;}
	public CharacterMatcherCharInformation Character2 {get; private set;}
	/// <summary>
	/// Shared by both sides: PersonalityMatch is 0 to 5, the two belief scores are 1 or -1, and the
	/// three bonuses are 1 or 0.
	/// </summary>
	public int PersonalityMatch {get;set;}
	public int HoroscopeBeliefBonus {get;set;}
	public int ImpressedByMoney {get;set;}
	public int InterestBonus {get;set;}
	public int GuiltyPleasureBonus {get;set;}
	public int JobBonus {get;set;}

	/// <summary>
	/// tempDictionary gathers one character's category points inside ScoreCharacter;
	/// percentageDictionary holds both characters' entries for the latest match.
	/// </summary>
	private Dictionary<string,PointsPercentagePair> tempDictionary;
	private Dictionary<string,PointsPercentagePair> percentageDictionary;
	
	public Dictionary<string,PointsPercentagePair> PercentageDictionary
	{
		get
		{
			return percentageDictionary;
		}
	}

	/// <summary>
	/// Weighted points of one category, their share of the character's total in percent, and
	/// whether the category's score was above zero.
	/// </summary>
	public class PointsPercentagePair{
		public float points;
		public float percentage;
		public bool positive;
		public PointsPercentagePair(float points){
			this.points = points;
		}
	}
	
	/// <summary>
	/// CalculateFinalScores must run last because it reads every score set here.
	/// percentageDictionary is recreated first because ScoreCharacter adds keys with Add, which
	/// throws on a repeat.
	/// </summary>
	public void MatchCharacters(Character char1, Character char2){
		/*
		 * Steps:
		 * 1) Compare personality points
		 * 2) Score job (Both directions: char1's job and char2's job)
		 * 3) Score interest 1 (Both directions)
		 * 4) Score interest 2 (Both directions)
		 * 5) Score interest 3 (Both directions)
		 * 6) Score guilty pleasure (Both directions)
		 * 7) Score bad habits (Both directions)
		 * 8) Stereotype eye colour (Both directions)
		 * 9) Stereotype hair colour (Both directions)
		 * 10) Horoscopes
		 * 11) Beliefs (Horoscope)
		 * 12) Money impression
		 * 
		 * 13) Bonuses: Interests shared
		 * 14) Bonuses: Guilty pleasures shared
		 * 15) Bonuses: Jobs shared
		 * 
		 * Then multiply score by letter point values and add to total
		 */

		percentageDictionary = new Dictionary<string, PointsPercentagePair>();
		
		PersonalityMatch = ScorePersonalities(char1, char2);
		
		// Each one-sided score takes the judge and the other character's value, so Character1
		// fields describe char1 rating char2.
		Character1.JobScore = ScoreJob(char1, char2.occupation);
		
		Character2.JobScore = ScoreJob(char2, char1.occupation);
		
		Character1.JobIncomeBonus = ScoreJobIncome(char1, char2.successLevel);
		Character2.JobIncomeBonus = ScoreJobIncome(char2, char1.successLevel);
		
		// Guilty pleasures use the same interests-sheet lookup as hobbies.
		Character1.Hobby1 = ScoreHobbyOrGuiltyPleasure(char1, char2.hobby1);
		Character1.Hobby2 = ScoreHobbyOrGuiltyPleasure(char1, char2.hobby2);
		Character1.Hobby3 = ScoreHobbyOrGuiltyPleasure(char1, char2.hobby3);
		
		Character2.Hobby1 = ScoreHobbyOrGuiltyPleasure(char2, char1.hobby1);
		Character2.Hobby2 = ScoreHobbyOrGuiltyPleasure(char2, char1.hobby2);
		Character2.Hobby3 = ScoreHobbyOrGuiltyPleasure(char2, char1.hobby3);
		
		Character1.GuiltyPleasure = ScoreHobbyOrGuiltyPleasure(char1, char2.guiltyPleasure);
		Character2.GuiltyPleasure = ScoreHobbyOrGuiltyPleasure(char2, char1.guiltyPleasure);
		
		Character1.BadHabit = ScoreBadHabit(char1, char2.badHabit);
		Character2.BadHabit = ScoreBadHabit(char2, char1.badHabit);
		
		Character1.Horoscope = ScoreHoroscope(char1, char2.horoscopeNumber);
		Character2.Horoscope = ScoreHoroscope(char2, char1.horoscopeNumber);
		
		Character1.EyeColourPreference = ScoreEyeColourPreference(char1, char2);
		Character2.EyeColourPreference = ScoreEyeColourPreference(char2, char1);
		
		Character1.HairColourPreference = ScoreHairColourPreference(char1, char2);
		Character2.HairColourPreference = ScoreHairColourPreference(char2, char1);

		HoroscopeBeliefBonus = ScoreBooleansAsPercentage(char1.horoscopeBelief, char2.horoscopeBelief);
		ImpressedByMoney = ScoreBooleansAsPercentage(char1.impressedByMoney, char2.impressedByMoney);
		
		InterestBonus = ScoreInterestBonus(char1, char2);
		GuiltyPleasureBonus = ScoreGuiltyPleasuresBonus(char1, char2);
		JobBonus = ScoreJobBonus(char1, char2);

		CalculateFinalScores(char1, char2);

		tempDictionary = null;
	}
	
	// Score 0 - 5 (Positive score only).
	private int ScorePersonalities(Character char1, Character char2){
		
		// Scores one point per equal trait flag out of five.
		int score = 0;
		
		if (char1.pActive == char2.pActive){score++;}
		if (char1.pControl == char2.pControl){score++;}
		if (char1.pIntro == char2.pIntro){score++;}
		if (char1.pOld == char2.pOld){score++;}
		if (char1.pRom == char2.pRom){score++;}
		
		return score;
	}
	
	// Score -2 - 2
	private int ScoreJob(Character judge, string jobTitle){

		// Column 1 of occupations holds income, and stereotype ratings start at column 3, so
		// stereotype 2 reads column 5.
		int column = judge.stereotypeNumber + 3;
		int incomeIndex = 1;

		// A title missing from the dictionary yields null, and unboxing null to int throws
		// NullReferenceException.
		int score = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[jobTitle]][column]);
		
		int jobIncome = int.Parse( CharacterData.occupations[(int)CharacterData.occupationDictionary[jobTitle] ][incomeIndex] );
		// Income above the judge's own success level raises the rating. Example: rating 1, income
		// 4 and level 2 give 3, which is clamped to 2.
		int totalScore = score + (jobIncome - judge.successLevel);
		
		if (totalScore > 2)	{totalScore = 2;}
		else if (totalScore < -2) {totalScore = -2;}
		
		return totalScore;
	}
	
	// If yes, score is 1, else score is 0
	private int ScoreJobIncome(Character judge, int jobSuccessLevel){
		// Scores 1 only for a judge impressed by money when the other character's level is 3 or 4.
		if (judge.impressedByMoney)
		{
			if (jobSuccessLevel == 3 || jobSuccessLevel == 4)
			{
				return 1;
			}
		}
		return 0;
	}
	
	// Score is -2 - 2
	private int ScoreHobbyOrGuiltyPleasure(Character judge, string hobbyTitle){
	    // Stereotype 0 reads column 1; the sheet value is returned without clamping.
	    int stereotypeIndex = judge.stereotypeNumber + 1;
		int score = int.Parse(CharacterData.interests[(int)CharacterData.interestsDictionary[hobbyTitle]][stereotypeIndex]);
		return score;
	}
	
	// Score is -2 - 2
	private int ScoreBadHabit(Character judge, string badHabitTitle){
		
		int jScore = 0;
		int[] columns = new int[5];

		// Each trait picks one column of a pair, even when true and odd when false, and the +1
		// below shifts the pick one column. Example: only pActive and pRom true reads columns 1,
		// 4, 6, 8 and 9.
		if (judge.pActive) 		{columns[0] = 0;}
		else 					{columns[0] = 1;}

		if (judge.pControl) 	{columns[1] = 2;}
		else 					{columns[1] = 3;}

		if (judge.pIntro) 		{columns[2] = 4;}
		else 					{columns[2] = 5;}

		if (judge.pOld) 		{columns[3] = 6;}
		else 					{columns[3] = 7;}

		if (judge.pRom) 		{columns[4] = 8;}
		else 					{columns[4] = 9;}
		
		for (int i=0; i<5; i++)	{
			jScore += int.Parse(CharacterData.bad_habits[(int)CharacterData.badHabitDictionary[badHabitTitle]][columns[i]+1]);
		}
		
		// The sum of five ratings is clamped, so 4 becomes 2.
		if (jScore > 2)	    {jScore = 2;}
		else if (jScore < -2) {jScore = -2;}

		return jScore;
	}

	// Score is -2 - 2
	private int ScoreHoroscope(Character judge, int horoscopeNumber){
	    
		// Only a believer scores signs. Both sign numbers are offset by 1, so sign 0 against sign
		// 2 reads [1][3].
		if (judge.horoscopeBelief) {
		    int hNumberJudge = judge.horoscopeNumber + 1;
		    int hNumberTarget = horoscopeNumber + 1;
			return int.Parse( CharacterData.horoscopeMatch[hNumberJudge][hNumberTarget] );
		}
		
		return 0;
	}
	
	// Score is 1 if they have preferred colour
	private int ScoreEyeColourPreference(Character judge, Character target){
		if (judge.eyeColourPreference == target.colour_eyes){
			return 1;	
		}
		return 0;
	}
	
	// Score is 1 if they have preferred colour
	private int ScoreHairColourPreference(Character judge, Character target){
		if (judge.hairColourPreference == target.colour_hair){
			return 1;
		}
		return 0;
	}

	//Any shared hobby means bonus.
	private int ScoreInterestBonus(Character char1, Character char2){
		// Tests all 16 pairs of char1's hobbies and guilty pleasure against char2's; string ==
		// compares text, and any number of matches gives 1.
		if (char1.hobby1 == char2.hobby1 || char1.hobby1 == char2.hobby2 || char1.hobby1 == char2.hobby3 || char1.hobby1 == char2.guiltyPleasure ||
			char1.hobby2 == char2.hobby1 || char1.hobby2 == char2.hobby2 || char1.hobby2 == char2.hobby3 || char1.hobby2 == char2.guiltyPleasure ||
			char1.hobby3 == char2.hobby1 || char1.hobby3 == char2.hobby2 || char1.hobby3 == char2.hobby3 || char1.hobby3 == char2.guiltyPleasure ||
			char1.guiltyPleasure == char2.hobby1 || char1.guiltyPleasure == char2.hobby2 || char1.guiltyPleasure == char2.hobby3 || char1.guiltyPleasure == char2.guiltyPleasure
			)
			return 1;
		
		return 0;
	}

	private int ScoreGuiltyPleasuresBonus(Character char1, Character char2){
		if (char1.guiltyPleasure == char2.guiltyPleasure)
			return 1;
		
		return 0;
	}

	private int ScoreJobBonus(Character char1, Character char2){
		if (char1.occupation == char2.occupation)
			return 1;
		
		return 0;
	}

	/// <summary>
	/// Returns 1 when both flags agree, whether true or false, and -1 when they differ.
	/// </summary>
	private int ScoreBooleansAsPercentage(bool char1bool, bool char2bool){
		if (char1bool && char2bool)
			return 1;
		
		if(!char1bool && !char2bool)
			return 1;

		return -1;
	}
	
	private void CalculateFinalScores(Character char1, Character char2){
		// The suffixes keep the two characters' keys distinct in percentageDictionary.
		Character1.TotalMatchScore = ScoreCharacter(Character1, "1");
		Character2.TotalMatchScore = ScoreCharacter(Character2, "2");
	}
	
	int ScoreCharacter(CharacterMatcherCharInformation characterInformation, string dictNameSuffix){
		
		tempDictionary = new Dictionary<string, PointsPercentagePair>();

		float valuesTotal = 0.0f;
		float pointsTotal = 0.0f;
		
		// Row 0-4, positive: At row 0, the character shares the first letter
		// Row 0-4, negative: At row 0, the character lacks the first letter
		for (int i=0; i<5; i++){
			// All five personality slots use letter_scoring row 1. The first PersonalityMatch
			// slots pass 1 under the positive key and the rest pass 0 under the negative key,
			// adding up per key; a match of 3 gives three positive calls and two negative calls.
			if (i<PersonalityMatch){
				UpdateValuesAndPointsForCategory(1, 1, ref valuesTotal, ref pointsTotal, "personality_positive_" + dictNameSuffix);
			}
			else {
				UpdateValuesAndPointsForCategory(0, 1, ref valuesTotal, ref pointsTotal, "personality_negative_" + dictNameSuffix);
			}
		}
		
		// Rows 2 to 14 weight the other categories; shared scores such as ImpressedByMoney count
		// the same for both characters.
		UpdateValuesAndPointsForCategory(characterInformation.JobScore, 2, ref valuesTotal, ref pointsTotal, "job_score_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.Hobby1, 3, ref valuesTotal, ref pointsTotal, "hobby_1_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.Hobby2, 3, ref valuesTotal, ref pointsTotal, "hobby_2_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.Hobby3, 3, ref valuesTotal, ref pointsTotal, "hobby_3_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.GuiltyPleasure, 4, ref valuesTotal, ref pointsTotal, "guilty_pleasure_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.BadHabit, 5, ref valuesTotal, ref pointsTotal, "bad_habit_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.Horoscope, 6, ref valuesTotal, ref pointsTotal, "horoscope_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(ImpressedByMoney, 7, ref valuesTotal, ref pointsTotal, "money_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(HoroscopeBeliefBonus, 8, ref valuesTotal, ref pointsTotal, "horoscope_belief_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(InterestBonus, 9, ref valuesTotal, ref pointsTotal, "interest_match_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(GuiltyPleasureBonus, 10, ref valuesTotal, ref pointsTotal, "guilty_pleasure_match_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(JobBonus, 11, ref valuesTotal, ref pointsTotal, "job_match_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.JobIncomeBonus, 12, ref valuesTotal, ref pointsTotal, "job_income_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.EyeColourPreference, 13, ref valuesTotal, ref pointsTotal, "eye_colour_pref_" + dictNameSuffix);
		UpdateValuesAndPointsForCategory(characterInformation.HairColourPreference, 14, ref valuesTotal, ref pointsTotal, "hair_colour_pref_" + dictNameSuffix);

		// Runs only once pointsTotal is final, so one character's percentages sum to about 100.
		foreach (KeyValuePair<string,PointsPercentagePair> item in tempDictionary){
			//This has the max score and the points score. The percentage will be [points] as a percentage of [max score]

			item.Value.percentage = item.Value.points/pointsTotal * 100.0f;
			percentageDictionary.Add(item.Key, item.Value);
		}

		// Weighted scores over weighted base points, in percent. Example: valuesTotal 30 and
		// pointsTotal 120 give 25; negative scores can make the result negative.
		return Mathf.RoundToInt(valuesTotal / pointsTotal * 100.0f);
	}

	/// <summary>
	/// letter_scoring column 1 is base points, column 2 the multiplier for scores of zero or below,
	/// and column 3 the multiplier for scores above zero. Example: val -2, multiplier 1.5 and base
	/// 10 add -3 to valuesTotal and 15 points, whatever val's size.
	/// </summary>
	void UpdateValuesAndPointsForCategory(int val, int rowNumber, ref float valuesTotal, ref float pointsTotal, string dictName){
		PointsPercentagePair component;

		float points = 0.0f;
		bool positive = true;
		
		if (val > 0){
			float multiplier = float.Parse(ConversationData.letter_scoring[rowNumber][3]);
			valuesTotal += val * multiplier;
			float basePoints = float.Parse(ConversationData.letter_scoring[rowNumber][1]);
		    points = basePoints * multiplier;
			positive = true;
		}
		
		else {
			float multiplier = float.Parse(ConversationData.letter_scoring[rowNumber][2]);
			valuesTotal += val * multiplier;
			float basePoints = float.Parse(ConversationData.letter_scoring[rowNumber][1]);
		    points = basePoints * multiplier;
			positive = false;
		}
		
		pointsTotal = pointsTotal + points;
		// A repeated key adds points to the existing entry and keeps the first call's positive
		// flag.
		if (!tempDictionary.ContainsKey(dictName)){
			component = new PointsPercentagePair(points);
			component.positive = positive;
			tempDictionary.Add(dictName, component);
		}
		else {
			tempDictionary[dictName].points += points;
		}
	}
}
