/*
 * Fills a profile panel with two summaries from AvatarInformation: the traits to look for, based
 * on successful dates, and the traits to avoid, based on unsuccessful ones. Each summary shows
 * five personality sprites, a stereotype sprite and label, and eye and hair swatches tinted from
 * "r/g/b" strings in CharacterData. A summary appears only when its date percentage is above zero,
 * and when both appear the dream summary is stacked above the avoid summary. Populate fills and
 * shows the panel; Hide only deactivates it.
 */
using System;
using UnityEngine;

public class DreamDate : MonoBehaviour 
{
	public GameObject dreamDateParentObject = null;
	public UISprite dreamHairColourSprite = null;
	public UISprite dreamEyeColourSprite = null;
	public UISprite dreamStereotypeSprite = null;
	public UILabel dreamStereotypeLabel = null;
	public UISprite[] dreamPersonalitySprite = null;
	
	public GameObject avoidParentObject = null;
	public UISprite avoidHairColourSprite = null;
	public UISprite avoidEyeColourSprite = null;
	public UISprite avoidStereotypeSprite = null;
	public UILabel avoidStereotypeLabel = null;
	public UISprite[] avoidPersonalitySprite = null;
	
	public void Populate(AvatarInformation avatarInfo)
	{
		if(avatarInfo.unsuccessfulDatesPercentage > 0)
		{
			NGUITools.SetActiveSelf(avoidParentObject.gameObject, true);
			FillPersonality(avatarInfo.worstPersonality, avoidPersonalitySprite);
			FillStereotype(avatarInfo.worstStereotype, avoidStereotypeSprite, avoidStereotypeLabel);
			FillEyeColour(avatarInfo.worstEyeColour, avoidEyeColourSprite);
			FillHairColour(avatarInfo.worstHairColour, avoidHairColourSprite);
		}
		else
		{
			NGUITools.SetActiveSelf(avoidParentObject.gameObject, false);
		}
		
		if(avatarInfo.successfuDatesPercentage > 0)
		{
			NGUITools.SetActiveSelf(dreamDateParentObject.gameObject, true);
			FillPersonality(avatarInfo.dreamPersonality, dreamPersonalitySprite);
			FillStereotype(avatarInfo.dreamStereotype, dreamStereotypeSprite, dreamStereotypeLabel);
			FillEyeColour(avatarInfo.dreamEyeColour, dreamEyeColourSprite);
			FillHairColour(avatarInfo.dreamHairColour, dreamHairColourSprite);
			
			if(avoidParentObject.activeSelf)
			{
				// This reads the avoid panel's activeSelf as set earlier in this call; with both
				// shown the dream panel sits 222 units above it, and alone it takes the avoid
				// panel's place so no gap is left.
				dreamDateParentObject.transform.localPosition = avoidParentObject.transform.localPosition + new Vector3(0, 222, 0);
			}
			else
			{
				dreamDateParentObject.transform.localPosition = avoidParentObject.transform.localPosition;
			}
		}
		else
		{
			NGUITools.SetActiveSelf(dreamDateParentObject.gameObject, false);
		}
				
		NGUITools.SetActive(this.gameObject, true);
	}
	
	public void Hide()
	{
		NGUITools.SetActive(this.gameObject, false);	
	}
	
			
	void FillEyeColour(int eyeColour, UISprite eyeColourSprite)
	{
		// Column 1 holds the colour as "r/g/b" in 0 to 255; each part is divided by 255 for
		// Unity's 0 to 1 range, so "255/102/0" gives (1, 0.4, 0).
		string[] rgb = CharacterData.colour_eyes[eyeColour][1].Split("/"[0]);
		float r = float.Parse(rgb[0])/255;
		float g = float.Parse(rgb[1])/255;
		float b = float.Parse(rgb[2])/255;
		eyeColourSprite.color = new Color(r, g, b);
	}
	
	void FillHairColour(int hairColour, UISprite hairColourSprite)
	{
		// Same format as the eye colours, but read from the female hair colour table.
		string[] rgb = CharacterData.colour_hair_female[hairColour][1].Split("/"[0]);
		float r = float.Parse(rgb[0])/255;
		float g = float.Parse(rgb[1])/255;
		float b = float.Parse(rgb[2])/255;
		hairColourSprite.color = new Color(r, g, b);
	}

	void FillStereotype(int stereotype, UISprite stereotypeSprite, UILabel stereotypeLabel)
	{
		// Each stereotype maps to a "shop_" sprite; an unknown value logs an error and keeps the
		// old sprite, while the label still shows the enum's ToString text.
		switch((StereoType)stereotype)
		{
		case StereoType.Edgy:
			stereotypeSprite.spriteName = "shop_edgy";
			break;
		case StereoType.Vintage:
			stereotypeSprite.spriteName = "shop_vintage";
			break;
		case StereoType.Hippy:
			stereotypeSprite.spriteName = "shop_hippy";
			break;
		case StereoType.Chic:
			stereotypeSprite.spriteName = "shop_chic";
			break;
		case StereoType.Arty:
			stereotypeSprite.spriteName = "shop_arty";
			break;
		case StereoType.Practical:
			stereotypeSprite.spriteName = "shop_practical";
			break;
		case StereoType.Sporty:
			stereotypeSprite.spriteName = "shop_sporty";
			break;
		case StereoType.Glam:
			stereotypeSprite.spriteName = "shop_glam";
			break;
		case StereoType.Geeky:
			stereotypeSprite.spriteName = "shop_geeky";
			break;
		case StereoType.Hipster:
			stereotypeSprite.spriteName = "shop_hipster";
			break;
		default:
			Debug.LogError("Incorrect stereotype: " + stereotype.ToString());
			break;
		}
		
		stereotypeLabel.text = ((StereoType)stereotype).ToString();
	}
	
	void FillPersonality(bool[] personality, UISprite[] personalitySprite)
	{
		// Each of the five flags picks one of a pair of opposite trait sprites, so both arrays
		// need at least five entries.
		if(personality[0]) personalitySprite[0].spriteName = "active";
		else personalitySprite[0].spriteName = "relaxed";
		if(personality[1]) personalitySprite[1].spriteName = "control";
		else personalitySprite[1].spriteName = "free";
		if(personality[2]) personalitySprite[2].spriteName = "introvert";
		else personalitySprite[2].spriteName = "extrovert";
		if(personality[3]) personalitySprite[3].spriteName = "oldschool";
		else personalitySprite[3].spriteName = "experimental";	
		if(personality[4]) personalitySprite[4].spriteName = "romantic";
		else personalitySprite[4].spriteName = "spicy";
	}
}
