/*
 * Lets the player choose which gender they like and a preferred eye and hair colour, showing each
 * choice as a sprite and label. Populate converts createFlow.playerSexuality into the likes index,
 * the step methods cycle likes and the two colour indices, and FillSprites redraws everything and
 * converts likes back into sexuality. Results stay in this component's fields; nothing here writes
 * to createFlow.
 */
using UnityEngine;

public class CreateScreenGenderSex : MonoBehaviour 
{
	public CreateCharacterFlow createFlow;

	public UISprite likesSprite;
	public UILabel likesLabel;

	public UISprite hairColourSprite;
	public UISprite eyeColourSprite;
	
	public UILabel eyeColourLabel;
	public UILabel hairColourLabel;


	/// <summary>
	/// 0 shows "men", 1 "women", 2 "both"; the steps wrap within 0 to 2.
	/// </summary>
	private int likes;
	public int sexuality;

	/// <summary>
	/// Colour indices start at 1 and wrap between 1 and Length-1, so index 0 is never shown.
	/// </summary>
	public int likeEyeColour = 1;
	public int likeHairColour = 1;

	public void Populate()
	{
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, true);

		sexuality = createFlow.playerSexuality;
		// For playerGender 0, sexuality 0 and 1 map to likes 1 and 0, swapped; for any other
		// gender they map straight across, and 2 stays 2; gender 0 with sexuality 0 starts on
		// "women".
		if(createFlow.playerGender == 0)
		{
			if(sexuality == 0)
			{
				likes = 1;
			}
			else if(sexuality == 1)
			{
				likes = 0;
			}
			else
			{
				likes = 2;
			}
		}
		else
		{
			if(sexuality == 0)
			{
				likes = 0;
			}
			else if(sexuality == 1)
			{
				likes = 1;
			}
			else
			{
				likes = 2;
			}
		}

		FillSprites();
	}

	public void LikesUp()
	{
		likes ++;
		if(likes > 2)
		{
			likes = 0;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}

	public void LikesDown()
	{
		likes --;
		if(likes < 0)
		{
			likes = 2;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void EyeColourUp()
	{
		likeEyeColour ++;
		if(likeEyeColour >= CharacterData.colour_eyes.Length)
		{
			likeEyeColour = 1;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
	}
	
	public void EyeColourDown()
	{
		likeEyeColour --;
		if(likeEyeColour < 1)
		{
			likeEyeColour = CharacterData.colour_eyes.Length-1;
		}
		FillSprites();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
	}

	public void HairColourUp()
	{
		likeHairColour ++;
		// The index is bounded by colour_hair_female but FillSprites also reads colour_hair_male
		// with it, so that table needs at least as many rows.
		if(likeHairColour >= CharacterData.colour_hair_female.Length)
		{
			likeHairColour = 1;
		}
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[1]);
		FillSprites();
	}
	
	public void HairColourDown()
	{
		likeHairColour --;
		if(likeHairColour < 1)
		{
			likeHairColour = CharacterData.colour_hair_female.Length-1;
		}
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[0]);
		FillSprites();
	}

	void FillSprites ()
	{
		if(likes == 0)
		{
			likesSprite.spriteName = "male";
			likesLabel.text = "men";
		}
		else if(likes == 1)
		{
			likesSprite.spriteName = "female";
			likesLabel.text = "women";
		}
		else
		{
			likesSprite.spriteName = "both_gender";
			likesLabel.text = "both";
		}

		// Inverse of the mapping in Populate, so Populate followed by FillSprites keeps the same
		// sexuality value.
		if(createFlow.playerGender == 0)
		{
			if(likes == 0)
			{
				sexuality = 1;
			}
			else if(likes == 1)
			{
				sexuality = 0;
			}
			else
			{
				sexuality = 2;
			}
		}
		else
		{
			if(likes == 0)
			{
				sexuality = 0;
			}
			else if(likes == 1)
			{
				sexuality = 1;
			}
			else
			{
				sexuality = 2;
			}
		}

		eyeColourLabel.text = CharacterData.colour_eyes[likeEyeColour][0] + " eyes";
		// Column 1 holds "R/G/B" with 0–255 parts, each divided by 255f for Unity's 0–1 Color;
		// "255/128/0" gives (1, about 0.502, 0).
		string[] colourEyesArray = CharacterData.colour_eyes[likeEyeColour][1].Split("/"[0]);
		float ceR = float.Parse(colourEyesArray[0])/255f;
		float ceG = float.Parse(colourEyesArray[1])/255f;
		float ceB = float.Parse(colourEyesArray[2])/255f;
		eyeColourSprite.color = new Color(ceR, ceG, ceB);
		
		// The name comes from colour_hair_male while the colour below comes from
		// colour_hair_female, both at the same index.
		hairColourLabel.text = CharacterData.colour_hair_male[likeHairColour][0] + " hair";
		string[] colourHairArray = CharacterData.colour_hair_female[likeHairColour][1].Split("/"[0]);
		float chR = float.Parse(colourHairArray[0])/255f;
		float chG = float.Parse(colourHairArray[1])/255f;
		float chB = float.Parse(colourHairArray[2])/255f;
		hairColourSprite.color = new Color(chR, chG, chB); 
	}

}
