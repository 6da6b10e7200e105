using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The date (scene 3) started from the date scene as the editor's Play does: the taxi there, the restaurant's stages and conversations, the menu, topics on the fruit machine, lies on the wheel, scores and strikes.</summary>
public class DateTests : System.IDisposable
{
	public DateTests()
	{
		GameFixture.Reset();
		Engine.FrameTime = 0.1f;
	}

	public void Dispose()
	{
		Engine.FrameTime = 1f / 30f;
		DateTests.ClearDebugEvents();
	}

	internal static void ClearDebugEvents()
	{
		DebugPauseScreen.useDebugMidEvent = DebugPauseScreen.useDebugEndEvent = false;
		DebugPauseScreen.midDateEvent = DebugPauseScreen.endDateEvent = -1;
	}

	/// <summary>The date scene through the taxi to the restaurant's first stage.</summary>
	internal static RestaurantFlow StartDate()
	{
		// The mini-games this driver plays, picked as the game's debug pause screen picks them (the rotation carries over between tests).
		DebugPauseScreen.useDebugMidEvent = true;
		DebugPauseScreen.midDateEvent = 7;
		DebugPauseScreen.useDebugEndEvent = true;
		DebugPauseScreen.endDateEvent = 9;
		ConversationTools.clientLying = false;
		Program.Start("FlowDate");
		// After the start: the game seeds its random numbers from the clock when it loads the player, and draws the client and
		// candidate from it; they are drawn again from a fixed seed, as Top.Initialize first draws them.
		UnityEngine.Random.seed = 5;
		CreateCharacters.MakeClientAndCandidate();
		Engine.Run(8f);
		Program.Click("TaxiToRestaurantScreen.TaxiArrived");
		Engine.Run(1f);
		Program.Click("TopKittyMessage.HideMessage");
		Engine.Run(2f);
		Program.Click("TaxiToRestaurantScreen.NextScreenInFlow");
		Engine.Run(3f);
		RestaurantFlow flow = Engine.FindAll<RestaurantFlow>().First();
		// Scene data gives the bubble's target a blank object; a choice is pending once a conversation's Populate names itself.
		flow.choiceBubble.target = null;
		return flow;
	}

	internal static bool Active(Component c)
	{
		return c != null && c.gameObject.activeInHierarchy;
	}

	/// <summary>What the player does next on the screen shown: close Kitty's tutorial, answer a bubble (1 truth, 2 lie), order, spin and pick a topic, spin the lie wheel, pick the waiter, or Next.</summary>
	internal static string Act(RestaurantFlow flow, int answer)
	{
		TopKittyMessage kitty = Top.Kitty;
		if (Active(kitty) && Active(kitty.backgroundButton))
		{
			kitty.HideMessage();
			Engine.Run(1f);
			return "kitty";
		}
		if (Active(flow.flyingDateItemEvent))
		{
			// One move of the flow in ten sends an item across instead, and the item's end moves the flow on: the player watches it go
			// (a Next pressed meanwhile, still shown from the last line, would move the flow twice and skip a stage).
			Engine.Run(1f);
			return "flying";
		}
		if (Active(flow.wheelOfFortune))
		{
			flow.wheelOfFortune.SpinWheel(30f);
			Engine.Run(10f);
			flow.wheelOfFortune.LargeWheelButtonPressed();
			Engine.Run(1f);
			return "wheel";
		}
		if (flow.choiceBubble.target != null)
		{
			// The scene data wires the bubble's thought to another speech bubble, so its own object stays hidden: press its button as NGUI would.
			typeof(ChoiceBubble).GetMethod("Button" + answer).Invoke(flow.choiceBubble, null);
			flow.choiceBubble.target = null;
			Engine.Run(1f);
			return "choice";
		}
		if (flow.stageNumber == 5 && Active(flow.menuGame.menu))
		{
			for (int i = 1; i <= 5 && Active(flow.menuGame.menu); i++)
				flow.menuGame.menu.FoodButton(new GameObject(i.ToString()));
			Engine.Run(1f);
			return "menu";
		}
		if (flow.stageNumber == 10 && Active(flow.trolleyGame.choice) && !Active(flow.nextButton))
		{
			for (int i = 1; i <= 6 && !Active(flow.trolleyGame.choice.confirmButton); i++)
				flow.trolleyGame.choice.Selected(new GameObject("Button" + i));
			flow.trolleyGame.choice.Confirm();
			Engine.Run(1f);
			return "dessert";
		}
		if (flow.stageNumber == 13 && Active(flow.getTheBill.lineUp))
		{
			for (int i = 1; i <= 3 && !flow.getTheBill.spottedCorrectly; i++)
				flow.getTheBill.lineUp.ChosenCharacter(new GameObject("Button " + i));
			Engine.Run(4f);
			return "lineup";
		}
		if (Active(flow.fruitMachine))
		{
			FruitMachineWheel first = flow.fruitMachine.wheelClass[0];
			if (!Active(first.upButton))
			{
				flow.fruitMachine.SpinWheels();
				Engine.Run(8f);
				return "spin";
			}
			FruitMachineItem item = Engine.FindAll<FruitMachineItem>().First(i => Active(i) && i.buttonTopic == first.buttonSubject);
			flow.fruitMachine.ChooseConversation(item.gameObject);
			Engine.Run(1f);
			return "topic " + flow.fruitMachine.conversationTopic;
		}
		if (Active(flow.fadeAnim))
		{
			// The fade's tweens call HalfWay when they finish (inspector-wired), down and then up.
			Program.Click("FadeAnim.HalfWay");
			Engine.Run(1.5f);
			Program.Click("FadeAnim.HalfWay");
			Engine.Run(1f);
			return "fade";
		}
		if (Active(flow.nextButton))
		{
			Program.Click("ConversationTools.NextButton");
			Engine.Run(1.5f);
			return "next";
		}
		Engine.Run(1f);
		return "wait";
	}

	/// <summary>Plays on until the restaurant is left; the stages entered and the player's acts.</summary>
	internal static List<string> PlayOn(RestaurantFlow flow, int answer, HashSet<int> stages)
	{
		var acts = new List<string>();
		for (int i = 0; i < 200 && Active(flow); i++)
		{
			stages.Add(flow.stageNumber);
			acts.Add(Act(flow, answer));
		}
		return acts;
	}

	[Fact]
	public void TheTaxiBringsTheClientWithAPreDateLine()
	{
		Program.Start("FlowDate");
		Engine.Run(8f);
		Assert.Equal(3, Application.loadedLevel);
		Program.Click("TaxiToRestaurantScreen.TaxiArrived");
		Engine.Run(1f);
		Program.Click("TopKittyMessage.HideMessage");
		Engine.Run(2f);
		TaxiToRestaurantScreen taxi = Engine.FindAll<TaxiToRestaurantScreen>().First();
		Assert.Same(Top.client, taxi.client.character);
		string line = taxi.speechBubble.bubbleText.text;
		Assert.Contains(Enumerable.Range(1, 15), row => ConversationData.pre_date[row][4 + Top.client.speechVoice] == line);
		Assert.True(Active(taxi.nextButton));

		Program.Click("TaxiToRestaurantScreen.NextScreenInFlow");
		Engine.Run(3f);
		RestaurantFlow flow = Engine.FindAll<RestaurantFlow>().First();
		Assert.True(Active(flow));
		Assert.Equal(0, flow.stageNumber);
		Assert.Same(Top.candidate, flow.candidateBody.character);
	}

	[Fact]
	public void ADateRunsThroughEveryStageToTheTaxiHome()
	{
		RestaurantFlow flow = StartDate();
		var stages = new HashSet<int>();
		List<string> acts = PlayOn(flow, 1, stages);
		Assert.False(Active(flow), "stuck at stage " + flow.stageNumber + " after " + string.Join(", ", acts.Skip(acts.Count - 40)));
		Assert.True(Active(flow.flowDate.taxiHome));
		// The stages where the player acts (the others pass on their own): intro, menu, three topics, the fades, both mini-games, the end.
		Assert.Subset(stages, new HashSet<int> { 0, 5, 6, 8, 9, 10, 11, 12, 13, 14 });
		Assert.Contains("menu", acts);
		Assert.Equal(3, acts.Count(a => a.StartsWith("topic ")));
	}

	[Fact]
	public void APaidNudgeThenALieSpunOnTheWheel()
	{
		RestaurantFlow flow = StartDate();
		for (int i = 0; i < 100 && !(Active(flow.fruitMachine) && Active(flow.fruitMachine.wheelClass[0].upButton)); i++)
			Act(flow, 1);
		Top.AddCoinsToPlayer(100);
		uint coins = Player.GetCoins();
		flow.fruitMachine.wheelClass[0].MoveUp();
		Engine.Run(1f);
		Assert.Equal(coins - PriceHelper.GetPriceFromHash("#price_fruit_machine_nudge"), Player.GetCoins());

		// Horoscopes (open on every first date), lying whenever asked: a lie goes to the wheel, and the wheel's result counts it.
		// Characters who differ on horoscopes: the client is asked for an opinion first.
		Top.client.horoscopeBelief = !Top.candidate.horoscopeBelief;
		FruitMachineItem horoscope = Engine.FindAll<FruitMachineItem>().First(i => i.buttonTopic == "Horoscope");
		flow.fruitMachine.ChooseConversation(horoscope.gameObject);
		Assert.Equal("Horoscope", flow.fruitMachine.conversationTopic);
		bool wheel = false;
		for (int i = 0; i < 200 && Active(flow) && !wheel; i++)
			wheel = Act(flow, 2) == "wheel";
		Assert.True(wheel);
		Assert.Equal(1, flow.dateScoring.lies);
		Assert.Equal("Lies Told: 1", flow.dateScoring.noOfLies.text);
	}

	[Fact]
	public void TheLeverDraggedPastItsBottomSpinsTheReels()
	{
		RestaurantFlow flow = StartDate();
		for (int i = 0; i < 100 && !Active(flow.fruitMachine); i++)
			Act(flow, 1);
		// The screen's centre (568, 320) is the UI root's origin; the lever spins below 50 UI pixels above it. The reels
		// that stop show Kitty's tutorial, then their buttons.
		foreach (int y in new[] { 400, 300 })
		{
			Assert.StartsWith("dragged", Program.Command("drag fruitMachine/lever 583 490 583 " + y));
			Engine.Run(8f);
			Program.Click("TopKittyMessage.HideMessage");
			Engine.Run(1f);
			Assert.Equal(y == 300, Active(flow.fruitMachine.wheelClass[0].upButton));
		}
	}

	[Fact]
	public void ThreeStrikesAbandonTheDate()
	{
		RestaurantFlow flow = StartDate();
		for (int i = 0; i < 3; i++)
			flow.dateScoring.AddAStrike();
		Assert.True(flow.dateScoring.badDate);
		var stages = new HashSet<int>();
		List<string> acts = PlayOn(flow, 1, stages);
		// The intro ends, MoveFlowOn abandons instead of moving on, and the abandon lines lead out of the restaurant.
		Assert.True(stages.Max() <= 1);
		Assert.True(Active(flow.flowDate.taxiHome));
		Assert.DoesNotContain(acts, a => a.StartsWith("topic "));
	}

	[Fact]
	public void SheetScoresApplyPerLineAndALieSwallowsOneClientScore()
	{
		RestaurantFlow flow = StartDate();
		DateScoring scoring = flow.dateScoring;
		ConversationTools.NewConversation(ref ConversationData.horoscopes, flow.horoscopeConversation.gameObject);
		// #horoscope18 (a good reaction) +10/+10, #horoscope12 (a dreadful one) -10/-20 and a strike.
		ConversationTools.NextLine(18);
		Assert.Equal(new[] { 10, 10, 0 }, new[] { scoring.clientScore, scoring.candidateScore, scoring.candidateStrikes });
		ConversationTools.NextLine(12);
		Assert.Equal(new[] { 0, -10, 1 }, new[] { scoring.clientScore, scoring.candidateScore, scoring.candidateStrikes });
		// A lie told swallows the next client score only; the candidate's still counts.
		scoring.AddALie();
		ConversationTools.NextLine(20);
		Assert.Equal(new[] { 0, 10 }, new[] { scoring.clientScore, scoring.candidateScore });
		ConversationTools.NextLine(20);
		Assert.Equal(new[] { 20, 30 }, new[] { scoring.clientScore, scoring.candidateScore });
		// A line with blank score cells changes nothing.
		ConversationTools.NextLine(1);
		Assert.Equal(new[] { 20, 30, 1 }, new[] { scoring.clientScore, scoring.candidateScore, scoring.candidateStrikes });
	}

	[Fact]
	public void TwoStrikesMoveOnAndTheThirdAbandons()
	{
		RestaurantFlow flow = StartDate();
		for (int i = 0; i < 30 && flow.stageNumber < 2; i++)
			Act(flow, 1);
		flow.dateScoring.AddAStrike();
		flow.dateScoring.AddAStrike();
		int stage = flow.stageNumber;
		flow.MoveFlowOn();
		Assert.True(flow.stageNumber > stage);
		Assert.NotSame(ConversationData.abandon_date, ConversationTools.dialogArray);
		stage = flow.stageNumber;
		flow.dateScoring.AddAStrike();
		Assert.True(flow.dateScoring.badDate);
		flow.MoveFlowOn();
		Assert.Equal(stage, flow.stageNumber);
		Assert.Same(ConversationData.abandon_date, ConversationTools.dialogArray);
		// A removed strike never goes below none.
		for (int i = 0; i < 4; i++)
			flow.dateScoring.RemoveAStrike();
		Assert.Equal(0, flow.dateScoring.candidateStrikes);
	}

	[Fact]
	public void TheFirstDateOffersOnlyTopicsThatSuitBothAndLaterDatesAllUnlocked()
	{
		Program.Start(null);
		Engine.Run(1f);
		int[] first = FruitMachineTopicSetup.GetIconArray();
		Assert.DoesNotContain(3, first);
		Assert.Contains(5, first);
		Assert.Subset(new HashSet<int>(Progression.conversationsUnlocked), new HashSet<int>(first));
		Top.Stats.UpdateStat("Dates Completed");
		Assert.Equal(Progression.conversationsUnlocked, FruitMachineTopicSetup.GetIconArray());
	}

	[Fact]
	public void NudgesAndRespinsCostTheirSheetPricesAndNothingWithoutCoins()
	{
		RestaurantFlow flow = StartDate();
		for (int i = 0; i < 100 && !(Active(flow.fruitMachine) && Active(flow.fruitMachine.wheelClass[0].upButton)); i++)
			Act(flow, 1);
		Player.RemoveCoins(Player.GetCoins());
		flow.fruitMachine.wheelClass[0].MoveDown();
		Assert.Equal(0u, Player.GetCoins());
		Assert.True(Active(flow.fruitMachine.wheelClass[0].upButton));
		Top.Kitty.ForceHide();

		Top.AddCoinsToPlayer(20);
		flow.wheelOfFortune.Populate(flow.horoscopeConversation.gameObject);
		Assert.Equal(PriceHelper.GetPriceFromHash("#price_wof_respin").ToString(), flow.wheelOfFortune.cheatCostLabel.text);
		flow.wheelOfFortune.CheatButtonClicked();
		Assert.Equal(20u - PriceHelper.GetPriceFromHash("#price_wof_respin"), Player.GetCoins());
	}
}
