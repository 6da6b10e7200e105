using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The date as the host plays it: a choice answered by clicking the choice bubble's own button, and the fruit machine's cells named by their topics.</summary>
public class DateHostTests : System.IDisposable
{
	public DateHostTests()
	{
		GameFixture.Reset();
		Engine.FrameTime = 0.1f;
	}

	public void Dispose()
	{
		Engine.FrameTime = 1f / 30f;
		DateTests.ClearDebugEvents();
	}

	static string Key(string text)
	{
		return text.Replace(" ", "").Substring(0, 4).ToLowerInvariant();
	}

	[Fact]
	public void TheChoiceBubbleShowsItsButtonsAndTheMachineNamesItsTopics()
	{
		RestaurantFlow flow = DateTests.StartDate();
		// A player past the first date: every unlocked topic is on the machine (a first date offers only those that suit both).
		Top.Stats.UpdateStat("Dates Completed");
		bool clicked = false, named = false;
		for (int i = 0; i < 200 && DateTests.Active(flow) && !(clicked && named); i++)
		{
			if (!clicked && DateTests.Active(flow.choiceBubble.choiceButton[0]))
			{
				Assert.StartsWith("clicked", Program.Click("ChoiceBubble.Button1"));
				Assert.False(DateTests.Active(flow.choiceBubble));
				flow.choiceBubble.target = null;
				clicked = true;
			}
			foreach (FruitMachineItem item in Engine.FindAll<FruitMachineItem>().Where(DateTests.Active))
			{
				Assert.Equal(Key(item.buttonTopic), Key(item.label.text));
				named = true;
			}
			FruitMachine machine = flow.fruitMachine;
			if (DateTests.Active(machine) && DateTests.Active(machine.wheelClass[0].upButton))
			{
				// A lit cell, one a reel, takes a touch once its animation's event is typed (README): the occupation talk, which always
				// ends in a choice, where its cell is lit, else the first reel's.
				var cells = Engine.FindAll<FruitMachineItem>().Where(DateTests.Active).ToList();
				FruitMachineItem[] lit = cells.Where(x => x.background.activeSelf).ToArray();
				FruitMachineItem job = lit.FirstOrDefault(x => Key(x.buttonTopic) == "occu") ?? lit[0];
				Program.Command("click FruitMachineItem.ButtonAnimationFinished " + cells.IndexOf(job));
				Assert.StartsWith("clicked", Program.Command("click FruitMachine.ChooseConversation fruitMachine/" + job.transform.parent.parent.name + "/" + job.transform.parent.name + "/" + job.name));
			}
			DateTests.Act(flow, 1);
		}
		Assert.True(clicked, "no choice bubble came up");
		Assert.True(named, "no fruit machine came up");
	}

	[Fact]
	public void TheFruitMachinesReelsStopWhereTheirSpinTakesThem()
	{
		Program.Start("Test");
		foreach (string line in new[] { "wait 2", "click FruitMachine.SpinWheels", "wait 10" })
			Program.Command(line);
		// A reel spins on while those before it slow down, so each stops further on, none on its first cell.
		int[] stops = Engine.FindAll<FruitMachine>().Single().buttonSelected.Take(3).ToArray();
		Assert.True(stops[0] > 0 && stops[1] > stops[0] && stops[2] > stops[1], string.Join(", ", stops));
		// A second spin: frames vary in length, as a device's do, so the reels stop elsewhere.
		foreach (string line in new[] { "click FruitMachine.Populate", "click FruitMachine.SpinWheels", "wait 10" })
			Program.Command(line);
		Assert.NotEqual(stops, Engine.FindAll<FruitMachine>().Single().buttonSelected.Take(3).ToArray());
	}
}
