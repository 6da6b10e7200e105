/*
 * Loads the data sheets through GameFixture.LoadData in the constructor; xUnit builds a new
 * instance for each test, so every test starts with the sheets loaded. The tests then check the
 * characters generated from those sheets, what Top.Initialize fills in, and the scores from
 * CharacterMatcher.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The data sheets load through the game's own code, and characters, the lobby, the database and matches come out of them.</summary>
public class DataTests
{
	public DataTests()
	{
		GameFixture.LoadData();
	}

	[Fact]
	public void EveryStereotypeAndGenderGivesACompleteCharacter()
	{
		// Ten stereotypes times two genders give twenty characters. Each stereotypeText must equal
		// the name of the StereoType enum value.
		for (int stereotype = 0; stereotype < 10; stereotype++)
		{
			for (int gender = 0; gender < 2; gender++)
			{
				Character character = ScriptableObject.CreateInstance<Character>();
				character.NewSpecificCharacter(gender, stereotype, 0, 3);
				Assert.False(string.IsNullOrEmpty(character.firstName));
				Assert.False(string.IsNullOrEmpty(character.lastName));
				Assert.Equal(((StereoType)stereotype).ToString(), character.stereotypeText);
				Assert.Equal(gender == 0 ? "Male" : "Female", character.genderText);
				Assert.False(string.IsNullOrEmpty(character.occupation));
				Assert.False(string.IsNullOrEmpty(character.horoscopeText));
			}
		}
	}

	[Fact]
	public void TopInitializeFillsTheLobbyAndTheDatabase()
	{
		// Top.Initialize makes the client and candidate, the TempGame player, the lobby and the database.
		Program.Start(null);
		Assert.Equal("TempGame", Player.saveName);
		Assert.NotNull(Top.client);
		Assert.NotNull(Top.candidate);
		// The lobby queue holds one to three characters, and the database at least twelve, each
		// with a first name.
		Assert.InRange(Top.queueList.Count, 1, 3);
		Assert.True(Top.databaseList.Count >= 12);
		Assert.All(Top.databaseList, c => Assert.False(string.IsNullOrEmpty(c.firstName)));
	}

	[Fact]
	public void TheMatcherScoresTwoCharacters()
	{
		Character one = ScriptableObject.CreateInstance<Character>();
		Character two = ScriptableObject.CreateInstance<Character>();
		one.NewRandomCharacter();
		two.NewRandomCharacter();
		CharacterMatcher matcher = new CharacterMatcher();
		matcher.MatchCharacters(one, two);
		Assert.NotEmpty(matcher.PercentageDictionary);
		// The score keys must include ones ending in both "_1" and "_2".
		Assert.Contains(matcher.PercentageDictionary.Keys, k => k.EndsWith("_1"));
		Assert.Contains(matcher.PercentageDictionary.Keys, k => k.EndsWith("_2"));
	}
}
