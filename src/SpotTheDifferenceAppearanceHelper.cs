/*
 * Makes one random change to one appearance feature of characterBody.character, scaled by
 * difficulty, and reports what changed. ChangeAppearanceForType sends each AppearanceType to its
 * own handler. Each handler copies the current part and colour into previousPartInfo and asks
 * UpdatePart for a new choice in partInfo. It then either keeps that choice and records
 * partInfo.part, or writes the copied values back. A partInfo.partID of -1 means no change was
 * accepted, and the calling loop then tries another type. characterBody must be assigned before
 * any call.
 */
using UnityEngine;

public class SpotTheDifferenceAppearanceHelper
{
	public CharacterBody characterBody;

	/// <summary>
	/// Every handler fills previousPartInfo with the current values before changing anything, so
	/// the before and after pair can be replayed later.
	/// </summary>
	public void ChangeAppearanceForType (SpotTheDifferenceGame.AppearanceType appearanceType, AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		switch (appearanceType) {
			case SpotTheDifferenceGame.AppearanceType.HairAccessory:
				ChangeHairAccessory (partInfo, previousPartInfo);
				break;
			case SpotTheDifferenceGame.AppearanceType.Hair:
				ChangeHairstyle (partInfo, previousPartInfo);
				break;
			case SpotTheDifferenceGame.AppearanceType.HairColour:
				ChangeHairColour (partInfo, previousPartInfo);
				break;
			case SpotTheDifferenceGame.AppearanceType.GlassesEarring:
				ChangeGlassesOrEarring (partInfo, previousPartInfo);
				break;
			case SpotTheDifferenceGame.AppearanceType.MakeupFaceHair:
				ChangeFacialHairOrMakeup (partInfo, previousPartInfo);
				break;
			case SpotTheDifferenceGame.AppearanceType.Clothes:
				ChangeClothes (partInfo, previousPartInfo);
				break;
		}
	}

	void ChangeHairAccessory (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		previousPartInfo.partID = characterBody.character.accessories_hair;
		previousPartInfo.partColourID = characterBody.character.colour_hair_accessory;

		bool updatePart = true;

		// Above difficulty 1, UpdatePart gets updatePart false, so the same accessory may be kept
		// with only its colour changed. For example, at difficulty 2 with three colours available,
		// the same accessory in a new colour counts as a change.
		if (Top.dateVenueDifficulty > 1)
		{
			updatePart = false;
		}

		UpdatePart (15, 21,  updatePart, true, partInfo, previousPartInfo);

		// A -1 means UpdatePart found no difference. The copied values are written back onto the
		// character, so a rejected attempt leaves these fields as they were before UpdatePart.
		if (partInfo.partID == -1)
		{
			characterBody.character.accessories_hair = previousPartInfo.partID;
			characterBody.character.colour_hair_accessory = previousPartInfo.partColourID;
		}
		else
		{
			partInfo.part = ChangedAppearancePart.HairAccessory;
		}
	}

	void ChangeHairstyle (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		previousPartInfo.partID = characterBody.character.hairstyle;
		previousPartInfo.partColourID = characterBody.character.colour_hair;

		string previousStyle = null;

		// Column 5 of the current hairstyle row is read before UpdatePart so it can be compared
		// with the row chosen afterwards.
		if (characterBody.character.genderNumber == 0)
		{
			previousStyle = CharacterData.hairstyles_male[characterBody.character.hairstyle][5];
		}
		else
		{
			previousStyle = CharacterData.hairstyles_female[characterBody.character.hairstyle][5];
		}

		UpdatePart (9, -1, true, false, partInfo, previousPartInfo);

		// Above difficulty 1, a new hairstyle is rejected unless its column 5 value equals the
		// previous one. Rejection resets both IDs to -1.
		if (Top.dateVenueDifficulty > 1)
		{
			if (characterBody.character.genderNumber == 0)
			{
				if (CharacterData.hairstyles_male[characterBody.character.hairstyle][5] != previousStyle)
				{
					partInfo.partID = -1;
					partInfo.partColourID = -1;
				}
			}
			else
			{
				if (CharacterData.hairstyles_female[characterBody.character.hairstyle][5] != previousStyle)
				{
					partInfo.partID = -1;
					partInfo.partColourID = -1;
				}
			}
		}

		// The new hairstyle is kept only when it was accepted and accessories_hair equals 1. In
		// every other case the copied hairstyle and colour go back on the character.
		if ((partInfo.partID == -1) || (characterBody.character.accessories_hair != 1))
		{
			characterBody.character.hairstyle = previousPartInfo.partID;
			characterBody.character.colour_hair = previousPartInfo.partColourID;
		}
		else
		{
			partInfo.part = ChangedAppearancePart.Hair;
		}
	}

	void ChangeHairColour (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		// Hair colour is tracked in partID rather than partColourID. The colour feature passed is
		// -1, so no separate colour roll happens, and ChangeParts in SpotTheDifferenceGame reads
		// the value back from partID.
		previousPartInfo.partID = characterBody.character.colour_hair;

		UpdatePart (8, -1, true, false, partInfo, previousPartInfo);

		if (partInfo.partID == -1)
		{
			characterBody.character.colour_hair = previousPartInfo.partID;
		}
		else
		{
			partInfo.part = ChangedAppearancePart.HairColour;
		}
	}

	void ChangeGlassesOrEarring (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		// Glasses or earring change only above difficulty 1; at difficulty 1 or below nothing is
		// touched and partInfo stays as it was. Above difficulty 2, updatePart is false, so the
		// item may be kept with only its colour changed.
		if (Top.dateVenueDifficulty > 1)
		{
			bool updatePart = true;

			if (Top.dateVenueDifficulty > 2)
			{
				updatePart = false;
			}

			// Random.Range with int arguments excludes the upper bound, so choice is 0 (glasses)
			// or 1 (earring) with equal odds.
			int choice = Random.Range (0, 2);

			if (choice == 0)
			{
				previousPartInfo.partID = characterBody.character.glasses;
				previousPartInfo.partColourID = characterBody.character.colour_glasses;

				UpdatePart (16, 22,  updatePart, true, partInfo, previousPartInfo);

				if (partInfo.partID == -1)
				{
					characterBody.character.glasses = previousPartInfo.partID;
					characterBody.character.colour_glasses = previousPartInfo.partColourID;
				}
				else
				{
					partInfo.part = ChangedAppearancePart.Glasses;
				}
			}
			else if (choice == 1)
			{
				previousPartInfo.partID = characterBody.character.earring;
				previousPartInfo.partColourID = characterBody.character.colour_earring;

				UpdatePart (17, 23,  updatePart, true, partInfo, previousPartInfo);

				if (partInfo.partID == -1)
				{
					characterBody.character.earring = previousPartInfo.partID;
					characterBody.character.colour_earring = previousPartInfo.partColourID;
				}
				else
				{
					partInfo.part = ChangedAppearancePart.Earring;
				}
			}
		}
	}

	void ChangeFacialHairOrMakeup (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		// Gender 0 gets a facial hair change at any difficulty. Gender 1 gets a make-up change
		// only from difficulty 2. Any other case changes nothing. Both calls pass -1 as the colour
		// feature, so a change needs a different part ID.
		if (characterBody.character.genderNumber == 0)
		{
			previousPartInfo.partID = characterBody.character.facial_hair;

			UpdatePart (10, -1, true, true, partInfo, previousPartInfo);

			if (partInfo.partID == -1)
			{
				characterBody.character.facial_hair = previousPartInfo.partID;
			}
			else
			{
				partInfo.part = ChangedAppearancePart.FacialHair;
			}
		}
		else if ((characterBody.character.genderNumber == 1) && (Top.dateVenueDifficulty >= 2))
		{
			previousPartInfo.partID = characterBody.character.make_up;

			UpdatePart (11, -1, true, true, partInfo, previousPartInfo);

			if (partInfo.partID == -1)
			{
				characterBody.character.make_up = previousPartInfo.partID;
			}
			else
			{
				partInfo.part = ChangedAppearancePart.MakeUp;
			}
		}
	}

	void ChangeClothes (AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		// An outer garment value of 2 or more is what gets changed; above difficulty 1 it may
		// change by colour alone. Otherwise the inner garment is changed, and that always needs a
		// different part.
		if (characterBody.character.clothing_outer >= 2)
		{
			previousPartInfo.partID = characterBody.character.clothing_outer;
			previousPartInfo.partColourID = characterBody.character.colour_clothes_outer;

			bool updatePart = true;

			if (Top.dateVenueDifficulty > 1)
			{
				updatePart = false;
			}

			UpdatePart (13, 18,  updatePart, true, partInfo, previousPartInfo);

			if (partInfo.partID == -1)
			{
				characterBody.character.clothing_outer = previousPartInfo.partID;
				characterBody.character.colour_clothes_outer = previousPartInfo.partColourID;
			}
			else
			{
				partInfo.part = ChangedAppearancePart.OuterClothes;
			}
		}
		else
		{
			previousPartInfo.partID = characterBody.character.clothing_inner;
			previousPartInfo.partColourID = characterBody.character.colour_clothes_inner;

			UpdatePart (12, 19,  true, true, partInfo, previousPartInfo);

			if (partInfo.partID == -1)
			{
				characterBody.character.clothing_inner = previousPartInfo.partID;
				characterBody.character.colour_clothes_inner = previousPartInfo.partColourID;
			}
			else
			{
				partInfo.part = ChangedAppearancePart.InnerClothes;
			}
		}

		// Any accepted clothing change also sets accessories_body to 1.
		if (partInfo.partID != -1)
		{
			characterBody.character.accessories_body = 1;
		}
	}

	/// <summary>
	/// Picks a new part and colour for the given feature numbers. They are written to partInfo only
	/// when they differ from previousPartInfo; otherwise partInfo is left untouched. A
	/// featureColourNumber of -1 means the feature has no separate colour roll.
	/// </summary>
	void UpdatePart (int featurePartNumber, int featureColourNumber, bool updatePart, bool updateColour, AppearancePartInfo partInfo, AppearancePartInfo previousPartInfo)
	{
		int newPartIndex = -1;
		int newColourIndex = -1;

		if (!updatePart)  //If there's not much colour options don't keep the parts the same or it won't be visible and look like a mistake
		{
			// The previous part is kept only when featureColourNumber is 8 or more than two
			// colours exist. With two or fewer colours, a new part is rolled as well.
			if ((featureColourNumber == 8) ||
				(CharacterAssets.GetNumberOfColoursForAccessory (featureColourNumber, characterBody.character) > 2))
			{
				newPartIndex = previousPartInfo.partID;
			}
			else
			{
				newPartIndex = CharacterAssets.RandomiseCharacterAssets (featurePartNumber, characterBody.character);
			}
		}
		else  //Ignore the colour when deciding to update the part
		{
			newPartIndex = CharacterAssets.RandomiseCharacterAssets (featurePartNumber, characterBody.character);
		}

		// With no colour feature, or with updateColour false, the previous colour is carried over
		// unchanged.
		if (featureColourNumber > -1 && updateColour)
		{
			newColourIndex = CharacterAssets.RandomiseCharacterAssets (featureColourNumber, characterBody.character);
		}
		else
		{
			newColourIndex = previousPartInfo.partColourID;
		}

		// In keep-part mode, a repeated part counts only if the colour changed. For example, part
		// 3 colour 2 to part 3 colour 5 is accepted, but part 3 colour 2 to part 3 colour 2 is
		// not. In normal mode a repeated part is always rejected, even with a new colour.
		if (newPartIndex == previousPartInfo.partID) //Was going to use the same part as before
		{
			if (!updatePart)
			{
				if (previousPartInfo.partColourID == newColourIndex)
				{
					newPartIndex = -1;
				}
			}
			else
			{
				newPartIndex = -1;
			}
		}

		if (newPartIndex > -1)
		{
			partInfo.partID = newPartIndex;
			partInfo.partColourID = newColourIndex;
		}
	}
}
