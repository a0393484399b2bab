/*
 * Drives the example host the way a player types, feeding command lines through Program.Run and
 * checking the level loaded, the printed lines and the game's state. Console output is captured so
 * the "look" report can be read back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The example host: typed commands through Program.Run on the levels built in code.</summary>
public class ExampleTests : GameTest {
	[Fact]
	public void FromSplashTheTitleLoadsThenItsButtonLoadsGameStartAndPlayComesIn() {
		// The title must still be waiting at 0.9 s and loaded by 1.1 s.
		Load("Splash");
		Program.Run("wait 0.9");
		Assert.Equal("Splash", Host.CurrentLevel);
		Program.Run("wait 0.2");
		Assert.Equal("Game", Host.CurrentLevel);
		Program.Run("press Game");
		Assert.True(Printed("sound: buttonSound"));
		Program.Run("wait 0.9");
		Assert.Equal("Game", Host.CurrentLevel);
		Program.Run("wait 0.2");
		Assert.Equal("GameStart", Host.CurrentLevel);
		Assert.True(GameObject.Find("Game") == null);
		// Play starts off screen and slides in within the next second.
		GameObject play = GameObject.Find("Play");
		Assert.False(Levels.OnScreen(play));
		Program.Run("wait 1");
		Assert.True(Levels.OnScreen(play));
		Program.Run("wait 3");
		Assert.Equal(6, Host.AllObjects.Count(o => o.name == "RiverLog(Clone)")); // the level's clock began at its load: no 5.85 s log yet
	}

	[Fact]
	public void CommandsPlayAGameLookAtItGoBackAndQuit() {
		// Setting this flag sends Play straight into the real game instead of the tutorial.
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		TextWriter console = Console.Out;
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		// The finally block restores the console even when an assertion fails, so later tests
		// still print normally.
		try {
			foreach (string line in new[] { "wait 1", "press Play", "wait 2", "swipe up", "wait 0.3", "up", "wait 0.3", "look" })
				Assert.True(Program.Run(line), line);
		} finally { Console.SetOut(console); }
		Player player = Get<Player>("Player");
		Assert.Equal(2, player.Row);
		Assert.Contains("player: (0.002, -0.349) row 2", screen.ToString());
		Assert.Contains("lives: 3  GAME_STATE: 2", screen.ToString());
		Assert.Contains("Timer: ", screen.ToString());

		// The first back leaves the game for the menu, state 1, without quitting.
		Program.Run("back");
		Assert.Equal(1, Gm.GAME_STATE);
		Assert.False(Host.QuitRequested);
		Program.Run("back"); // on the menu the back key quits, through OnApplicationQuit
		Assert.True(Host.QuitRequested);
		Assert.True(Printed("Flurry session end"));
		Assert.False(Program.Run("quit")); // ends the command loop
	}
}
