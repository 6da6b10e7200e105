using UnityEngine;

/// <summary>
/// Builds the fixed host character with hand-set appearance, tastes and personality.
/// </summary>
public class KittyGenerator {

	public KittyGenerator () {
	
	
	
	}

	/// <summary>
	/// The occupation, interest and bad-habit row numbers index the loaded CSV tables directly. If
	/// rows are added or reordered, these picks change.
	/// </summary>
	public Character GenerateKittyCharacter() {
	
		Character c = ScriptableObject.CreateInstance<Character>();

		//Holds general information assosciated with Character
		c.genderNumber = 1;
		c.sexualityNumber = 2;
		c.stereotypeNumber = 7;
		c.likesNumber = 2;
		c.firstName = "Kitty";
		c.lastName = "Powers";
		c.birthdayMonth = 6;
		c.birthdayDay = 6;
		c.horoscopeNumber = 2;
		c.face = 8;
		c.body = 2;
		c.nose = 5;
		c.colour_skin = 2;
		
		//Holds the hair assosciated with our character
		c.hairstyle = 227;
		c.accessories_hair = 27;
		c.colour_hair = 1;
		c.make_up = 4;
		c.eyebrows = 3;
		
		//Holds the eyes that associate with our character
		c.eyes = 13;
		c.colour_eyes = 2;

		//Holds the mouth that associates with our character
		c.mouth = 3;

		//Holds the colours for the clothes
		c.colour_clothes_inner = 24;
		c.clothing_inner = 26;
		c.clothing_outer = 36;
		c.colour_clothes_outer = 1;
		
		// For the accessories
		c.accessories_body = 35;
		c.colour_clothes_accessory = 24;

		c.earring = 17;
		c.colour_earring = 24;
		
		c.accessories_hair = 27;
		c.colour_hair_accessory = 1;
		
		c.glasses = 10;
		c.colour_glasses = 3;
		
		c.occupation = CharacterData.occupations [458] [0];

		// The success level and job rarity are set by hand rather than read from the occupation
		// row.
		c.successLevel = 4;
		c.jobRarity = 3;

		c.hobby1 = CharacterData.interests [439] [0];
		c.hobby2 = CharacterData.interests [475] [0];
		c.hobby3 = CharacterData.interests [436] [0];
		
		c.hairColourPreference = 2;
		c.eyeColourPreference = 3;
		
		c.pActive = false;
		c.pControl = true;
		c.pIntro = false;
		c.pRom = false;
		c.pOld = false;

		c.horoscopeBelief = true;
		c.vegetarian = false;
		c.fussyEater = true;
		c.impressedByMoney = true;
		c.likesSameOutfit = false;
		c.guiltyPleasure = CharacterData.interests [528] [0];
		c.badHabit = CharacterData.bad_habits[7] [0];
		c.speechVoice = 1;

		// Call FillDetails and ResetClientData only after every field is set, so they see the
		// final values.
		c.FillDetails ();
		c.ResetClientData ();
		
		return c;

	}

}
