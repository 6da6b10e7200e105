/*
 * Plays the first run from the host's start through character creation by command lines alone,
 * then checks the choice screen's buttons. Slot 3 picks characterBody[2] and turns its button
 * green. Choosing slot 1 afterwards picks characterBody[0] and sets slot 3's button back to pink.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A first run played from the host's start by typed clicks only, as the host's command lines give them.
/// </summary>
public class FirstRunHostTests
{
	[Fact]
	public void TheChoiceButtonsSelectByTheNumberOfTheSlotTheySitIn()
	{
		GameFixture.Reset();
		Program.Start(null);
		string[] lines =
		{
			"wait 2", "click TitleScreen.GoToMainMenu", "wait 10", "click KittySubscreen.AdvanceColliderClicked", "wait 2",
			"click UIInput.set_value 0 Bea", "click UIInput.set_value 1 Jones", "click CreateScreenName.ChangeMonthUp",
			"click CreateScreenName.ChangeDayUp", "click CreateScreenName.CheckIfProgressOK", "click CreateCharacterFlow.NextScreen",
			"click CreateScreenGenderSex.LikesUp", "click CreateCharacterFlow.NextScreen",
			"click CreateScreenStereotype.SelectStereotype screenStereotype/3", "click CreateCharacterFlow.NextScreen",
		};
		// A reply that begins with "no " fails the test, and the failing command line is given as
		// the message.
		foreach (string line in lines)
			Assert.False(Program.Command(line).StartsWith("no "), line);
		CreateScreenChoice choice = Engine.FindAll<CreateScreenChoice>().First();
		Assert.True(choice.gameObject.activeInHierarchy);

		// Slot numbers in the clicked path count from 1 and the arrays count from 0, so slot 3 is
		// index 2 and slot 1 is index 0.
		Assert.StartsWith("clicked", Program.Command("click CreateScreenChoice.SelectCharacter screenChoice/3/characterButton"));
		CreateCharacterFlow flow = choice.createFlow;
		Assert.Same(choice.characterBody[2].character, flow.playerCharacter);
		Assert.Equal("button_green", choice.characterButton[2].GetComponent<UISprite>().spriteName);
		Program.Command("click CreateScreenChoice.SelectCharacter screenChoice/1/characterButton");
		Assert.Same(choice.characterBody[0].character, flow.playerCharacter);
		Assert.Equal("button_pink", choice.characterButton[2].GetComponent<UISprite>().spriteName);
		Assert.True(flow.nextButton.gameObject.activeInHierarchy);
	}
}
