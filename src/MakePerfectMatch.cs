/*
 * Rewrites a pair of characters so that each scores well against the other. MakeMatch runs
 * MakeCharacterPerfectForJudge twice with the roles swapped, so the candidate is tuned against a
 * client that has already been changed. It then sets the client's horoscope belief to match the
 * candidate's and, when belief is on, re-rolls the client's birthday until the horoscope table
 * scores at least 2. Each trait is re-rolled until its score reaches 2; the occupation and asset
 * loops also have attempt caps.
 */
using UnityEngine;

public class MakePerfectMatch
{
	// makes it so that client AND candidate are good for each other
	public static void MakeMatch(Character client, Character candidate)
	{
		MakeCharacterPerfectForJudge(client, candidate);
		MakeCharacterPerfectForJudge(candidate, client);
		// The client's belief is overwritten with the candidate's in both branches.
		if(candidate.horoscopeBelief == true)
		{
			client.horoscopeBelief = true;
			// Both numbers are offset by 1 into the table, so row and column 0 are never read;
			// horoscopeNumber 0 against 3 reads row 1, column 4. The loop has no attempt cap and
			// ends only on a score of 2 or more.
			int matchScore = int.Parse(ConversationData.horoscopes_scoring[client.horoscopeNumber + 1][candidate.horoscopeNumber + 1]);
			while(matchScore < 2)
			{
				CharacterPersonality.MakeBirthdayHoroscope(client);
				matchScore = int.Parse(ConversationData.horoscopes_scoring[client.horoscopeNumber + 1][candidate.horoscopeNumber + 1]); 
			}
			// The "F" format gives the enum member's name as text.
			client.horoscopeText = ((Horoscope)client.horoscopeNumber).ToString("F");
		}
		else
		{
			client.horoscopeBelief = false;
		}
	}
	
	static void MakeCharacterPerfectForJudge(Character character, Character judge)
	{
		character.accessories_body = 1;
		character.accessories_hair = 1;
		// Each call copies only one of the judge's eye or hair colours into the matching
		// preference, chosen by RandomBool.
		bool randomChange = ToolBox.RandomBool();
		if(randomChange)
		{
			character.eyeColourPreference = judge.colour_eyes;
		}
		else
		{
			character.hairColourPreference = judge.colour_hair;
		}
		int score = CharacterScoring.ScoreHobby(character.hobby1, judge);
		// The three hobby loops have no attempt cap; each keeps drawing a new interest until
		// ScoreHobby reaches 2.
		while(score < 2)
		{
			character.hobby1 = InterestOccupation.MakePossibleInterest(character);
			score = CharacterScoring.ScoreHobby(character.hobby1, judge);
		}
		score = CharacterScoring.ScoreHobby(character.hobby2, judge);
		while(score < 2)
		{
			character.hobby2 = InterestOccupation.MakePossibleInterest(character);
			score = CharacterScoring.ScoreHobby(character.hobby2, judge);
		}
		score = CharacterScoring.ScoreHobby(character.hobby3, judge);
		while(score < 2)
		{
			character.hobby3 = InterestOccupation.MakePossibleInterest(character);
			score = CharacterScoring.ScoreHobby(character.hobby3, judge);
		}
		
		// Stops after 20 attempts while the score is 0 or 1, but because of the || clause a
		// negative score keeps it going past 20. With attempts at 20, a score of 1 stops the loop
		// and a score of -1 does not. MakeOccupation is passed successLevel - 1.
		for(int attempts = 0, scoreOccupation = CharacterScoring.ScoreJob(character.occupation, judge);
			scoreOccupation < 2 && attempts < 20 || scoreOccupation < 0;
			attempts++)
		{
			InterestOccupation.MakeOccupation(character, character.successLevel - 1);
			scoreOccupation = CharacterScoring.ScoreJob(character.occupation, judge);
		}
		
		// Same pattern with a cap of 100; the score is recomputed in the increment clause after
		// each re-roll.
		for(int attempts = 0, scoreHairstyle = CharacterScoring.ScoreHairstyle(judge, character);
			scoreHairstyle < 2 && attempts < 100 || scoreHairstyle < 0;
			scoreHairstyle = CharacterScoring.ScoreHairstyle(judge, character), attempts++)
		{
			CharacterAssets.RandomiseCharacterAssets(9, character);
		}
		
		for(int attempts = 0, scoreFace = CharacterScoring.ScoreFace(judge, character);
			scoreFace < 2 && attempts < 100 || scoreFace < 0;
			scoreFace = CharacterScoring.ScoreFace(judge, character), attempts++)
		{
			// The face group re-rolled depends on gender: group 10 when genderNumber is 0,
			// otherwise group 11.
			if(character.genderNumber == 0)
			{
				CharacterAssets.RandomiseCharacterAssets(10, character);
			}
			else
			{
				CharacterAssets.RandomiseCharacterAssets(11, character);
			}
		}
		
		for(int attempts = 0, scoreClothes = CharacterScoring.ScoreClothes(judge, character);
			scoreClothes < 2 && attempts < 100 || scoreClothes < 0;
			scoreClothes = CharacterScoring.ScoreClothes(judge, character), attempts++)
		{
			// Each clothes attempt re-rolls both group 12 and group 13.
			CharacterAssets.RandomiseCharacterAssets(12,   character);
			CharacterAssets.RandomiseCharacterAssets(13,   character);
		}
	}
}
