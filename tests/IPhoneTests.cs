/*
 * Plays the older iPhone levels through GameManageriPhone, forcing its clock, lives and start time
 * into a wanted state through public fields, Levels.Set or reflection.
 * GameManageriPhone.instructions and GameManager.instructions are static and outlive a level, so
 * LoadGame sets both before every load; otherwise the previous test's value would carry over. Most
 * tests let 1.1 or 2 seconds of the level pass before changing state, then run a short step so the
 * manager's Update reacts.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The older iPhone title (GameiPhone), game (GameStartiPhone) and GameOver levels: the title button, clock, instructions, difficulty, deliveries and game over.</summary>
public class IPhoneTests : GameTest {
	static GameManageriPhone Gmi { get { return Get<GameManageriPhone>("GameManageriPhone"); } }

	/// <summary>The game level, with the instructions seen (clock at once) or not; the statics outlive a level.</summary>
	static void LoadGame(int seen) {
		GameManageriPhone.instructions = seen;
		GameManager.instructions = seen;
		Load("GameStartiPhone");
	}

	[Fact]
	public void TitleButtonSlidesOutFadesTheMusicAndLoadsTheGameOnce() {
		Load("GameiPhone");
		Run(1.5f);
		// Of the two presses only the first counts: one sound plays, and by 0.95 s the button and
		// background sit at x = -2 with the music silent. The level changes within the next 0.2 s.
		Press("GameiPhone");
		Press("GameiPhone");
		Run(0.95f);
		Assert.Equal("GameiPhone", Host.CurrentLevel);
		Assert.Equal(-2f, GameObject.Find("GameiPhone").transform.position.x, 3);
		Assert.Equal(-2f, GameObject.Find("Background").transform.position.x, 3);
		Assert.Equal(0f, Get<AudioSource>("AudioManager").volume);
		Assert.Single(Get<AudioSource>("GameiPhone").played);
		Run(0.2f);
		Assert.Equal("GameStartiPhone", Host.CurrentLevel);
	}

	[Fact]
	public void ClockWaitsForUnseenInstructionsThenCountsDown() {
		// Unseen instructions hold the clock at 60 for 3 s; once the button dismisses them, 5 s
		// brings it to 55.
		LoadGame(0);
		Run(3);
		Assert.Equal("60", Text("Timer"));
		Press("InstructionsButton");
		Run(5);
		Assert.Equal("55", Text("Timer"));
		LoadGame(1); // seen before: the clock starts at once
		Run(3);
		Assert.Equal("57", Text("Timer"));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void InstructionsDropIntoPlaceUnlessAlreadySeen(int seen) {
		// Seen instructions are never created, so Find returns null. Unseen ones start at zero
		// width at y = 0.2 and within a second are full width, opaque, at y = 0.1.
		LoadGame(seen);
		GameObject panel = GameObject.Find("Instructions");
		if (seen == 1) {
			Assert.Null(panel);
			return;
		}
		Assert.Equal(0f, panel.transform.localScale.x);
		Assert.Equal(0.2f, panel.transform.position.y, 3);
		Run(1);
		Assert.Equal(1f, panel.transform.localScale.x);
		Assert.Equal(0.1f, panel.transform.position.y, 3);
		Assert.Equal(1f, panel.renderer.material.GetColor("_Color").a);
	}

	[Fact]
	public void ClockWarnsUnderTenAndRunningOutCostsALife() {
		LoadGame(1);
		Run(2);
		// At 13 s the warning is clear; 1.5 s later the clock is under ten and the warning is
		// fully shown, and the clock sound has played once a second after that.
		Gmi.Seconds = 13;
		Run(0.1f);
		Assert.Equal(0f, Gmi.RedWarning.color.a);
		Run(1.5f);
		Assert.Equal(1f, Gmi.RedWarning.color.a);
		Run(1);
		Assert.Single(Gmi.audio.played, "clockSound");
		// Ten more seconds lift the clock over ten and clear the warning. Thirty fewer take it
		// below zero, which kills the player within a frame, leaves 2 lives and restarts the clock
		// near 60.
		Gmi.Seconds += 10;
		Run(0.1f);
		Assert.Equal(0f, Gmi.RedWarning.color.a);
		Gmi.Seconds -= 30;
		Run(0.05f);
		Assert.True(Gmi.player.isDead);
		Assert.Equal("2", Text("Lives"));
		Assert.InRange(int.Parse(Text("Timer")), 59, 60);
	}

	[Theory]
	[InlineData(45, 0)]
	[InlineData(46, 1)]
	[InlineData(90, 1)]
	[InlineData(91, 2)]
	[InlineData(150, 2)]
	[InlineData(151, 3)]
	[InlineData(260, 3)]
	[InlineData(261, 4)]
	public void DifficultyStepsUpAfterTheSecondsPlayed(int played, int difficulty) {
		LoadGame(1);
		Run(1.1f);
		// Seconds = 1000 keeps the clock from running out. Moving startTime back makes the level
		// seem to have run for the given seconds. By the data, 0-45 s gives difficulty 0, 46-90
		// gives 1, 91-150 gives 2, 151-260 gives 3 and 261 on gives 4.
		Gmi.Seconds = 1000;
		Levels.Set(Gmi, "startTime", Time.timeSinceLevelLoad - played);
		Run(0.1f);
		Assert.Equal(difficulty, typeof(GameManageriPhone).GetField("difficulty", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Gmi));
	}

	[Theory]
	[InlineData(1, -0.6513006f, 6, 10, 12, 17)]
	[InlineData(2, -0.3513007f, 3, 6, 9, 12)]
	[InlineData(3, -0.05803669f, 2, 4, 7, 9)]
	[InlineData(4, 0.2491755f, 3, 6, 9, 12)]
	[InlineData(5, 0.5659488f, 6, 10, 12, 17)]
	public void DeliveryPaysTheDockThenItRollsANewReward(int dock, float restX, int minCoins, int maxCoins, int minSecs, int maxSecs) {
		LoadGame(1);
		Run(1.1f);
		tk2dSprite icon = Get<tk2dSprite>("Dock" + dock);
		tk2dTextMesh text = Get<tk2dTextMesh>("Dock" + dock + "Text");
		// A dock rewards either coins or seconds, told apart by its icon sprite.
		bool coins = icon.spriteId == icon.GetSpriteIdByName("Dock Coin");
		// Substring(2) skips the two-character "+ " prefix.
		int amount = int.Parse(text.committedText.Substring(2)), seconds = Gmi.Seconds;
		Assert.InRange(amount, coins ? minCoins : minSecs, coins ? maxCoins : maxSecs);
		Gmi.deliverItem("Dock" + dock + " Landing");
		Assert.Equal(coins ? amount : 0, GameManageriPhone.Coins);
		Assert.Equal(coins ? seconds : seconds + amount, Gmi.Seconds);
		// Blanking the text lets the closing StartsWith show that a new reward was rolled after
		// the delivery.
		text.text = "";
		text.Commit();
		Run(0.1f);
		// Score reads Coins × 100 + 300, so 8 delivered coins show "1100".
		Assert.Equal((GameManageriPhone.Coins * 100 + 300).ToString(), Text("Score"));
		Run(0.9f);
		Assert.Equal(new Vector3(restX, 0.5388528f, 0).x, GameObject.Find("D" + dock).transform.position.x, 4);
		Assert.Equal(0.5388528f, GameObject.Find("D" + dock).transform.position.y, 4);
		Assert.Equal(0.5081023f, GameObject.Find("D" + dock + "Text").transform.position.y, 4);
		Assert.StartsWith("+ ", text.committedText);
	}

	[Fact]
	public void LastLifeEndsTheGameAndLoadsGameOverTwoSecondsLater() {
		LoadGame(1);
		Run(2);
		// One life and a zero clock end the game. Score becomes totalTime × 5, and GameOver loads
		// between 1.9 and 2.1 s later.
		Gmi.numLives = 1;
		Gmi.Seconds = 0;
		Run(0.1f);
		Assert.True(Gmi.gameOver);
		Assert.Equal("0", Text("Lives"));
		Assert.Equal(GameManageriPhone.totalTime * 5, GameManageriPhone.score);
		Assert.True(GameManageriPhone.highscore >= GameManageriPhone.score);
		Run(1.8f);
		Assert.Equal("GameStartiPhone", Host.CurrentLevel);
		Run(0.2f);
		Assert.Equal("GameOver", Host.CurrentLevel);
	}

	[Fact]
	public void GameOverFrameSlidesInAndContinueLoadsGameStart() {
		Load("GameOver");
		Run(1.3f);
		// The frame is at rest by 1.3 s. Continue loads GameStart between 0.9 and 1.1 s after the
		// press.
		Assert.Equal(-0.09518556f, GameObject.Find("GameOverFrame").transform.position.y, 4);
		Press("ContinueButton");
		Run(0.9f);
		Assert.Equal("GameOver", Host.CurrentLevel);
		Run(0.2f);
		Assert.Equal("GameStart", Host.CurrentLevel);
	}
}
