/*
 * Lets the player step through face shape, nose, mouth and skin colour on
 * createFlow.playerCharacter, and reroll them, redrawing the body without clothes after each
 * change. Every value wraps between 1 and Length-1 of its CharacterData table, so index 0 is never
 * chosen. Face and mouth steps skip entries whose ProbabilityData weight in the character's
 * genderNumber column is below 1, recursing until an allowed one is found; nose and skin colour
 * are not filtered.
 */
using UnityEngine;

public class CreateScreenFace : MonoBehaviour 
{
	public CreateCharacterFlow createFlow;

	public CharacterBody characterBody;

	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);

		characterBody.character = createFlow.playerCharacter;

		FillCharacter();
	}

	public void FaceUp()
	{
		characterBody.character.face ++;
		if(characterBody.character.face >= CharacterData.faces.Length)
		{
			characterBody.character.face = 1;
		}

		// Needs at least one face with weight 1 or more for this genderNumber, or the recursion
		// never stops; the redraw and sound in the else branch run once.
		if(ProbabilityData.faces[characterBody.character.face][characterBody.character.genderNumber] < 1)
		{
			FaceUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}

	public void FaceDown()
	{
		characterBody.character.face --;
		if(characterBody.character.face < 1)
		{
			// With 5 rows, stepping down from 1 wraps to 4.
			characterBody.character.face = CharacterData.faces.Length-1;
		}
		
		if(ProbabilityData.faces[characterBody.character.face][characterBody.character.genderNumber] < 1)
		{
			FaceDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}

	public void NoseUp()
	{
		characterBody.character.nose ++;
		if(characterBody.character.nose >= CharacterData.noses.Length)
		{
			characterBody.character.nose = 1;
		}

		// Noses have no ProbabilityData check, so every index from 1 up is offered to either
		// gender.
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}

	public void NoseDown()
	{
		characterBody.character.nose --;
		if(characterBody.character.nose < 1)
		{
			characterBody.character.nose = CharacterData.noses.Length-1;
		}
		
		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void MouthUp()
	{
		characterBody.character.mouth ++;
		if(characterBody.character.mouth >= CharacterData.mouths.Length)
		{
			characterBody.character.mouth = 1;
		}

		if(ProbabilityData.mouths[characterBody.character.mouth][characterBody.character.genderNumber] < 1)
		{
			MouthUp();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		}
	}

	public void MouthDown()
	{
		characterBody.character.mouth --;
		if(characterBody.character.mouth < 1)
		{
			characterBody.character.mouth = CharacterData.mouths.Length-1;
		}
		
		if(ProbabilityData.mouths[characterBody.character.mouth][characterBody.character.genderNumber] < 1)
		{
			MouthDown();
		}
		else
		{
			FillCharacter();
			createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		}
	}

	public void SkinColourUp()
	{
		characterBody.character.colour_skin ++;
		if(characterBody.character.colour_skin >= CharacterData.colour_skin.Length)
		{
			characterBody.character.colour_skin = 1;
		}

		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void SkinColourDown()
	{
		characterBody.character.colour_skin --;
		if(characterBody.character.colour_skin < 1)
		{
			characterBody.character.colour_skin = CharacterData.colour_skin.Length-1;

		}

		FillCharacter();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void GenerateButton()
	{
		// Rerolls with 3, 5, 6 and 2, then redraws once.
		CharacterAssets.RandomiseCharacterAssets(3, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(5, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(6, characterBody.character);
		CharacterAssets.RandomiseCharacterAssets(2, characterBody.character);
		FillCharacter();

		createFlow.GenerateCharacterSFX();
	}

	void FillCharacter()
	{
		characterBody.GenerateCharacter();
		// Same order as the eyes screen: the body is rebuilt first, then Naked is applied to it.
		characterBody.Naked();
	}

}
