/*
 * Runs the splash level, which draws one texture, then a second one after 150 frames, then loads
 * level 1, whose main menu shows five buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashShowsItsTexturesThenLoadsTheMainMenu()
	{
		using (Game game = new Game(0))
		{
			game.Run("frames 10");
			Assert.Equal("splash_1", game.Drawn("DrawTexture").Single().texture);
			game.Run("frames 150");
			Assert.Equal("splash_2", game.Drawn("DrawTexture").Single().texture);
			game.Run("frames 150");
			Assert.Equal(1, Application.loadedLevel);
			game.Run("frames 1");
			var buttons = game.Drawn("Button");
			Assert.Equal(new[] { "Continue", "New Game", "Leaderboards", "Settings", "Help" }, buttons.Select(b => b.text));
			// Continue is drawn disabled.
			Assert.False(buttons[0].enabled);
		}
	}
}
