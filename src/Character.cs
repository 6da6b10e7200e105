/*
 * Holds one generated character as a ScriptableObject: name, appearance indices, personality
 * flags, and the client and candidate progress of a play session, all in public fields. A
 * character is built either by a New*Character method or by importing JSON. The New*Character
 * methods pick gender, stereotype, sexuality and a star-rating cap, then hand them to
 * NewSpecificCharacter, which fills the rest through static helper classes and finishes with
 * FillDetails. Save and Load move the full state to and from a flat string-keyed dictionary,
 * spreading arrays into keys like "hadConversation[3]". SaveOnline and LoadOnline do the same for
 * a smaller subset, and the export and import methods wrap both in MiniJSON text. Several methods
 * index the tracking arrays at fixed sizes: 5 traits, 20 conversations, 3 interests and 3
 * restaurants. Those arrays must therefore exist before those methods run, which FillDetails, Load
 * and LoadOnline ensure.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every field is public and mutable, and the generation, reset and load methods all write into
/// this same instance rather than returning a new one.
/// </summary>
[System.Serializable]
public class Character : ScriptableObject 
{
	// StereoType numbers, matched by the traits CharacterPersonality gives: rock=Edgy, emo=Vintage (old school), surf=Arty (carefree, experimental).
	public enum Reputation
	{
		/// <summary>
		/// Ten members numbered 0 to 9, the same range NewRandomCharacter draws for
		/// stereotypeNumber.
		/// </summary>
		rock = 0,
		emo = 1,
		crunchy = 2,
		posh = 3,
		surf = 4,
		normie = 5,
		jock = 6,
		pop = 7,
		geek = 8,
		hipster = 9
	}

/// <summary>
/// Set by MakeName on generation or from the saved keys on load; Compare and IsKittyPowers both
/// test these two names.
/// </summary>
public string firstName;
public string lastName;
/// <summary>
/// MakeName uses this as the column index into CharacterData.first_names, and FillDetails uses it
/// to choose the likesNumber mapping, so it must be set before either runs; random generation only
/// gives 0 or 1.
/// </summary>
public int genderNumber;
public string genderText;
/// <summary>
/// NewRandomCharacter yields 0, 1 or 2, while NewStereotypeCharacter and NewGenderCharacter only
/// yield 0 or 1; FillDetails treats any value other than 0 and 1 the same as 2.
/// </summary>
public int sexualityNumber;
public string sexualityText;
/// <summary>
/// Derived rather than chosen: FillDetails sets it from genderNumber and sexualityNumber, 0 for
/// "Men", 1 for "Women", 2 for "Both", and likesText mirrors it.
/// </summary>
public int likesNumber;
public string likesText;
/// <summary>
/// Cast to StereoType by FillDetails to produce stereotypeText; random generation draws 0 to 9.
/// </summary>
public int stereotypeNumber;
public string stereotypeText;
public int speechVoice;
public float speechPitch;
public int birthdayDay;
public int birthdayMonth;
public int horoscopeNumber;
public string horoscopeText;
public string occupation;
public int successLevel;
public int jobRarity;
public string hobby1;
public string hobby2;
public string hobby3;
public string guiltyPleasure;
public string badHabit;
public bool pActive;
public bool pControl;
public bool pIntro;
public bool pOld;
public bool pRom;
public int colour_skin;
public int colour_hair;
public int colour_eyes;
public int eyes;
public int face;
public int body;
public int nose;
public int mouth;
public int hairstyle;
public int eyebrows;
public int facial_hair;
public int make_up;
public int clothing_inner;
public int clothing_outer;
public int accessories_body;
public int glasses;
public int accessories_hair;
public int earring;
public int colour_clothes_inner;
public int colour_clothes_outer;
public int colour_clothes_accessory;
public int colour_hair_accessory;
public int colour_glasses;
public int colour_earring;
public bool fussyEater;
public bool vegetarian;
public bool horoscopeBelief;
public bool impressedByMoney;
public bool likesSameOutfit;
public int hairColourPreference;
public int eyeColourPreference;
public bool isUsedInBody;
/// <summary>
/// Set true at the end of NewSpecificCharacter and by a successful import, set false when
/// CharacterImport fails, and not written to either save dictionary.
/// </summary>
public bool isGenerated;
public bool realAvatar;
public string databasePortraitName = String.Empty;
public bool newCharacter = true;
public string onlineID = String.Empty;
public string facebookID = String.Empty;
public bool facebookFriend;
public string _rev = String.Empty;
public int timesUsed;
public string avatarStats = String.Empty;
/// <summary>
/// Stamped with DateTime.UtcNow by NewSpecificCharacter. Save stores them as DateTime objects, but
/// Load reads them back as strings through DateTime.Parse.
/// </summary>
public DateTime created, lastAccessed;
public bool usedInGame;
public int clientDateScoreTotal;
public int clientStrikes;
public int clientMinutesLate;
public bool clientUsedSalon;
public bool isClient;
public string clientDatabaseMatchingCharacter = String.Empty;
public DateTime clientWalkoutDateTime;
public bool clientSeenInLobby;
public string customFirstName = String.Empty;
public string customLastName = String.Empty;

public DateTime characterEnterDateTime;
public int candidateListOrder;
public int candidateListScore;
public int candidateHearts;
public int candidateNoOfDates;
public int candidateLiesNumber;
public int candidateDateScoreTotal;
public bool candidateBadDate;
public bool candidateReallyGoodDate;
public bool candidateSuitableMatch;
/// <summary>
/// Sized 20 by FillDetails, ResetCandidateData, Load and LoadOnline; Save reads all 20 indices
/// directly.
/// </summary>
public bool[] hadConversation;
/// <summary>
/// Three entries, replaced by ResetCandidateData, Load and LoadOnline and read at indices 0 to 2 in
/// Save.
/// </summary>
public bool[] interestConversation;
/// <summary>
/// ResetClientData, ResetOnlineCandidateData and Save index entries 0 to 4 directly, so this array
/// needs at least five entries. UnremovableCandidate and AnyPersonalityTraitsRevealed instead loop
/// over whatever length it has.
/// </summary>
public bool[] personalityRevealed;
/// <summary>
/// Three slots. ResetCandidateData writes -1 into each, while FillDetails and LoadOnline allocate
/// the array fresh, so it holds zeros until that reset runs.
/// </summary>
public int[] candidateVisitedRestaurants;
public bool revealGP;
public bool revealBH;
/// <summary>
/// isLiar, like newCharacter and isUsedInBody, has no key in either save format.
/// </summary>
public bool isLiar;

/// <summary>
/// Written under "version_number" by Save; Load only accepts a dictionary whose value converts to
/// 1.
/// </summary>
static readonly int saveVersionNumber = 1;
/// <summary>
/// Written under "online_version_number" by SaveOnline and checked the same way in LoadOnline.
/// </summary>
static readonly int onlineVersionNumber = 1;

	/// <summary>
	/// Turns the character into a client: sets isClient, zeroes the score and strikes, and reveals
	/// all five personality traits plus both reveal flags. clientMinutesLate, clientUsedSalon and
	/// the other client fields keep their values. personalityRevealed must already hold at least
	/// five entries or the index writes throw.
	/// </summary>
	public void ResetClientData()
	{
		isClient = true;
		clientDateScoreTotal = 0;
		clientStrikes = 0;
		
		personalityRevealed[0] = true;
		personalityRevealed[1] = true;
		personalityRevealed[2] = true;
		personalityRevealed[3] = true;
		personalityRevealed[4] = true;
		revealGP = true;
		revealBH = true;	
	}

	/// <summary>
	/// Clears candidate progress and sets isClient false, which undoes ResetClientData's role flag
	/// but not its reveal flags. It replaces hadConversation and interestConversation with new
	/// all-false arrays but writes into the existing candidateVisitedRestaurants, which must
	/// already have three slots; FillDetails allocates it just before calling here.
	/// </summary>
	public void ResetCandidateData()
	{
		candidateHearts = 0;
		candidateNoOfDates = 0;
		candidateLiesNumber = 0;
		candidateDateScoreTotal = 0;
		candidateListOrder = 0;
		candidateListScore = 0;
		candidateBadDate = false;
		isClient = false;
		candidateSuitableMatch = false;
		candidateReallyGoodDate = false;
		hadConversation = new bool[20];
		interestConversation = new bool[3];
		// Stores -1 in every slot instead of the 0 a new int array holds.
		candidateVisitedRestaurants[0] = -1;
		candidateVisitedRestaurants[1] = -1;
		candidateVisitedRestaurants[2] = -1;
	}

	/// <summary>
	/// Hides all five traits and both reveal flags, the reverse of the reveal part of
	/// ResetClientData. It touches nothing else, so afterwards UnremovableCandidate depends only on
	/// facebookFriend and realAvatar.
	/// </summary>
	public void ResetOnlineCandidateData()
	{
		personalityRevealed[0] = false;
		personalityRevealed[1] = false;
		personalityRevealed[2] = false;
		personalityRevealed[3] = false;
		personalityRevealed[4] = false;
		revealGP = false;
		revealBH = false;
	}

	/// <summary>
	/// Returns true when any trait, revealGP or revealBH is set, or when the character is both
	/// facebookFriend and realAvatar. For example, a freshly generated character has nothing
	/// revealed and realAvatar false, so it returns false. Throws if personalityRevealed is null.
	/// </summary>
	public bool UnremovableCandidate()
	{
		for(int i=0;i<personalityRevealed.Length;i++)
		{
			if(personalityRevealed[i])
			{
				return true;
			}		
		}
		if(revealBH || revealGP)
		{
			return true;
		}
		if(facebookFriend && realAvatar)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Draws every input at random and delegates to NewSpecificCharacter. UnityEngine.Random.Range
	/// with int arguments excludes the upper bound, so gender is 0 or 1, stereotype 0 to 9 and the
	/// star-rating cap 0 to 3.
	/// </summary>
	public void NewRandomCharacter()
	{
		int requiredGender = UnityEngine.Random.Range(0,2);
		int requiredStereotype = UnityEngine.Random.Range(0,10); 

		int requiredSexuality = 0;
		// A weighted roll on 0 to 9: 0 to 6 gives sexuality 0 (7 in 10), 7 to 8 gives 1 (2 in 10),
		// and 9 gives 2 (1 in 10). For example, a roll of 8 fails the first test and passes the
		// second, giving 1.
		int isSexuality = UnityEngine.Random.Range(0,10);
		if (isSexuality<=6){requiredSexuality=0;}
		else if(isSexuality<=8){requiredSexuality=1;}
		else {requiredSexuality=2;}
			
		int maxStarRating = UnityEngine.Random.Range(0,4);

		NewSpecificCharacter(requiredGender,requiredStereotype,requiredSexuality, maxStarRating);
	}

	/// <summary>
	/// Fixes the stereotype and randomises the rest. Unlike NewRandomCharacter, sexuality is drawn
	/// evenly from 0 and 1 only, so 2 never comes out here. The passed number goes through
	/// unchanged to the StereoType cast in FillDetails.
	/// </summary>
	public void NewStereotypeCharacter(int stereotypeNumber)
	{
		int requiredGender = UnityEngine.Random.Range(0,2);
		int requiredStereotype = stereotypeNumber; 
		int requiredSexuality = UnityEngine.Random.Range(0,2);
		int maxStarRating = UnityEngine.Random.Range(0,4);

		NewSpecificCharacter(requiredGender,requiredStereotype,requiredSexuality, maxStarRating);
	}

	/// <summary>
	/// Same as NewStereotypeCharacter, except that gender comes from the Gender value's integer and
	/// the stereotype is drawn from 0 to 9.
	/// </summary>
	public void NewGenderCharacter(Gender gender)
	{
		int requiredGender = (int)gender;
		int requiredStereotype = UnityEngine.Random.Range(0,10); 
		int requiredSexuality = UnityEngine.Random.Range(0,2);
		int maxStarRating = UnityEngine.Random.Range(0,4);
		
		NewSpecificCharacter(requiredGender,requiredStereotype,requiredSexuality, maxStarRating);
	}

	/// <summary>
	/// Rebuilds this instance in place as a new generated character. The three required values are
	/// stored first because MakeName reads genderNumber to pick a first-name column. The static
	/// helpers then fill birthday and horoscope, the 24 asset slots, occupation capped by
	/// maxStarRating, interests, preferences, personality, habits and speech. FillDetails runs last
	/// because it derives the text fields from the numbers set before it and resets every reveal
	/// and candidate field.
	/// </summary>
	public void NewSpecificCharacter(int requiredGender, int requiredStereotype, int requiredSexuality, int maxStarRating)
	{
		// Both timestamps are UTC. The custom names and avatarStats are cleared so nothing from a
		// previous character on this instance carries over.
		created = DateTime.UtcNow;
		lastAccessed = DateTime.UtcNow;
		customFirstName = String.Empty;
		customLastName = String.Empty;
		avatarStats = String.Empty;
		
		newCharacter = true;
		isUsedInBody = false;
		
		genderNumber = requiredGender;
		stereotypeNumber = requiredStereotype;
		sexualityNumber = requiredSexuality;
		
		MakeName();

		CharacterPersonality.MakeBirthdayHoroscope(this);
		
		// Asset slots 0 to 23 are passed to CharacterAssets one at a time; the count 24 appears
		// only here.
		for(int i = 0;i < 24; i++)
		{
			CharacterAssets.RandomiseCharacterAssets(i, this);
		}

		InterestOccupation.MakeOccupation(this, maxStarRating);
		InterestOccupation.MakeInterests(this);

		
		LikesDislikes.CreatePreferences(this);

		CharacterPersonality.CreatePersonality(this);
		CharacterPersonality.MakePersonalityPreferences(this);
		

		InterestOccupation.MakeGuiltyPleasure(this);
		InterestOccupation.MakeBadHabit(this);

		
		SpeechType.CreateSpeechType(this);
		
		FillDetails();
		
		// Set once every step has run, and realAvatar is cleared, so UnremovableCandidate's
		// facebookFriend-and-realAvatar case never applies to a freshly generated character.
		isGenerated = true;
		realAvatar = false;
	}

	/// <summary>
	/// Builds a first name and a two-part surname from CharacterData. Because the Random.Range
	/// lower bound is 1, row 0 of either table is never picked. The surname joins column 0 of one
	/// random row with column 1 of another, so the result need not be a listed surname.
	/// </summary>
	public void MakeName()
	{
		
		int requiredFirstName = UnityEngine.Random.Range(1,CharacterData.first_names.Length);
		int requiredSurnameFirstHalf = UnityEngine.Random.Range(1,CharacterData.surnames.Length);
		int requiredSurnameSecondHalf = UnityEngine.Random.Range(1,CharacterData.surnames.Length);
		
		string surnameFirstHalf = CharacterData.surnames[requiredSurnameFirstHalf][0];
		string  surnameSecondHalf = CharacterData.surnames[requiredSurnameSecondHalf][1];
		
		char lastCharacterFirst = surnameFirstHalf[surnameFirstHalf.Length-1];
		char firstCharacterSecond = surnameSecondHalf[0];
		
		// When the seam letters match, any side that already has that letter doubled at the seam
		// loses one copy. Example: "Hill" + "lock" meet at 'l' and 'l'; "Hill" ends in "ll" so it
		// becomes "Hil", while "lock" has 'o' second so it stays, giving "Hillock" rather than
		// "Hilllock". A matching half shorter than two characters would make these index reads
		// throw.
		if (lastCharacterFirst == firstCharacterSecond)
		{
			if (surnameFirstHalf[surnameFirstHalf.Length-2] == lastCharacterFirst)
			{
				surnameFirstHalf = surnameFirstHalf.Remove(surnameFirstHalf.Length-1);
			}		
			if (surnameSecondHalf[1] == firstCharacterSecond)
			{
				surnameSecondHalf = surnameSecondHalf.Remove(0,1);
			}		
		}
		
		// genderNumber picks the column, so each first_names row needs at least genderNumber + 1
		// entries.
		firstName = CharacterData.first_names[requiredFirstName][genderNumber];
		lastName = surnameFirstHalf + surnameSecondHalf;				

	}	

	/// <summary>
	/// Derives the readable text fields from the stored numbers, then allocates fresh tracking
	/// arrays and clears all candidate state; it is the last step of NewSpecificCharacter.
	/// ToString("F") prints the member name for a value that matches an enum member.
	/// </summary>
	public void FillDetails()
	{
		genderText = ((Gender)genderNumber).ToString("F");
		sexualityText = ((Sexuality)sexualityNumber).ToString("F");		
		
		// Maps genderNumber and sexualityNumber to likesNumber. Gender 0 gives 1 for sexuality 0
		// and 0 for sexuality 1; any other gender gives 0 for sexuality 0 and 1 for sexuality 1;
		// every other sexuality gives 2. Example: gender 1 with sexuality 0 takes the outer else
		// and gets 0, so likesText becomes "Men".
		if (genderNumber == 0)
		{
			if (sexualityNumber == 0)
			{
				likesNumber = 1;		
			}		
			else if (sexualityNumber == 1)
			{
				likesNumber = 0;
			}
			else
			{
				likesNumber = 2;
			}
		}
		else
		{
			if (sexualityNumber == 0)
			{
				likesNumber = 0;
			}              
			else if (sexualityNumber == 1)
			{
				likesNumber = 1;		
			}	
			else
			{
				likesNumber = 2;
			}
		}
			   
		if (likesNumber == 0)
		{
			likesText = "Men";
		}
		else if (likesNumber == 1)
		{
			likesText = "Women";
		}
		else
		{
			likesText = "Both";
		}	
	
		// Reads horoscopeNumber as it stands; in NewSpecificCharacter the birthday and horoscope
		// helper runs before this point.
		horoscopeText = ((Horoscope)horoscopeNumber).ToString("F");
		stereotypeText = ((StereoType)stereotypeNumber).ToString("F");
			
		// New arrays replace whatever was there. personalityRevealed ends all false, and
		// candidateVisitedRestaurants exists before ResetCandidateData writes -1 into it.
		personalityRevealed = new bool[5];
		hadConversation = new bool[20];
		candidateVisitedRestaurants = new int[3];
		revealGP = false;
		revealBH = false;
		
		// Also creates new hadConversation and interestConversation arrays and sets isClient
		// false.
		ResetCandidateData();		
		
	}	

	/// <summary>
	/// True only for a character that is not a real avatar and whose first and last names equal the
	/// two literals exactly. The string comparison is case-sensitive, and customFirstName and
	/// customLastName are not consulted.
	/// </summary>
	public bool IsKittyPowers()
	{
		return firstName == "Kitty" && lastName == "Powers" && !realAvatar;
	}

	/// <summary>
	/// Same loop as the first part of UnremovableCandidate, without the revealGP, revealBH and
	/// facebook checks; an empty array gives false and a null one throws.
	/// </summary>
	public bool AnyPersonalityTraitsRevealed()
	{
		for(int i =0;i<personalityRevealed.Length;i++)
		{
			if(personalityRevealed[i])
			{
				return true;
			}    
		}    
		return false;
	}
	
	/// <summary>
	/// Treats two characters as the same when first name, last name, likesNumber, occupation,
	/// speechVoice and successLevel all match. Appearance, birthday and IDs are ignored, so two
	/// generated characters sharing those six values compare equal. A null argument throws.
	/// </summary>
	public bool Compare(Character character)
	{
		return character.firstName == firstName &&
				character.lastName == lastName &&
				character.likesNumber == likesNumber &&
				character.occupation == occupation &&
				character.speechVoice == speechVoice &&
				character.successLevel == successLevel;
	}
	
	//Online Functions
	public Dictionary<string,object> Save() 
	{

		// Flattens the full state into keys named after the fields, with arrays spread into one
		// key per index such as "hadConversation[7]". The indexed reads need hadConversation of
		// 20, personalityRevealed of 5, and candidateVisitedRestaurants and interestConversation
		// of 3, or they throw. Dictionary.Add throws on a repeated key, so every key here must
		// stay distinct; 96 is only the starting capacity.
		Dictionary<string,object> characterDictionary = new Dictionary<string, object>(96);
		// Load reads this key before anything else and accepts only 1.
		characterDictionary.Add("version_number",saveVersionNumber);
		characterDictionary.Add("firstName",firstName);
		characterDictionary.Add("lastName",lastName);
		characterDictionary.Add("genderNumber",genderNumber);
		characterDictionary.Add("genderText",genderText);
		characterDictionary.Add("sexualityNumber",sexualityNumber);
		characterDictionary.Add("sexualityText",sexualityText);
		characterDictionary.Add("likesNumber",likesNumber);
		characterDictionary.Add("likesText",likesText);
		characterDictionary.Add("stereotypeNumber",stereotypeNumber);
		characterDictionary.Add("stereotypeText",stereotypeText);
		characterDictionary.Add("speechVoice",speechVoice);
		characterDictionary.Add("speechPitch",speechPitch);
		characterDictionary.Add("birthdayDay",birthdayDay);
		characterDictionary.Add("birthdayMonth",birthdayMonth);
		characterDictionary.Add("horoscopeNumber",horoscopeNumber);
		characterDictionary.Add("horoscopeText",horoscopeText);
		characterDictionary.Add("occupation",occupation);
		characterDictionary.Add("successLevel",successLevel);
		characterDictionary.Add("jobRarity",jobRarity);
		characterDictionary.Add("hobby1",hobby1);
		characterDictionary.Add("hobby2",hobby2);
		characterDictionary.Add("hobby3",hobby3);
		characterDictionary.Add("guiltyPleasure",guiltyPleasure);
		characterDictionary.Add("badHabit",badHabit);
		characterDictionary.Add("pActive",pActive);
		characterDictionary.Add("pControl",pControl);
		characterDictionary.Add("pIntro",pIntro);
		characterDictionary.Add("pOld",pOld);
		characterDictionary.Add("pRom",pRom);		
		characterDictionary.Add("colour_skin",colour_skin);
		characterDictionary.Add("colour_hair",colour_hair);
		characterDictionary.Add("colour_eyes",colour_eyes);
		characterDictionary.Add("eyes",eyes);
		characterDictionary.Add("face",face);
		characterDictionary.Add("body",body);
		characterDictionary.Add("nose",nose);
		characterDictionary.Add("mouth",mouth);
		characterDictionary.Add("hairstyle",hairstyle);
		characterDictionary.Add("eyebrows",eyebrows);
		characterDictionary.Add("facial_hair",facial_hair);
		characterDictionary.Add("make_up",make_up);
		characterDictionary.Add("clothing_inner",clothing_inner);
		characterDictionary.Add("clothing_outer",clothing_outer);
		characterDictionary.Add("accessories_body",accessories_body);
		characterDictionary.Add("glasses",glasses);
		characterDictionary.Add("accessories_hair",accessories_hair);
		characterDictionary.Add("earring",earring);
		characterDictionary.Add("colour_clothes_inner",colour_clothes_inner);
		characterDictionary.Add("colour_clothes_outer",colour_clothes_outer);
		characterDictionary.Add("colour_clothes_accessory",colour_clothes_accessory);
		characterDictionary.Add("colour_hair_accessory",colour_hair_accessory);
		characterDictionary.Add("colour_glasses",colour_glasses);
		characterDictionary.Add("colour_earring",colour_earring);
		characterDictionary.Add("fussyEater",fussyEater);
		characterDictionary.Add("vegetarian",vegetarian);
		characterDictionary.Add("horoscopeBelief",horoscopeBelief);
		characterDictionary.Add("databasePortraitName",databasePortraitName);
		characterDictionary.Add("impressedByMoney",impressedByMoney);
		characterDictionary.Add("likesSameOutfit",likesSameOutfit);
		characterDictionary.Add("hairColourPreference",hairColourPreference);
		characterDictionary.Add("eyeColourPreference",eyeColourPreference);
		characterDictionary.Add("realAvatar",realAvatar);
		characterDictionary.Add("facebookFriend",facebookFriend);
		characterDictionary.Add("onlineID",onlineID);
		characterDictionary.Add("facebookID",facebookID);
		characterDictionary.Add("_rev",_rev);
		characterDictionary.Add("timesUsed",timesUsed);
		characterDictionary.Add("avatarStats",avatarStats);
		// These go in as DateTime objects, but Load casts the same keys with (string) before
		// DateTime.Parse. Handing Save() straight to Load therefore throws InvalidCastException,
		// because a boxed DateTime is not a string.
		characterDictionary.Add("created",created);
		characterDictionary.Add("lastAccessed",lastAccessed);
		characterDictionary.Add("usedInGame",usedInGame);
		characterDictionary.Add("clientDateScoreTotal",clientDateScoreTotal);
		characterDictionary.Add("clientStrikes",clientStrikes);
		characterDictionary.Add("clientMinutesLate",clientMinutesLate);
		characterDictionary.Add("clientUsedSalon",clientUsedSalon);
		characterDictionary.Add("isClient",isClient);
		characterDictionary.Add("clientDatabaseMatchingCharacter",clientDatabaseMatchingCharacter);
		characterDictionary.Add("clientWalkoutDateTime",clientWalkoutDateTime);
		characterDictionary.Add("clientSeenInLobby",clientSeenInLobby);
		characterDictionary.Add("customFirstName",customFirstName);
		characterDictionary.Add("customLastName",customLastName);
		characterDictionary.Add("characterEnterDateTime",characterEnterDateTime);
		characterDictionary.Add("candidateListOrder",candidateListOrder);
		characterDictionary.Add("candidateListScore",candidateListScore);
		characterDictionary.Add("candidateHearts",candidateHearts);
		characterDictionary.Add("candidateNoOfDates",candidateNoOfDates);
		characterDictionary.Add("candidateLiesNumber",candidateLiesNumber);
		characterDictionary.Add("candidateDateScoreTotal",candidateDateScoreTotal);
		characterDictionary.Add("candidateBadDate",candidateBadDate);
		characterDictionary.Add("candidateReallyGoodDate",candidateReallyGoodDate);
		characterDictionary.Add("candidateSuitableMatch",candidateSuitableMatch);
		// Arrays are written one element per key, and Load rebuilds them at the same fixed sizes.
		characterDictionary.Add("candidateVisitedRestaurants[0]",candidateVisitedRestaurants[0]);
		characterDictionary.Add("candidateVisitedRestaurants[1]",candidateVisitedRestaurants[1]);
		characterDictionary.Add("candidateVisitedRestaurants[2]",candidateVisitedRestaurants[2]);
		characterDictionary.Add("hadConversation[0]",hadConversation[0]);
		characterDictionary.Add("hadConversation[1]",hadConversation[1]);
		characterDictionary.Add("hadConversation[2]",hadConversation[2]);
		characterDictionary.Add("hadConversation[3]",hadConversation[3]);
		characterDictionary.Add("hadConversation[4]",hadConversation[4]);
		characterDictionary.Add("hadConversation[5]",hadConversation[5]);
		characterDictionary.Add("hadConversation[6]",hadConversation[6]);
		characterDictionary.Add("hadConversation[7]",hadConversation[7]);
		characterDictionary.Add("hadConversation[8]",hadConversation[8]);
		characterDictionary.Add("hadConversation[9]",hadConversation[9]);
		characterDictionary.Add("hadConversation[10]",hadConversation[10]);
		characterDictionary.Add("hadConversation[11]",hadConversation[11]);
		characterDictionary.Add("hadConversation[12]",hadConversation[12]);
		characterDictionary.Add("hadConversation[13]",hadConversation[13]);
		characterDictionary.Add("hadConversation[14]",hadConversation[14]);
		characterDictionary.Add("hadConversation[15]",hadConversation[15]);
		characterDictionary.Add("hadConversation[16]",hadConversation[16]);
		characterDictionary.Add("hadConversation[17]",hadConversation[17]);
		characterDictionary.Add("hadConversation[18]",hadConversation[18]);
		characterDictionary.Add("hadConversation[19]",hadConversation[19]);
		characterDictionary.Add("personalityRevealed[0]",personalityRevealed[0]);
		characterDictionary.Add("personalityRevealed[1]",personalityRevealed[1]);
		characterDictionary.Add("personalityRevealed[2]",personalityRevealed[2]);
		characterDictionary.Add("personalityRevealed[3]",personalityRevealed[3]);
		characterDictionary.Add("personalityRevealed[4]",personalityRevealed[4]);
		characterDictionary.Add("revealGP",revealGP);
		characterDictionary.Add("revealBH",revealBH);
		characterDictionary.Add("interestConversation[0]",interestConversation[0]);
		characterDictionary.Add("interestConversation[1]",interestConversation[1]);
		characterDictionary.Add("interestConversation[2]",interestConversation[2]);
				
		return characterDictionary;
	}
	
	/// <summary>
	/// Restores every field Save writes, for version 1 only; any other version logs an error and
	/// changes nothing. Numbers pass through Convert, so they load whether the parser boxed them as
	/// int, long or double. Strings and bools use direct casts that throw on any other boxed type,
	/// a missing key throws KeyNotFoundException, and an exception partway leaves earlier fields
	/// already overwritten.
	/// </summary>
	public void Load(Dictionary<string,object> characterDictionary)
	{
		// A missing or non-numeric version_number throws here, before any field changes.
		int savedVersionNumber = Convert.ToInt32(characterDictionary["version_number"]);
		
		if(savedVersionNumber==1)
		{			
			firstName = (string)characterDictionary["firstName"];
			lastName = (string)characterDictionary["lastName"];
			genderNumber = Convert.ToInt32(characterDictionary["genderNumber"]);
			genderText = (string)characterDictionary["genderText"];
			sexualityNumber = Convert.ToInt32(characterDictionary["sexualityNumber"]);
			sexualityText = (string)characterDictionary["sexualityText"];
			likesNumber = Convert.ToInt32(characterDictionary["likesNumber"]);
			likesText = (string)characterDictionary["likesText"];
			stereotypeNumber = Convert.ToInt32(characterDictionary["stereotypeNumber"]);
			stereotypeText = (string)characterDictionary["stereotypeText"];
			speechVoice = Convert.ToInt32(characterDictionary["speechVoice"]);
			speechPitch = Convert.ToSingle(characterDictionary["speechPitch"]);
			birthdayDay = Convert.ToInt32(characterDictionary["birthdayDay"]);
			birthdayMonth = Convert.ToInt32(characterDictionary["birthdayMonth"]);
			horoscopeNumber = Convert.ToInt32(characterDictionary["horoscopeNumber"]);
			horoscopeText = (string)characterDictionary["horoscopeText"];
			occupation = (string)characterDictionary["occupation"];
			successLevel = Convert.ToInt32(characterDictionary["successLevel"]);
			jobRarity = Convert.ToInt32(characterDictionary["jobRarity"]);
			hobby1 = (string)characterDictionary["hobby1"];
			hobby2 = (string)characterDictionary["hobby2"];
			hobby3 = (string)characterDictionary["hobby3"];
			guiltyPleasure = (string)characterDictionary["guiltyPleasure"];
			badHabit = (string)characterDictionary["badHabit"];
			pActive = (bool)characterDictionary["pActive"];
			pControl = (bool)characterDictionary["pControl"];
			pIntro = (bool)characterDictionary["pIntro"];
			pOld = (bool)characterDictionary["pOld"];
			pRom = (bool)characterDictionary["pRom"];		
			colour_skin = Convert.ToInt32(characterDictionary["colour_skin"]);
			colour_hair = Convert.ToInt32(characterDictionary["colour_hair"]);
			colour_eyes = Convert.ToInt32(characterDictionary["colour_eyes"]);
			eyes = Convert.ToInt32(characterDictionary["eyes"]);
			face = Convert.ToInt32(characterDictionary["face"]);
			body = Convert.ToInt32(characterDictionary["body"]);
			nose = Convert.ToInt32(characterDictionary["nose"]);
			mouth = Convert.ToInt32(characterDictionary["mouth"]);
			hairstyle = Convert.ToInt32(characterDictionary["hairstyle"]);
			eyebrows = Convert.ToInt32(characterDictionary["eyebrows"]);
			facial_hair = Convert.ToInt32(characterDictionary["facial_hair"]);
			make_up = Convert.ToInt32(characterDictionary["make_up"]);
			clothing_inner = Convert.ToInt32(characterDictionary["clothing_inner"]);
			clothing_outer = Convert.ToInt32(characterDictionary["clothing_outer"]);
			accessories_body = Convert.ToInt32(characterDictionary["accessories_body"]);
			glasses = Convert.ToInt32(characterDictionary["glasses"]);
			accessories_hair = Convert.ToInt32(characterDictionary["accessories_hair"]);
			earring = Convert.ToInt32(characterDictionary["earring"]);
			colour_clothes_inner = Convert.ToInt32(characterDictionary["colour_clothes_inner"]);
			colour_clothes_outer = Convert.ToInt32(characterDictionary["colour_clothes_outer"]);
			colour_clothes_accessory = Convert.ToInt32(characterDictionary["colour_clothes_accessory"]);
			colour_hair_accessory = Convert.ToInt32(characterDictionary["colour_hair_accessory"]);
			colour_glasses = Convert.ToInt32(characterDictionary["colour_glasses"]);
			colour_earring = Convert.ToInt32(characterDictionary["colour_earring"]);
			fussyEater = (bool)characterDictionary["fussyEater"];
			vegetarian = (bool)characterDictionary["vegetarian"];
			horoscopeBelief = (bool)characterDictionary["horoscopeBelief"];
			databasePortraitName = (string)characterDictionary["databasePortraitName"];
			impressedByMoney = (bool)characterDictionary["impressedByMoney"];
			likesSameOutfit = (bool)characterDictionary["likesSameOutfit"];
			hairColourPreference = Convert.ToInt32(characterDictionary["hairColourPreference"]);
			eyeColourPreference = Convert.ToInt32(characterDictionary["eyeColourPreference"]);
			realAvatar = (bool)characterDictionary["realAvatar"];
			facebookFriend = (bool)characterDictionary["facebookFriend"];
			onlineID = (string)characterDictionary["onlineID"];
			facebookID = (string)characterDictionary["facebookID"];
			_rev = (string)characterDictionary["_rev"];
			timesUsed = Convert.ToInt32(characterDictionary["timesUsed"]);
			avatarStats = (string)characterDictionary["avatarStats"];
			// Expects text under this key, not a DateTime; the same holds for the other three date
			// fields.
			created = DateTime.Parse((string)characterDictionary["created"]);
			lastAccessed = DateTime.Parse((string)characterDictionary["lastAccessed"]);
			usedInGame = (bool)characterDictionary["usedInGame"];
			clientDateScoreTotal = Convert.ToInt32(characterDictionary["clientDateScoreTotal"]);
			clientStrikes = Convert.ToInt32(characterDictionary["clientStrikes"]);
			clientMinutesLate = Convert.ToInt32(characterDictionary["clientMinutesLate"]);
			clientUsedSalon = (bool)characterDictionary["clientUsedSalon"];
			isClient = (bool)characterDictionary["isClient"];
			clientDatabaseMatchingCharacter = (string)characterDictionary["clientDatabaseMatchingCharacter"];
			clientWalkoutDateTime = DateTime.Parse((string)characterDictionary["clientWalkoutDateTime"]);
			clientSeenInLobby = (bool)characterDictionary["clientSeenInLobby"];
			customFirstName = (string)characterDictionary["customFirstName"];
			customLastName = (string)characterDictionary["customLastName"];
			characterEnterDateTime = DateTime.Parse((string)characterDictionary["characterEnterDateTime"]);
			candidateListOrder = Convert.ToInt32(characterDictionary["candidateListOrder"]);
			candidateListScore = Convert.ToInt32(characterDictionary["candidateListScore"]);
			candidateHearts = Convert.ToInt32(characterDictionary["candidateHearts"]);
			candidateNoOfDates = Convert.ToInt32(characterDictionary["candidateNoOfDates"]);
			candidateLiesNumber = Convert.ToInt32(characterDictionary["candidateLiesNumber"]);
			candidateDateScoreTotal = Convert.ToInt32(characterDictionary["candidateDateScoreTotal"]);
			candidateBadDate = (bool)characterDictionary["candidateBadDate"];
			candidateReallyGoodDate = (bool)characterDictionary["candidateReallyGoodDate"];
			candidateSuitableMatch = (bool)characterDictionary["candidateSuitableMatch"];
			// Each array is recreated at its fixed size before filling, so a loaded character
			// always has the lengths that Save and the reset methods index.
			candidateVisitedRestaurants = new int[3];
			candidateVisitedRestaurants[0] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[0]"]);
			candidateVisitedRestaurants[1] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[1]"]);
			candidateVisitedRestaurants[2] = Convert.ToInt32(characterDictionary["candidateVisitedRestaurants[2]"]);
			hadConversation = new bool[20];
			hadConversation[0] = (bool)characterDictionary["hadConversation[0]"];
			hadConversation[1] = (bool)characterDictionary["hadConversation[1]"];
			hadConversation[2] = (bool)characterDictionary["hadConversation[2]"];
			hadConversation[3] = (bool)characterDictionary["hadConversation[3]"];
			hadConversation[4] = (bool)characterDictionary["hadConversation[4]"];
			hadConversation[5] = (bool)characterDictionary["hadConversation[5]"];
			hadConversation[6] = (bool)characterDictionary["hadConversation[6]"];
			hadConversation[7] = (bool)characterDictionary["hadConversation[7]"];
			hadConversation[8] = (bool)characterDictionary["hadConversation[8]"];
			hadConversation[9] = (bool)characterDictionary["hadConversation[9]"];
			hadConversation[10] = (bool)characterDictionary["hadConversation[10]"];
			hadConversation[11] = (bool)characterDictionary["hadConversation[11]"];
			hadConversation[12] = (bool)characterDictionary["hadConversation[12]"];
			hadConversation[13] = (bool)characterDictionary["hadConversation[13]"];
			hadConversation[14] = (bool)characterDictionary["hadConversation[14]"];
			hadConversation[15] = (bool)characterDictionary["hadConversation[15]"];
			hadConversation[16] = (bool)characterDictionary["hadConversation[16]"];
			hadConversation[17] = (bool)characterDictionary["hadConversation[17]"];
			hadConversation[18] = (bool)characterDictionary["hadConversation[18]"];
			hadConversation[19] = (bool)characterDictionary["hadConversation[19]"];
			personalityRevealed = new bool[5];
			personalityRevealed[0] = (bool)characterDictionary["personalityRevealed[0]"];
			personalityRevealed[1] = (bool)characterDictionary["personalityRevealed[1]"];
			personalityRevealed[2] = (bool)characterDictionary["personalityRevealed[2]"];
			personalityRevealed[3] = (bool)characterDictionary["personalityRevealed[3]"];
			personalityRevealed[4] = (bool)characterDictionary["personalityRevealed[4]"];
			revealGP = (bool)characterDictionary["revealGP"];
			revealBH = (bool)characterDictionary["revealBH"];

			interestConversation = new bool[3];
			interestConversation[0] = (bool)characterDictionary["interestConversation[0]"];
			interestConversation[1] = (bool)characterDictionary["interestConversation[1]"];
			interestConversation[2] = (bool)characterDictionary["interestConversation[2]"];
			
		}
		else
		{
			// Fields keep their previous values and no exception reaches the caller, so
			// CharacterImport still sets isGenerated true in this case.
			Debug.LogError("Wrong Version Number: " + savedVersionNumber);
			
		}
	}
	
	/// <summary>
	/// Returns the full Save dictionary as JSON text; CharacterImport is the reverse.
	/// </summary>
	public string CharacterExport()
	{
		return MiniJSON.Json.Serialize(Save());
	}
	
	/// <summary>
	/// Parses JSON and loads it, setting isGenerated false on any exception and true otherwise. If
	/// the text parses to something other than a JSON object, the as-cast yields null and Load
	/// throws on the null dictionary, which also ends here as false. Fields assigned before a
	/// failure are not rolled back.
	/// </summary>
	public void CharacterImport(string characterData)
	{
		try
		{			
			Dictionary<string,object> characterDictionary = MiniJSON.Json.Deserialize(characterData) as Dictionary<string,object>;
			Load(characterDictionary);
		}
		catch
		{
			isGenerated = false;
			return;
		}
		isGenerated = true;		
	}
	
	/// <summary>
	/// Builds a smaller dictionary holding names, gender, sexuality, likes, stereotype, speech,
	/// birthday, horoscope, the five p flags, the appearance and colour indices, the two colour
	/// preferences, timesUsed, avatarStats and the custom names. Occupation, hobbies, habits,
	/// dietary and belief flags, IDs, dates and all client and candidate state are left out.
	/// </summary>
	public Dictionary<string,object> SaveOnline() 
	{

		Dictionary<string,object> characterDictionary = new Dictionary<string, object>(64);
		// Uses a different key name from Save, so feeding a Save dictionary to LoadOnline, or the
		// reverse, throws KeyNotFoundException on the version lookup.
		characterDictionary.Add("online_version_number",onlineVersionNumber);
		characterDictionary.Add("firstName",firstName);
		characterDictionary.Add("lastName",lastName);
		characterDictionary.Add("genderNumber",genderNumber);
		characterDictionary.Add("genderText",genderText);
		characterDictionary.Add("sexualityNumber",sexualityNumber);
		characterDictionary.Add("sexualityText",sexualityText);
		characterDictionary.Add("likesNumber",likesNumber);
		characterDictionary.Add("likesText",likesText);
		characterDictionary.Add("stereotypeNumber",stereotypeNumber);
		characterDictionary.Add("stereotypeText",stereotypeText);
		characterDictionary.Add("speechVoice",speechVoice);
		characterDictionary.Add("speechPitch",speechPitch);
		characterDictionary.Add("birthdayDay",birthdayDay);
		characterDictionary.Add("birthdayMonth",birthdayMonth);
		characterDictionary.Add("horoscopeNumber",horoscopeNumber);
		characterDictionary.Add("horoscopeText",horoscopeText);
		characterDictionary.Add("pActive",pActive);
		characterDictionary.Add("pControl",pControl);
		characterDictionary.Add("pIntro",pIntro);
		characterDictionary.Add("pOld",pOld);
		characterDictionary.Add("pRom",pRom);		
		characterDictionary.Add("colour_skin",colour_skin);
		characterDictionary.Add("colour_hair",colour_hair);
		characterDictionary.Add("colour_eyes",colour_eyes);
		characterDictionary.Add("eyes",eyes);
		characterDictionary.Add("face",face);
		characterDictionary.Add("body",body);
		characterDictionary.Add("nose",nose);
		characterDictionary.Add("mouth",mouth);
		characterDictionary.Add("hairstyle",hairstyle);
		characterDictionary.Add("eyebrows",eyebrows);
		characterDictionary.Add("facial_hair",facial_hair);
		characterDictionary.Add("make_up",make_up);
		characterDictionary.Add("clothing_inner",clothing_inner);
		characterDictionary.Add("clothing_outer",clothing_outer);
		characterDictionary.Add("accessories_body",accessories_body);
		characterDictionary.Add("glasses",glasses);
		characterDictionary.Add("accessories_hair",accessories_hair);
		characterDictionary.Add("earring",earring);
		characterDictionary.Add("colour_clothes_inner",colour_clothes_inner);
		characterDictionary.Add("colour_clothes_outer",colour_clothes_outer);
		characterDictionary.Add("colour_clothes_accessory",colour_clothes_accessory);
		characterDictionary.Add("colour_hair_accessory",colour_hair_accessory);
		characterDictionary.Add("colour_glasses",colour_glasses);
		characterDictionary.Add("colour_earring",colour_earring);
		characterDictionary.Add("hairColourPreference",hairColourPreference);
		characterDictionary.Add("eyeColourPreference",eyeColourPreference);
		characterDictionary.Add("timesUsed",timesUsed);
		characterDictionary.Add("avatarStats",avatarStats);
		characterDictionary.Add("customFirstName",customFirstName);
		characterDictionary.Add("customLastName",customLastName);

		return characterDictionary;
	}
	
	/// <summary>
	/// Restores only the SaveOnline fields for online version 1 and logs an error for any other
	/// version; every field outside that set keeps its current value. The four tracking arrays are
	/// replaced with new all-false or all-zero arrays, so candidateVisitedRestaurants holds zeros
	/// rather than the -1 values ResetCandidateData writes.
	/// </summary>
	public void LoadOnline(Dictionary<string,object> characterDictionary)
	{
		int savedVersionNumber = Convert.ToInt32(characterDictionary["online_version_number"]);
		
		if(savedVersionNumber==1)
		{			
			firstName = (string)characterDictionary["firstName"];
			lastName = (string)characterDictionary["lastName"];
			genderNumber = Convert.ToInt32(characterDictionary["genderNumber"]);
			genderText = (string)characterDictionary["genderText"];
			sexualityNumber = Convert.ToInt32(characterDictionary["sexualityNumber"]);
			sexualityText = (string)characterDictionary["sexualityText"];
			likesNumber = Convert.ToInt32(characterDictionary["likesNumber"]);
			likesText = (string)characterDictionary["likesText"];
			stereotypeNumber = Convert.ToInt32(characterDictionary["stereotypeNumber"]);
			stereotypeText = (string)characterDictionary["stereotypeText"];
			speechVoice = Convert.ToInt32(characterDictionary["speechVoice"]);
			speechPitch = Convert.ToSingle(characterDictionary["speechPitch"]);
			birthdayDay = Convert.ToInt32(characterDictionary["birthdayDay"]);
			birthdayMonth = Convert.ToInt32(characterDictionary["birthdayMonth"]);
			horoscopeNumber = Convert.ToInt32(characterDictionary["horoscopeNumber"]);
			horoscopeText = (string)characterDictionary["horoscopeText"];			
			pActive = (bool)characterDictionary["pActive"];
			pControl = (bool)characterDictionary["pControl"];
			pIntro = (bool)characterDictionary["pIntro"];
			pOld = (bool)characterDictionary["pOld"];
			pRom = (bool)characterDictionary["pRom"];		
			colour_skin = Convert.ToInt32(characterDictionary["colour_skin"]);
			colour_hair = Convert.ToInt32(characterDictionary["colour_hair"]);
			colour_eyes = Convert.ToInt32(characterDictionary["colour_eyes"]);
			eyes = Convert.ToInt32(characterDictionary["eyes"]);
			face = Convert.ToInt32(characterDictionary["face"]);
			body = Convert.ToInt32(characterDictionary["body"]);
			nose = Convert.ToInt32(characterDictionary["nose"]);
			mouth = Convert.ToInt32(characterDictionary["mouth"]);
			hairstyle = Convert.ToInt32(characterDictionary["hairstyle"]);
			eyebrows = Convert.ToInt32(characterDictionary["eyebrows"]);
			facial_hair = Convert.ToInt32(characterDictionary["facial_hair"]);
			make_up = Convert.ToInt32(characterDictionary["make_up"]);
			clothing_inner = Convert.ToInt32(characterDictionary["clothing_inner"]);
			clothing_outer = Convert.ToInt32(characterDictionary["clothing_outer"]);
			accessories_body = Convert.ToInt32(characterDictionary["accessories_body"]);
			glasses = Convert.ToInt32(characterDictionary["glasses"]);
			accessories_hair = Convert.ToInt32(characterDictionary["accessories_hair"]);
			earring = Convert.ToInt32(characterDictionary["earring"]);
			colour_clothes_inner = Convert.ToInt32(characterDictionary["colour_clothes_inner"]);
			colour_clothes_outer = Convert.ToInt32(characterDictionary["colour_clothes_outer"]);
			colour_clothes_accessory = Convert.ToInt32(characterDictionary["colour_clothes_accessory"]);
			colour_hair_accessory = Convert.ToInt32(characterDictionary["colour_hair_accessory"]);
			colour_glasses = Convert.ToInt32(characterDictionary["colour_glasses"]);
			colour_earring = Convert.ToInt32(characterDictionary["colour_earring"]);
			hairColourPreference = Convert.ToInt32(characterDictionary["hairColourPreference"]);
			eyeColourPreference = Convert.ToInt32(characterDictionary["eyeColourPreference"]);
			timesUsed = Convert.ToInt32(characterDictionary["timesUsed"]);
			avatarStats = (string)characterDictionary["avatarStats"];
			customFirstName = (string)characterDictionary["customFirstName"];
			customLastName = (string)characterDictionary["customLastName"];
			candidateVisitedRestaurants = new int[3];
			hadConversation = new bool[20];
			personalityRevealed = new bool[5];
			interestConversation = new bool[3];
		}
		else
		{
			// As in Load, nothing is thrown, so OnlineImport still returns true.
			Debug.LogError("Wrong Online Version Number: " + savedVersionNumber);			
		}
	}
	
	/// <summary>
	/// Returns the SaveOnline dictionary as JSON text; OnlineImport reads it back.
	/// </summary>
	public string OnlineExport()
	{
		return MiniJSON.Json.Serialize(SaveOnline());
	}
	
	/// <summary>
	/// Returns false when parsing or LoadOnline throws, including for text that is not a JSON
	/// object, and leaves isGenerated unchanged in that case. On success it sets isGenerated true
	/// and returns true. Fields written before a failure stay written.
	/// </summary>
	public bool OnlineImport(string characterData)
	{		
		try
		{			
			Dictionary<string,object> characterDictionary = MiniJSON.Json.Deserialize(characterData) as Dictionary<string,object>;
			LoadOnline(characterDictionary);
		}
		catch
		{			
			return false;
		}
		isGenerated = true;
		return true;
	}
}
