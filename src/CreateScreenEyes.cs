/*
 * Lets the player step through eyebrows, eye shapes and eye colours on createFlow.playerCharacter,
 * and reroll them, with the body redrawn without clothes after each change. Eyebrow and eye-shape
 * steps wrap between 1 and Length-1 and skip entries whose ProbabilityData weight in the
 * character's genderNumber column is below 1; eye colours cycle with no filter. FillEyeColour also
 * keeps a colour swatch and its label in step with the current eye colour.
 */
using UnityEngine;

public class CreateScreenEyes : MonoBehaviour 
{
	public CreateCharacterFlow createFlow;
	
	public CharacterBody characterBody;

	public UISprite eyeColourSprite;
	public UILabel eyeColourLabel;

	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);
				
		characterBody.character = createFlow.playerCharacter;

		FillEyeColour();
	}

	public void EyebrowsUp()
	{
		characterBody.character.eyebrows ++;
		if(characterBody.character.eyebrows >= CharacterData.eyebrows.Length)
		{
			characterBody.character.eyebrows = 1;
		}

		// Weight is looked up by genderNumber here, not by stereotype as on the clothes screen; a
		// skipped entry recurses, the redraw and sound sit in the else branch so they run once,
		// and at least one entry must have weight 1 or more.
		if(ProbabilityData.eyebrows[characterBody.character.eyebrows][characterBody.character.genderNumber] < 1)
		{
			EyebrowsUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}

	public void EyebrowsDown()
	{
		characterBody.character.eyebrows --;
		if(characterBody.character.eyebrows < 1)
		{
			characterBody.character.eyebrows = CharacterData.eyebrows.Length-1;
		}

		if(ProbabilityData.eyebrows[characterBody.character.eyebrows][characterBody.character.genderNumber] < 1)
		{
			EyebrowsDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}

	public void EyeTypeUp()
	{
		characterBody.character.eyes ++;
		if(characterBody.character.eyes >= CharacterData.eyes.Length)
		{
			characterBody.character.eyes = 1;
		}
		
		
		if(ProbabilityData.eyes[characterBody.character.eyes][characterBody.character.genderNumber] < 1)
		{
			EyeTypeUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}
	
	public void EyeTypeDown()
	{
		characterBody.character.eyes --;
		if(characterBody.character.eyes < 1)
		{
			characterBody.character.eyes = CharacterData.eyes.Length-1;
		}
		
		
		if(ProbabilityData.eyes[characterBody.character.eyes][characterBody.character.genderNumber] < 1)
		{
			EyeTypeDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}

	public void EyeColourUp()
	{
		characterBody.character.colour_eyes ++;
		// Colours wrap between 1 and Length-1 with no weight check, so every eye colour is
		// offered.
		if(characterBody.character.colour_eyes >= CharacterData.colour_eyes.Length)
		{
			characterBody.character.colour_eyes = 1;
		}

		FillEyeColour();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void EyeColourDown()
	{
		characterBody.character.colour_eyes --;
		if(characterBody.character.colour_eyes < 1)
		{
			characterBody.character.colour_eyes = CharacterData.colour_eyes.Length-1;
		}

		FillEyeColour();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	void FillEyeColour ()
	{
		FillCharacter();
		
		// The swatch copies the colour of the body's eyes[1] after FillCharacter has rebuilt it,
		// and the label is column 0 of the colour row plus " eyes".
		eyeColourSprite.color = characterBody.eyes[1].color;
		eyeColourLabel.text = CharacterData.colour_eyes[characterBody.character.colour_eyes][0] + " eyes";
	}

	public void GenerateButton()
	{
		// Rerolls with 7, 0 and 1, then one redraw through FillEyeColour also refreshes the
		// swatch.
		CharacterAssets.RandomiseCharacterAssets(7, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(0, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(1, characterBody.character);
		FillEyeColour();

		createFlow.GenerateCharacterSFX();
	}
	
	void FillCharacter()
	{
		characterBody.GenerateCharacter();
		// Naked runs after GenerateCharacter, so it acts on the freshly built body.
		characterBody.Naked();
	}
}
