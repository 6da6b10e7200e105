/*
 * Scores a subject character from a judge character's point of view, using the spreadsheet tables
 * in CharacterData and ConversationData. ScoreHobby and ScoreJob look up single cells by the
 * judge's stereotype column. The hair, face and clothes scorers each build a ten-slot array of
 * weighted values from the subject's appearance and find the indices tied for the highest value.
 * Each such index i selects row i + 1 of stereotype_preferences, and the judge's most favourable
 * score among those rows is returned. Those three methods also overwrite the shared static
 * stereotypeList with their tied indices.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class CharacterScoring {

	/// <summary>
	/// Holds the boxed int indices tied for the maximum in the most recent hair, face or clothes
	/// scoring. Each of those calls replaces the list.
	/// </summary>
	public static ArrayList stereotypeList;

	/// <summary>
	/// Scores the hobby from -2 to 2
	/// </summary>
	/// <returns>The hobby.</returns>
	/// <param name="hobby">Hobby.</param>
	/// <param name="judging">Judging.</param>
	public static int ScoreHobby(string hobby, Character judging){
		// Interest columns are offset by one from the stereotype number. The parsed cell is
		// returned as it is, with no clamping.
		int stereoNumber = judging.stereotypeNumber + 1;
		int score = int.Parse(CharacterData.interests[(int)CharacterData.interestsDictionary[hobby]][stereoNumber]);
		return score;
	}
	
	public static int ScoreJob (string job, Character judging){
		// Occupation columns start three past the stereotype number, and column 1 holds the job's
		// status value.
		int stereoNumber = judging.stereotypeNumber + 3;
		int successCol = 1;
		int score = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[job]][stereoNumber]);
		int status = int.Parse(CharacterData.occupations[(int)CharacterData.occupationDictionary[job]][successCol]);
		// The status gap between the job and the judge shifts the raw score, and the result is
		// clamped to -2..2. For example, score 1, status 4 and successLevel 2 give 1 + 2 = 3,
		// which is clamped to 2.
		int jobScore = score + (status - judging.successLevel);
		if (jobScore > 2){
			jobScore = 2;
		}else if(jobScore < -2){
			jobScore = -2;
		}
		return jobScore;
	}

	/// <summary>
	/// Combines the subject's hairstyle and hair colour rows per slot, using the male or female
	/// tables according to genderNumber.
	/// </summary>
	public static int ScoreHairstyle (Character judge, Character subject){
		
		//Getting the subject's hair(1 to 9), hair colour(0 to 10)
		float[] hairList = new float[10];

		//These are the starting columns in the spreadsheet
		int hairstyleStart = 8;
		int hairColourStart = 4;
		
		for (int i = 0; i <  10; i++){
			//Figuring out the score for the hairstyles:
			if (subject.genderNumber == (int)Gender.Male){
				hairList[i] = float.Parse(CharacterData.hairstyles_male[subject.hairstyle][hairstyleStart + i]);
				// Colour counts one tenth as much as style. For example, a style cell of 2 and a
				// colour cell of 5 give 2.5.
				hairList[i] += float.Parse(CharacterData.colour_hair_male[subject.colour_hair][hairColourStart+i])/10;
			}else{
				hairList[i] = float.Parse(CharacterData.hairstyles_female[subject.hairstyle][hairstyleStart + i]);
				hairList[i] += float.Parse(CharacterData.colour_hair_female[subject.colour_hair][hairColourStart+i])/10;
			}
		}
		
		//Now sift through the above list for values that matter:
		stereotypeList = new ArrayList();
		for (int i = 0; i < 10; i++){
			// Every index equal to the maximum is kept, so ties bring in several stereotypes.
			if (hairList[i] == hairList.Max()){
				stereotypeList.Add(i);
			}
		}

		//Find the max Value for all of the stereotypes that are in the list:
		int maxValue = -2;
		// Starting at -2 means the result is never below -2. Among tied stereotypes, the judge's
		// highest preference wins.
		foreach(int i in stereotypeList){
			int scoreValue = int.Parse(ConversationData.stereotype_preferences[i+1][judge.stereotypeNumber + 1]);
			if (scoreValue > maxValue){
				maxValue = scoreValue;
			}
		}
		
		return maxValue;	
	}
	
	/// <summary>
	/// Scores facial hair for males and make-up for females, with the same tie-and-maximum
	/// selection used for hair.
	/// </summary>
	public static int ScoreFace (Character judge, Character subject){
		
		float[] faceList = new float[10];

		//The starting column in the spreadsheet
		int preferencesStart = 7;
		
		for (int i = 0; i < 10; i++){
			if (subject.genderNumber == (int)Gender.Male){
				//Male facial hair/make up(last element count: 11):
				faceList[i] = float.Parse(CharacterData.facial_hair[subject.facial_hair][preferencesStart + i]);
			}else{
				faceList[i] = float.Parse(CharacterData.make_up[subject.make_up][preferencesStart + i]);
			}
		}
		

		// && binds tighter than ||, so this reads as (male with facial_hair 1) or (female with
		// make_up 1). In either case the table values are replaced by the ratios from
		// ScoreCleanFace.
		if (subject.genderNumber == (int)Gender.Male && subject.facial_hair == 1 ||
		             subject.genderNumber == (int)Gender.Female && subject.make_up == 1){
			faceList = ScoreCleanFace(judge, subject);
		}
		
		//Now sift through the above list for values that matter:
		stereotypeList = new ArrayList();
		for (int i = 0; i < 10; i++){
			if (faceList[i] == faceList.Max()){
				stereotypeList.Add(i);
			}
		}
		
		//Find the max Value for all of the stereotypes that are in the list:
		int maxValue = -2;
		foreach(int i in stereotypeList){
			int scoreValue = int.Parse(ConversationData.stereotype_preferences[i+1][judge.stereotypeNumber + 1]);
			if (scoreValue > maxValue){
				maxValue = scoreValue;
			}
		}
		
		return maxValue;	
	}
	
	/// <summary>
	/// For each of the ten columns, compares row 1 with the sum of rows 1 to the end and returns 2,
	/// 1 or 0. The judge parameter is not read.
	/// </summary>
	private static float[] ScoreCleanFace(Character judge, Character subject){
		
		int preferencesStart = 7;
		float[] clean = new float[10];
		//Male Calculations:
		if (subject.genderNumber == (int)Gender.Male){
			for (int i = 0; i < 10; i++){
				float total = float.Parse(CharacterData.facial_hair[1][preferencesStart + i]);
				float otherTotal = 0f;		
				// The sum starts at row 1, so it includes row 1's own value and leaves out row 0.
				for (int j = 1; j < CharacterData.facial_hair.Length; j++){
					otherTotal = otherTotal + float.Parse(CharacterData.facial_hair[j][preferencesStart + i]);
				}
				// For example, row 1 = 2 with a column total of 6 gives a ratio of 0.33, which
				// scores 1. If the column totals zero and row 1 is zero, float division gives NaN,
				// every comparison fails and the slot gets 0.
				float ratio = total/otherTotal;
				
				if (ratio > 0.5f){
					clean[i] = 2;
				}else if (ratio > 0.25f){
					clean[i] = 1;
				}else{
					clean[i] = 0;
				}
			}
		}else{
			for (int i = 0; i < 10; i++){
				float total = float.Parse(CharacterData.make_up[1][preferencesStart + i]);
				float otherTotal = 0f;		
				for (int j = 1; j < CharacterData.make_up.Length; j++){
					otherTotal = otherTotal + float.Parse(CharacterData.make_up[j][preferencesStart + i]);
				}
				float ratio = total/otherTotal;
				
				if (ratio > 0.5f){
					clean[i] = 2;
				}else if (ratio > 0f){
					clean[i] = 1;
				}else{
					clean[i] = 0;
				}
			}
		}
		
		return clean;	
	}

	/// <summary>
	/// Adds up weighted values for up to six worn items and their colours per slot, then applies
	/// the same tie-and-maximum selection as the other visual scorers.
	/// </summary>
	public static int ScoreClothes (Character judge, Character subject){
		
		//Getting the subject's clothes, accessories, colours, hair, facial hair and earings 
		//Outer Clothes, Inner clothes, accessories, hair, facial hair, earring, glasses
		float[] outer = new float[10];
		float[] inner = new float[10];
		float[] acsBody = new float[10];
		float[] acsHair = new float[10];
		float[] earring = new float[10];
		float[] glasses = new float[10];

		float[] colorOuter = new float[10];
		float[] colorInner = new float[10];
		float[] colorAcsBody = new float[10];
		float[] colorAcsHair = new float[10];
		float[] colorEarring = new float[10];
		float[] colorGlasses = new float[10];
		float[] totalClothes = new float[10];

		//Clothing hard coded to be in spreadsheet columns 7-16:
		int clothingCol = 7;
		
		//Accessories hard coded to be on spreadsheet columns 8-17:
		int acsCol = 8;
		
		//Colors hard coded to be on spreadsheet columns 4-13:
		int colCol = 4;
		
		for (int j = 0; j < 10; j++){
			if (subject.genderNumber == (int)Gender.Male){
				//Outer Clothes:
				if (CharacterData.clothing_outer_male[subject.clothing_outer][0] == "null"){
					outer[j] = 0f;
					colorOuter[j] = 0f;
				}else{
					// An item whose row starts with the text "null" adds 0 for both the item and
					// its colour. Outer and inner clothing count at full weight and their colours
					// at one tenth.
					outer[j] = float.Parse(CharacterData.clothing_outer_male[subject.clothing_outer][clothingCol+j]);
					colorOuter[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_clothes_outer][colCol+j])/10;
				}
				
				
				//Inner Clothes:
				if (CharacterData.clothing_inner_male[subject.clothing_inner][0] == "null"){
					inner[j] = 0f;
					colorInner[j] = 0f;
				}else{
					// Inner clothing reads from the column block starting at 8, the same block as
					// body accessories, not the block starting at 7 used for outer clothing.
					inner[j] = float.Parse(CharacterData.clothing_inner_male[subject.clothing_inner][acsCol+j]);
					colorInner[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_clothes_inner][colCol+j])/10;
				}
				
				//Body Accessory:
				if (CharacterData.accessories_body_male[subject.accessories_body][0] == "null"){
					acsBody[j] = 0f;
					colorAcsBody[j] = 0f;
				}else{
					// Body and hair accessories and earrings count at half weight, and their
					// colours at one twentieth.
					acsBody[j] = float.Parse(CharacterData.accessories_body_male[subject.accessories_body][acsCol+j])/2;
					colorAcsBody[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_clothes_accessory][colCol+j])/20;
				}
				
				//Hair Accessory:
				if (CharacterData.accessories_hair_male[subject.accessories_hair][0] == "null"){
					acsHair[j] = 0f;
					colorAcsHair[j] = 0f;
				}else{
					acsHair[j] = float.Parse(CharacterData.accessories_hair_male[subject.accessories_hair][clothingCol+j])/2;
					colorAcsHair[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_hair_accessory][colCol+j])/20;
				}
				
				if (CharacterData.earrings_male[subject.earring][0] == "null"){
					earring[j] = 0f;
					colorEarring[j] = 0f;
				}else{
					earring[j] = float.Parse(CharacterData.earrings_male[subject.earring][clothingCol+j])/2;
					colorEarring[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_earring][colCol+j])/20;
				}
				
				if (CharacterData.glasses_male[subject.glasses][0] == "null"){
					glasses[j] = 0f;
					colorGlasses[j] = 0f;
				}else{
					// Glasses count at one tenth, and their colour at one twentieth.
					glasses[j] = float.Parse(CharacterData.glasses_male[subject.glasses][clothingCol+j])/10;
					colorGlasses[j] = float.Parse(CharacterData.colour_clothes_male[subject.colour_glasses][colCol+j])/20;
				}
				
			}else{
				//Outer Clothes:
				if (CharacterData.clothing_outer_female[subject.clothing_outer][0] == "null"){
					outer[j] = 0f;
					colorOuter[j] = 0f;
				}else{
					outer[j] = float.Parse(CharacterData.clothing_outer_female[subject.clothing_outer][clothingCol+j]);
					colorOuter[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_clothes_outer][colCol+j])/10;
				}
				
				
				//Inner Clothes:
				if (CharacterData.clothing_inner_female[subject.clothing_inner][0] == "null"){
					inner[j] = 0f;
					colorInner[j] = 0f;
				}else{
					inner[j] = float.Parse(CharacterData.clothing_inner_female[subject.clothing_inner][acsCol+j]);
					colorInner[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_clothes_inner][colCol+j])/10;
				}
				
				//Body Accessory:
				if (CharacterData.accessories_body_female[subject.accessories_body][0] == "null"){
					acsBody[j] = 0f;
					colorAcsBody[j] = 0f;
				}else{
					acsBody[j] = float.Parse(CharacterData.accessories_body_female[subject.accessories_body][acsCol+j])/2;
					colorAcsBody[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_clothes_accessory][colCol+j])/20;
				}
				
				//Hair Accessory:
				if (CharacterData.accessories_hair_female[subject.accessories_hair][0] == "null"){
					acsHair[j] = 0f;
					colorAcsHair[j] = 0f;
				}else{
					acsHair[j] = float.Parse(CharacterData.accessories_hair_female[subject.accessories_hair][clothingCol+j])/2;
					colorAcsHair[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_hair_accessory][colCol+j])/20;
				}

				if (CharacterData.earrings_female[subject.earring][0] == "null"){
					earring[j] = 0f;
					colorEarring[j] = 0f;
				}else{
					earring[j] = float.Parse(CharacterData.earrings_female[subject.earring][clothingCol+j])/2;
					colorEarring[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_earring][colCol+j])/20;
				}
				
				if (CharacterData.glasses_female[subject.glasses][0] == "null"){
					glasses[j] = 0f;
					colorGlasses[j] = 0f;
				}else{
					glasses[j] = float.Parse(CharacterData.glasses_female[subject.glasses][clothingCol+j])/10;
					colorGlasses[j] = float.Parse(CharacterData.colour_clothes_female[subject.colour_glasses][colCol+j])/20;
				}
			}
			
			// For example, outer 2 with colour 5 adds 2.5, and a body accessory of 2 with colour 4
			// adds 1.2, giving a slot total of 3.7.
			totalClothes[j] = outer[j] + colorOuter[j] + inner[j] + colorInner[j] + acsBody[j] + colorAcsBody[j] 
				+ acsHair[j] + colorAcsHair[j] + glasses[j] + colorGlasses[j] + earring[j] + colorEarring[j];	
		}
		
		//Now sift through the above list for values that matter:
		stereotypeList = new ArrayList();
		for (int i = 0; i < 10; i++){
			// Every index tied for the highest total goes into the shared list for the judge's
			// preference lookup below.
			if (totalClothes[i] == totalClothes.Max()){
				stereotypeList.Add(i);
			}
		}
		
		//Find the max Value for all of the stereotypes that are in the list:
		int maxValue = -2;
		foreach(int i in stereotypeList){
			int scoreValue = int.Parse(ConversationData.stereotype_preferences[i+1][judge.stereotypeNumber + 1]);
			if (scoreValue > maxValue){
				maxValue = scoreValue;
			}
		}
		
		return maxValue;	
	}


}
