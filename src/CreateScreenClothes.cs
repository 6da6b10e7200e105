/*
 * Lets the player step through inner and outer clothing items and their colours on
 * createFlow.playerCharacter, redrawing the CharacterBody and playing a sound after each change.
 * Items are indexed from 1, index 0 is never chosen, and stepping wraps between 1 and Length-1 of
 * the gender's table, with genderNumber 0 using the _male tables and any other value the _female
 * ones. Item steps skip entries whose ProbabilityData weight for the character's stereotype is
 * below 1; colour steps skip colours not listed for the current item. Populate must run first so
 * characterBody.character is set.
 */
using UnityEngine;

public class CreateScreenClothes : MonoBehaviour 
{
	public CreateCharacterFlow createFlow;

	public CharacterBody characterBody;

	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
		
		characterBody.character = createFlow.playerCharacter;
		characterBody.GenerateCharacter();
	}
	
	public void InnerUp()
	{
		characterBody.character.clothing_inner ++;
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.clothing_inner >= CharacterData.clothing_inner_male.Length)
			{
				characterBody.character.clothing_inner = 1;
			}

			// An entry with weight below 1 for this stereotype is skipped by recursing to the next
			// index; at least one entry must have weight 1 or more, or the recursion never ends.
			if(ProbabilityData.clothing_inner_male[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerUp();
			}
		}
		else
		{
			if(characterBody.character.clothing_inner >= CharacterData.clothing_inner_female.Length)
			{
				characterBody.character.clothing_inner = 1;
			}

			if(ProbabilityData.clothing_inner_female[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerUp();
			}
		}

		// This tail runs after the recursive call returns, so it executes once for the item
		// finally kept and once more for every item skipped on the way, each time with the final
		// index.
		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character);
		characterBody.GenerateCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}

	public void InnerDown()
	{
		characterBody.character.clothing_inner --;
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.clothing_inner < 1)
			{
				// Wrapping below 1 goes to the last valid index; with 6 rows, stepping down from 1
				// lands on 5.
				characterBody.character.clothing_inner = CharacterData.clothing_inner_male.Length-1;
			}
			if(ProbabilityData.clothing_inner_male[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerDown();
			}
		}
		else
		{
			if(characterBody.character.clothing_inner < 1)
			{
				characterBody.character.clothing_inner = CharacterData.clothing_inner_female.Length-1;
			}
			if(ProbabilityData.clothing_inner_female[characterBody.character.clothing_inner][characterBody.character.stereotypeNumber] < 1)
			{
				InnerDown();
			}
		}

		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character);
		characterBody.GenerateCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void InnerColourUp()
	{
		characterBody.character.colour_clothes_inner ++;
		// Inner and outer clothing colours are indexed over colour_clothes_male for both genders.
		if(characterBody.character.colour_clothes_inner >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_clothes_inner =  1;
		}

		bool match = false;

		string [] checkColourArray;
		if(characterBody.character.genderNumber == 0)
		{
			// Column 2 of the item row lists its allowed colour names separated by '/', since
			// "/"[0] is the char '/'; a value "A/B" splits into "A" and "B".
			checkColourArray = CharacterData.clothing_inner_male[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		else
		{
			checkColourArray = CharacterData.clothing_inner_female[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		foreach(string s in checkColourArray)
		{
			// Column 0 of the colour row is its name, and the colour is accepted only when that
			// name equals one of the allowed tokens exactly.
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_inner][0] == s)
			{
				match = true;
				break;
			}
		}

		if(match)
		{
			characterBody.GenerateCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			// A rejected colour recurses to the next one, which ends only if the current item
			// allows at least one colour in the table; unlike the item steps, the redraw and sound
			// run once, in the matched branch.
			InnerColourUp();
		}
	}

	public void InnerColourDown()
	{
		characterBody.character.colour_clothes_inner --;
		if(characterBody.character.colour_clothes_inner < 1)
		{
			characterBody.character.colour_clothes_inner =  CharacterData.colour_clothes_male.Length-1;
		}
		
		bool match = false;
		
		string [] checkColourArray;
		if(characterBody.character.genderNumber == 0)
		{
			checkColourArray = CharacterData.clothing_inner_male[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		else
		{
			checkColourArray = CharacterData.clothing_inner_female[characterBody.character.clothing_inner][2].Split("/"[0]);
		}
		foreach(string s in checkColourArray)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_inner][0] == s)
			{
				match = true;
				break;
			}
		}

		if(match)
		{
			characterBody.GenerateCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
		else
		{
			InnerColourDown();
		}
	}

	public void OuterUp()
	{
		characterBody.character.clothing_outer ++;
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.clothing_outer >= CharacterData.clothing_outer_male.Length)
			{
				characterBody.character.clothing_outer = 1;
			}

			if(ProbabilityData.clothing_outer_male[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterUp();
			}
		}
		else
		{
			if(characterBody.character.clothing_outer >= CharacterData.clothing_outer_female.Length)
			{
				characterBody.character.clothing_outer = 1;
			}
			
			if(ProbabilityData.clothing_outer_female[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterUp();
			}
		}
		
		// Outer steps mirror the inner ones but pass 18 instead of 19 to RandomiseCharacterAssets.
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character);
		characterBody.GenerateCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void OuterDown()
	{
		characterBody.character.clothing_outer --;
		if(characterBody.character.genderNumber == 0)
		{
			if(characterBody.character.clothing_outer < 1)
			{
				characterBody.character.clothing_outer = CharacterData.clothing_outer_male.Length-1;
			}
			
			if(ProbabilityData.clothing_outer_male[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterDown();
			}
		}
		else
		{
			if(characterBody.character.clothing_outer < 1)
			{
				characterBody.character.clothing_outer = CharacterData.clothing_outer_female.Length-1;
			}
			
			if(ProbabilityData.clothing_outer_female[characterBody.character.clothing_outer][characterBody.character.stereotypeNumber] < 1)
			{
				OuterDown();
			}
		}
		
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character);
		characterBody.GenerateCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void RemoveOuter()
	{
		// Index 1 is the lowest value the outer cycling uses; setting it here bypasses both the
		// stereotype weight check and the colour check.
		characterBody.character.clothing_outer = 1;
		characterBody.GenerateCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[6]);
	}

	public void OuterColourUp()
	{
		characterBody.character.colour_clothes_outer ++;
		if(characterBody.character.colour_clothes_outer >= CharacterData.colour_clothes_male.Length)
		{
			characterBody.character.colour_clothes_outer =  1;
		}
		bool match = false;
		
		string [] checkColourArray;
		if(characterBody.character.genderNumber == 0)
		{
			checkColourArray = CharacterData.clothing_outer_male[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		else
		{
			checkColourArray = CharacterData.clothing_outer_female[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		foreach(string s in checkColourArray)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_outer][0] == s)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			characterBody.GenerateCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
		else
		{
			OuterColourUp();
		}
	}
	
	public void OuterColourDown()
	{
		characterBody.character.colour_clothes_outer --;
		if(characterBody.character.colour_clothes_outer < 1)
		{
			characterBody.character.colour_clothes_outer =  CharacterData.colour_clothes_male.Length-1;
		}
		
		bool match = false;
		
		string [] checkColourArray;
		if(characterBody.character.genderNumber == 0)
		{
			checkColourArray = CharacterData.clothing_outer_male[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		else
		{
			checkColourArray = CharacterData.clothing_outer_female[characterBody.character.clothing_outer][2].Split("/"[0]);
		}
		foreach(string s in checkColourArray)
		{
			if(CharacterData.colour_clothes_male[characterBody.character.colour_clothes_outer][0] == s)
			{
				match = true;
				break;
			}
		}
		
		if(match)
		{
			characterBody.GenerateCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
		else
		{
			OuterColourDown();
		}
	}

	public void GenerateButton()
	{
		// Rerolls with 12, 13, 18 and 19, which include the values the outer (18) and inner (19)
		// steps pass, then redraws once.
		CharacterAssets.RandomiseCharacterAssets(12, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(13, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(18, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(19, characterBody.character);
		characterBody.GenerateCharacter();

		createFlow.GenerateCharacterSFX();
	}
	
	
}
