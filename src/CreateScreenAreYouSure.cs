/*
 * Fills the summary screen shown before a character is confirmed. Populate copies the flow's
 * personality flags onto the flow's character, derives its preferences, builds the body preview
 * and fills labels and sprites for name, gender, liked gender, stereotype, horoscope, birthday,
 * personality and preferred eye and hair colour. Continue stamps the creation time and advances
 * the flow without the flow's own sound, and Back returns to the choice screen; each then plays
 * its own clip from the flow's audio list.
 */
using UnityEngine;
using System;

public class CreateScreenAreYouSure : MonoBehaviour {
    public CreateCharacterFlow createFlow;
	public CharacterBody  characterBody;
	
	
	public UILabel characterName;
	public UILabel birthday;
	
	public UILabel horoscopeLabel;
	public UILabel stereoType;
	public UILabel[]  personalityLabels;
	public UISprite genderSprite;
	public UISprite sexualitySprite;
	public UISprite horoscopeSprite;
	public UISprite eyeColourSprite;
	public UISprite hairColourSprite;
	public UISprite[] personality;
	
	
	#region Public
	/// <summary>
	/// The flags are copied onto the character before it is passed to MakePersonalityPreferences
	/// and the body preview, so both receive this quiz's result. The labels below read
	/// characterBody.character, which is assigned that same character.
	/// </summary>
	public void Populate(){
		NGUITools.SetActive(createFlow.backButton.gameObject, true);
		NGUITools.SetActive(createFlow.nextButton.gameObject, false);
		
		createFlow.playerCharacter.pActive		= createFlow.playerPersonality[0];
		createFlow.playerCharacter.pControl		= createFlow.playerPersonality[1];
		createFlow.playerCharacter.pIntro		= createFlow.playerPersonality[2];
		createFlow.playerCharacter.pOld			= createFlow.playerPersonality[3];
		createFlow.playerCharacter.pRom			= createFlow.playerPersonality[4];
		
		CharacterPersonality.MakePersonalityPreferences(createFlow.playerCharacter);
  
		
        characterBody.character = createFlow.playerCharacter;
		characterBody.GenerateCharacter();

        
		
		// Values from here on come from the character the body preview was given.
		characterName.text = characterBody.character.customFirstName + " " + characterBody.character.customLastName;
				
		//male or female
		if(characterBody.character.genderNumber == 0){
			genderSprite.spriteName = "male";
		}
		else {
			genderSprite.spriteName = "female";
		}
		
		//likes gender
		if(characterBody.character.likesNumber == 0){
			sexualitySprite.spriteName = "male";
		}
		else if(characterBody.character.likesNumber == 1){
			sexualitySprite.spriteName = "female";
		}
		else {
			sexualitySprite.spriteName = "both_gender";
		}
		
		genderSprite.MakePixelPerfect();
		sexualitySprite.MakePixelPerfect();
		
		//stereoytype
		stereoType.text = characterBody.character.stereotypeText;
		
		//horoscope
		FillHoroscope(characterBody.character.horoscopeNumber);
		
		//birthday
		birthday.text = (string)ConversationData.englishText["#months" + characterBody.character.birthdayMonth] + " " + characterBody.character.birthdayDay;
		
		horoscopeLabel.text = characterBody.character.horoscopeText;
		
		//fill out player personality
		FillPersonality(characterBody.character);
		
		// The preference index selects a row whose column 1 holds three '/'-separated numbers from
		// 0 to 255, scaled to Unity's 0 to 1 colour range: "255/128/0" gives (1, 0.502, 0).
		string[] eyeColourSplit = CharacterData.colour_eyes[characterBody.character.eyeColourPreference][1].Split("/"[0]);
		float eyecol1 = float.Parse(eyeColourSplit[0]);
		float eyecol2 = float.Parse(eyeColourSplit[1]);
		float eyecol3 = float.Parse(eyeColourSplit[2]);
		eyeColourSprite.color = new
		Color(eyecol1/255, eyecol2/255, eyecol3/255);
		
		// The hair swatch is read from colour_hair_female at the hair preference index, in the
		// same format.
		string[] hairColourSplit = CharacterData.colour_hair_female[characterBody.character.hairColourPreference][1].Split("/"[0]);
		float hcolour1 = float.Parse(hairColourSplit[0]);
		float hcolour2 = float.Parse(hairColourSplit[1]);
		float hcolour3 = float.Parse(hairColourSplit[2]);
		hairColourSprite.color = new
		Color(hcolour1/255, hcolour2/255, hcolour3/255);
	}
	
	/// <summary>
	/// Sets the creation time, then NextScreenNoSFX moves the flow from the summary (29) to the ID
	/// card step (30); this screen plays clip 14 itself.
	/// </summary>
	public void Continue(){

		//its possible to predict ahead one day and get an empty character after 12:00am (if the system clock is a few seconds off).
		//so instead of now we use universal time? https://docs.microsoft.com/en-us/dotnet/api/system.datetime.utcnow?view=net-6.0
		createFlow.playerCharacter.created = System.DateTime.UtcNow;
		createFlow.NextScreenNoSFX();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[14]);
	}
	
	/// <summary>
	/// Jumps to the choice screen, which also clears the flow's edit flag, then plays clip 15.
	/// </summary>
	public void Back(){
		createFlow.JumpToChoiceScreen();
		createFlow.audioSource.PlayOneShot(createFlow.selectionAudio[15]);
	}
	

	#endregion
	

	/// <summary>
	/// Maps 0 to 11 onto the twelve zodiac sprites; any other number logs an error and leaves the
	/// sprite unchanged.
	/// </summary>
	private void FillHoroscope(int horoscopeNumber){
		
		switch (horoscopeNumber){
			
			case 0://Aries:
				horoscopeSprite.spriteName = "Horoscope 1/Aries";
				break;
		
				
			case 1://Taurus:
				horoscopeSprite.spriteName = "Horoscope 1/Taurus";
				break;
		
				
			case 2://Gemini:
				horoscopeSprite.spriteName = "Horoscope 1/Gemini";
				break;
		
				
			case 3://Cancer:
				horoscopeSprite.spriteName = "Horoscope 1/Cancer";
				break;
		
				
			case 4://Leo:
				horoscopeSprite.spriteName = "Horoscope 1/Leo";
				break;
		
				
			case 5://Virgo:
				horoscopeSprite.spriteName = "Horoscope 1/Virgo";
				break;
		
				
			case 6://Libra:
				horoscopeSprite.spriteName = "Horoscope 1/Libra";
				break;
		
				
			case 7://Scorpio:
				horoscopeSprite.spriteName = "Horoscope 1/Scorpio";
				break;
		
				
			case 8://Sagittarius:
				horoscopeSprite.spriteName = "Horoscope 1/Sagittarius";
				break;
		
				
			case 9://Capricorn:
				horoscopeSprite.spriteName = "Horoscope 1/Capricorn";
				break;
		
				
			case 10://Aquarius:
				horoscopeSprite.spriteName = "Horoscope 1/Aquarius";
			break;
		
				
			case 11://Pisces:
				horoscopeSprite.spriteName = "Horoscope 1/Pisces";
				break;

			default:
				Debug.LogError("error with horoscope number");
				break;
		}
	}
	
	/// <summary>
	/// Each flag picks one sprite of a pair and one label key of a pair, true taking the odd key
	/// (e.g. #perscat01) and false the even one (#perscat02). All five sprites are then resized
	/// with MakePixelPerfect.
	/// </summary>
	private void FillPersonality(Character character){
		if(character.pActive){
			personality[0].spriteName = "active";
			personalityLabels[0].text = (string)ConversationData.englishText["#perscat01"];
		}
		else {
			personality[0].spriteName = "relaxed";
			personalityLabels[0].text = (string)ConversationData.englishText["#perscat02"];
		}
		
		if(character.pControl){
			personality[1].spriteName = "control";
			personalityLabels[1].text = (string)ConversationData.englishText["#perscat03"];
		}
		else {
			personality[1].spriteName = "free";
			personalityLabels[1].text = (string)ConversationData.englishText["#perscat04"];
		}
		
		if(character.pIntro){
			personality[2].spriteName = "introvert";
			personalityLabels[2].text = (string)ConversationData.englishText["#perscat05"];
		}
		else {
			personality[2].spriteName = "extrovert";
			personalityLabels[2].text = (string)ConversationData.englishText["#perscat06"];
		}
		
		if(character.pOld){
			personality[3].spriteName = "oldschool";
			personalityLabels[3].text = (string)ConversationData.englishText["#perscat07"];
		}
		else {
			personality[3].spriteName = "experimental";
			personalityLabels[3].text = (string)ConversationData.englishText["#perscat08"];
		}
		
		if(character.pRom){
			personality[4].spriteName = "romantic";
			personalityLabels[4].text = (string)ConversationData.englishText["#perscat09"];
		}
		else {
			personality[4].spriteName = "spicy";
			personalityLabels[4].text = (string)ConversationData.englishText["#perscat10"];
		}
		
		personality[0].MakePixelPerfect();
		personality[1].MakePixelPerfect();
		personality[2].MakePixelPerfect();
		personality[3].MakePixelPerfect();
		personality[4].MakePixelPerfect();
	}
}
