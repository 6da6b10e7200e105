using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The dating agency (scene 2) from the main menu: the lobby, the hot seat with the candidate database, the
/// confirmation, the venue envelopes, the salon and the gift shop, and the rules they rest on.</summary>
public class AgencyTests : System.IDisposable
{
	public AgencyTests()
	{
		GameFixture.Reset();
		Engine.FrameTime = 0.1f;
	}

	public void Dispose()
	{
		Engine.FrameTime = 1f / 30f;
	}

	/// <summary>Title, main menu, the first district (the level-up ceremony's unlock), then the agency.</summary>
	static FlowDatingAgency EnterAgencyFromTheMainMenu()
	{
		Engine.FrameTime = 1f / 30f;
		Program.Start(null);
		Engine.Run(2f);
		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(10f);
		// The ceremony's finish with the first district chosen (what the first run's map leaves).
		Program.Click("MainMenu1.ProgressionScreenFinished", "0");
		Engine.Run(3f);
		Program.Click("MainMenu1.NextAreaInFlow");
		Engine.Run(12f);
		return Engine.FindAll<FlowDatingAgency>().Single();
	}

	/// <summary>From the title straight on to the agency with the starting player, as Top.NextArea goes on from the main menu.</summary>
	static FlowDatingAgency EnterAgency()
	{
		Program.Start(null);
		Engine.Run(1f);
		Top.Instance.topStage = (int)Top.TopFlow.MainMenu;
		Top.Instance.NextArea();
		Engine.Run(12f);
		return Engine.FindAll<FlowDatingAgency>().Single();
	}

	/// <summary>The first client in the lobby, into the hot seat, the intro skipped: the database shows.</summary>
	static HotSeatScreen ToDatabase(FlowDatingAgency agency)
	{
		Program.Click("TopKittyMessage.HideMessage");
		Program.Click("LobbyClient.Pressed");
		Engine.Run(1f);
		Program.Click("Lobby.NextScreenInFlow");
		Engine.Run(3f);
		Program.Click("ClientIntro.SkipToEnd");
		Engine.Run(1f);
		Program.Click("MiniConvTools.NextButton");
		Engine.Run(1f);
		return agency.hotSeat;
	}

	static string Name(Character c)
	{
		return c.firstName + " " + c.lastName;
	}

	static string[] Page(HotSeatScreen hotSeat)
	{
		// The six buttons of a page (the scene data's array holds more, never filled).
		return hotSeat.database.databaseButtons.Take(6).Where(b => b.gameObject.activeInHierarchy).Select(b => b.nameLabel.text).ToArray();
	}

	/// <summary>Clicks the database button of that candidate, on whichever tab it is.</summary>
	static void PickCandidate(HotSeatScreen hotSeat, string name)
	{
		foreach (string tab in new[] { "DatabaseTabs.TabOne", "DatabaseTabs.TabTwo", "DatabaseTabs.TabThree" })
		{
			hotSeat.ShowDatabase();
			Program.Click(tab);
			DatabaseButton[] active = Engine.FindAll<DatabaseButton>().Where(b => b.gameObject.activeInHierarchy).ToArray();
			int index = System.Array.FindIndex(active, b => Name(b.character) == name);
			if (index >= 0)
			{
				Program.Click("DatabaseButton.OnClick", index.ToString());
				return;
			}
		}
		Assert.Fail("no database button for " + name);
	}

	static string KittyText()
	{
		return Top.Kitty.smallKittyDialogue.bubble.bubbleText.text;
	}

	[Fact]
	public void FromTheMainMenuAClientIsMatchedConfirmedAndSentToTheDate()
	{
		FlowDatingAgency agency = EnterAgencyFromTheMainMenu();
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(agency.lobby.gameObject.activeInHierarchy);
		Assert.Equal(Progression.databaseSize, Top.databaseList.Count);
		Assert.InRange(Top.queueList.Count, 1, 3);

		// The lobby: the client says who they are looking for.
		Program.Click("LobbyClient.Pressed");
		Assert.Same(Top.queueList[0], Top.client);
		Assert.Contains(Top.client.occupation, agency.lobby.client1.bubble.bubbleText.text);

		// The hot seat: two candidates on two tabs of the database.
		HotSeatScreen hotSeat = ToDatabase(agency);
		Assert.Equal(1, Top.Instance.innerStage);
		Program.Click("DatabaseTabs.TabOne");
		string[] tabOne = Page(hotSeat);
		Program.Click("DatabaseButton.OnClick", "0");
		Assert.Equal(tabOne[0], hotSeat.candidateBio.characterName.text);
		Assert.True(hotSeat.candidateBio.gameObject.activeInHierarchy);
		hotSeat.ShowDatabase();
		Program.Click("DatabaseTabs.TabTwo");
		string[] tabTwo = Page(hotSeat);
		Assert.Empty(tabOne.Intersect(tabTwo));
		Program.Click("DatabaseButton.OnClick", "1");
		Assert.Equal(tabTwo[1], Name(Top.candidate));
		Assert.Equal("8/", hotSeat.listNumberLabel.text);

		// The suggested match is chosen and confirmed.
		string match = Top.client.clientDatabaseMatchingCharacter;
		PickCandidate(hotSeat, match);
		Character client = Top.client;
		Character candidate = Top.candidate;
		Program.Click("HotSeatScreen.Date");
		Assert.Equal(2, Top.Instance.innerStage);
		Assert.Equal(client.firstName, agency.areYouSure.clientName.text);
		Assert.Equal(candidate.firstName, agency.areYouSure.candidateName.text);
		Program.Click("AreYouSure.NextScreenInFlow");
		Assert.True(Top.clientChosen);

		// The envelopes, closed and shuffled after Kitty's tip and word (a tap before misses them): the first date is at venue 1.
		Assert.Equal(3, Top.Instance.innerStage);
		foreach (string word in new[] { "tutorial tip 21", "Pick an envelope" })
		{
			Engine.Run(1f);
			Assert.Contains(word, Program.Screen());
			Program.Click("TopKittyMessage.HideMessage");
		}
		Engine.Run(8f);
		Envelope[] envelopes = Engine.FindAll<Envelope>().Where(e => e.gameObject.activeInHierarchy).ToArray();
		Program.Click("Envelope.OnClick", System.Array.FindIndex(envelopes, e => e.dateLocation == 1).ToString());
		Engine.Run(4f);
		Assert.True(agency.envelopeScreen.continueButton.gameObject.activeInHierarchy);
		Assert.Equal("The Crown", agency.envelopeScreen.restaurantNameLabel.text);
		Program.Click("EnvelopeScreen.ChooseRestaurant");
		Engine.Run(12f);

		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, Top.dateVenue);
		Assert.Same(client, Top.client);
		Assert.Same(candidate, Top.candidate);
		Assert.Equal(match, Name(Top.candidate));
	}

	[Fact]
	public void TheLobbyRefillsForCoinsAndTenBellsThenThePhoneGiveBigHeads()
	{
		FlowDatingAgency agency = EnterAgency();
		Lobby lobby = agency.lobby;
		int queued = Top.queueList.Count;

		// No coins: the radio refill is refused.
		Program.Click("Lobby.RadioButton");
		Assert.Equal(queued, Top.queueList.Count);

		// Eleven rings wipe the count, and the phone does nothing.
		bool bigHead = Top.bigHead;
		for (int i = 0; i < 11; i++)
			Program.Click("Lobby.BellButton");
		Program.Click("Lobby.PhoneButton");
		Assert.Equal(bigHead, Top.bigHead);

		// Ten rings, then the phone: big heads and the secret achievement's coins.
		for (int i = 0; i < 10; i++)
			Program.Click("Lobby.BellButton");
		Program.Click("Lobby.PhoneButton");
		Assert.Equal(!bigHead, Top.bigHead);
		Engine.Run(8f);
		Assert.Equal(100u, Player.GetCoins());

		// Now the radio fills the lobby to three for its price.
		Program.Click("Lobby.RadioButton");
		Assert.Equal(3, Top.queueList.Count);
		Assert.Equal(100u - PriceHelper.GetPriceFromHash("#price_refill_lobby"), Player.GetCoins());
		Engine.Run(3f);
		Assert.True(lobby.client3.gameObject.activeInHierarchy);
		// Each waiting client has a body of their own.
		Assert.Same(Top.queueList[2], lobby.client3.body.character);
		Program.Click("LobbyClient.Pressed", "2");
		Assert.Same(Top.queueList[2], Top.client);
	}

	[Fact]
	public void OverdueClientsArriveWhenTheLobbyOpensAndTheClockBringsTheNext()
	{
		FlowDatingAgency agency = EnterAgency();
		Player.level = 2;
		int queued = Top.queueList.Count;
		System.TimeSpan interval = Player.nextQueueClientTimespan;

		// Less than one interval since the last client: nobody new.
		Player.lastClientCreatedDateTime = System.DateTime.UtcNow - interval + System.TimeSpan.FromMinutes(1);
		agency.Flow(0);
		Assert.Equal(queued, Top.queueList.Count);

		// One interval overdue: one more client when the lobby opens, and the clock starts again.
		Player.lastClientCreatedDateTime = System.DateTime.UtcNow - interval - System.TimeSpan.FromSeconds(1);
		agency.Flow(0);
		Assert.Equal(queued + 1, Top.queueList.Count);
		Assert.True(agency.lobby.lobbyClock.gameObject.activeInHierarchy);

		// The clock reaching zero while the lobby is open brings the next one.
		Player.lastClientCreatedDateTime = System.DateTime.UtcNow - Player.nextQueueClientTimespan;
		Engine.Run(1f);
		Assert.Equal(queued + 2, Top.queueList.Count);
		Assert.False(agency.lobby.lobbyClock.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheDatabaseKeepsItsSizeBalanceAndTheClientsMatches()
	{
		Program.Start(null);
		// The Black Book: 12 candidates at first, 6 more a contact.
		Assert.Equal(12, Top.databaseList.Count);
		Progression.databaseSize = 18;
		CreateCharacters.MakeDatabase(false);
		Assert.Equal(18, Top.databaseList.Count);
		Assert.All(Top.databaseList, c => Assert.Contains(c.stereotypeNumber, Progression.stereotypesUnlocked));

		// The first client of a new player is a straight perfect match for someone in the database.
		Character client = Top.queueList[0];
		Character match = Top.databaseList.Single(c => Name(c) == client.clientDatabaseMatchingCharacter);
		Assert.Equal(0, match.sexualityNumber);
		Assert.Equal(match.likesNumber, client.genderNumber);
		Assert.Equal(((Horoscope)client.horoscopeNumber).ToString(), client.horoscopeText);

		// After a date at most one of each gender and sexuality goes, never the candidate nor a waiting client's match.
		Top.client = client;
		Top.candidate = Top.databaseList[0];
		CreateCharacters.RemoveDatabaseCharacters(true);
		Assert.InRange(Top.databaseList.Count, 14, 17);
		Assert.Contains(Top.candidate, Top.databaseList);
		Assert.Contains(match, Top.databaseList);
		CreateCharacters.MakeDatabase(false);
		Assert.Equal(18, Top.databaseList.Count);

		// Kitty Powers joins the queue at level 20.
		CreateCharacters.MakeLobbyKitty();
		Assert.True(Top.queueList.Last().IsKittyPowers());
	}

	[Fact]
	public void TheHotSeatSortsByHeartsStampsTheUnsuitableAndHoldsTheFirstDateToTheMatch()
	{
		FlowDatingAgency agency = EnterAgency();
		HotSeatScreen hotSeat = ToDatabase(agency);
		Character client = Top.client;

		// Suitable candidates first, more hearts earlier; who can't like the client (or whom the client can't like) last.
		Character hearts = Top.databaseList.First(c => c.candidateSuitableMatch);
		hearts.candidateHearts = 3;
		Character badDate = Top.databaseList.Last(c => c.candidateSuitableMatch && Name(c) != client.clientDatabaseMatchingCharacter);
		badDate.candidateBadDate = true;
		hotSeat.database.Populate();
		Assert.Same(hearts, Top.databaseList[0]);
		Assert.Equal(1, hearts.candidateListScore);
		Assert.Equal(5, badDate.candidateListScore);
		int[] scores = Top.databaseList.Select(c => c.candidateListScore).ToArray();
		Assert.Equal(scores.OrderBy(s => s), scores);
		foreach (Character c in Top.databaseList.Where(c => c.candidateListScore == 6))
			Assert.True(c.likesNumber != 2 && c.likesNumber != client.genderNumber || client.likesNumber != 2 && client.likesNumber != c.genderNumber);
		// Sorted by gender: women first, then the rest, each group by name.
		Assert.StartsWith("clicked", Program.Click("CandidateDatabase.SortGender"));
		string[] sorted = Top.databaseList.Select(c => (c.genderNumber == 1 ? "0" : "1") + c.firstName + " " + c.lastName).ToArray();
		Assert.Equal(sorted.OrderBy(n => n, System.StringComparer.CurrentCulture), sorted);

		// Hearts show for the candidate; a bad date or an unsuitable one gets the stamp and no date button.
		PickCandidate(hotSeat, Name(hearts));
		Assert.True(hotSeat.candidateHearts.gameObject.activeInHierarchy);
		Assert.True(hotSeat.dateButton.gameObject.activeInHierarchy);
		PickCandidate(hotSeat, Name(badDate));
		Assert.True(hotSeat.unsuitableStamp.activeInHierarchy);
		Assert.False(hotSeat.dateButton.gameObject.activeInHierarchy);

		// Before the first date only the suggested match may be dated; Kitty names them.
		Character other = Top.databaseList.First(c => c.candidateSuitableMatch && Name(c) != client.clientDatabaseMatchingCharacter);
		PickCandidate(hotSeat, Name(other));
		Program.Click("HotSeatScreen.Date");
		Assert.Equal(1, Top.Instance.innerStage);
		Assert.Contains(client.clientDatabaseMatchingCharacter, KittyText());
		PickCandidate(hotSeat, client.clientDatabaseMatchingCharacter);
		Program.Click("HotSeatScreen.Date");
		Assert.Equal(2, Top.Instance.innerStage);

		// Back from the confirmation the client reacts, and the lobby is skipped from then on.
		Program.Click("AreYouSure.BackToDatabase");
		Assert.Equal(1, Top.Instance.innerStage);
		Assert.False(string.IsNullOrEmpty(hotSeat.clientBubble.bubbleText.text));
		Assert.True(hotSeat.clientBubble.gameObject.activeInHierarchy);
	}

	[Fact]
	public void KickingAClientCostsCoinsAndIsRefusedWithoutThem()
	{
		FlowDatingAgency agency = EnterAgency();
		Progression.canKickClients = true;
		HotSeatScreen hotSeat = ToDatabase(agency);
		Assert.True(hotSeat.kickButton.gameObject.activeInHierarchy);
		Character client = Top.client;

		Program.Click("HotSeatScreen.ShowKickGUI");
		Program.Click("HotSeatScreen.KickClient");
		Assert.Contains(client, Top.queueList);
		Assert.Equal(0u, Player.GetCoins());
		Assert.Contains("not have enough coins", KittyText());

		Top.AddCoinsToPlayer(50u);
		Program.Click("HotSeatScreen.KickClient");
		Assert.DoesNotContain(client, Top.queueList);
		Assert.Equal(50u - PriceHelper.GetPriceFromHash("#price_kick_client"), Player.GetCoins());
		Assert.True(Top.refillLobby);
		Assert.False(hotSeat.kickClientGUI.activeInHierarchy);
	}

	[Fact]
	public void TheEnvelopeSetsTheVenueAndItsDifficultyAndOneRestaurantNeedsNoEnvelope()
	{
		FlowDatingAgency agency = EnterAgency();
		ToDatabase(agency);
		// With a single restaurant the envelopes are skipped and the date is at venue 1.
		Top.dateVenue = 3;
		Progression.restaurantsUnlocked.Remove(3);
		Progression.restaurantsUnlocked.Remove(6);
		Progression.salonUnlocked = true;
		agency.Flow(3);
		Assert.Equal(1, Top.dateVenue);
		Assert.Equal(4, Top.Instance.innerStage);
		Assert.False(agency.envelopeScreen.gameObject.activeInHierarchy);

		// After a first date any envelope may be picked.
		Progression.salonUnlocked = false;
		Top.Stats.UpdateStat("Dates Completed");
		Progression.restaurantsUnlocked.Add(2);
		agency.Flow(3);
		Envelope french = null;
		foreach (Envelope e in Engine.FindAll<Envelope>())
			if (e.dateLocation == 2) french = e;
		agency.envelopeScreen.EnvelopePressed(french);
		Engine.Run(4f);
		Program.Click("EnvelopeScreen.ChooseRestaurant");
		Assert.Equal(2, Top.dateVenue);
		Assert.Equal(2, Top.dateVenueDifficulty);
		Assert.Equal(1f, Top.Stats.GetStatValue("French Restaurant"));
		Engine.Run(12f);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TheSalonChargesItsPricesAndAnOverdrawnClockMakesTheClientLate()
	{
		FlowDatingAgency agency = EnterAgency();
		ToDatabase(agency);
		Program.Click("FlowDatingAgency.Flow", "10");
		SalonScreen salon = agency.salon;
		Character client = Top.client;
		Program.Click("SalonScreen.CandidateButton");
		Assert.True(salon.candidateBio.characterName.gameObject.activeInHierarchy);

		// Hair colour: three options at the sheet's price and the time price.
		Program.Click("SalonScreen.ShowHairColourOptions");
		Program.Click("SalonScreen.Choice2");
		int colour = salon.newClientBody.character.colour_hair;
		string sheetPrice = (client.genderNumber == 0 ? CharacterData.colour_hair_male : CharacterData.colour_hair_female)[colour][14];
		Assert.Equal(sheetPrice, salon.finalCoinCostLabel.text);
		Assert.Equal("-" + PriceHelper.GetPriceFromHash("#price_salon_time_hair_colour"), salon.finalTimeCostLabel.text);
		Assert.NotEqual(colour, client.colour_hair);

		// No coins: refused, the look stays.
		Program.Click("SalonScreen.Confirm");
		Assert.NotEqual(colour, client.colour_hair);
		Assert.Equal(60, salon.clock.timeLeft);

		// With coins the look is the client's, paid in coins and time.
		Top.AddCoinsToPlayer(200u);
		Program.Click("SalonScreen.Confirm");
		Assert.Equal(colour, client.colour_hair);
		Assert.True(client.clientUsedSalon);
		Assert.Equal(200u - uint.Parse(sheetPrice), Player.GetCoins());
		Assert.Equal(45, salon.clock.timeLeft);
		Assert.Equal("0:45", salon.clock.clockLabel.text);

		// Extra time: 10 a purchase, at most 120.
		uint coins = Player.GetCoins();
		Program.Click("SalonClock.AddTimeToClock");
		Assert.Equal(55, salon.clock.timeLeft);
		Assert.Equal(coins - PriceHelper.GetPriceFromHash("#price_salon_extra_time"), Player.GetCoins());

		// Four more changes overdraw the clock: the client will be 5 minutes late.
		for (int i = 0; i < 4; i++)
		{
			Program.Click("SalonScreen.ShowHairStyleOptions");
			Program.Click("SalonScreen.Choice1");
			Program.Click("SalonScreen.Confirm");
		}
		Assert.Equal(-5, salon.clock.timeLeft);
		Assert.Equal("-0:05", salon.clock.clockLabel.text);
		Program.Click("SalonScreen.NextAreaInFlow");
		Assert.Equal(5, client.clientMinutesLate);
		Assert.False(Progression.salonUnlocked);
	}

	[Fact]
	public void AGiftIsBoughtThenTakenOnTheDate()
	{
		FlowDatingAgency agency = EnterAgency();
		ToDatabase(agency);
		Program.Click("FlowDatingAgency.Flow", "10");
		Program.Click("SalonScreen.ShowGiftsList");
		Program.Click("GiftScreen.GoToCheapGiftList");
		GiftItemButton[] buttons = Engine.FindAll<GiftItemButton>().Where(b => b.gameObject.activeInHierarchy).ToArray();
		Assert.Equal("Bath bombs", buttons[0].titleLabel.text);
		Program.Click("GiftItemButton.Selected", "0");
		int gift = buttons[0].GiftInfo.itemNumber;
		int cost = buttons[0].GiftInfo.cost;

		Program.Click("GiftScreen.DetailButtonPressed");
		Assert.Equal(0, Progression.giftsOwned[gift]);
		Assert.NotEqual(gift, Top.dateGiftNumber);

		Top.AddCoinsToPlayer(100u);
		Program.Click("GiftScreen.DetailButtonPressed");
		Assert.Equal(1, Progression.giftsOwned[gift]);
		Assert.Equal(100u - (uint)cost, Player.GetCoins());
		Program.Click("GiftScreen.DetailButtonPressed");
		Assert.Equal(gift, Top.dateGiftNumber);
		Assert.Equal("Gift Chosen", agency.salon.giftsLabel.text);
		Program.Click("SalonScreen.RemoveGift");
		Assert.Equal(-1, Top.dateGiftNumber);
	}
}
