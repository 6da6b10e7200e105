using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game starts as Unity starts it: Top initializes, the title screen shows, and tapping goes on to the main menu scene.</summary>
public class StartTests
{
	[Fact]
	public void TheTitleScreenGoesOnToTheMainMenuScene()
	{
		GameFixture.Reset();
		Program.Start(null);
		Engine.Run(2f);
		Assert.NotNull(Top.Instance);
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(Player.character);

		Program.Click("TitleScreen.GoToMainMenu");
		Engine.Run(1.5f);
		// The loading screen's Kitty tip.
		Assert.Contains(Top.Instance.loadingScreen.kitty.bubble.bubbleText.text, ConversationData.kitty_tips.Select(r => r[2]));
		Assert.True(Top.Instance.loadingScreen.kitty.bubble.bubbleText.gameObject.activeInHierarchy);
		Engine.Run(8.5f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Single(Engine.FindAll<FlowMainMenu>());
		Assert.Empty(Engine.FindAll<TitleScreen>());
		Assert.Equal((int)Top.TopFlow.MainMenu, Top.Instance.topStage);
	}
}
