using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The mid-date mini-games 0-8: the date scene starts (as the editor's Play on it does), the restaurant
/// reaches stage 10 and RestaurantFlow.ChooseDateEvent starts the game the debug panel forces; each game
/// is played to a win or a loss and hands its result back to the date, which goes on to stage 11.
/// </summary>
public class MidDateMiniGameTests : IDisposable
{
	RestaurantFlow flow;

	/// <summary>The debug panel's choice is static: back to the default flow for the tests that follow.</summary>
	public void Dispose()
	{
		DebugPauseScreen.midDateEvent = -1;
		DebugPauseScreen.useDebugMidEvent = false;
	}

	/// <summary>The debug panel forces the mid-date game; the date scene starts (for game 8 after its
	/// portrait atlas), the restaurant opens and moves to stage 10, where ChooseDateEvent starts the game.</summary>
	RestaurantFlow StartMiniGame(int id)
	{
		GameFixture.Reset();
		DebugPauseScreen.midDateEvent = id;
		DebugPauseScreen.useDebugMidEvent = true;
		Progression.miniGamesFailed = new bool[15];
		// The first venue's difficulty (static: an earlier test's envelope may have chosen another).
		Top.dateVenueDifficulty = 1;
		UnityEngine.Random.seed = 11;
		Program.Start("FlowDate");
		// A player who has taken the taxi before (its tutorial's callback would move the date on).
		Player.tutorial.SetMessageSeen("#tutorial20");
		for (int i = 0; i < 900 && !Engine.FindAll<FlowDate>().Any(d => d.flowTop != null && !d.restaurantFlow.gameObject.activeSelf); i++)
			Engine.Step();
		FlowDate date = Engine.FindAll<FlowDate>().First();
		Program.Click("FlowDate.Flow", "1");
		Engine.Run(3f);
		flow = date.restaurantFlow;
		Program.Click("RestaurantFlow.Flow", "10");
		return flow;
	}

	void SetCoins(uint coins)
	{
		Player.RemoveCoins(Player.GetCoins());
		Player.AddCoins(coins);
	}

	/// <summary>Clicks Next whenever the date shows it, and lets time pass otherwise, until done.</summary>
	void PlayUntil(Func<bool> done, float maxSeconds = 40f)
	{
		for (float t = 0f; !done() && t < maxSeconds; )
		{
			if (flow.nextButton.gameObject.activeInHierarchy && flow.stageNumber == 10)
				Program.Click("ConversationTools.NextButton");
			else if (Top.Kitty.backgroundButton.gameObject.activeInHierarchy && t > 1f)
				Program.Click("TopKittyMessage.HideMessage");
			else
			{
				Engine.Run(0.25f);
				t += 0.25f;
			}
		}
		Assert.True(done(), "stage " + flow.stageNumber + "\n" + string.Join("\n", Program.Screen().Split("\n").Where(l => !l.Contains("[") && !l.Contains("fruitMachine"))));
	}

	/// <summary>Clicks Next for that many lines, each once the date shows the button.</summary>
	void Next(int lines)
	{
		for (int i = 0; i < lines; i++)
		{
			PlayUntil(() => flow.nextButton.gameObject.activeInHierarchy, 10f);
			Program.Click("ConversationTools.NextButton");
		}
	}

	float Stat(string id)
	{
		return Top.Stats.GetStatValue(id);
	}

	/// <summary>The fade's tweens call FadeAnim.HalfWay when they finish (wired in the scene): black, then back.</summary>
	void FinishFade()
	{
		PlayUntil(() => Active(flow.fadeAnim));
		Program.Click("FadeAnim.HalfWay");
		Engine.Run(1.2f);
		Program.Click("FadeAnim.HalfWay");
	}

	/// <summary>Waits for the game's choice bubble and presses one of its buttons. The bubble shows itself
	/// through its speech bubble, which the scene holds on the bubble's own object; the scene data gives it
	/// another one, so the bubble's button handler is called directly.</summary>
	void Choose(Component game, int button)
	{
		PlayUntil(() => flow.choiceBubble.target == game.gameObject);
		Engine.Run(0.5f);
		switch (button)
		{
		case 1: flow.choiceBubble.Button1(); break;
		case 2: flow.choiceBubble.Button2(); break;
		case 3: flow.choiceBubble.Button3(); break;
		case 4: flow.choiceBubble.Button4(); break;
		default: flow.choiceBubble.Button5(); break;
		}
		Engine.Step();
	}

	bool Active(Component c)
	{
		return c.gameObject.activeInHierarchy;
	}

	/// <summary>The game ends and the date moves on to stage 11 (the seed keeps the one-in-ten flying item away).</summary>
	void AssertHandedBack()
	{
		PlayUntil(() => flow.stageNumber == 11);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ExPartnerTruthOrALieOnTheWheel(bool win)
	{
		StartMiniGame(0);
		Top.candidate.pRom = false;
		Choose(flow.exPartner, win ? 1 : 2);
		if (!win)
		{
			// A lie goes to the wheel of fortune, which hands back a bad lie.
			Assert.True(Active(flow.wheelOfFortune));
			Program.Click("WheelOfFortune.BadLie");
			Assert.Equal(1, flow.dateScoring.lies);
		}
		AssertHandedBack();
		Assert.Equal(!win, Progression.miniGamesFailed[0]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SpiderSquashedForADateWhoHatesOrLikesThem(bool dateHatesSpiders)
	{
		StartMiniGame(1);
		Top.candidate.pControl = dateHatesSpiders;
		float squashed = Stat("spiders squashed");
		Next(2);
		Assert.True(Active(flow.spiderGame.spider.spiderButton));
		Program.Click("Spider.Squash");
		Assert.True(flow.spiderGame.squashed);
		Assert.Equal(squashed + 1, Stat("spiders squashed"));
		AssertHandedBack();
		Assert.Equal(!dateHatesSpiders, Progression.miniGamesFailed[1]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AWonMiniGameRaisesTheDatesScoreAndALostOneLowersItWithAStrike(bool win)
	{
		StartMiniGame(1);
		// Squashing the spider wins with a date who hates spiders and loses with one who likes them.
		Top.candidate.pControl = win;
		DateScoring scoring = flow.dateScoring;
		int before = scoring.candidateScore;
		Next(2);
		Program.Click("Spider.Squash");
		AssertHandedBack();
		Assert.Equal(win ? 1 : -1, Math.Sign(scoring.candidateScore - before));
		Assert.Equal(win ? 0 : 1, scoring.candidateStrikes);
		Assert.Equal(scoring.candidateScore + "%", scoring.candidateTotalBar.percentLabel.text);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StifleAFartGuessesHigherOrLowerOnTheCards(bool guessRight)
	{
		StartMiniGame(2);
		HigherOrLower cards = flow.stifleAFart.higherOrLower;
		float farts = Stat("farts");
		// The deck is shuffled when the cards come up after the fourth line; the seed fixes the deal.
		Next(3);
		PlayUntil(() => flow.nextButton.gameObject.activeInHierarchy);
		UnityEngine.Random.seed = 11;
		Program.Click("ConversationTools.NextButton");
		// Difficulty 1: three right guesses win, each card turned becomes the card to beat.
		for (int round = 0; round < 3; round++)
		{
			PlayUntil(() => Active(cards) && Active(cards.higherButton));
			int current = cards.currentCard.cardNumber;
			bool higher = current <= 7 == guessRight;
			Program.Click(higher ? "HigherOrLower.Higher" : "HigherOrLower.Lower");
			Assert.False(Active(cards.higherButton));
			Engine.Run(0.6f);
			int next = cards.nextCard.cardNumber;
			Assert.NotEqual(current, next);
			bool right = higher ? next > current : next < current;
			Assert.Equal(right, flow.stifleAFart.chosenCorrectly);
			if (!right)
				break;
			if (round < 2)
			{
				PlayUntil(() => Active(cards.higherButton));
				Assert.Equal(next, cards.currentCard.cardNumber);
			}
		}
		bool won = flow.stifleAFart.chosenCorrectly;
		Assert.Equal(guessRight, won);
		if (!won)
		{
			// The fart, then the truth to the date.
			Choose(flow.stifleAFart, 1);
			Assert.Equal(farts + 1, Stat("farts"));
		}
		AssertHandedBack();
		Assert.Equal(won ? farts : farts + 1, Stat("farts"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ChildhoodMemoriesMatchesCloudPairsWithAPaidGuess(bool win)
	{
		StartMiniGame(3);
		SetCoins(60);
		PlayUntil(() => Active(flow.childhoodMemoriesEvent.childhoodMemories));
		ChildhoodMemories memories = flow.childhoodMemoriesEvent.childhoodMemories;
		// The clouds in the grid, numbered as the host's click numbers the active ones.
		ChildhoodMemoryCloud[] active = Engine.FindAll<ChildhoodMemoryCloud>().Where(c => c.gameObject.activeInHierarchy).ToArray();
		ChildhoodMemoryCloud[] clouds = active.Where(c => c.transform.parent == memories.cloudsParent.transform).ToArray();
		Assert.Equal(8, active.Length);
		Assert.Equal("Guesses Remaining = 3", memories.guessesRemainingLabel.text);
		// The hint buys a fourth guess for 50 coins, once the coins are there.
		Program.Click("ChildhoodMemories.CheatButtonClicked");
		Assert.Equal(10u, Player.GetCoins());
		Assert.Equal("Guesses Remaining = 4", memories.guessesRemainingLabel.text);
		Program.Click("ChildhoodMemories.CheatButtonClicked");
		Assert.Equal(10u, Player.GetCoins());
		Assert.Equal(4, flow.childhoodMemoriesEvent.GuessesRemaining);
		ChildhoodMemoryCloud first = clouds[0];
		for (int guess = 0; guess < 4; guess++)
		{
			ChildhoodMemoryCloud second = clouds.First(c => c != first && (c.topic == first.topic) == win);
			Program.Click("ChildhoodMemoryCloud.OnClick", Array.IndexOf(active, first).ToString());
			Program.Click("ChildhoodMemoryCloud.OnClick", Array.IndexOf(active, second).ToString());
			Assert.Equal(win ? "Correct!" : "Incorrect!", memories.resultLabel.text);
			Engine.Run(2f);
			if (win)
				break;
		}
		Assert.False(Active(memories));
		AssertHandedBack();
		Assert.Equal(!win, Progression.miniGamesFailed[3]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FlirtingPlaysThreeRoundsOfRockPaperScissors(bool win)
	{
		StartMiniGame(4);
		SetCoins(30);
		RockPaperScissors rps = flow.flirtingGame.rockPaperScissors;
		string[] moves = { "#flirt01", "#flirt02", "#flirt03" };
		for (int round = 1; round <= 3; round++)
		{
			PlayUntil(() => Active(rps) && Active(rps.rpsButton) && rps.roundNumber == round);
			// The paid hint shows the date's move first; the player then stops the cycling move on the
			// one that beats it (or loses to it).
			Program.Click("RockPaperScissors.ShowCandidateMove");
			Assert.Equal(30u - 10u * (uint)round, Player.GetCoins());
			int theirs = Array.IndexOf(new[] { "rock", "paper", "scissors" }, rps.candidateRPSIcon.spriteName);
			string wanted = (string)ConversationData.englishText[moves[(theirs + (win ? 1 : 2)) % 3]];
			PlayUntil(() => rps.rpsButtonLabel.text == wanted, 5f);
			Program.Click("RockPaperScissors.ChooseClientMove");
			Engine.Run(1.5f);
			Assert.Equal(win ? round : -round, rps.gameResult);
		}
		AssertHandedBack();
		Assert.Equal(win ? 3 : -3, flow.flirtingGame.gameScore);
		Assert.Equal(!win, Progression.miniGamesFailed[4]);
	}

	[Fact]
	public void FlirtingHintIsRefusedWithoutTheCoins()
	{
		StartMiniGame(4);
		SetCoins(5);
		RockPaperScissors rps = flow.flirtingGame.rockPaperScissors;
		PlayUntil(() => Active(rps) && Active(rps.rpsButton));
		Program.Click("RockPaperScissors.ShowCandidateMove");
		Assert.Equal(5u, Player.GetCoins());
		Assert.False(Active(rps.candidateRPSIcon));
		Assert.True(Active(rps.cheatButton));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SpotTheDifferenceNamesThePartThatChanged(bool win)
	{
		StartMiniGame(5);
		SpotTheDifferenceGame game = flow.spotTheDifference.spotTheDifferenceGame;
		Character c = Top.candidate;
		int[] before = { c.hairstyle, c.accessories_hair, c.colour_hair_accessory, c.colour_hair, c.glasses, c.earring, c.colour_glasses, c.colour_earring, c.make_up, c.facial_hair };
		// The date leaves after the second line and comes back changed; the seed fixes the change.
		Next(1);
		PlayUntil(() => flow.nextButton.gameObject.activeInHierarchy);
		UnityEngine.Random.seed = 11;
		Program.Click("ConversationTools.NextButton");
		FinishFade();
		PlayUntil(() => game.uiParent.activeInHierarchy);
		// What the player sees: the one part of the date that is not as before.
		int[] after = { c.hairstyle, c.accessories_hair, c.colour_hair_accessory, c.colour_hair, c.glasses, c.earring, c.colour_glasses, c.colour_earring, c.make_up, c.facial_hair };
		int at = Enumerable.Range(0, before.Length).FirstOrDefault(i => before[i] != after[i], -1);
		SpotTheDifferenceGame.AppearanceType part = at < 0 ? SpotTheDifferenceGame.AppearanceType.Clothes
			: new[] { SpotTheDifferenceGame.AppearanceType.Hair, SpotTheDifferenceGame.AppearanceType.HairAccessory, SpotTheDifferenceGame.AppearanceType.HairAccessory,
				SpotTheDifferenceGame.AppearanceType.HairColour, SpotTheDifferenceGame.AppearanceType.GlassesEarring, SpotTheDifferenceGame.AppearanceType.GlassesEarring,
				SpotTheDifferenceGame.AppearanceType.GlassesEarring, SpotTheDifferenceGame.AppearanceType.GlassesEarring,
				SpotTheDifferenceGame.AppearanceType.MakeupFaceHair, SpotTheDifferenceGame.AppearanceType.MakeupFaceHair }[at];
		// The hint greys out one wrong answer for its price.
		SetCoins(10);
		Program.Click("SpotTheDifferenceGame.CheatButtonClicked");
		Assert.Equal(0u, Player.GetCoins());
		SpotTheDifferenceButton greyed = game.buttons.Single(b => b.backgroundSprite.spriteName == "button_grey");
		Assert.NotEqual(part, greyed.appearance);
		int pick = Array.FindIndex(game.buttons, b => b != greyed && (b.appearance == part) == win);
		Program.Click("SpotTheDifferenceButton.OnClick", pick.ToString());
		Program.Click("SpotTheDifferenceGame.ConfirmAppearance");
		Assert.Equal(win ? "Correct!" : "Wrong!", game.resultLabel.text);
		AssertHandedBack();
		Assert.Equal(!win, Progression.miniGamesFailed[5]);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, false)]
	[InlineData(true, true)]
	public void RememberNamePicksTheDatesNameAfterAPaidRemoval(bool win, bool friend)
	{
		StartMiniGame(6);
		SetCoins(15);
		// A friend from the social network goes by the first name they chose.
		Top.candidate.facebookFriend = friend;
		Top.candidate.customFirstName = "Quilla";
		string shown = friend ? "Quilla" : Top.candidate.firstName;
		PlayUntil(() => flow.choiceBubble.target == flow.rememberName.gameObject);
		RememberNameUI ui = flow.rememberName.rememberNameUI;
		PlayUntil(() => Active(ui.removeNameButton));
		Program.Click("RememberNameUI.RemoveNameButtonClicked");
		Assert.Equal(5u, Player.GetCoins());
		PlayUntil(() => Active(ui.removeNameButton), 3f);
		Program.Click("RememberNameUI.RemoveNameButtonClicked");
		Assert.Equal(5u, Player.GetCoins());
		string[] names = flow.choiceBubble.choiceButton.Take(4).Select(b => b.gameObject.name).ToArray();
		Assert.False(Active(flow.choiceBubble.choiceButton[4]));
		Assert.Contains(shown, names);
		int right = Array.IndexOf(names, shown);
		Choose(flow.rememberName, (win ? right : (right + 1) % 4) + 1);
		AssertHandedBack();
		Assert.Equal(!win, Progression.miniGamesFailed[6]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DessertTrolleyPicksTheDessertTheDateWanted(bool win)
	{
		StartMiniGame(7);
		// A later date: no pointer, any dessert may be picked, the hint is on offer.
		Top.Stats.UpdateStat("Dates Completed");
		SetCoins(10);
		DessertChoice choice = flow.trolleyGame.choice;
		float eaten = Stat("desserts eaten");
		PlayUntil(() => Active(choice) && Active(choice.cheatButton));
		int wanted = flow.trolleyGame.trolley.candidateDessert;
		Program.Click("DessertChoice.Cheat");
		Assert.Equal(0u, Player.GetCoins());
		Assert.Equal(3, choice.dessertButton.Take(4).Count(b => Active(b)));
		int pick = Enumerable.Range(0, 4).First(i => Active(choice.dessertButton[i]) && (choice.desserts[i] == wanted) == win);
		Program.Click("DessertChoice.Selected", "choice/" + choice.dessertButton[pick].gameObject.name);
		Assert.True(Active(choice.confirmButton));
		Program.Click("DessertChoice.Confirm");
		Assert.Equal(eaten + 1, Stat("desserts eaten"));
		AssertHandedBack();
		Assert.Equal(win, flow.trolleyGame.ateDessert);
		Assert.Equal(!win, Progression.miniGamesFailed[7]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FindInPictureFindsTheDateBeforeTheBatteryDies(bool win)
	{
		StartMiniGame(8);
		SetCoins(10);
		FindInPictureGame game = flow.findInPicture.findInPictureGame;
		PlayUntil(() => Active(game) && game.viewPictureParentObject.activeInHierarchy);
		// The chair's copy went to the portrait camera's layer for the atlas, the scene's chair kept its own.
		Assert.Equal(0, game.chairObject.layer);
		Program.Click("FindInPictureGame.ViewPictureClicked");
		Program.Click("FindInPictureGame.CheatButtonPressed");
		Assert.Equal(0u, Player.GetCoins());
		Assert.True(game.cheatRegionObject.activeInHierarchy);
		// The bonus coin flies to the purse.
		Program.Click("FindInPictureCoin.OnClick");
		Engine.Run(2f);
		Assert.Equal(5u, Player.GetCoins());
		if (win)
			Program.Click("FindInPictureGame.CandidateClicked");
		else
			Engine.Run(15f);
		Assert.Equal((string)ConversationData.englishText[win ? "#restaurant04" : "#restaurant19"], game.resultLabel.text);
		AssertHandedBack();
		Assert.Equal(!win, Progression.miniGamesFailed[8]);
	}
}
