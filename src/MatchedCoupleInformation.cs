/*
 * Holds the result of matching a client with a candidate and turns it into a letter.
 * PopulateFromMatcher copies both total match scores, picks each side's best and worst scored
 * interest, and rolls the random flags and the photo background. UpdateRelationshipStatus then
 * maps each score through letter_thresholds_scoring to a level from -5 to 5 (never 0) and derives
 * the couple status and child count. The XP, reputation, grade and letter methods all read
 * GetRelationshipLevelForCouple, so they depend on UpdateRelationshipStatus having run. SaveImpl
 * and LoadImpl move the same fields through a string-keyed dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class MatchedCoupleInformation : LetterInformationBase
{
	public Character client;
	public Character candidate;
	
	/// <summary>
	/// Names taken from the candidate's interests, ranked by matcher.Character1's scores; the
	/// candidate fields below likewise hold names from the client's interests, ranked by
	/// matcher.Character2's scores.
	/// </summary>
	public string clientBestFeature = string.Empty;
	public string clientWorstFeature = string.Empty;
	public int clientMatchScore;
	public int clientRelationshipLevel;
	
	public string candidateBestFeature = string.Empty;
	public string candidateWorstFeature = string.Empty;
	public int candidateMatchScore;
	public int candidateRelationshipLevel;
	
	/// <summary>
	/// Stored under "version_number" in every save.
	/// </summary>
	static readonly int saveVersionNumber = 1;
	
	public CoupleRelationshipStatus relationshipStatus;
	public DateTime coupleStartDateTime;
	public int liesTold;
	public int numberOfKids;
	
	/// <summary>
	/// Four coin flips and a background from 1 to 4, rolled once in PopulateFromMatcher and saved,
	/// so a reloaded letter keeps the same values.
	/// </summary>
	public bool random1, random2, random3, random4;
	public int photoBackground;
	
	public CharacterMatcher debugCharacterMatcher;
	
	public void PopulateFromMatcher(CharacterMatcher matcher)
	{
		clientMatchScore = matcher.Character1.TotalMatchScore;
		candidateMatchScore = matcher.Character2.TotalMatchScore;
		
		typeOfLetter = TypeOfLetter.CoupleLetter;
		
		// client best and worst feature, ie. judge action features
		int bestInterestID = -1;
		int worstInterestID = -1;
		// The out IDs 0 to 4 stand for hobby1, hobby2, hobby3, guiltyPleasure and badHabit. The
		// names are looked up on candidate, so candidate must be set before this call.
		BestWorstInterestsForCharacter(matcher.Character1, out bestInterestID, out worstInterestID);
		clientBestFeature = GetInterestNameFromID(candidate, bestInterestID);
		clientWorstFeature = GetInterestNameFromID(candidate, worstInterestID);
		
		// candidate best and worst feature
		bestInterestID = -1;
		worstInterestID = -1;
		BestWorstInterestsForCharacter(matcher.Character2, out bestInterestID, out worstInterestID);
		candidateBestFeature = GetInterestNameFromID(client, bestInterestID);
		candidateWorstFeature = GetInterestNameFromID(client, worstInterestID);
		
		random1 = ToolBox.RandomBool();
		random2 = ToolBox.RandomBool();
		random3 = ToolBox.RandomBool();
		random4 = ToolBox.RandomBool();
		// The integer overload of Random.Range excludes 5, so the result is 1 to 4.
		photoBackground = UnityEngine.Random.Range(1,5);
	}
	
	/// <summary>
	/// The best scan runs from Hobby1 to BadHabit and the worst scan runs backwards from BadHabit,
	/// both with strict comparisons, so on a tie the first score seen in each scan wins. Scores 3,
	/// 5, 5, 1, 1 give best 1 (Hobby2, not Hobby3) and worst 4 (BadHabit, not GuiltyPleasure).
	/// </summary>
	void BestWorstInterestsForCharacter(CharacterMatcherCharInformation characterInfo, out int bestID, out int worstID)
	{
		int highestInterestScore = int.MinValue;
		int lowestInterestScore = int.MaxValue;
		bestID = -1;
		worstID = -1;
		
		if(characterInfo.Hobby1 > highestInterestScore)
		{
			bestID = 0;
			highestInterestScore = characterInfo.Hobby1;
		}
		
		if(characterInfo.Hobby2 > highestInterestScore)
		{
			bestID = 1;
			highestInterestScore = characterInfo.Hobby2;
		}
		
		if(characterInfo.Hobby3 > highestInterestScore)
		{
			bestID = 2;
			highestInterestScore = characterInfo.Hobby3;
		}
		
		if(characterInfo.GuiltyPleasure > highestInterestScore)
		{
			bestID = 3;
			highestInterestScore = characterInfo.GuiltyPleasure;
		}
		
		if(characterInfo.BadHabit > highestInterestScore)
		{
			bestID = 4;
			highestInterestScore = characterInfo.BadHabit;
		}
		
		if(characterInfo.BadHabit < lowestInterestScore)
		{
			worstID = 4;
			lowestInterestScore = characterInfo.BadHabit;
		}
		
		if(characterInfo.GuiltyPleasure < lowestInterestScore)
		{
			worstID = 3;
			lowestInterestScore = characterInfo.GuiltyPleasure;
		}
		
		if(characterInfo.Hobby3 < lowestInterestScore)
		{
			worstID = 2;
			lowestInterestScore = characterInfo.Hobby3;
		}
		
		if(characterInfo.Hobby2 < lowestInterestScore)
		{
			worstID = 1;
			lowestInterestScore = characterInfo.Hobby2;
		}
		
		if(characterInfo.Hobby1 < lowestInterestScore)
		{
			worstID = 0;
			lowestInterestScore = characterInfo.Hobby1;
		}
	}
	
	/// <summary>
	/// Any ID outside 0 to 4, including -1, returns hobby1.
	/// </summary>
	string GetInterestNameFromID(Character character, int interestID)
	{
		if(interestID == 0)
		{
			return character.hobby1;
		}
		if(interestID == 1)
		{
			return character.hobby2;
		}
		if(interestID == 2)
		{
			return character.hobby3;
		}
		if(interestID == 3)
		{
			return character.guiltyPleasure;
		}
		if(interestID == 4)
		{
			return character.badHabit;
		}
		return character.hobby1;
	}
	
	/// <summary>
	/// Requires client, candidate and both match scores to be set first.
	/// </summary>
	public void UpdateRelationshipStatus()
	{
		clientRelationshipLevel = GetRelationshipLevelFromMatchScore(clientMatchScore, client.successLevel);
		candidateRelationshipLevel = GetRelationshipLevelFromMatchScore(candidateMatchScore, candidate.successLevel);
		
		// The levels computed just above are never 0, so the else branch is reached only when both
		// are negative.
		if(clientRelationshipLevel > 0 && candidateRelationshipLevel > 0)
		{
			relationshipStatus = CoupleRelationshipStatus.Positive;
		}
		else if(clientRelationshipLevel > 0 && candidateRelationshipLevel < 0)
		{
			relationshipStatus = CoupleRelationshipStatus.CandidateNegative;
		}
		else if(clientRelationshipLevel < 0 && candidateRelationshipLevel > 0)
		{
			relationshipStatus = CoupleRelationshipStatus.ClientNegative;
		}
		else
		{
			relationshipStatus = CoupleRelationshipStatus.BothNegative;
		}
		
		// only give kids on a positive relationship
		if(GetRelationshipLevelForCouple() >= 5)
		{
			// do rare childcount threshold first
			int modifiedKidCount = 2; // default number of kids is 2
			// Rows are checked from the last down to row 1. The first row whose column-0 threshold
			// is met by the client's score, or failing that by the candidate's, supplies the count
			// from the column at that character's successLevel. If no threshold is met, the count
			// stays 2.
			for(int i = ConversationData.number_of_kids.Length - 1; i >= 1; i--)
			{
				int rangeCheck = int.Parse(ConversationData.number_of_kids[i][0]);
				if(clientMatchScore >= rangeCheck)
				{
					modifiedKidCount = int.Parse(ConversationData.number_of_kids[i][client.successLevel]);
					break;
				}
				else if(candidateMatchScore >= rangeCheck)
				{
					modifiedKidCount = int.Parse(ConversationData.number_of_kids[i][candidate.successLevel]);
					break;
				}
			}
			
			if(modifiedKidCount > 2)
			{
				// A table count above 2, e.g. 4, becomes Random.Range(2, 5), which gives 2 to 4;
				// counts of 2 or less are used exactly.
				numberOfKids = UnityEngine.Random.Range(2, modifiedKidCount + 1);
			}
			else
			{
				numberOfKids = modifiedKidCount;
			}
		}
	}
	
	public int GetGiftProbabilityFromClient()
	{
		int successLevel = 2;
		
		// Column 2 is used regardless of either character's successLevel. Client level 1 reads row
		// 6 and level 5 reads row 10, the same rows that map to positive levels in
		// GetRelationshipLevelFromMatchScore.
		int startThreshold = 6 + (clientRelationshipLevel - 1);
		
		if(relationshipStatus == CoupleRelationshipStatus.Positive)
		{
			return int.Parse(ConversationData.letter_thresholds_scoring[startThreshold][successLevel]);
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// Returns a random index into Progression.giftsOwned, or -1 when no gift is given.
	/// </summary>
	public int GetGiftFromCouple()
	{
		if((Progression.salonCheapGiftsUnlocked == false) && (Progression.salonExpensiveGiftsUnlocked == false))
		{
			return -1;
		}
		
		// The higher successLevel of the two characters decides which gift tier is wanted.
		int giftSuccessLevel = Mathf.Max(client.successLevel, candidate.successLevel);
		while(true)
		{
			// Draws gift IDs until one is accepted; column 6 of row ID+1 holds the purchase level,
			// 1 or 2. Below success level 3, a level-2 gift returns -1 when cheap gifts are locked
			// and is otherwise redrawn. At level 3 or more, with expensive gifts unlocked, level-1
			// gifts are redrawn. Any other draw is returned if its level's unlock flag is set, or
			// redrawn if not.
			int randomGiftID = UnityEngine.Random.Range(0, Progression.giftsOwned.Length);
			int giftPurchaseLevel = int.Parse(ConversationData.gift_information[randomGiftID + 1][6]);
			if(giftSuccessLevel < 3 && giftPurchaseLevel == 2)
			{
				if(Progression.salonCheapGiftsUnlocked == false)
				{
					return -1;
				}
			}
			else if(giftSuccessLevel >= 3 && giftPurchaseLevel == 1 && Progression.salonExpensiveGiftsUnlocked == true)
			{
				continue;
			}
			else if(((giftPurchaseLevel == 1) && (Progression.salonCheapGiftsUnlocked == true))
				||  ((giftPurchaseLevel == 2) && (Progression.salonExpensiveGiftsUnlocked == true)))
			{
				return randomGiftID;
			}
		}
	}
	
	int GetRelationshipLevelFromMatchScore(int matchScore, int successLevel)
	{
		// This equals successLevel, so levels 1 to 4 read columns 1 to 4.
		int successIndex = 1 + (successLevel - 1); // where successLevel begins at 1 and goes to 4; +1 because this is an index
		
		// Rows 10 to 6 give levels 5 to 1 and rows 5 to 1 give -1 to -5, tested from the top so
		// the highest threshold met wins; meeting row 8 but not row 9 gives 3. A score below every
		// threshold still gets -5.
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[10][successIndex]))
		{
			return 5;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[9][successIndex]))
		{
			return 4;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[8][successIndex]))
		{
			return 3;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[7][successIndex]))
		{
			return 2;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[6][successIndex]))
		{
			return 1;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[5][successIndex]))
		{
			return -1;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[4][successIndex]))
		{
			return -2;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[3][successIndex]))
		{
			return -3;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[2][successIndex]))
		{
			return -4;
		}
		
		if(matchScore >= int.Parse(ConversationData.letter_thresholds_scoring[1][successIndex]))
		{
			return -5;
		}
		
		return -5; // Min relationship status
	}
	
	/// <summary>
	/// Column 6 of the same rows holds XP; positive levels read row level+5 and negative levels row
	/// level+6, so 1 reads row 6 and -1 reads row 5. Any other level returns 0.
	/// </summary>
	public int GetXPFromRelationshipLevel()
	{
		int level = GetRelationshipLevelForCouple();
		
		switch(level)
		{
		case -5:
			return int.Parse(ConversationData.letter_thresholds_scoring[1][6]);
		case -4:
			return int.Parse(ConversationData.letter_thresholds_scoring[2][6]);
		case -3:
			return int.Parse(ConversationData.letter_thresholds_scoring[3][6]);
		case -2:
			return int.Parse(ConversationData.letter_thresholds_scoring[4][6]);
		case -1:
			return int.Parse(ConversationData.letter_thresholds_scoring[5][6]);
		case 1:
			return int.Parse(ConversationData.letter_thresholds_scoring[6][6]);
		case 2:
			return int.Parse(ConversationData.letter_thresholds_scoring[7][6]);
		case 3:
			return int.Parse(ConversationData.letter_thresholds_scoring[8][6]);
		case 4:
			return int.Parse(ConversationData.letter_thresholds_scoring[9][6]);
		case 5:
			return int.Parse(ConversationData.letter_thresholds_scoring[10][6]);
		default:
			return 0;
		}
	}
	
	/// <summary>
	/// Same row mapping as the XP lookup, read from column 7.
	/// </summary>
	public int GetReputationFromRelationshipLevel()
	{
		int level = GetRelationshipLevelForCouple();
		
		switch(level)
		{
		case -5:
			return int.Parse(ConversationData.letter_thresholds_scoring[1][7]);
		case -4:
			return int.Parse(ConversationData.letter_thresholds_scoring[2][7]);
		case -3:
			return int.Parse(ConversationData.letter_thresholds_scoring[3][7]);
		case -2:
			return int.Parse(ConversationData.letter_thresholds_scoring[4][7]);
		case -1:
			return int.Parse(ConversationData.letter_thresholds_scoring[5][7]);
		case 1:
			return int.Parse(ConversationData.letter_thresholds_scoring[6][7]);
		case 2:
			return int.Parse(ConversationData.letter_thresholds_scoring[7][7]);
		case 3:
			return int.Parse(ConversationData.letter_thresholds_scoring[8][7]);
		case 4:
			return int.Parse(ConversationData.letter_thresholds_scoring[9][7]);
		case 5:
			return int.Parse(ConversationData.letter_thresholds_scoring[10][7]);
		default:
			return 0;
		}
	}
	
	public int GetRelationshipLevelForCouple()
	{
		// Positive and BothNegative couples average the two levels with Mathf.RoundToInt, which
		// rounds halves to the nearest even number: 1 and 2 give 2, while -1 and -4 give -2. A
		// one-sided negative couple returns the negative side's level.
		if(relationshipStatus == CoupleRelationshipStatus.Positive)
		{
			return Mathf.RoundToInt( (clientRelationshipLevel + candidateRelationshipLevel) / 2.0f );
		}
		else if(relationshipStatus == CoupleRelationshipStatus.BothNegative)
		{
			return Mathf.RoundToInt( (clientRelationshipLevel + candidateRelationshipLevel) / 2.0f );
		}
		else if(relationshipStatus == CoupleRelationshipStatus.ClientNegative)
		{
			return clientRelationshipLevel;
		}
		
		return candidateRelationshipLevel;
	}
	
	protected override Dictionary<string, object> SaveImpl()
	{
		Dictionary<string, object> coupleInfo = new Dictionary<string, object>();
		coupleInfo.Add("version_number", saveVersionNumber);
		
		coupleInfo.Add("client", client.SaveOnline());
		coupleInfo.Add("candidate", candidate.SaveOnline());
		// The facebook flags are saved beside the SaveOnline data; LoadImpl copies each one into
		// both facebookFriend and realAvatar.
		coupleInfo.Add("clientFacebookFriend", client.facebookFriend);
		coupleInfo.Add("candidateFacebookFriend", candidate.facebookFriend);
		
		coupleInfo.Add("clientBestFeature", clientBestFeature);
		coupleInfo.Add("clientWorstFeature", clientWorstFeature);
		coupleInfo.Add("clientMatchScore", clientMatchScore);
		coupleInfo.Add("clientRelationshipLevel", clientRelationshipLevel);
		coupleInfo.Add("candidateBestFeature", candidateBestFeature);
		coupleInfo.Add("candidateWorstFeature", candidateWorstFeature);
		coupleInfo.Add("candidateMatchScore", candidateMatchScore);
		coupleInfo.Add("candidateRelationshipLevel", candidateRelationshipLevel);
		// The enum is stored as an int and the DateTime as ToString text. LoadImpl reverses them
		// with Convert.ToInt32 and DateTime.Parse, and both use the current culture's date format.
		coupleInfo.Add("relationshipStatus", (int)relationshipStatus);
		coupleInfo.Add("coupleStartDateTime", coupleStartDateTime.ToString());
		coupleInfo.Add("liesTold", liesTold);
		coupleInfo.Add("numberOfKids", numberOfKids);
		
		coupleInfo.Add("random1", random1);
		coupleInfo.Add("random2", random2);
		coupleInfo.Add("random3", random3);
		coupleInfo.Add("random4", random4);
		coupleInfo.Add("photoBackground", photoBackground);
		
		return coupleInfo;
	}
	
	protected override void LoadImpl(Dictionary<string, object> loadDict)
	{
		// Numbers are read back with Convert.ToInt32, so any boxed numeric type works, while bools
		// and strings are cast directly and throw if the stored type differs.
		int savedVersion = Convert.ToInt32(loadDict["version_number"]);
		typeOfLetter = TypeOfLetter.CoupleLetter;

		// Each character is created as a new ScriptableObject instance and filled by LoadOnline.
		client = ScriptableObject.CreateInstance<Character>();
		client.LoadOnline(loadDict["client"] as Dictionary<string, object>);
		
		candidate = ScriptableObject.CreateInstance<Character>();
		candidate.LoadOnline(loadDict["candidate"] as Dictionary<string, object>);
		
		// The facebook keys are optional; when one is absent, both fields keep whatever LoadOnline
		// set.
		if(loadDict.ContainsKey("clientFacebookFriend"))
		{
			client.facebookFriend = (bool)loadDict["clientFacebookFriend"];
			client.realAvatar = (bool)loadDict["clientFacebookFriend"];
		}
		if(loadDict.ContainsKey("candidateFacebookFriend"))
		{
			candidate.facebookFriend = (bool)loadDict["candidateFacebookFriend"];
			candidate.realAvatar = (bool)loadDict["candidateFacebookFriend"];
		}
		
		// Every key from here on is required; a missing one throws KeyNotFoundException.
		clientBestFeature = (string)loadDict["clientBestFeature"];
		clientWorstFeature = (string)loadDict["clientWorstFeature"];
		clientMatchScore = Convert.ToInt32(loadDict["clientMatchScore"]);
		clientRelationshipLevel = Convert.ToInt32(loadDict["clientRelationshipLevel"]);
		candidateBestFeature = (string)loadDict["candidateBestFeature"];
		candidateWorstFeature = (string)loadDict["candidateWorstFeature"];
		candidateMatchScore = Convert.ToInt32(loadDict["candidateMatchScore"]);
		candidateRelationshipLevel = Convert.ToInt32(loadDict["candidateRelationshipLevel"]);
		relationshipStatus = (CoupleRelationshipStatus)Convert.ToInt32(loadDict["relationshipStatus"]);
		coupleStartDateTime = DateTime.Parse((string)loadDict["coupleStartDateTime"]);
		liesTold = Convert.ToInt32(loadDict["liesTold"]);
		numberOfKids = Convert.ToInt32(loadDict["numberOfKids"]);
		
		random1 = (bool)loadDict["random1"];
		random2 = (bool)loadDict["random2"];
		random3 = (bool)loadDict["random3"];
		random4 = (bool)loadDict["random4"];
		photoBackground = Convert.ToInt32(loadDict["photoBackground"]);
	}
	
	public string GetGradeFromRelationshipLevel()
	{
		// Levels 0 and 1 both give "C"; any level outside -5 to 5 gives "U".
		switch(GetRelationshipLevelForCouple())
		{
		case 5:
			return "A+";
		case 4:
			return "A";
		case 3:
			return "B+";
		case 2:
			return "B";
		case 0:
			return "C";
		case 1:
			return "C";
		case -1:
			return "D";
		case -2:
			return "D-";
		case -3:
			return "E";
		case -4:
			return "E-";
		case -5:
			return "F";
		default:
			return "U";
		}
	}
	
	/// <summary>
	/// Builds the letter from one of four tables chosen by relationship status, reading column
	/// speechVoice+1 of each row. The parts come in order: greeting, blank line, first acceptance,
	/// reason, pictures, second acceptance, critique, optional gift, two line breaks, closing,
	/// gratitude.
	/// </summary>
	public string BuildLetterString()
	{
		int speechVoice = client.speechVoice+1; // +1 because index starts at 1
		int letterID = 1;
		int acceptancePart1ID  = 2;
		int reasonID           = 7;
		int picturesID         = 8;
		int acceptancePart2ID  = 9;
		int critiquePart1ID    = 12;
		int giftID             = 17;
		
		// Closing starts on the same row 17 as the gift line; in positive letters closing and
		// gratitude move down to rows 18 and 19.
		int closingSentencesID = 17;
		int gratitudeID        = 18;
		
		int thresholdOffest    = 0;
		
		string[][] relationshipLetters = null;
		int relationshipLevel = GetRelationshipLevelForCouple();
		if(relationshipStatus == CoupleRelationshipStatus.Positive)
		{
			relationshipLetters = ConversationData.letters_positive;
			closingSentencesID++;
			gratitudeID++;
			// The offset picks the level-dependent rows: a Positive level of 3 gives offset 2, so
			// rows 4 and 14, while a negative level of -2 gives offset 1, so rows 3 and 13.
			thresholdOffest = relationshipLevel - 1; // relationship level starts a 1 and ends at 5
		}
		else if(relationshipStatus == CoupleRelationshipStatus.ClientNegative)
		{
			relationshipLetters = ConversationData.letters_client_negative;
			thresholdOffest = Mathf.Abs(relationshipLevel) - 1; // relationship level starts at -1
		}
		else if(relationshipStatus == CoupleRelationshipStatus.CandidateNegative)
		{
			relationshipLetters = ConversationData.letters_candidate_negative;
			thresholdOffest = Mathf.Abs(relationshipLevel) - 1; // relationship level starts at -1
		}
		else if(relationshipStatus == CoupleRelationshipStatus.BothNegative)
		{
			relationshipLetters = ConversationData.letters_both_negative;
			thresholdOffest = Mathf.Abs(relationshipLevel) - 1; // relationship level starts at -1
		}
		
		// lies told pick a later second acceptance row
		if(liesTold >= 3)
		{
			acceptancePart2ID += 2;
		}
		else if(liesTold > 0)
		{
			acceptancePart2ID++;
		}
		
		StringBuilder sb = new StringBuilder();
		
		sb.AppendLine(ProcessText(relationshipLetters[letterID   ][speechVoice]) + " ");
		sb.AppendLine();
		
		sb.Append(ProcessText(relationshipLetters[acceptancePart1ID + thresholdOffest][speechVoice]) + " ");
		
		sb.Append(ProcessText(relationshipLetters[reasonID       ][speechVoice]));
		// The trailing-space test uses the raw row, not the processed text.
		if(relationshipLetters[reasonID][speechVoice].EndsWith(" ") == false)
		{
			sb.Append(' ');
		}
		
		sb.Append(ProcessText(relationshipLetters[picturesID     ][speechVoice]) + " ");
		
		
		sb.Append(ProcessText(relationshipLetters[acceptancePart2ID  ][speechVoice]) + " ");
		
		sb.Append(ProcessText(relationshipLetters[critiquePart1ID + thresholdOffest][speechVoice]) + " ");
		
		// letterGiftID comes from the base class. The gift line skips ProcessText, so any
		// placeholders in it stay as written.
		if(letterGiftID > -1)
		{
			sb.Append(relationshipLetters[giftID][speechVoice] + " ");
		}
		
		sb.AppendLine();
		
		sb.AppendLine();
		
		sb.AppendLine(ProcessText(relationshipLetters[closingSentencesID][speechVoice]));
		sb.Append(ProcessText(relationshipLetters[gratitudeID            ][speechVoice]));
		
		return sb.ToString();
	}
	
	string ProcessText(string text)
	{
		string replaceString = null;
		// Only the first @memy position is used to trim the preceding character, but Replace below
		// changes every occurrence.
		int myLocation = text.IndexOf("@memy");
		if(myLocation > -1)
		{
			// Voice 1 gives "my" and voice 2 gives "me"; other voices take the pronoun from the
			// interest named by the following placeholder, or use none.
			if(client.speechVoice == 1)
			{
				replaceString = "my";
			}
			else if(client.speechVoice == 2)
			{
				replaceString = "me";
			}
			else
			{
				int textSearchIndex = myLocation + "@memy".Length;
				if(IsCharacterFeaturePronoun(text, ref replaceString, textSearchIndex) == false)
				{
					replaceString = string.Empty;
				}
			}
			
			// With an empty pronoun the character before the token is removed to avoid a double
			// space: "love @memy @clientBestFeature" becomes "love @clientBestFeature". This
			// requires that the token is not at the start of the text.
			if(replaceString == string.Empty)
			{
				text = text.Remove(myLocation - 1, 1);	
				
			}
			text = text.Replace("@memy", replaceString);
		}
		
		if(text.Contains("@hisher"))
		{
			// Any genderNumber other than 1 gets the masculine form.
			if(candidate.genderNumber != 1)
			{
				text = text.Replace("@hisher", "his");
			}
			else
			{
				text = text.Replace("@hisher", "her");
			}
		}
		if(text.Contains("@himher"))
		{
			if(candidate.genderNumber != 1)
			{
				text = text.Replace("@himher", "him");
			}
			else
			{
				text = text.Replace("@himher", "her");
			}
		}
		if(text.Contains("@'is'er"))
		{
			if(candidate.genderNumber != 1)
			{
				text = text.Replace("@'is'er", "'is");
			}
			else
			{
				text = text.Replace("@'is'er", "'er");
			}
		}
		if(text.Contains("@'im'er"))
		{
			if(candidate.genderNumber != 1)
			{
				text = text.Replace("@'im'er", "'im");
			}
			else
			{
				text = text.Replace("@'im'er", "'er");
			}
		}
		if(text.Contains("@heshe"))
		{
			if(candidate.genderNumber != 1)
			{
				text = text.Replace("@heshe", "he");
			}
			else
			{
				text = text.Replace("@heshe", "she");
			}
		}
		
		text = text.Replace("@playerfirstname", Player.character.customFirstName);
		// customFirstName is used only when the character is both a real avatar and a facebook
		// friend.
		if(candidate.realAvatar == true && candidate.facebookFriend == true)
		{
			text = text.Replace("@candidateName", candidate.customFirstName);
		}
		else
		{
			text = text.Replace("@candidateName", candidate.firstName);	
		}
		if(client.realAvatar == true && client.facebookFriend == true)
		{
			text = text.Replace("@clientName", client.customFirstName);
		}
		else
		{
			text = text.Replace("@clientName", client.firstName);	
		}
		
		// The fields are crossed: @clientBestFeature takes candidateBestFeature, which names a
		// client interest.
		text = text.Replace("@clientBestFeature", candidateBestFeature);
		text = text.Replace("@clientWorstFeature", candidateWorstFeature);
		text = text.Replace("@candidateBestFeature", clientBestFeature);
		text = text.Replace("@candidateWorstFeature", clientWorstFeature);
		text = text.Replace("@numberOfKids", numberOfKids.ToString());
		
		return text;
	}
	
	bool IsCharacterFeaturePronoun(string text, ref string pronoun, int textSearchIndex)
	{
		// textSearchIndex points just past the token, so adding 1 skips a single separator. In
		// "@memy @clientBestFeature." the word read is "@clientBestFeature", which ends at the
		// period.
		int startIndex = textSearchIndex + 1; // move off the space (or any other character) that's before the next word
		if(startIndex < text.Length)
		{
			char[] searchChars = {' ', '.', ',', '!', '?'};
			
			int endIndex = text.IndexOfAny(searchChars, startIndex);
			if(endIndex < 0)
			{
				endIndex = text.Length;
			}
			string stringAfterMy = text.Substring(startIndex, endIndex - startIndex);
			
			string interestName = null;
			if(stringAfterMy == "@clientBestFeature")
			{
				interestName = candidateBestFeature;
			}
			else if(stringAfterMy == "@clientWorstFeature")
			{
				interestName = candidateWorstFeature;
			}
			else if(stringAfterMy == "@candidateBestFeature")
			{
				interestName = clientBestFeature;
			}
			else if(stringAfterMy == "@candidateWorstFeature")
			{
				interestName = clientWorstFeature;
			}
			else
			{
				return false;
			}
			
			// Interests in interestsDictionary give column 14 as the pronoun, or an empty one when
			// the row is shorter; names in badHabitDictionary always get "my". A name found in
			// neither, or an interest ID outside the table, ends in the false return below.
			if(CharacterData.interestsDictionary.ContainsKey(interestName))
			{
				int interestID = (int)CharacterData.interestsDictionary[interestName];
				if(interestID >= 0 && interestID < CharacterData.interests.Length)
				{
					if(CharacterData.interests[interestID].Length > 14)
					{
						pronoun = CharacterData.interests[interestID][14];
						return true;
					}
					else
					{
						pronoun = string.Empty;
						return true;
					}
				}
			}
			else if(CharacterData.badHabitDictionary.ContainsKey(interestName))
			{
				pronoun = "my";
				return true;
			}
		}
		
		return false; // not found
	}
}
