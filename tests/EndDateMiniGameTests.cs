/*
 * Plays the end-of-date mini-games to a win and a loss in the FlowDate scene, then checks the
 * failure flag, the closing line and that the date reaches EndOfDate. StartEndEvent resets the
 * fixture, starts the scene, waits for the date, moves it from the taxi to the restaurant, sets
 * coins and venue difficulty, forces or releases the end event through DebugPauseScreen's static
 * fields, clears recorded exceptions and jumps to stage 13. NextUntil then advances the
 * conversation by Next and Kitty message clicks until a condition holds, and each test plays its
 * game by clicks or direct handler calls. Hint tests set an exact coin balance, check the price
 * taken and check that a balance below the price is refused. Dispose puts back the static settings
 * the tests change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The end-of-date mini-games 9-14: started from a date in the FlowDate scene as RestaurantFlow.ChooseDateEvent does at
/// stage 13 (the debug panel's forced end event picks which), played by clicks to a win and a loss, handing the result
/// back so the date goes on to EndOfDate (stage 14).
/// </summary>
public class EndDateMiniGameTests : IDisposable
{
	/// <summary>
	/// These fields are static and outlive the test instance, so they are reset or the next test
	/// would still be forced.
	/// </summary>
	public void Dispose()
	{
		DebugPauseScreen.useDebugEndEvent = false;
		DebugPauseScreen.endDateEvent = -1;
		Top.dateVenueDifficulty = 1;
	}

	// The date scene started as the editor's Play does, run to the restaurant (Populate picks the end game from
	// Progression), then stage 13 with the end event forced as the debug panel does (none: the rotation's).
	static RestaurantFlow StartEndEvent(int game, uint coins = 0, int difficulty = 1, int unlockTier = 0)
	{
		// There is no constructor, so every test resets the fixture here.
		GameFixture.Reset();
		Program.Start("FlowDate");
		// Waits at most 60 steps of 0.25 s, 15 simulated seconds, for the date to appear.
		for (int i = 0; i < 60 && Top.Instance.flowDate == null; i++)
			Engine.Run(0.25f);
		// Unlocked before the restaurant is reached, since the end game is picked on arrival.
		if (unlockTier > 0)
			Progression.UnlockMiniGames(unlockTier);
		Engine.Run(0.5f);
		Program.Click("TaxiToRestaurantScreen.NextScreenInFlow");
		Engine.Run(1f);
		// The first active RestaurantFlow is the one in play; inactive copies are skipped.
		RestaurantFlow flow = Engine.FindAll<RestaurantFlow>().First(f => f.gameObject.activeInHierarchy);
		// The waiter on screen must be Top.waiter, which the line-up tests use to find the real
		// waiter.
		Assert.Same(flow.waiter.characterBody.character, Top.waiter);
		SetCoins(coins);
		Top.dateVenueDifficulty = difficulty;
		DebugPauseScreen.endDateEvent = game;
		// A negative game leaves the override off, so the rotation picks the game.
		DebugPauseScreen.useDebugEndEvent = game >= 0;
		// Cleared so that AssertEndOfDate sees only exceptions from stage 13 on.
		Engine.Exceptions.Clear();
		flow.Flow(13);
		return flow;
	}

	// Taps through the date's Next button and tutorial messages until done (or the time runs out).
	static void NextUntil(RestaurantFlow flow, Func<bool> done, float seconds = 30f)
	{
		// Checks the condition before each 0.5 s step, so nothing is clicked once it holds; the
		// default 30 s gives 60 steps.
		for (float t = 0; t < seconds && !done(); t += 0.5f)
		{
			// An open Kitty message is closed before Next is tried, because it comes first in this
			// chain.
			if (Top.IsKittyMessageOpen())
				Program.Click("TopKittyMessage.HideMessage");
			else if (flow.nextButton.gameObject.activeInHierarchy)
				Program.Click("ConversationTools.NextButton");
			Engine.Run(0.5f);
		}
		Assert.True(done());
	}

	static void SetCoins(uint coins)
	{
		// Removing the whole balance and then adding gives an exact amount; for example,
		// SetCoins(15) leaves 15 whatever was held.
		Player.RemoveCoins(Player.GetCoins());
		Player.AddCoins(coins);
	}

	static void AssertEndOfDate(RestaurantFlow flow)
	{
		// Stage 14 is EndOfDate.
		NextUntil(flow, () => flow.stageNumber == 14);
		// None thrown by the date, the mini-games, the waiter's animator or Kitty's glitzy bubble.
		string[] ours = { "RestaurantFlow", "ConversationTools", "GetTheBill", "LineUp", "Phone", "TipTheWaiter", "SplitTheBill", "ComplimentsToChef", "SimonSays", "ChocolateBox", "CharAnim", "KittyMessageGlitzyBubble" };
		// The leading space matches a frame such as " LineUp.Method" but not a name that merely
		// ends in one of these words.
		Assert.Empty(Engine.Exceptions.Where(e => ours.Any(o => e.StackTrace.Contains(" " + o))));
	}

	// A click on that very object: Program.Click picks the n-th active object of the type. (Handlers that take the
	// pressed button's GameObject, as a UIButtonMessage sends it, are called directly: a click takes no object.)
	static void ClickOn(Component target, string handler)
	{
		// n is the target's index among the active components of its exact type, in
		// FindObjectsOfType order; Program.Click answers with text that starts with "clicked" when
		// it succeeds.
		int n = Engine.FindObjectsOfType(target.GetType()).OfType<Component>().Where(c => c.gameObject.activeInHierarchy).ToList().IndexOf(target);
		Assert.StartsWith("clicked", Program.Click(target.GetType().Name + "." + handler, n.ToString()));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ComplimentsToTheChefRepeatsTheFlashedSequence(bool win)
	{
		// Game 13 with no coins at difficulty 2.
		RestaurantFlow flow = StartEndEvent(13, 0, 2);
		SimonSays simon = flow.complimentsToTheChef.simonSays;
		// Ready to start: the board is shown, the hint button is still hidden and Next is offered.
		NextUntil(flow, () => simon.gameObject.activeInHierarchy && simon.cheatButton.gameObject.activeInHierarchy == false && flow.nextButton.gameObject.activeInHierarchy);
		Assert.Equal(ConversationData.compliments_to_chef[9][5], simon.button[0].GetComponentInChildren<UILabel>().text);

		// Next: the sequence flashes, one button a second; watch which goes green.
		Program.Click("ConversationTools.NextButton");
		// Samples at 0.5 s and then each second after (0.5, 1.5 … 5.5 s), in the middle of each
		// flash, recording the green button, or -1 if none is green.
		List<int> flashed = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			Engine.Run(i == 0 ? 0.5f : 1f);
			flashed.Add(Array.FindIndex(simon.button, b => b.GetComponentInChildren<UISprite>().spriteName == "button_green"));
		}
		// One more second ends the sequence; the hint button and every button collider are then
		// enabled.
		Engine.Run(1f);
		// Six flashes on six different buttons.
		Assert.Equal(6, flashed.Distinct().Count());
		Assert.DoesNotContain(-1, flashed);
		Assert.True(simon.cheatButton.gameObject.activeInHierarchy);
		Assert.True(simon.button.All(b => b.collider.enabled));

		for (int i = 0; i < flashed.Count; i++)
		{
			// A win repeats all six in order; a loss repeats three, then at the fourth press picks
			// the lowest of buttons 0–8 that never flashed (for flashed 0–5 that is 6) and stops.
			int press = win || i < 3 ? flashed[i] : Enumerable.Range(0, 9).First(b => !flashed.Contains(b));
			simon.PressButton(simon.button[press].gameObject);
			Engine.Run(0.2f);
			if (!win && i == 3)
				break;
		}
		// The buttons lock after the sequence is completed or a wrong button is pressed.
		Assert.True(simon.button.All(b => !b.collider.enabled));
		Engine.Run(2f);
		Assert.Equal(win, flow.complimentsToTheChef.winGame);
		Assert.Equal(!win, Progression.miniGamesFailed[13]);
		NextUntil(flow, () => flow.clientBubble.bubbleText.text == (win ? "Compliments to the chef line 5." : "Compliments to the chef line 7."));
		AssertEndOfDate(flow);
	}

	[Fact]
	public void ComplimentsHintReplaysTheSequenceForCoinsAndIsRefusedWithout()
	{
		RestaurantFlow flow = StartEndEvent(13, 1000);
		SimonSays simon = flow.complimentsToTheChef.simonSays;
		NextUntil(flow, () => simon.gameObject.activeInHierarchy && flow.nextButton.gameObject.activeInHierarchy);
		Program.Click("ConversationTools.NextButton");
		// Six seconds let the first sequence finish, so the hint is offered.
		Engine.Run(6f);
		uint price = PriceHelper.GetPriceFromHash("#price_compliment_chef_cheat");
		// A positive price makes the deduction visible.
		Assert.True(price > 0);
		Program.Click("SimonSays.CheatButtonClicked");
		Assert.Equal(1000 - price, Player.GetCoins());
		Assert.False(simon.cheatButton.gameObject.activeInHierarchy);
		Engine.Run(6f);
		// The hint button hides during the replay and returns once it ends.
		Assert.True(simon.cheatButton.gameObject.activeInHierarchy);

		// One coin short of the price: nothing is taken and the button stays.
		SetCoins(price - 1);
		Program.Click("SimonSays.CheatButtonClicked");
		Assert.Equal(price - 1, Player.GetCoins());
		Assert.True(simon.cheatButton.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void GetTheBillSpotsTheRealWaiterInTheLineUp(bool win)
	{
		RestaurantFlow flow = StartEndEvent(9);
		// Counting a completed date makes this play as a later date, not the first-date version
		// with its pointer and second try.
		Top.Stats.UpdateStat("Dates Completed");
		LineUp lineUp = flow.getTheBill.lineUp;
		NextUntil(flow, () => lineUp.gameObject.activeInHierarchy);
		// The three faces show, to be told apart by.
		Assert.All(lineUp.lineupCharacter, w => Assert.True(w.gameObject.activeInHierarchy));
		Assert.False(flow.waiter.gameObject.activeInHierarchy);
		Assert.False(flow.nextButton.gameObject.activeInHierarchy);
		int real = Array.FindIndex(lineUp.lineupCharacter, w => w.characterBody.character == Top.waiter);
		// Exactly one of the three faces is the real waiter.
		Assert.InRange(real, 0, 2);
		Assert.Equal(Top.waiter.firstName, lineUp.buttonLabel[real].text);
		// A loss picks the next face round; for example, real 2 gives 0.
		int pick = win ? real : (real + 1) % 3;
		lineUp.ChosenCharacter(lineUp.waiterButtons[pick]);
		Assert.Equal(win, flow.getTheBill.spottedCorrectly);
		// The real waiter's button turns green whether or not the pick was right.
		Assert.Equal("button_green", lineUp.buttonBackground[real].spriteName);
		Assert.Equal(!win, Progression.miniGamesFailed[(int)MiniGames.SpottingWaiter]);
		// After 3.5 s the line-up closes and the waiter returns.
		Engine.Run(3.5f);
		Assert.False(lineUp.gameObject.activeInHierarchy);
		Assert.True(flow.waiter.gameObject.activeInHierarchy);
		Assert.Contains(win ? "Spot the waiter line 4." : "Spot the waiter line 8.", ConversationTools_LastLine(flow));
		AssertEndOfDate(flow);
	}

	[Fact]
	public void GetTheBillOnTheFirstDatePointsAtTheWaiterAndLetsAWrongPickTryAgain()
	{
		// No date counted yet, so this is the first date.
		RestaurantFlow flow = StartEndEvent(9, 100);
		LineUp lineUp = flow.getTheBill.lineUp;
		NextUntil(flow, () => lineUp.gameObject.activeInHierarchy);
		Assert.True(lineUp.handPointerObject.activeInHierarchy);
		Assert.False(lineUp.cheatButton.gameObject.activeInHierarchy);
		int real = Array.FindIndex(lineUp.lineupCharacter, w => w.characterBody.character == Top.waiter);
		// A wrong pick on the first date neither closes the line-up nor records a failure.
		lineUp.ChosenCharacter(lineUp.waiterButtons[(real + 1) % 3]);
		Engine.Run(3f);
		Assert.True(lineUp.gameObject.activeInHierarchy);
		Assert.False(Progression.miniGamesFailed[(int)MiniGames.SpottingWaiter]);
		lineUp.ChosenCharacter(lineUp.waiterButtons[real]);
		Assert.True(flow.getTheBill.spottedCorrectly);
		AssertEndOfDate(flow);
	}

	[Fact]
	public void GetTheBillHintRemovesADecoyForCoinsAndIsRefusedWithout()
	{
		// Nine coins, less than the hint's price.
		RestaurantFlow flow = StartEndEvent(9, 9);
		Top.Stats.UpdateStat("Dates Completed");
		LineUp lineUp = flow.getTheBill.lineUp;
		NextUntil(flow, () => lineUp.gameObject.activeInHierarchy);
		Assert.True(lineUp.cheatButton.gameObject.activeInHierarchy);
		Program.Click("LineUp.Cheat");
		// Refused: the coins stay, all three faces remain and a Kitty message opens, which is
		// closed next.
		Assert.Equal(9u, Player.GetCoins());
		Assert.Equal(3, lineUp.waiterButtons.Count(b => b.activeSelf));
		Assert.True(Top.IsKittyMessageOpen());
		Program.Click("TopKittyMessage.HideMessage");

		SetCoins(15);
		Program.Click("LineUp.Cheat");
		// 15 down to 5: the hint costs 10.
		Assert.Equal(5u, Player.GetCoins());
		int real = Array.FindIndex(lineUp.lineupCharacter, w => w.characterBody.character == Top.waiter);
		// The decoy removed is never the real waiter.
		Assert.True(lineUp.waiterButtons[real].activeSelf);
		Assert.Equal(2, lineUp.waiterButtons.Count(b => b.activeSelf));
		Assert.Equal(2, lineUp.buttonLabel.Count(l => l.gameObject.activeInHierarchy));
		Assert.False(lineUp.cheatButton.gameObject.activeInHierarchy);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PhoneATaxiRedialsTheNumberTheWaiterSays(bool win)
	{
		// Game 10 at difficulty 2.
		RestaurantFlow flow = StartEndEvent(10, 0, 2);
		Phone phone = flow.phoneATaxi.phone;
		// The waiter has said the number once the bubble shows a dash.
		NextUntil(flow, () => phone.gameObject.activeInHierarchy && phone.waiterBubble.bubbleText.text.Contains("-"));
		Assert.False(flow.nextButton.gameObject.activeInHierarchy);
		string said = phone.waiterBubble.bubbleText.text;
		// Keeps the digits after the first ':' in the waiter's line.
		string number = new string(said.Substring(said.IndexOf(':')).Where(char.IsDigit).ToArray());
		Assert.Equal(7, number.Length);
		Assert.Equal(number, phone.phoneNo);
		for (int attempt = 0; attempt < (win ? 1 : 3); attempt++)
		{
			// A loss changes the first digit, 9 to 0 or anything else to 9, so the number is
			// always wrong; for example, 5551234 becomes 9551234.
			string typed = win ? number : (number[0] == '9' ? "0" : "9") + number.Substring(1);
			foreach (char digit in typed)
				phone.NumberButton(phone.phoneButtons[digit - '0'].gameObject);
			// The screen shows three digits, a dash and four.
			Assert.Equal(typed.Substring(0, 3) + "-" + typed.Substring(3), phone.phoneScreen.text);
			Program.Click("Phone.Accept");
			Assert.Equal(win ? "Correct!" : "Wrong!", phone.phoneScreen.text);
			// A right number leaves the signal at 3; each wrong try lowers it to 2, 1, then 0.
			Assert.Equal(win ? 3 : 2 - attempt, phone.signalLevel);
			Engine.Run(0.5f);
		}
		Assert.Equal(!win, Progression.miniGamesFailed[(int)MiniGamesFailed.PhoneATaxi]);
		Engine.Run(4.5f);
		Assert.False(phone.gameObject.activeInHierarchy);
		Assert.Contains(win ? "Ring a taxi line 10." : "Ring a taxi line 7.", ConversationTools_LastLine(flow));
		AssertEndOfDate(flow);
	}

	[Fact]
	public void PhoneHintShowsTheNumberAgainForCoinsAndIsRefusedWithout()
	{
		// Exactly the hint's price, as the balance of 0 afterwards shows.
		RestaurantFlow flow = StartEndEvent(10, 10);
		Phone phone = flow.phoneATaxi.phone;
		NextUntil(flow, () => phone.gameObject.activeInHierarchy && phone.waiterBubble.bubbleText.text.Contains(":"));
		// Typing a digit hides the number.
		phone.NumberButton(phone.phoneButtons[1].gameObject);
		Assert.False(phone.waiterBubble.gameObject.activeSelf);
		Assert.True(phone.cheatButton.gameObject.activeInHierarchy);
		// The hint shows the number again for all ten coins.
		Program.Click("Phone.Cheat");
		Assert.Equal(0u, Player.GetCoins());
		Assert.True(phone.waiterBubble.gameObject.activeSelf);
		phone.NumberButton(phone.phoneButtons[2].gameObject);
		// With no coins the hint is refused and the number stays hidden.
		Program.Click("Phone.Cheat");
		Assert.Equal(0u, Player.GetCoins());
		Assert.False(phone.waiterBubble.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TipTheWaiterPicksThePercentageOfTheBill(bool win)
	{
		RestaurantFlow flow = StartEndEvent(11);
		TipTheWaiterUI ui = flow.tipTheWaiter.tipTheWaiterUI;
		NextUntil(flow, () => ui.gameObject.activeInHierarchy);
		Assert.False(flow.nextButton.gameObject.activeInHierarchy);
		// The percentage label ends in "% of" and is parsed in the current culture; the bill below
		// is parsed invariantly after stripping the pound sign.
		float percent = float.Parse(ui.percentageLabel.text.Replace("% of", ""));
		float bill = float.Parse(ui.billTotalLabel.text.TrimStart('£'), System.Globalization.CultureInfo.InvariantCulture);
		// The right tip to two decimals; for example, 15% of £40.00 gives £6.00.
		string tip = "£" + (percent / 100f * bill).ToString("F2");
		UILabel[] labels = { ui.button1Label, ui.button2Label, ui.button3Label, ui.button4Label };
		// Exactly one of the four buttons carries the right amount.
		Assert.Single(labels, l => l.text == tip);
		int right = Array.FindIndex(labels, l => l.text == tip);
		// Handlers are named Button1Press to Button4Press, so the index gets 1 added; a loss takes
		// the next button round.
		Program.Click("TipTheWaiterUI.Button" + ((win ? right : (right + 1) % 4) + 1) + "Press");
		Assert.False(ui.gameObject.activeInHierarchy);
		Assert.Equal(!win, Progression.miniGamesFailed[11]);
		Assert.Contains(win ? "Tip the waiter line 4." : "Tip the waiter line 7.", ConversationTools_LastLine(flow));
		AssertEndOfDate(flow);
	}

	[Fact]
	public void TipHintGreysOutAWrongAmountTwiceForCoinsAndIsRefusedWithout()
	{
		RestaurantFlow flow = StartEndEvent(11, 25);
		TipTheWaiterUI ui = flow.tipTheWaiter.tipTheWaiterUI;
		NextUntil(flow, () => ui.gameObject.activeInHierarchy);
		Program.Click("TipTheWaiterUI.CheatButtonClicked");
		Program.Click("TipTheWaiterUI.CheatButtonClicked");
		// Two hints take 25 down to 5, 10 each, greying out two buttons and then hiding the hint.
		Assert.Equal(5u, Player.GetCoins());
		Assert.Equal(2, ui.buttons.Count(b => !b.collider.enabled));
		Assert.False(ui.cheatButton.gameObject.activeInHierarchy);
		// Populating again enables every button.
		ui.Populate();
		Assert.True(ui.buttons.All(b => b.collider.enabled));
		// Five coins are too few; nothing changes.
		Program.Click("TipTheWaiterUI.CheatButtonClicked");
		Assert.Equal(5u, Player.GetCoins());
		Assert.True(ui.buttons.All(b => b.collider.enabled));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ChocolateBoxPicksThreeChocolates(bool win)
	{
		// Game 14 at difficulty 1, which has three bad chocolates.
		RestaurantFlow flow = StartEndEvent(14);
		ChocolateBoxGame box = flow.chocolateBox.chocolateBoxGame;
		NextUntil(flow, () => box.gameObject.activeInHierarchy);
		Assert.Equal(3, box.chocolateArray.Count(c => c.isBad));
		// The box's enter animation ends with its event.
		Program.Click("ChocolateBoxGame.AnimateInFinished");
		NextUntil(flow, () => box.cheatButton.gameObject.activeInHierarchy);
		for (int pick = 0; pick < 3; pick++)
		{
			// A win eats good chocolates and a loss bad ones, the first still shown each time.
			ChocolateBoxChocolate chocolate = box.chocolateArray.First(c => c.gameObject.activeSelf && c.isBad != win);
			ClickOn(chocolate, "OnClick");
			// The first two picks wait 4.5 s, the last 3.5 s.
			Engine.Run(pick < 2 ? 4.5f : 3.5f);
			Assert.False(chocolate.gameObject.activeSelf);
		}
		Assert.False(box.gameObject.activeInHierarchy);
		Assert.Equal(!win, Progression.miniGamesFailed[14]);
		Assert.Contains(win ? "Chocolate box line 24." : "Chocolate box line 26.", ConversationTools_LastLine(flow));
		AssertEndOfDate(flow);
	}

	static string ConversationTools_LastLine(RestaurantFlow flow)
	{
		// The three bubbles' texts joined with '|', so a closing line is found in whichever bubble
		// says it.
		SpeechBubble[] bubbles = { flow.clientBubble, flow.candidateBubble, flow.waiterBubble };
		return string.Join("|", bubbles.Select(b => b.bubbleText.text));
	}

	// No physics runs here: each dropped coin lands in a scale as the engine's trigger message would have it.
	static void DropCoins(SplitTheBillGame game, int count, int intoLeft)
	{
		for (int i = 0; i < count; i++)
		{
			// Each drop needs the button green and leaves a single falling coin under coinParent.
			Assert.Equal("button_green", game.dropCoinButtonSprite.spriteName);
			Program.Click("SplitTheBillGame.PerformButtonAction");
			Rigidbody2D coin = game.coinParent.GetComponentsInChildren<Rigidbody2D>().Single();
			Assert.False(coin.isKinematic);
			(i < intoLeft ? game.leftScale : game.rightScale).SendMessage("OnTriggerEnter2D", coin.collider2D);
			// The first intoLeft coins land in the left scale, the rest in the right.
			Engine.Run(0.5f);
		}
	}

	/// <summary>
	/// Eight coins into the left scale, none, or four; with none the result depends on the
	/// candidate being old-fashioned, and only that case is a failure.
	/// </summary>
	[Theory]
	[InlineData(8, false, "Split the bill line 4.", false)]
	[InlineData(0, false, "Split the bill line 8.", false)]
	[InlineData(0, true, "Split the bill line 11.", true)]
	[InlineData(4, true, "Split the bill line 14.", false)]
	public void SplitTheBillTheScalesDecideWhoPays(int intoClientScale, bool candidateOldFashioned, string line, bool lost)
	{
		RestaurantFlow flow = StartEndEvent(12);
		// Set before the game opens, while the scales are still untouched.
		Top.candidate.pOld = candidateOldFashioned;
		SplitTheBillGame game = flow.splitTheBill.game;
		NextUntil(flow, () => game.gameObject.activeInHierarchy);
		// The first peg layout holds three gold pegs.
		Assert.Equal(3, game.pegConfigurations[0].GetComponentsInChildren<SplitTheBillGoldPeg>().Length);
		Assert.Equal("8", game.coinsRemainingLabel.text);
		DropCoins(game, 8, intoClientScale);
		Assert.Equal("0", game.coinsRemainingLabel.text);
		// A scale's light shows only when all eight coins fell into it; a 4–4 split lights
		// neither.
		Assert.Equal(intoClientScale == 8, game.scaleLight[0].gameObject.activeSelf);
		Assert.Equal(intoClientScale == 0, game.scaleLight[1].gameObject.activeSelf);
		Engine.Run(3f);
		Assert.False(game.gameObject.activeInHierarchy);
		Assert.Equal(lost, Progression.miniGamesFailed[12]);
		Assert.Contains(line, ConversationTools_LastLine(flow));
		AssertEndOfDate(flow);
	}

	[Fact]
	public void SplitTheBillGoldPegPaysOnceAndAnExtraCoinIsBoughtForCoinsAndRefusedWithout()
	{
		// Five coins to start.
		RestaurantFlow flow = StartEndEvent(12, 5);
		SplitTheBillGame game = flow.splitTheBill.game;
		NextUntil(flow, () => game.gameObject.activeInHierarchy);
		SplitTheBillGoldPeg gold = game.pegConfigurations[0].GetComponentsInChildren<SplitTheBillGoldPeg>()[0];
		// Two hits on the same gold peg: it turns to a plain peg after the first, and 5 becoming 7
		// shows it paid 2 only once.
		gold.SendMessage("OnCollisionEnter2D", new Collision2D());
		gold.SendMessage("OnCollisionEnter2D", new Collision2D());
		Assert.Equal("peg", gold.GetComponent<UISprite>().spriteName);
		Engine.Run(3f);
		Assert.Equal(7u, Player.GetCoins());

		// An extra coin costs 5 (7 to 2) and raises the count from 8 to 9; the second purchase is
		// refused.
		Program.Click("SplitTheBillGame.BuyExtraCoin");
		Assert.Equal(2u, Player.GetCoins());
		Assert.Equal("9", game.coinsRemainingLabel.text);
		Program.Click("SplitTheBillGame.BuyExtraCoin");
		Assert.Equal(2u, Player.GetCoins());
		Assert.Equal("9", game.coinsRemainingLabel.text);
		// All nine into the left scale gives the same line as eight.
		DropCoins(game, 9, 9);
		Engine.Run(3f);
		Assert.Contains("Split the bill line 4.", ConversationTools_LastLine(flow));
	}

	[Fact]
	public void ChocolateBoxFavouriteFliesItsCoinsToTheCounter()
	{
		RestaurantFlow flow = StartEndEvent(14);
		ChocolateBoxGame box = flow.chocolateBox.chocolateBoxGame;
		NextUntil(flow, () => box.gameObject.activeInHierarchy);
		Program.Click("ChocolateBoxGame.AnimateInFinished");
		NextUntil(flow, () => box.cheatButton.gameObject.activeInHierarchy);
		// A seed whose first flavour drawn is the candidate's favourite, so the first good pick is it.
		UnityEngine.Random.seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.seed = s; return UnityEngine.Random.Range(0, 12) == flow.chocolateBox.candidateFavouriteNumber; });
		ClickOn(box.chocolateArray.First(c => c.gameObject.activeSelf && !c.isBad), "OnClick");
		Engine.Run(3f);
		// The coin counter reaches 10 from a start of 0.
		Assert.Equal("10", Top.kittyButton.coinTotal.text);
	}

	[Fact]
	public void ChocolateBoxHintTakesOutABadChocolateForCoinsAndIsRefusedWithout()
	{
		// Difficulty 3 gives six bad chocolates.
		RestaurantFlow flow = StartEndEvent(14, 15, 3);
		ChocolateBoxGame box = flow.chocolateBox.chocolateBoxGame;
		NextUntil(flow, () => box.gameObject.activeInHierarchy);
		Assert.Equal(6, box.chocolateArray.Count(c => c.isBad));
		Program.Click("ChocolateBoxGame.AnimateInFinished");
		NextUntil(flow, () => box.cheatButton.gameObject.activeInHierarchy);
		Program.Click("ChocolateBoxGame.CheatButtonClicked");
		// The hint costs 10 (15 to 5) and takes out one bad chocolate; a second click is refused
		// once the button is hidden.
		Assert.Equal(5u, Player.GetCoins());
		Assert.Equal(5, box.chocolateArray.Count(c => c.isBad && c.gameObject.activeSelf));
		Assert.False(box.cheatButton.gameObject.activeInHierarchy);
		Program.Click("ChocolateBoxGame.CheatButtonClicked");
		Assert.Equal(5u, Player.GetCoins());
		Assert.Equal(5, box.chocolateArray.Count(c => c.isBad && c.gameObject.activeSelf));
	}

	[Fact]
	public void ChocolateBoxHintAfterTwoBadChocolatesTakesOutTheLastOne()
	{
		RestaurantFlow flow = StartEndEvent(14, 15);
		ChocolateBoxGame box = flow.chocolateBox.chocolateBoxGame;
		NextUntil(flow, () => box.gameObject.activeInHierarchy);
		Program.Click("ChocolateBoxGame.AnimateInFinished");
		for (int i = 0; i < 2; i++)
		{
			NextUntil(flow, () => box.cheatButton.gameObject.activeInHierarchy);
			ClickOn(box.chocolateArray.First(c => c.gameObject.activeSelf && c.isBad), "OnClick");
		}
		NextUntil(flow, () => box.cheatButton.gameObject.activeInHierarchy);
		// A seed whose first chocolate drawn is one of the two eaten.
		UnityEngine.Random.seed = Enumerable.Range(0, 1000).First(s => { UnityEngine.Random.seed = s; ChocolateBoxChocolate c = box.chocolateArray[UnityEngine.Random.Range(0, box.chocolateArray.Length)]; return c.isBad && !c.gameObject.activeSelf; });
		Program.Click("ChocolateBoxGame.CheatButtonClicked");
		// The hint still takes out the last bad chocolate.
		Assert.DoesNotContain(box.chocolateArray, c => c.isBad && c.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0, 9, "Spot the waiter line 1.", "Get the bill")]
	[InlineData(2, 10, "Ring a taxi line 1.", "Phone a taxi")]
	public void WithoutTheDebugOverrideTheDatePlaysTheEndGameProgressionPicked(int unlockTier, int game, string line, string stat)
	{
		// A new game holds only Get the bill; buying a restaurant tier unlocks its end game, which is played next.
		RestaurantFlow flow = StartEndEvent(-1, 0, 1, unlockTier);
		Assert.Equal(unlockTier == 0 ? 1 : 2, Progression.endMiniGamesUnlocked.Count);
		Assert.Contains(game, Progression.endMiniGamesUnlocked);
		Assert.Equal(1f, Top.Stats.GetStatValue(stat));
		NextUntil(flow, () => ConversationTools_LastLine(flow).Contains(line));
		// With one game unlocked the rotation comes back round to it.
		if (unlockTier == 0)
			Assert.Equal(9, Progression.GetMiniGame(false));
	}
}
