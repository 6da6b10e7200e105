/*
 * Randomly assigns a character's hair-colour and eye-colour preferences, writing the chosen
 * indices onto the Character passed in. The hair-colour table comes from the gender the character
 * likes; when that value is neither fixed case, a ToolBox.RandomBool flip chooses between the male
 * and female tables. HairLengthPreference branches the same way on likesText, but returns a string
 * from the chosen hairstyle row instead of storing it.
 */
using UnityEngine;

public class LikesDislikes : MonoBehaviour
{
	public static void CreatePreferences(Character character)
	{
		// Hair colour is assigned before eye colour, and neither pick reads the other's result.
		HairColourPreference(character);
		EyePreference(character);
	}
	
	/// <summary>
	/// Picks a hairstyle row with RandomStereotypePreference from the table for the liked gender
	/// and returns column 5 of that row. A likesText other than "Men" or "Women" takes the else
	/// branch, which picks the table by ToolBox.RandomBool.
	/// </summary>
	static string HairLengthPreference(Character character)
	{
		if(character.likesText == "Men")
		{
			int hairstyleID = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_male, ProbabilityData.hairstyles_male, character);
			return CharacterData.hairstyles_male[hairstyleID][5];
		}
		else if(character.likesText == "Women")
		{
			int hairstyleID = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_female, ProbabilityData.hairstyles_female, character);
			return CharacterData.hairstyles_female[hairstyleID][5];
		}
		else
		{
			bool random = ToolBox.RandomBool();
			if(random)
			{
				int hairstyleID = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_male, ProbabilityData.hairstyles_male, character);
				return CharacterData.hairstyles_male[hairstyleID][5];
			}
			else
			{
				int hairstyleID = CharacterAssets.RandomStereotypePreference(CharacterData.hairstyles_female, ProbabilityData.hairstyles_female, character);
				return CharacterData.hairstyles_female[hairstyleID][5];
			}
		}
	}
	
	public static void HairColourPreference(Character character)
	{
		// likesNumber 0 picks the male hair-colour tables and 1 the female ones. Any other value,
		// such as 2, flips between them on each call, so repeated calls can draw from different
		// tables.
		if(character.likesNumber == 0)
		{
			character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_male, ProbabilityData.colour_hair_male, character);
		}
		else if(character.likesNumber == 1)
		{
			character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_female, ProbabilityData.colour_hair_female, character);
		}
		else
		{
			bool male = ToolBox.RandomBool();
			if(male)
			{
				character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_male, ProbabilityData.colour_hair_male, character);
			}
			else
			{
				character.hairColourPreference = CharacterAssets.RandomStereotypePreference(CharacterData.colour_hair_female, ProbabilityData.colour_hair_female, character);
			}
		}
	}
	
	public static void EyePreference(Character character)
	{
		// The integer overload of Random.Range excludes its upper bound, so index 0 is never
		// chosen: with a Length of 5 the result is 1 to 4.
		character.eyeColourPreference = UnityEngine.Random.Range(1, CharacterData.colour_eyes.Length);
	}
}
