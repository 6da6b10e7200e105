/*
 * Edits the non-visual side of the character shown by CharacterTesting: occupation, hobbies,
 * guilty pleasure, bad habit, personality flags, horoscope, eye and hair preferences, and
 * sexuality. Each action changes characterTesting.bigCharacter.character directly and repopulates
 * the bio. Most actions then switch to the tab that holds the changed field. Up and Down step
 * through the CharacterData tables by mapping the current name to its row through a dictionary and
 * storing the next or previous row's name. Populate needs characterTesting set first, as
 * CharacterTesting.Start does.
 */
using System;
using UnityEngine;

public class CharacterTestingPersonality : MonoBehaviour {
	
	public CharacterTesting characterTesting;
	public PersonalityButton[] personalityButtons;
	public UILabel starRating;
	/// <summary>
	/// Ranges over 0..4. Values 0 to 3 fix the star level used by RandomJobStarRating, and 4 lets
	/// it pick one at random. Starts at 4.
	/// </summary>
	int jobStars = 4;

	/// <summary>
	/// Gives each personality button a back reference to this component and shows the starting star
	/// label.
	/// </summary>
	public void Populate() {
		foreach(PersonalityButton button in personalityButtons) {
			button.charTestPers = this;
		}
		FillStarRatingText();
	}
	
	/// <summary>
	/// Any value outside 0..4 leaves the label as it was and logs an error. The wrap in
	/// StarRatingUp and StarRatingDown keeps jobStars inside that range.
	/// </summary>
	void FillStarRatingText() {
		switch(jobStars) {
			case 0: starRating.text = "0 stars"; break;
			case 1: starRating.text = "0-1 star"; break;
			case 2: starRating.text = "1-2 stars"; break;
			case 3: starRating.text = "2-3 stars"; break;
			case 4: starRating.text = "Any Star Rating"; break;
			default: Debug.LogError("Error with star rating: " + jobStars); break;
		}
	}
	
	/// <summary>
	/// Up from 4 wraps to 0. StarRatingDown wraps 0 to 4.
	/// </summary>
	public void StarRatingUp() {
		jobStars++;
		if(jobStars > 4) {jobStars = 0;}
		FillStarRatingText();
	}
	
	public void StarRatingDown() {
		jobStars--;
		if(jobStars < 0) {jobStars = 4;}
		FillStarRatingText();
	}
	
	/// <summary>
	/// Random.Range(0, 4) excludes 4, so the any setting picks from levels 0 to 3, the same levels
	/// the fixed settings cover.
	/// </summary>
	public void RandomJobStarRating() {
		if(jobStars == 4) {
			InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, UnityEngine.Random.Range(0, 4));
		} else {
			InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, jobStars);
		}
		
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabOne();
	}
	
	/// <summary>
	/// featureNumber selects the field: 0 is occupation, 1 to 3 are hobbies, 4 is the guilty
	/// pleasure and 5 is the bad habit. Rows run from 1 to Length-1: from the last row the step
	/// wraps to 1, so row 0 is never chosen. A current name that is missing from its dictionary
	/// makes the lookup throw.
	/// </summary>
	public void Up(int featureNumber) {
		switch (featureNumber) {
			case 0:
				// For example, with 20 occupation rows, row 19 steps to 1 and row 5 steps to 6.
				int occ = (int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation];
				if(occ < (CharacterData.occupations.Length - 1)) {
					occ++;
				} else {
					occ = 1;
				}
				
				characterTesting.bigCharacter.character.occupation = CharacterData.occupations[occ][0];
				// Columns 1 and 2 of the row are parsed as successLevel and jobRarity, so they
				// must hold integers or int.Parse throws. The row is found again through the
				// dictionary from the new name.
				characterTesting.bigCharacter.character.successLevel = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][1]);
				characterTesting.bigCharacter.character.jobRarity = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][2]);
				characterTesting.TabOne();
				break;
			case 1:
				// Each hobby slot cycles on its own through the same interests table, so two slots
				// can end up holding the same interest.
				int hob1 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby1];
				if(hob1 < (CharacterData.interests.Length - 1)) {
					hob1++;
				} else {
					hob1 = 1;
				}
				
				characterTesting.bigCharacter.character.hobby1 = CharacterData.interests[hob1][0];
				characterTesting.TabTwo();
				break;
			case 2:
				int hob2 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby2];
				if(hob2 < (CharacterData.interests.Length - 1)) {
					hob2++;
				} else {
					hob2 = 1;
				}
				
				characterTesting.bigCharacter.character.hobby2 = CharacterData.interests[hob2][0];
				characterTesting.TabTwo();
				break;
			case 3:
				int hob3 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby3];
				if(hob3 < (CharacterData.interests.Length - 1)) {
					hob3++;
				} else {
					hob3 = 1;
				}
				
				characterTesting.bigCharacter.character.hobby3 = CharacterData.interests[hob3][0];
				characterTesting.TabTwo();
				break;
			case 4:
				// The guilty pleasure steps through the interests table as well, not a table of
				// its own.
				int g = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.guiltyPleasure];
				if(g < (CharacterData.interests.Length - 1)) {
					g++;
				} else {
					g = 1;
				}
				
				characterTesting.bigCharacter.character.guiltyPleasure = CharacterData.interests[g][0];
				characterTesting.TabFour();
				break;
			case 5:
				int bh = (int)CharacterData.badHabitDictionary[characterTesting.bigCharacter.character.badHabit];
				if(bh < (CharacterData.bad_habits.Length - 1)) {
					bh++;
				} else {
					bh = 1;
				}
				
				characterTesting.bigCharacter.character.badHabit = CharacterData.bad_habits[bh][0];
				characterTesting.TabFour();
				break;
			default: Debug.LogError("Error with featureNumber: " + featureNumber); break;
		}
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
	}

	/// <summary>
	/// Mirror of Up. It steps back one row, and from row 1 it wraps to the last row, Length-1; with
	/// 20 rows, row 1 goes to 19.
	/// </summary>
	public void Down(int featureNumber) {
		switch (featureNumber) {
			case 0:
				int occ = (int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation];
				if(occ > 1) {
					occ--;
				} else {
					occ = CharacterData.occupations.Length - 1;
				}
				
				characterTesting.bigCharacter.character.occupation = CharacterData.occupations[occ][0];
				characterTesting.bigCharacter.character.successLevel = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][1]);
				characterTesting.bigCharacter.character.jobRarity = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[characterTesting.bigCharacter.character.occupation]][2]);
				characterTesting.TabOne();
				break;
			case 1:
				int hob1 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby1];
				if(hob1 > 1) {
					hob1--;
				} else {
					hob1 = CharacterData.interests.Length - 1;
				}
				
				characterTesting.bigCharacter.character.hobby1 = CharacterData.interests[hob1][0];
				characterTesting.TabTwo();
				break;
			case 2:
				int hob2 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby2];
				if(hob2 > 1) {
					hob2--;
				} else {
					hob2 = CharacterData.interests.Length - 1;
				}
				
				characterTesting.bigCharacter.character.hobby2 = CharacterData.interests[hob2][0];
				characterTesting.TabTwo();
				break;
			case 3:
				int hob3 = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.hobby3];
				if(hob3 > 1) {
					hob3--;
				} else {
					hob3 = CharacterData.interests.Length - 1;
				}
				
				characterTesting.bigCharacter.character.hobby3 = CharacterData.interests[hob3][0];
				characterTesting.TabTwo();
				break;
			case 4:
				int g = (int)CharacterData.interestsDictionary[characterTesting.bigCharacter.character.guiltyPleasure];
				if(g > 1) {
					g--;
				} else {
					g = CharacterData.interests.Length - 1;
				}
				
				characterTesting.bigCharacter.character.guiltyPleasure = CharacterData.interests[g][0];
				characterTesting.TabFour();
				break;
			case 5:
				int bh = (int)CharacterData.badHabitDictionary[characterTesting.bigCharacter.character.badHabit];
				if(bh > 1) {
					bh--;
				} else {
					bh = CharacterData.bad_habits.Length - 1;
				}
				
				characterTesting.bigCharacter.character.badHabit = CharacterData.bad_habits[bh][0];
				characterTesting.TabFour();
				break;
			default: Debug.LogError("Error with featureNumber: " + featureNumber); break;
		}
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
	}
	
	/// <summary>
	/// The random occupation ignores jobStars and always draws a level from 0 to 3. Slots 1 to 3
	/// share one call that is passed the whole character rather than a slot number.
	/// </summary>
	public void RandomFeature(int featureNumber) {
		switch (featureNumber) {
			case 0:
				InterestOccupation.MakeOccupation(characterTesting.bigCharacter.character, UnityEngine.Random.Range(0, 4));
				characterTesting.TabOne();
				break;
			case 1:
			case 2:
			case 3:
				InterestOccupation.MakeInterests(characterTesting.bigCharacter.character);
				characterTesting.TabTwo();
				break;
			case 4:
				InterestOccupation.MakeGuiltyPleasure(characterTesting.bigCharacter.character);
				characterTesting.TabFour();
				break;
			case 5:
				InterestOccupation.MakeBadHabit(characterTesting.bigCharacter.character);
				characterTesting.TabFour();
				break;
			default: Debug.LogError("Error with featureNumber: " + featureNumber); break;
		}
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
	}
	
	/// <summary>
	/// Each personality toggle flips one flag, then reruns MakePersonalityPreferences on the
	/// character before the bio is redrawn, so the bio shows that call's result.
	/// </summary>
	public void ActiveButton() {
		characterTesting.bigCharacter.character.pActive = !characterTesting.bigCharacter.character.pActive;
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}

	public void ControlButton() {
		characterTesting.bigCharacter.character.pControl = !characterTesting.bigCharacter.character.pControl;
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}
	
	public void IntroButton() {
		characterTesting.bigCharacter.character.pIntro = !characterTesting.bigCharacter.character.pIntro;
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}
	
	public void OldButton() {
		characterTesting.bigCharacter.character.pOld = !characterTesting.bigCharacter.character.pOld;
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}

	public void RomButton() {
		characterTesting.bigCharacter.character.pRom = !characterTesting.bigCharacter.character.pRom;
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}
	
	/// <summary>
	/// The personality is created first and its preferences are built from it afterwards.
	/// </summary>
	public void RandomPersonalityButton() {
		CharacterPersonality.CreatePersonality(characterTesting.bigCharacter.character);
		CharacterPersonality.MakePersonalityPreferences(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabThree();
	}

	/// <summary>
	/// After the new birthday and horoscope, FillDetails and ResetClientData run before the bio is
	/// redrawn. SexualityButton uses the same pair after its change.
	/// </summary>
	public void HoroscopeButton() {
		CharacterPersonality.MakeBirthdayHoroscope(characterTesting.bigCharacter.character);
		characterTesting.bigCharacter.character.FillDetails();
		characterTesting.bigCharacter.character.ResetClientData();
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabOne();
	}

	/// <summary>
	/// Rerolls the eye preference and shows it on tab two, as HairButton does for hair colour.
	/// </summary>
	public void EyesButton() {
		LikesDislikes.EyePreference(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabTwo();
	}

	public void HairButton() {
		LikesDislikes.HairColourPreference(characterTesting.bigCharacter.character);
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
		characterTesting.TabTwo();
	}
	
	/// <summary>
	/// sexualityNumber cycles 0, 1, 2, 0, and any value above 2 also resets to 0. For genderNumber
	/// 0, sexuality 0 gives likesNumber 1 and sexuality 1 gives 0. For any other gender, 0 gives 0
	/// and 1 gives 1. Sexuality 2 gives 2 in both cases. For example, genderNumber 1 at sexuality 0
	/// steps to 1, so likesNumber becomes 1.
	/// </summary>
	public void SexualityButton() {
		if(characterTesting.bigCharacter.character.sexualityNumber < 2) {
			characterTesting.bigCharacter.character.sexualityNumber++;
		} else {
			characterTesting.bigCharacter.character.sexualityNumber = 0;
		}
		
		if(characterTesting.bigCharacter.character.genderNumber == 0) {
			if(characterTesting.bigCharacter.character.sexualityNumber == 0) {
				characterTesting.bigCharacter.character.likesNumber = 1;
			} else if(characterTesting.bigCharacter.character.sexualityNumber == 1) {
				characterTesting.bigCharacter.character.likesNumber = 0;
			} else {
				characterTesting.bigCharacter.character.likesNumber = 2;
			}
		} else {
			if(characterTesting.bigCharacter.character.sexualityNumber == 0) {
				characterTesting.bigCharacter.character.likesNumber = 0;
			} else if(characterTesting.bigCharacter.character.sexualityNumber == 1) {
				characterTesting.bigCharacter.character.likesNumber = 1;
			} else {
				characterTesting.bigCharacter.character.likesNumber = 2;
			}
		}
		
		// Unlike the other actions, this one redraws the bio without switching tabs.
		characterTesting.bigCharacter.character.FillDetails();
		characterTesting.bigCharacter.character.ResetClientData();
		characterTesting.bio.Populate(characterTesting.bigCharacter.character);
	}
}
