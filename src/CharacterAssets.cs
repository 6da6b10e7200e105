using UnityEngine;

/// <summary>
/// Random look selection. Each sheet's row 0 holds headers, so a returned asset index is a row
/// number of 1 or more and never the sheet's id column.
/// </summary>
public class CharacterAssets : ScriptableObject
{
	//returns index number of asset randomly chosen for the given feature
	public static int RandomiseCharacterAssets(int feature, Character character)
	{
		int selectedAssetIndex = 0;

		switch (feature)
		{
		case 0:
			//eye colour
			character.colour_eyes = Random.Range(1,CharacterData.colour_eyes.Length);
			selectedAssetIndex = character.colour_eyes;
			break;
		case 1:
			//eyes
			character.eyes = RandomGenderAsset(ref CharacterData.eyes, ref ProbabilityData.eyes, ref character);
			selectedAssetIndex = character.eyes;
			break;
		case 2:
			//skin
			character.colour_skin = RandomGenderAsset(ref CharacterData.colour_skin, ref ProbabilityData.colour_skin, ref character);
			selectedAssetIndex = character.colour_skin;
			break;
		case 3:
			//face
			character.face = RandomGenderAsset(ref CharacterData.faces, ref ProbabilityData.faces, ref character);
			selectedAssetIndex = character.face;
			break;
		case 4:
			//torso
			character.body = RandomGenderAsset(ref CharacterData.body, ref ProbabilityData.body, ref character);
			selectedAssetIndex = character.body;
			break;
		case 5:
			//nose
			character.nose = RandomGenderAsset(ref CharacterData.noses, ref ProbabilityData.noses, ref character);
			selectedAssetIndex = character.nose;
			break;
		case 6:
			//mouth
			character.mouth = RandomGenderAsset(ref CharacterData.mouths, ref ProbabilityData.mouths, ref character);
			selectedAssetIndex = character.mouth;
			break;
		case 7:
			//eyebrows
			character.eyebrows = RandomGenderAsset(ref CharacterData.eyebrows, ref ProbabilityData.eyebrows, ref character);
			selectedAssetIndex = character.eyebrows;
			break;
		case 8:
			//hair colour
			if(character.genderNumber == 0){
				character.colour_hair = RandomStereotypeAsset(ref CharacterData.colour_hair_male, ref ProbabilityData.colour_hair_male, ref character);
			}else{
				character.colour_hair = RandomStereotypeAsset(ref CharacterData.colour_hair_female, ref ProbabilityData.colour_hair_female, ref character);
			}
			selectedAssetIndex = character.colour_hair;
			break;
		case 9:
			//hair
			if(character.genderNumber == 0){
				character.hairstyle = RandomStereotypeAsset(ref CharacterData.hairstyles_male, ref ProbabilityData.hairstyles_male, ref character);
			}else{
				character.hairstyle = RandomStereotypeAsset(ref CharacterData.hairstyles_female, ref ProbabilityData.hairstyles_female, ref character);
			}
			selectedAssetIndex = character.hairstyle;
			break;
		case 10:
			//facial hair
			if(character.genderNumber == 0){
				character.facial_hair = RandomStereotypeAsset(ref CharacterData.facial_hair, ref ProbabilityData.facial_hair, ref character);
			}else{
				// Only genderNumber 0 gets facial hair. Everyone else is forced to index 0, the
				// header row, which stands for none.
				character.facial_hair = 0;
			}
			selectedAssetIndex = character.facial_hair;
			break;
		case 11:
			//make up
			if(character.genderNumber == 0){
				// Make-up is the mirror of facial hair: genderNumber 0 is forced to 0.
				character.make_up = 0;
			}else{
				character.make_up = RandomStereotypeAsset(ref CharacterData.make_up, ref ProbabilityData.make_up, ref character);
			}
			selectedAssetIndex = character.make_up;
			break;
		case 12:
			//inner clothing
			if(character.genderNumber == 0){
				character.clothing_inner = RandomStereotypeAsset(ref CharacterData.clothing_inner_male, ref ProbabilityData.clothing_inner_male, ref character);
			}else{
				character.clothing_inner = RandomStereotypeAsset(ref CharacterData.clothing_inner_female, ref ProbabilityData.clothing_inner_female, ref character);
			}
			selectedAssetIndex = character.clothing_inner;
			break;
		case 13:
			//outer clothing
			if(character.genderNumber == 0){
				character.clothing_outer = RandomStereotypeAsset(ref CharacterData.clothing_outer_male, ref ProbabilityData.clothing_outer_male, ref character);
			}else{
				character.clothing_outer = RandomStereotypeAsset(ref CharacterData.clothing_outer_female, ref ProbabilityData.clothing_outer_female, ref character);
			}
			selectedAssetIndex = character.clothing_outer;
			break;
		// Reads character.clothing_inner, so feature 12 must be picked before this one. Column 6
		// of the inner clothing row lists the allowed body accessories.
		case 14:
			//body accessory
			if(character.genderNumber == 0){
				character.accessories_body = RandomStereotypeAccessory(character.clothing_inner, 6, ref CharacterData.clothing_inner_male, ref CharacterData.accessories_body_male, ref CharacterData.clothesAccDictionaryMale, ref ProbabilityData.accessories_body_male, ref character);
			}else{
				character.accessories_body = RandomStereotypeAccessory(character.clothing_inner, 6, ref CharacterData.clothing_inner_female, ref CharacterData.accessories_body_female, ref CharacterData.clothesAccDictionaryFemale, ref ProbabilityData.accessories_body_female, ref character);
			}
			selectedAssetIndex = character.accessories_body;
			break;
		case 15:
			//hair accessory
			if (character.genderNumber == 0){
				character.accessories_hair = RandomStereotypeAccessory(character.hairstyle, 6, ref CharacterData.hairstyles_male, ref CharacterData.accessories_hair_male, ref CharacterData.hairAccDictionaryMale, ref ProbabilityData.accessories_hair_male, ref character);
			}else{
				character.accessories_hair = RandomStereotypeAccessory(character.hairstyle, 6, ref CharacterData.hairstyles_female, ref CharacterData.accessories_hair_female, ref CharacterData.hairAccDictionaryFemale, ref ProbabilityData.accessories_hair_female, ref character);
			}
			selectedAssetIndex = character.accessories_hair;
			break;
		case 16:
			//glasses
			if(character.genderNumber == 0){
				character.glasses = RandomStereotypeAsset(ref CharacterData.glasses_male, ref ProbabilityData.glasses_male, ref character);
			}else{
				character.glasses = RandomStereotypeAsset(ref CharacterData.glasses_female, ref ProbabilityData.glasses_female, ref character);
			}
			selectedAssetIndex = character.glasses;
			break;
		case 17:
			//earrings
			if(character.genderNumber == 0){
				character.earring = RandomStereotypeAsset(ref CharacterData.earrings_male, ref ProbabilityData.earrings_male, ref character);
			}else{
				character.earring = RandomStereotypeAsset(ref CharacterData.earrings_female, ref ProbabilityData.earrings_female, ref character);
			}
			selectedAssetIndex = character.earring;
			break;
		
		// Colour features read the item already chosen, so 18 to 23 must follow 13, 12, 14, 15, 16
		// and 17 respectively. Column 2 holds the colour list, except for body accessories, which
		// use column 3.
		case 18:
			//colour clothes outer
			if(character.genderNumber == 0){
				character.colour_clothes_outer = RandomAccessoryColour(character.clothing_outer, 2, ref CharacterData.clothing_outer_male, true, ref character);
			}else{
				character.colour_clothes_outer = RandomAccessoryColour(character.clothing_outer, 2, ref CharacterData.clothing_outer_female, false, ref character);
			}
			selectedAssetIndex = character.colour_clothes_outer;
			break;
		
		case 19:
			//colour clothes inner
			if(character.genderNumber == 0){
				character.colour_clothes_inner = RandomAccessoryColour(character.clothing_inner, 2, ref CharacterData.clothing_inner_male, true, ref character);
			}else{
				character.colour_clothes_inner = RandomAccessoryColour(character.clothing_inner, 2, ref CharacterData.clothing_inner_female, false, ref character);
			}
			selectedAssetIndex = character.colour_clothes_inner;
			break;
			
		// Body accessories keep their colour list in column 3, not column 2.
		case 20:
			//colour clothes accessory
			if(character.genderNumber == 0){
				character.colour_clothes_accessory = RandomAccessoryColour(character.accessories_body, 3, ref CharacterData.accessories_body_male, true, ref character);
			}else{
				character.colour_clothes_accessory = RandomAccessoryColour(character.accessories_body, 3, ref CharacterData.accessories_body_female, false, ref character);
			}
			selectedAssetIndex = character.colour_clothes_accessory;
			break;
			
		case 21:
			//colour hair accessory
			if(character.genderNumber == 0){
				character.colour_hair_accessory = RandomAccessoryColour(character.accessories_hair, 2, ref CharacterData.accessories_hair_male, true, ref character);
			}else{
				character.colour_hair_accessory = RandomAccessoryColour(character.accessories_hair, 2, ref CharacterData.accessories_hair_female, false, ref character);
			}
			selectedAssetIndex = character.colour_hair_accessory;
			break;
			
		case 22:
			//colour glasses
			if(character.genderNumber == 0){
				character.colour_glasses = RandomAccessoryColour(character.glasses, 2, ref CharacterData.glasses_male, true, ref character);
			}else{
				character.colour_glasses = RandomAccessoryColour(character.glasses, 2, ref CharacterData.glasses_female, false, ref character);
			}
			selectedAssetIndex = character.colour_glasses;
			break;
		
		case 23:
			//colour earring
			if(character.genderNumber == 0){
				character.colour_earring = RandomAccessoryColour(character.earring, 2, ref CharacterData.earrings_male, true, ref character);
			}else{
				character.colour_earring = RandomAccessoryColour(character.earring, 2, ref CharacterData.earrings_female, false, ref character);
			}
			selectedAssetIndex = character.colour_earring;
			break;
			
		default:
			Debug.LogError("Error with character asset number");
			selectedAssetIndex = -1;
			break;
		}
		
		return selectedAssetIndex;
	}
	
	
	
	//gets number of different options there are for each colour accessory
	public static int GetNumberOfColoursForAccessory(int feature, Character character)
	{
		
		switch (feature)
		{
		case 18:
			//colour clothes outer
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.clothing_outer, 2, ref CharacterData.clothing_outer_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.clothing_outer, 2, ref CharacterData.clothing_outer_female, false, ref character);
			}
		case 19:
			//colour clothes inner
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.clothing_inner, 2, ref CharacterData.clothing_inner_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.clothing_inner, 2, ref CharacterData.clothing_inner_female, false, ref character);
			}
		case 20:
			//colour clothes accessory
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.accessories_body, 3, ref CharacterData.accessories_body_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.accessories_body, 3, ref CharacterData.accessories_body_female, false, ref character);
			}
		case 21:
			//colour hair accessory
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.accessories_hair, 2, ref CharacterData.accessories_hair_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.accessories_hair, 2, ref CharacterData.accessories_hair_female, false, ref character);
			}
		case 22:
			//colour glasses
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.glasses, 2, ref CharacterData.glasses_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.glasses, 2, ref CharacterData.glasses_female, false, ref character);
			}
		case 23:
			//colour earring
			if(character.genderNumber == 0){
				return NumberOfColoursForAccessory(character.earring, 2, ref CharacterData.earrings_male, true, ref character);
			}else{
				return NumberOfColoursForAccessory(character.earring, 2, ref CharacterData.earrings_female, false, ref character);
			}
			
		default:
			Debug.LogError("Error with character asset number");
			return 0;
		}
	}







	//function takes the string 2d array for the asset type, its associated probability array and the character, which is stored as an object which includes everything about the character, and finds a randomly selected asset, based on the probability gender assignment for the character presented as the gender index number (male = 0, female = 1) (returns the row number of the asset, which is its index number in the array, not the asset id column). Currently only using gendernumber for generation
	private static int RandomGenderAsset(ref string[][] assetName, ref int[][] probability, ref Character character)
	{
		//array to hold selected inxes
		int[] tempArray = new int[1000];
		int tempIndex = 0;
		
		// Row 0 holds headers and is never a candidate. probability must have at least as many
		// rows as assetName.
		for(int i = 1; i < assetName.Length; i++){ 					//start at 1 which is array of row headers, end is one less than length since array is 0 index
			int tempVal = probability[i][character.genderNumber];	//get probability based on gender of character
			if(tempVal > 0){											//if probability is greater than 0
				for(int j = 0; j < tempVal; j++){						//add value based on probability as many times as probability value says
					tempArray[tempIndex] = i;								//save that value in the array
					tempIndex ++;
				}
			}
		}
		
		// When every weight is 0 or less, tempIndex stays 0. Random.Range(0,0) then returns 0, so
		// the result is 0, the header row.
		int randomIndex = tempArray[Random.Range(0, tempIndex)];		//get random value from array based on the probability range

		return randomIndex;											//return random value
	}

	
	
	
	
	//function takes the string 2d array for the asset type, its associated probability array and the character, which is stored as an object which includes everything about the character, and finds a randomly selected asset, based on the probability preference assignment for the character presented as the preference index number (guy = 0, gentleClever = 1, gentleStupid = 2, douche = 3, aggroClever = 4, aggroStupid = 5) (returns the row number of the asset, which is its index number in the array, not the asset id column)
	public static int RandomStereotypePreference(string[][] assetName, int[][] probability, Character character)
	{
		//array to hold selected inxes
		int[] tempArray = new int[1000];
		int tempIndex = 0;
		
		for(int i = 1; i < assetName.Length; i++){ 					//start at 1 which is array of row headers, end is one less than length since array is 0 index
			int tempVal = probability[i][character.stereotypeNumber];	//get probability based on stereotype of character
			if(tempVal > 0){											//if probability is greater than 0
				for(int j = 0; j < tempVal; j++){						//add value based on probability as many times as probability value says
					tempArray[tempIndex] = i;								//save that value in the array
					tempIndex ++;
				}
			}
		}
		
		int randomIndex = tempArray[Random.Range(0, tempIndex)];		//get random value from array based on the probability range

		return randomIndex;											//return random value
	}







	
	//function takes the string 2d array for the asset type, its associated probability array and the character, which is stored as an object which includes everything about the character, and finds a randomly selected asset, based on the probability stereotype assignment for the character presented as the stereotype index number (returns the row number of the asset, which is its index number in the array, not the asset id column)
	private static int RandomStereotypeAsset(ref string[][] assetName, ref int[][] probability, ref Character character)
	{
		//array to hold selected inxes
		int[] tempArray = new int[1000];
		int tempIndex = 0;
		
		for(int i = 1; i < assetName.Length; i++){ 					//start at 1 which is array of row headers, end is one less than length since array is 0 index
			int tempVal = probability[i][character.stereotypeNumber];	//get probability based on stereotype of character
			if(tempVal > 0){											//if probability is greater than 0
				for(int j = 0; j < tempVal; j++){						//add value based on probability as many times as probability value says
					tempArray[tempIndex] = i;								//save that value in the array
					tempIndex ++;
				}
			}
		}
		
		int randomIndex = tempArray[Random.Range(0, tempIndex)];		//get random value from array based on the probability range

		return randomIndex;											//return random value
	}
	
	
	
	//hair length based on whether it is on male or female head (which is already applied)
	public static void RandomizeCharacterHairLength(Character character, bool shortHair){
		if(character.genderNumber == 0){
			character.hairstyle = RandomStereotypeHairstyleLength(ref CharacterData.hairstyles_male, ref ProbabilityData.hairstyles_male, character, shortHair);
		}else{
			character.hairstyle = RandomStereotypeHairstyleLength(ref CharacterData.hairstyles_female, ref ProbabilityData.hairstyles_female, character, shortHair);
		}
	}
	
	//picks a hairstyle of the requested length, weighted by the stereotype probability
	private static int RandomStereotypeHairstyleLength(ref string[][] assetName, ref int[][] probability, Character character, bool shorthair)
	{
		//array to hold selected inxes
		int[] tempArray = new int[1000];
		int tempIndex = 0;
		
		for(int i = 1; i < assetName.Length; i++){ 					//start at 1 which is array of row headers, end is one less than length since array is 0 index
			int tempVal = probability[i][character.stereotypeNumber];	//get probability based on stereotype of character
			// Column 5 must hold exactly "short" or "long", compared with case. Rows with any
			// other text are never picked.
			if((shorthair == true && assetName[i][5] == "short") || (shorthair == false && assetName[i][5] == "long")){
				if(tempVal > 0){											//if probability is greater than 0
					for(int j = 0; j < tempVal; j++){						//add value based on probability as many times as probability value says
						tempArray[tempIndex] = i;								//save that value in the array
						tempIndex ++;
					}
				}
			}
		}
		
		// If no row of the requested length has a positive weight, this returns 0, the header row.
		int randomIndex = tempArray[Random.Range(0, tempIndex)];		//get random value from array based on the probability range
		
		return randomIndex;											//return random value
	}




	
	//function picks accessories, takes the index of the parent object (like a shirt), the column number where the valid indexes are stored for the linked accessory, the accessory array, that hashtable that converts the string index to integer, the probability dictionary for the stereotype, the character, and finds a randomly selected accessory, based on the stereotype for the character. 
		
	private static int RandomStereotypeAccessory(int parentIndex, int accessoryColumn, ref string[][] parentSheet, ref string[][] accessorySheet, ref System.Collections.Hashtable accessoryDictionary, ref int[][] accessoryProbability, ref Character character)
	{
		//split string into array since we are expecting multiple values
		string[] tempStr = parentSheet[parentIndex][accessoryColumn].Split(new char[] {"/"[0]}); 
		
		//if string had multiple options
		if(tempStr.Length > 1){
			int[] tempArray = new int[1000];
			int tempIndex = 0;

			//get probability of first element, based on stereotype, save and loop again, and get for second item and save, etc
			for(int i = 0; i < tempStr.Length; i++){						
				// The weight is looked up on the accessory row, not the parent row, so the same
				// accessory can appear under several parents with the same weight.
				int tempVal = accessoryProbability[(int)accessoryDictionary[tempStr[i]]][character.stereotypeNumber];		//get probability for accessory item that we are up to in the parent string and this stereotype
				if(tempVal > 0){
					for(int j = 0; j < tempVal; j++){
						tempArray[tempIndex] = (int)accessoryDictionary[tempStr[i]];		//save it to the array as many times as probability says, this takes string and converts to int using the lookup table
						tempIndex ++;
					}
				}
			}
			
			//get random value from available choices based on probability
			int randomIndex = tempArray[Random.Range(0, tempIndex)];
			return randomIndex;
		}else{
			//otherwise select static value
			return 1;
		}
	}




	/// <summary>
	/// Picks a colour row for the chosen item from the "/"-separated ids in colourColumn. The male
	/// flag selects the male or female colour dictionary and weight table, independently of the
	/// sheet passed in.
	/// </summary>
	private static int RandomAccessoryColour(int accessoryIndex, int colourColumn, ref string[][] accessorySheet, bool male, ref Character character)
	{
		//split string into array since we are expecting multiple values
		string[] tempStr = accessorySheet[accessoryIndex][colourColumn].Split(new char[] {"/"[0]}); 
		
		//if string had multiple options
		if(tempStr.Length > 1){
			int[] tempArray = new int[1000];
			int tempIndex = 0;

			//get probability of first element, based on stereotype, save and loop again, and get for second item and save, etc
			for(int i = 0; i < tempStr.Length; i++){	
				int tempVal = 0;
				if(male){
					tempVal = ProbabilityData.colour_clothes_male[(int)CharacterData.colourDictionaryMale[tempStr[i]]][character.stereotypeNumber];		//get probability for colour item that we are up to in the parent string and this stereotype
				}else{
					tempVal = ProbabilityData.colour_clothes_female[(int)CharacterData.colourDictionaryFemale[tempStr[i]]][character.stereotypeNumber];
				}					
				if(tempVal > 0){
					for(int j = 0; j < tempVal; j++){
						if(male){
							tempArray[tempIndex] = (int)CharacterData.colourDictionaryMale[tempStr[i]];		//save it to the array as many times as probability says, this takes string and converts to int using the lookup table
						}else{
							tempArray[tempIndex] = (int)CharacterData.colourDictionaryFemale[tempStr[i]];
						}
						tempIndex ++;
					}
				}
			}
			
			//get random value from available choices based on probability
			int randomIndex = tempArray[Random.Range(0, tempIndex)];
			return randomIndex;
		}else{
			//otherwise select static value since that object only has one option for colour
			return 1;
		}
	}
	
	//count number of colours available in an accessory for a given character
	private static int NumberOfColoursForAccessory(int accessoryIndex, int colourColumn, ref string[][] accessorySheet, bool male, ref Character character){
		string[] tempStr = accessorySheet[accessoryIndex][colourColumn].Split(new char[] {"/"[0]});
		
		//if string had multiple options
		if(tempStr.Length > 1){
			int numberAvailable = 0;
			
			//get probability of first element, based on stereotype, save and loop again, and get for second item and save, etc
			for(int i = 0; i < tempStr.Length; i++){	
				int tempVal = 0;
				if(male){
					tempVal = ProbabilityData.colour_clothes_male[(int)CharacterData.colourDictionaryMale[tempStr[i]]][character.stereotypeNumber];		//get probability for colour item that we are up to in the parent string and this stereotype
				}else{
					tempVal = ProbabilityData.colour_clothes_female[(int)CharacterData.colourDictionaryFemale[tempStr[i]]][character.stereotypeNumber];
				}					
				if(tempVal > 0){
					// Negative weights add nothing, the same as in the pick, so the count matches
					// the size of the pool RandomAccessoryColour would build.
					for(int j = 0; j < tempVal; j++){
						numberAvailable ++;
					}
				}
			}
			
			return numberAvailable;
		}else{
			//otherwise that object only has one option for colour
			return 0;
		}
	}		


}
