/*
 * Fills a profile card from a Character and its OnlinePlayer: the online name, a birthday line,
 * the stereotype name, and sprites chosen or tinted from the character's numeric codes. Colour
 * preferences are drawn by parsing "R/G/B" strings from the CharacterData tables into a sprite
 * tint. A preference of 0 leaves that tint untouched. Populate finishes by calling FillHoroscope
 * to pick the star-sign sprite.
 */
using System;
using UnityEngine;

public class OnlineBio : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel birthdayLabel;
	public UILabel stereotypeLabel;

	public UISprite genderSprite;
	public UISprite horoscopeSprite;
	public UISprite stereotypeSprite;
	public UISprite sexualitySprite;
	public UISprite eyeColourPrefSprite;
	public UISprite hairColourPrefSprite;

	public void Populate(Character character, OnlinePlayer onlinePlayer)
	{
		nameLabel.text = onlinePlayer.onlineName;
		// The month name is looked up under the key "#months" followed by the month number, so
		// month 3 reads "#months3". The result has the form "<month> <day> - <horoscope text>".
		birthdayLabel.text = ConversationData.englishText["#months" + character.birthdayMonth] + " " + character.birthdayDay + " - " + character.horoscopeText;
		// Casting to the StereoType enum and concatenating gives the enum member's name, or the
		// bare number if no member has that value.
		stereotypeLabel.text = (StereoType)character.stereotypeNumber + string.Empty;

		// Only 0 selects the male icon; every other gender number shows female.
		if (character.genderNumber == 0)
		{
			genderSprite.spriteName = "male";
		}
		else
		{
			genderSprite.spriteName = "female";
		}

		// 0 and 1 pick a single-gender icon; any other value, including negatives, shows both.
		if (character.likesNumber == 0)
		{
			sexualitySprite.spriteName = "male";
		}
		else if (character.likesNumber == 1)
		{
			sexualitySprite.spriteName = "female";
		}
		else
		{
			sexualitySprite.spriteName = "both_gender";
		}

		// Column 1 of the colour table is split on '/' ("/"[0] is the char '/'), and each part is
		// divided by 255 into Unity's 0–1 range. For example, "255/128/0" becomes (1, about 0.502,
		// 0) with alpha 1. With a preference of 0 the sprite keeps whatever colour it already had,
		// including one set by an earlier call.
		if (character.eyeColourPreference != 0)
		{
			string[] tempSplit = CharacterData.colour_eyes[character.eyeColourPreference][1].Split("/"[0]);

			float eyeColourR = float.Parse(tempSplit[0])/255;
			float eyeColourG = float.Parse(tempSplit[1])/255;
			float eyeColourB = float.Parse(tempSplit[2])/255;

			eyeColourPrefSprite.color = new Color(eyeColourR, eyeColourG, eyeColourB);
		}

		if (character.hairColourPreference != 0)
		{
			// The hair preference is always looked up in colour_hair_female, whatever the
			// character's gender.
			string[] tempSplit = CharacterData.colour_hair_female[character.hairColourPreference][1].Split("/"[0]);

			float hairColourR = float.Parse(tempSplit[0])/255;
			float hairColourG = float.Parse(tempSplit[1])/255;
			float hairColourB = float.Parse(tempSplit[2])/255;

			hairColourPrefSprite.color = new Color(hairColourR, hairColourG, hairColourB);
		}

		// Only stereotype numbers 0 to 9 have a sprite. Any other value leaves the previous sprite
		// name in place without an error.
		switch (character.stereotypeNumber)
		{
		case 0: stereotypeSprite.spriteName = "shop_edgy";
			break;
		case 1: stereotypeSprite.spriteName = "shop_vintage";
			break;
		case 2: stereotypeSprite.spriteName = "shop_hippy";
			break;
		case 3: stereotypeSprite.spriteName = "shop_chic";
			break;
		case 4: stereotypeSprite.spriteName = "shop_arty";
			break;
		case 5: stereotypeSprite.spriteName = "shop_practical";
			break;
		case 6: stereotypeSprite.spriteName = "shop_sporty";
			break;
		case 7: stereotypeSprite.spriteName = "shop_glam";
			break;
		case 8: stereotypeSprite.spriteName = "shop_geeky";
			break;
		case 9: stereotypeSprite.spriteName = "shop_hipster";
			break;
		}
		FillHoroscope(character);

	}

	/// <summary>
	/// Maps horoscope numbers 0 to 11 to sprite paths under "Horoscope 1/". Any other value logs an
	/// error and keeps the current sprite.
	/// </summary>
	private void FillHoroscope(Character character)
	{
		switch(character.horoscopeNumber)
		{
		     case 0 : horoscopeSprite.spriteName = "Horoscope 1/Aries";
		         break;
		     case  1: horoscopeSprite.spriteName = "Horoscope 1/Taurus";
		         break;
		     case  2: horoscopeSprite.spriteName = "Horoscope 1/Gemini";
		         break;
		     case  3: horoscopeSprite.spriteName = "Horoscope 1/Cancer";
		         break;
		     case  4: horoscopeSprite.spriteName = "Horoscope 1/Leo";
		         break;
			 case  5: horoscopeSprite.spriteName = "Horoscope 1/Virgo";
		         break;
			 case  6: horoscopeSprite.spriteName = "Horoscope 1/Libra";
		         break;
			 case  7: horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
		         break;
			 case  8: horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
		         break;
			 case  9: horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
		         break;
			 case  10: horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
		         break;
			 case  11: horoscopeSprite.spriteName = "Horoscope 1/Pisces";
		         break;
			 default : Debug.LogError("error with horoscope number");
			 break;
	    }


	}

}
