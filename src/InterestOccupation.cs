/*
 * Fills in a character's occupation, bad habit, hobbies and guilty pleasure by weighted random
 * choice from the CharacterData tables. Each method skips row 0 and reads stereotype, gender or
 * personality columns from every other row. It adds the row's name from column 0 to a BetterList
 * once per unit of weight, so Random.Range over the list size picks rows in proportion to their
 * weight. The methods share no fields; MakePossibleInterest checks against the hobbies
 * MakeInterests stores on the character.
 */
using UnityEngine;

public class InterestOccupation : MonoBehaviour
{
	
	public InterestOccupation ()
	{
	}
	
	/// <summary>
	/// Clamps starRating to 0 to 3 and keeps only occupations whose rating column equals starRating
	/// + 1, so inputs 0 to 3 map to ratings 1 to 4. An input of 7 becomes 3 and picks rating-4
	/// jobs.
	/// </summary>
	public static void MakeOccupation (Character character, int starRating)
	{
		
		if (starRating >= 4) {
			
			starRating = 3;
			
		} else if (starRating < 0) {
			
			starRating = 0;
			
		}
		
		BetterList<string> possibleOccupations = new BetterList<string> ();
		
		int jobsWithinParameters = 0;
		int indexOfRating = 1;
		int indexOfRarity = 2;
		// Each occupation row holds the rating in column 1 and the rarity in column 2. The
		// stereotype value is at column 3 plus the stereotype number, and the gender value at
		// column 14 plus the gender number.
		int indexOfStereotypes = 3 + character.stereotypeNumber;
		int indexOfGender = 14 + character.genderNumber;
		
		for (int i = 1; i < CharacterData.occupations.Length; i++) {
			
			int rarity = int.Parse (CharacterData.occupations [i] [indexOfRarity]);
			int stereoType = int.Parse (CharacterData.occupations [i] [indexOfStereotypes]);
			int gender = int.Parse (CharacterData.occupations [i] [indexOfGender]);
			int occupationRating = int.Parse (CharacterData.occupations [i] [indexOfRating]);
			
			int numberInList = 0;
			
			// The weight comes from rarity (1 gives 10, 2 gives 7, 3 gives 3, anything else 1) and
			// is then multiplied by the gender value. Rarity 2 with a gender value of 2 adds 14
			// copies, and a gender value of 0 adds none.
			if (rarity == 1) {
				
				numberInList = 10;
				
			} else if (rarity == 2) {
				
				numberInList = 7;
				
			} else if (rarity == 3) {
				
				numberInList = 3;
				
			} else {
				
				numberInList = 1;
				
			}
			// This adds to it the weighting for 'gender'
			numberInList *= gender;
			
			// A negative stereotype value excludes the job whatever its rating.
			if (stereoType >= 0 && occupationRating == starRating + 1) {
				
				for (int j=0; j<numberInList; j++) {
					
					possibleOccupations.Add (CharacterData.occupations [i] [0]);
					
				}
				
				jobsWithinParameters++;
				
			}
			
		}	
		
		int pickedOccupation = Random.Range (0, possibleOccupations.size);
		
		character.occupation = possibleOccupations [pickedOccupation];
		// successLevel and jobRarity are read back from the chosen row, found by name through
		// occupationDictionary.
		character.successLevel = int.Parse (CharacterData.occupations [(int)CharacterData.occupationDictionary [character.occupation]] [indexOfRating]);
		character.jobRarity = int.Parse (CharacterData.occupations [(int)CharacterData.occupationDictionary [character.occupation]] [indexOfRarity]);
		possibleOccupations.Clear ();
		
	}
	
	public static void MakeBadHabit (Character character)
	{
		BetterList<string> possibleHabits = new BetterList<string> ();
			
		int habitsWithinParameters = 0;
		int[] meta = new int[5];
		
		// The personality flags become five column indices. bad_habits reads at index + 1 because
		// column 0 holds the habit name.
		PersonalityMetaColumns(character, ref meta);
		
		for (int i = 1; i < CharacterData.bad_habits.Length; i++) {
			
			int habitResult = 0;
			
			for (int j=0; j<5; j++){
				
				habitResult += int.Parse(CharacterData.bad_habits[i][meta[j] + 1]);
				
			}
			
			// The five column values are summed, and a total of zero or more adds total + 1
			// copies. For example, 1 + 0 - 1 + 2 + 0 = 2 gives 3 copies, while a total of -1 drops
			// the habit.
			if ( habitResult >= 0 ){
	
				for (int k = 0, times = habitResult+1; k < times; k++) {
			
					possibleHabits.Add(CharacterData.bad_habits[i][0]);
				
				}

			habitsWithinParameters++;
				
			}			

		}

		int pickedHabit = Random.Range (0, possibleHabits.size);

		character.badHabit = possibleHabits [pickedHabit];
		
		possibleHabits.Clear();
		
	}	

	public static void MakeInterests (Character character)
	{

		BetterList<string> hobbies = new BetterList<string> ();
		
		int interestsWithinParameters = 0;
		// Each interest row holds the stereotype value at column 1 plus the stereotype number, and
		// the gender value at column 12 plus the gender number.
		int indexOfStereotypes = 1 + character.stereotypeNumber;
		int indexOfGender = 12 + character.genderNumber;
		
		for (int i = 1; i < CharacterData.interests.Length; i++) {
						
			int stereoType = int.Parse (CharacterData.interests [i] [indexOfStereotypes]);
			int gender = int.Parse (CharacterData.interests [i] [indexOfGender]);
			
			// A positive stereotype value times the gender value gives the number of copies: 3 and
			// 2 give 6.
			if (stereoType > 0) {
				
				for (int j = 0, times = stereoType*gender; j < times; j++) {
				
					hobbies.Add (CharacterData.interests [i] [0]);
				
				}
								
				interestsWithinParameters++;
				
			}
			
		}
				
		string[] results = new string[3];
		
		// NewHobby needs at least three distinct names in the list; with fewer, it keeps
		// recursing.
		NewHobby (ref results, ref hobbies);
		
		character.hobby1 = results [0];
		character.hobby2 = results [1];
		character.hobby3 = results [2];
		
		hobbies.Clear ();
		
	}
	
	public static string MakePossibleInterest (Character character)
	{
		
		BetterList<string> hobbies = new BetterList<string> ();
		
		int interestsWithinParameters = 0;
		int indexOfStereotypes = 1 + character.stereotypeNumber;
		int indexOfGender = 12 + character.genderNumber;
		
		for (int i = 1; i < CharacterData.interests.Length; i++) {
			
			int stereoType = int.Parse (CharacterData.interests [i] [indexOfStereotypes]);
			int gender = int.Parse (CharacterData.interests [i] [indexOfGender]);
			
			if (stereoType > 0) {
				
				for (int j = 0, times = stereoType*gender; j < times; j++) {
					
					hobbies.Add (CharacterData.interests [i] [0]);
					
				}
				
				interestsWithinParameters++;
				
			}
			
		}
		
		int r = -1;
		string result = string.Empty;
		
		// Random.Range with int bounds never returns a negative, so -1 only marks a retry. The
		// loop repeats until the pick differs from all three current hobbies, and it does not end
		// if every candidate matches one of them.
		while (r < 0) {
			
			r = Random.Range (0, hobbies.size);
			
			result = hobbies [r];
			
			if (result == character.hobby1 || result == character.hobby2 || result == character.hobby3) {
				
				r = -1;
				
			}
			
		}

		return result;
	}
	
	public static void MakeGuiltyPleasure (Character character)
	{
		
		BetterList<string> guiltyPleasures = new BetterList<string> ();
		
		int guiltyPleasuresWithinParameters = 0;
		int indexOfStereotypes = 1 + character.stereotypeNumber;
		
		for (int i = 1; i < CharacterData.interests.Length; i++) {
			
			int stereoType = int.Parse (CharacterData.interests [i] [indexOfStereotypes]);

			// Guilty pleasures are interests whose stereotype value is negative; each is added
			// once, so all are equally likely.
			if (stereoType < 0) {
				
				for (int j = 0, times = 1; j < times; j++) {
					
					guiltyPleasures.Add (CharacterData.interests [i] [0]);
					
				}
				
				guiltyPleasuresWithinParameters++;
				
			}
			
		}
		
		string gp = string.Empty;
		
		NewGuiltyPleasure (ref gp, ref guiltyPleasures);
		
		character.guiltyPleasure = gp;
		
		guiltyPleasures.Clear ();
		
	}

	/// <summary>
	/// Draws three indices independently and, by recursion, redraws all three until the three names
	/// differ. Extra copies of one name make it likelier but can never fill two slots.
	/// </summary>
	static bool NewHobby (ref string[] hobbies, ref BetterList<string> possibleHobbies)
	{
		
		int pickedHobby1 = Random.Range (0, possibleHobbies.size);
		int pickedHobby2 = Random.Range (0, possibleHobbies.size);
		int pickedHobby3 = Random.Range (0, possibleHobbies.size);
		
		hobbies [0] = possibleHobbies [pickedHobby1];
		hobbies [1] = possibleHobbies [pickedHobby2];
		hobbies [2] = possibleHobbies [pickedHobby3];
		
		// make sure they are all different
		if (hobbies [0] == hobbies [1] || hobbies [1] == hobbies [2] || hobbies [0] == hobbies [2]) {
			
			return NewHobby (ref hobbies, ref possibleHobbies);
			
		}
		
		return true;
		
	}

	static bool NewGuiltyPleasure (ref string guiltyPleasure, ref BetterList<string> possibleGuiltyPleasures)
	{
		
		int pickedPleasure = Random.Range (0, possibleGuiltyPleasures.size);
		
		guiltyPleasure = possibleGuiltyPleasures [pickedPleasure];
		
		return true;

	}
	
	/// <summary>
	/// Each personality flag picks one column of a pair: true gives the even index (0, 2, 4, 6, 8)
	/// and false the odd one after it. The method always returns true.
	/// </summary>
	static bool PersonalityMetaColumns(Character character, ref int[] columnNumber)
	{
		
		if (character.pActive) {
			
			columnNumber[0] = 0;
			
		} else {
			
			columnNumber[0] = 1;
			
		}
		
		if (character.pControl) {
			
			columnNumber[1] = 2;
			
		} else {
			
			columnNumber[1] = 3;
			
		}
		
		if (character.pIntro) {
			
			columnNumber[2] = 4;
			
		} else {
			
			columnNumber[2] = 5;
			
		}
		
		if (character.pOld) {
			
			columnNumber[3] = 6;
			
		} else {
			
			columnNumber[3] = 7;
			
		}
		
		if (character.pRom) {
			
			columnNumber[4] = 8;
			
		} else {
			
			columnNumber[4] = 9;
			
		}

		return true;
	}

}
