using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>After the date: the taxi home, the win and lose screens, the analysis with its rewards, and the game's completion with credits and new game plus.</summary>
public class AfterDateTests : System.IDisposable
{
	public AfterDateTests()
	{
		GameFixture.Reset();
		Engine.FrameTime = 0.1f;
	}

	public void Dispose()
	{
		Engine.FrameTime = 1f / 30f;
		DateTests.ClearDebugEvents();
	}

	/// <summary>A whole date from the date scene, the sheets' lines having given these scores, to the taxi home.</summary>
	static FlowDate DateToTheTaxiHome(int score, bool threeStrikes)
	{
		RestaurantFlow flow = DateTests.StartDate();
		flow.dateScoring.AddClientScore(score);
		flow.dateScoring.AddCandidateScore(score);
		for (int i = 0; i < (threeStrikes ? 3 : 0); i++)
			flow.dateScoring.AddAStrike();
		DateTests.PlayOn(flow, 1, new HashSet<int>());
		Assert.True(DateTests.Active(flow.flowDate.taxiHome));
		return flow.flowDate;
	}

	/// <summary>The ride home: Next through the lines, and the proposal (first date: only "Propose" is taken) confirmed.</summary>
	static void RideHome(FlowDate date)
	{
		for (int i = 0; i < 30 && DateTests.Active(date.taxiHome); i++)
		{
			TopKittyMessage kitty = Top.Kitty;
			if (DateTests.Active(kitty) && DateTests.Active(kitty.backgroundButton))
				kitty.HideMessage();
			else if (DateTests.Active(date.taxiHome.nextButton))
				Program.Click("MiniConvTools.NextButton");
			else
				// The scene data wires the bubble's thought elsewhere, so its own object stays hidden: press as NGUI would.
				date.taxiHome.finalChoiceBubble.Button1();
			Engine.Run(1.5f);
		}
	}

	/// <summary>The analysis: Next skips the tally, then the tweens' and animations' inspector-wired ends in their order, then Next to the main menu.</summary>
	static void FinishAnalysis()
	{
		string[] ends = { "Analysis.NextButton", "AnalysisAnimation.TotalCoinsAnimationFinish", "AnalysisAnimation.ShowCard", "AnalysisAnimation.OnIDCardVisible",
			"AnalysisAnimation.XPFadedIn", "AnalysisAnimation.XPAnimationFinished", "FadeOutWidget.FadeOut", "AnalysisAnimation.ReputationFadedIn",
			"AnalysisAnimation.ReputationAnimationFinished", "FadeOutWidget.FadeOut", "TopKittyMessage.HideMessage", "Analysis.NextButton" };
		for (int round = 0; round < 4 && Top.Instance.topStage == (int)Top.TopFlow.Date; round++)
		{
			foreach (string end in ends)
			{
				Program.Click(end);
				Engine.Run(3f);
			}
		}
		Engine.Run(10f);
	}

	static int Row(int row)
	{
		return int.Parse(ConversationData.proposal_outcomes_scoring[row][Top.client.successLevel]) + int.Parse(ConversationData.proposal_outcomes_scoring[row][Top.candidate.successLevel]);
	}

	[Fact]
	public void AGoodDateProposedPairsOffWithItsRewardsLetterAndSave()
	{
		FlowDate date = DateToTheTaxiHome(70, false);
		uint coins = Player.GetCoins();
		RideHome(date);
		Assert.True(DateTests.Active(date.winScreen));
		Program.Click("WinScreen.NextScreenInFlow");
		Engine.Run(5f);
		Analysis analysis = date.analysisScreen;
		Assert.True(DateTests.Active(analysis));
		Assert.Equal(DateType.PairedOff, analysis.howDateWent);
		// XP from the paired-off row of the outcomes sheet for both characters' star ratings (29 when the candidate called it really good).
		Assert.Contains(analysis.xp, new[] { Row(28), Row(29) });
		Assert.Equal((uint)analysis.xp, Player.xpTotal);
		Assert.True(Player.GetCoins() > coins);
		MatchedCoupleInformation letter = Top.lettersPastCouples.First();
		Assert.Same(Top.client, letter.client);
		Assert.Same(Top.candidate, letter.candidate);
		Assert.NotEmpty(Directory.GetFiles(Application.persistentDataPath));

		FinishAnalysis();
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.FindAll<FlowMainMenu>());
	}

	[Fact]
	public void AnAbandonedDateRidesHomeAloneToTheLoseScreenAndAFailedAnalysis()
	{
		FlowDate date = DateToTheTaxiHome(0, true);
		int letters = Top.lettersPastCouples.Count;
		Assert.False(DateTests.Active(date.taxiHome.candidate));
		RideHome(date);
		Assert.True(DateTests.Active(date.loseScreen));
		Program.Click("LoseScreen.NextButton");
		Engine.Run(5f);
		Assert.Equal(DateType.Failed, date.analysisScreen.howDateWent);
		Assert.Equal(Row(26), date.analysisScreen.xp);
		Assert.Equal(letters, Top.lettersPastCouples.Count);
		FinishAnalysis();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheProposalRoutesByTheCandidatesScoreAgainstTheThresholds()
	{
		FlowDate date = DateTests.StartDate().flowDate;
		TaxiHomeScreen taxi = date.taxiHome;
		DateScoring scoring = date.restaurantFlow.dateScoring;
		// candidate score, client's pick (2 go out, 1 see again, 0 friends), route: 40 win, 30 lose, 20 rejected, 10 see again.
		int[][] cases =
		{
			new[] { 85, 2, 40 }, new[] { 65, 2, 40 }, new[] { 45, 2, 30 }, new[] { 0, 2, 30 },
			new[] { 65, 1, 10 }, new[] { 45, 1, 10 }, new[] { 25, 1, 30 }, new[] { 85, 0, 20 },
		};
		foreach (int[] c in cases)
		{
			scoring.Reset();
			scoring.AddCandidateScore(c[0]);
			date.Flow(2);
			if (c[1] == 2) taxi.Green();
			else if (c[1] == 1) taxi.Yellow();
			else taxi.Red();
			taxi.NextScreen();
			Assert.True(c[2] == Top.Instance.innerStage, "score " + c[0] + " pick " + c[1] + " went to " + Top.Instance.innerStage);
		}
		// Three strikes send any pick to the lose screen.
		scoring.Reset();
		scoring.AddCandidateScore(85);
		for (int i = 0; i < 3; i++)
			scoring.AddAStrike();
		date.Flow(2);
		taxi.Green();
		taxi.NextScreen();
		Assert.Equal(30, Top.Instance.innerStage);
	}

	[Fact]
	public void TheCandidatesOpinionOfTheClientsLooksScoresAsTheOtherTopicsReactionsDo()
	{
		DateScoring scoring = DateTests.StartDate().dateScoring;
		var looks = new (string[][] sheet, PhysicalAppearanceDataProvider lines)[] {
			(ConversationData.hairstyle, new PhysicalAppearanceDataProviderHairstyle()),
			(ConversationData.face, new PhysicalAppearanceDataProviderFace()),
			(ConversationData.clothes, new PhysicalAppearanceDataProviderClothes()) };
		foreach (var look in looks)
		{
			string[][] sheet = look.sheet;
			ConversationTools.NewConversation(ref sheet, scoring.gameObject);
			// Opinion -2..2: the candidate's score moves -20, -10, 0, +10, +20, the worst with a strike.
			for (int opinion = -2; opinion <= 2; opinion++)
			{
				scoring.Reset();
				ConversationTools.NextLine(look.lines.GetDialogueCandidateOpinion(opinion)[0]);
				Assert.Equal(new[] { new[] { -20, 1 }, new[] { -10, 0 }, new[] { 0, 0 }, new[] { 10, 0 }, new[] { 20, 0 } }[opinion + 2], new[] { scoring.candidateScore, scoring.candidateStrikes });
			}
		}
	}

	[Fact]
	public void TheCatPaysItsSheetCoinsOnce()
	{
		FlowDate date = DateToTheTaxiHome(0, false);
		uint coins = Player.GetCoins();
		Program.Click("TaxiHomeScreen.CatButton");
		Assert.Equal(coins + uint.Parse(ConversationData.GetRowFromID("#date_cat_button", ConversationData.date_event_scoring)[Top.dateVenueDifficulty]), Player.GetCoins());
		Assert.False(DateTests.Active(date.taxiHome.catButton));
	}

	[Fact]
	public void BeatingTheGameRenamesTheTownAndStartsANewGamePlusKeepingTheCoins()
	{
		Program.Start(null);
		Engine.Run(2f);
		Player.level = 20;
		Top.AddCoinsToPlayer(500);
		uint coins = Player.GetCoins();
		int completed = Player.gameCompletedCount;
		// The town's name is drawn from the clock's seed (Player.NewPlayer): drawn again from a fixed one, so that the new name
		// can't be the old one by chance.
		UnityEngine.Random.seed = 5;
		Player.playerTown = TownNameGenerator.GenerateTownName();
		string town = Player.playerTown;
		Top.defeatedKitty = true;
		Top.Instance.GoToGameCompleteScreen();
		Engine.Run(10f);
		Assert.Equal(4, Application.loadedLevel);
		GameCompleteScreen screen = Engine.FindAll<GameCompleteScreen>().First();
		Assert.Equal(town, screen.oldTownSignLabel.text);
		Assert.Equal(Player.playerTown, screen.newTownSignLabel.text);
		Assert.NotEqual(town, Player.playerTown);

		// The credits roll by, the taxi leaves, then a tap goes on.
		Engine.Run(60f);
		Assert.True(DateTests.Active(screen.tapToContinueLabel));
		Program.Click("GameCompleteScreen.ReturnToMainMenu");
		Assert.Equal(1, Player.level);
		Assert.Equal(0u, Player.xpTotal);
		Assert.Equal(coins, Player.GetCoins());
		Assert.Equal(completed + 1, Player.gameCompletedCount);
		Assert.True(Top.startedNewGamePlus);
		Assert.False(Top.defeatedKitty);
		Engine.Run(10f);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void TheCreditsFromThePauseMenuGoBackWithoutPrestige()
	{
		Program.Start(null);
		Engine.Run(2f);
		Player.level = 5;
		string town = Player.playerTown;
		Top.Instance.GoToCreditsScreen();
		Engine.Run(10f);
		Assert.Equal(4, Application.loadedLevel);
		Assert.Equal(town, Player.playerTown);
		int completed = Player.gameCompletedCount;
		Program.Click("GameCompleteScreen.ReturnToMainMenu");
		Assert.Equal(5, Player.level);
		Assert.Equal(completed, Player.gameCompletedCount);
		Assert.False(Top.startedNewGamePlus);
		Engine.Run(10f);
		Assert.Equal(1, Application.loadedLevel);
	}
}
