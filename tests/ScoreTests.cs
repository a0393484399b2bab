/*
 * Drives whole games in the GameStart scene and checks what follows the last lost life: saved
 * totals and best score, score-screen texts, the Retry, Menu and back-key exits, the review
 * prompt, analytics event lines and the leaderboard tabs. Each test starts from the menu through
 * Menu and ends a game through EndGame, optionally after SignIn. SignIn must run before EndGame so
 * the score is reported to the board and not stored for retry. Results are read back through
 * PlayerPrefs, on-screen texts and the host's logged lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Game over, the score screen, Retry and Menu, the review prompt, analytics and the leaderboard tabs, through GameStart.</summary>
public class ScoreTests : GameTest {

	/// <summary>
	/// Loads the scene, marks the first play as done so Play starts a game rather than the
	/// tutorial, and gives the menu a second to settle.
	/// </summary>
	static void Menu() {
		Load("GameStart");
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Run(1);
	}

	/// <summary>Signs in to the Gree stand-in from the menu's Leaderboard button (under More), then goes back.</summary>
	static void SignIn() {
		// The waits let the More panel and the board finish their transitions before the next
		// button is pressed.
		Press("More");
		Run(1.3f);
		Press("Leaderboard");
		Press("Back");
		Run(1.3f);
	}

	/// <summary>From the menu, plays a game with these coins and deliveries whose last life runs out 3 s in, then waits.</summary>
	static void EndGame(int coins, int delivered, float wait = 12) {
		Press("Play");
		// The values are set after Play, so game start does not reset them; the score then comes
		// only from these counts and the time bonus.
		GameManager.Coins = coins;
		GameManager.itemsDelivered = delivered;
		Gm.numLives = 1;
		Gm.Seconds = 3;
		// The default 12 s leaves time for the score screen and its buttons to come in; 7 s shows
		// the screen before the buttons can be used.
		Run(wait);
	}

	static bool OnScreen(string name) { return Levels.OnScreen(GameObject.Find(name)); }
	/// <summary>
	/// True only when every particle emitter under NewHighScore is emitting; Linq's All also
	/// returns true if there are none.
	/// </summary>
	static bool Flagged() { return GameObject.Find("NewHighScore").GetComponentsInChildren<ParticleEmitter>().All(p => p.emit); }
	/// <summary>
	/// Single throws unless exactly one line matches, so each call also asserts the event was
	/// logged once; the trailing space stops longer event names from matching.
	/// </summary>
	static string Event(string name) { return Host.Lines.Single(l => l.StartsWith("Flurry event: " + name + " ")); }

	[Fact]
	public void LastLifeLostEndsTheGameAndShowsTheScoreScreen() {
		Menu();
		PlayerPrefs.SetInt("totalCoins", 100);
		PlayerPrefs.SetInt("totalDeliveries", 8);
		// Final score is 7 coins × 100 = 700, plus 2 deliveries × 1000 = 2000, plus the 150 time
		// bonus, which gives 2850.
		EndGame(7, 2);
		Assert.True(Gm.gameOver);
		// The lifetime totals grow by this game's counts: 100 + 7 = 107 coins and 8 + 2 = 10
		// deliveries.
		Assert.Equal(107, PlayerPrefs.GetInt("totalCoins"));
		Assert.Equal(10, PlayerPrefs.GetInt("totalDeliveries"));
		// The first float key holds the coin total as a percentage of 500, here 107 / 500 × 100 =
		// 21.4, compared to three places.
		Assert.Equal(107 / 500f * 100f, PlayerPrefs.GetFloat("10002539"), 3);
		Assert.Equal(100f, PlayerPrefs.GetFloat("10002536"));
		Assert.Equal(2850, PlayerPrefs.GetInt("highScore"));
		Assert.True(Flagged());
		Assert.Equal(GameManager.SCORE_SCREEN, Gm.GAME_STATE);
		Assert.Equal("+ 150", Text("TimeBonusText"));
		Assert.Equal("7  (x 100)", Text("CoinsCollectedText"));
		Assert.Equal("2  (x 1000)", Text("ItemsDeliveredText"));
		Assert.Equal("0:03", Text("TimePlayedText"));
		Assert.Equal("2850", Text("Final Score"));
		Assert.Equal("You", Text("HSName1"));
		Assert.Equal("2850", Text("HSScore1"));
		Assert.Equal(2850, PlayerPrefs.GetInt("HighScoreRetry")); // signed out, the report is refused
		Assert.True(OnScreen("HSName1"));
		Assert.True(OnScreen("Retry"));
		Assert.True(OnScreen("Score Menu"));
	}

	/// <summary>
	/// The second case keeps a higher local best. In the third, an online best of 4000 beats the
	/// game's 2850 and becomes the saved local best, and the new-best flag stays off.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 2850, true)]
	[InlineData(5000, 0, 5000, false)]
	[InlineData(1000, 4000, 4000, false)]
	public void NewBestIsSavedAndFlaggedOnlyWhenItBeatsTheLocalAndOnlineBest(int localBest, int onlineBest, int saved, bool flagged) {
		Menu();
		PlayerPrefs.SetInt("highScore", localBest);
		if (onlineBest > 0) {
			// The online best is queued under the local user's name before signing in, so the
			// board returns it on sign-in.
			Gree.Leaderboard.held.Add(new Gree.Score(Gree.User.LocalName, onlineBest));
			SignIn();
		}
		EndGame(7, 2, 8);
		Assert.Equal(saved, PlayerPrefs.GetInt("highScore"));
		Assert.Equal(flagged, Flagged());
	}

	/// <summary>
	/// The review is asked only on the third play or later, when the score tops 70 % of the best:
	/// 2850 / 4000 is 71.25 % and asks, while 2850 / 4100 is 69.5 % and does not; one earlier play
	/// makes this the second play.
	/// </summary>
	[Theory]
	[InlineData(1, 0, false)]
	[InlineData(2, 4000, true)]
	[InlineData(2, 4100, false)]
	public void ReviewIsAskedFromTheThirdPlayForAScoreOverSeventyPercentOfTheBest(int playsBefore, int best, bool asked) {
		Menu();
		PlayerPrefs.SetInt("totalPlays", playsBefore);
		PlayerPrefs.SetInt("highScore", best);
		EndGame(7, 2);
		Assert.Equal(asked, Printed("Review prompt:"));
		Assert.Contains("Times Played=" + (playsBefore + 1), Event("EventWithParams"));
		Assert.Equal(asked, Event("EventWithParams").Contains("Rate App="));
	}

	[Fact]
	public void AnalyticsCarryTheGameAndAtMostFiveDeaths() {
		Menu();
		Press("Play");
		Gm.numLives = 6;
		// Six deaths, each followed by a wait for the respawn to finish. Only death rows 0 to 4
		// appear in the event, so the sixth death is not reported.
		for (int i = 0; i < 6; i++) {
			Gm.player.KillPlayer();
			Run(2.7f);
		}
		Assert.True(Gm.gameOver);
		Run(10);
		string game = Event("EventWithParams");
		foreach (string key in new[] { "Score=" + GameManager.score, "Delivered=0", "Coins=" + GameManager.Coins, "Time=" + GameManager.totalTime, "Times Played=1" })
			Assert.Contains(key, game);
		string deaths = Event("EventDeathParams");
		Assert.Contains("DeathRow4=0", deaths);
		Assert.Contains("DeathDifficulty4=", deaths);
		Assert.DoesNotContain("DeathRow5", deaths);
	}

	[Fact]
	public void RetryStartsANewGameOnce() {
		Menu();
		EndGame(7, 2);
		Press("Retry");
		// The second press must not start another game; exactly one RetryButton event line proves
		// that.
		Press("Retry");
		Assert.Equal(1, Host.Lines.Count(l => l == "Flurry event: RetryButton"));
		Assert.Equal(GameManager.GAME, Gm.GAME_STATE);
		Assert.False(Gm.gameOver);
		// Retry resets the lives and the clock, and 2.2 s later the timer shows 30 − 2 = 28.
		Assert.Equal(3, Gm.numLives);
		Assert.Equal(30, Gm.Seconds);
		Run(2.2f);
		Assert.Equal("28", Text("Timer"));
		Assert.Equal("0", Text("Score"));
		Assert.False(OnScreen("Retry"));
	}

	[Fact]
	public void MenuReturnsToTheMainMenu() {
		Menu();
		EndGame(7, 2);
		Press("Score Menu");
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Run(1.5f);
		Assert.True(OnScreen("Play"));
		Assert.False(OnScreen("Score Menu"));
	}

	[Fact]
	public void BackKeyOnTheScoreScreenWorksOnlyOnceTheButtonsAreIn() {
		Menu();
		EndGame(7, 2, 7);
		Assert.Equal(GameManager.SCORE_SCREEN, Gm.GAME_STATE);
		Host.Tap("escape");
		Run(0.1f);
		Assert.Equal(GameManager.SCORE_SCREEN, Gm.GAME_STATE);
		// Back is ignored until the score buttons arrive, which happens within the next 5 s.
		Run(5);
		Host.Tap("escape");
		Run(0.1f);
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
	}

	[Fact]
	public void SignedInTheScoreIsReportedAndShownOnTheBoardAndALowerGameKeepsTheBest() {
		Menu();
		SignIn();
		EndGame(7, 2);
		Assert.True(OnScreen("This week"));
		Assert.False(OnScreen("HSName1"));
		Assert.Equal(Gree.User.LocalName + " 2850", Text("Name1") + " " + Text("Score1"));
		// When signed in, the report is accepted, so no retry score is kept.
		Assert.False(PlayerPrefs.HasKey("HighScoreRetry"));
		Press("Retry");
		Gm.numLives = 1;
		Gm.Seconds = 3;
		Run(12);
		// Retry resets the counts and this game scores only the 150 time bonus. The board still
		// shows the earlier 2850 because a lower score does not replace it.
		Assert.Equal("150", Text("Final Score"));
		Assert.Equal(Gree.User.LocalName + " 2850", Text("Name1") + " " + Text("Score1"));
	}

	[Fact]
	public void LeaderboardTabsSwitchSpritesAndFillFourRows() {
		// Five scores are queued, but only four rows are filled, so Ed's 500 is never shown.
		Gree.Leaderboard.held.Add(new Gree.Score("Ann", 900));
		Gree.Leaderboard.held.Add(new Gree.Score("Bob", 800));
		Gree.Leaderboard.held.Add(new Gree.Score("Cy", 700));
		Gree.Leaderboard.held.Add(new Gree.Score("Di", 600));
		Gree.Leaderboard.held.Add(new Gree.Score("Ed", 500));
		Menu();
		SignIn();
		EndGame(0, 0);
		tk2dSprite allTime = Get<tk2dSprite>("All time"), thisWeek = Get<tk2dSprite>("This week");

		// Each tab press swaps both tab sprites, so the pressed tab shows its lit sprite and the
		// other its _Un sprite. The pressed tab's button keeps the lit sprite as its up sprite.
		Press("All time");
		Assert.Equal(allTime.GetSpriteIdByName("All_Time_Button"), allTime.spriteId);
		Assert.Equal(thisWeek.GetSpriteIdByName("This_Week_Button_Un"), thisWeek.spriteId);
		Assert.Equal("All_Time_Button", Get<tk2dButton>("All time").buttonUpSprite);
		Assert.False(Shown("Loading"));
		Assert.Equal(new[] { "Ann 900", "Bob 800", "Cy 700", "Di 600" }, Enumerable.Range(1, 4).Select(i => Text("Name" + i) + " " + Text("Score" + i)));
		Assert.True(Enumerable.Range(1, 4).All(i => Shown("Name" + i) && Shown("Score" + i)));
		Assert.Equal("4", Text("ScoreNum4"));

		Press("This week");
		Assert.Equal(allTime.GetSpriteIdByName("All_Time_Button_Un"), allTime.spriteId);
		Assert.Equal(thisWeek.GetSpriteIdByName("This_Week_Button"), thisWeek.spriteId);
		Assert.Equal("This_Week_Button", Get<tk2dButton>("This week").buttonUpSprite);
		Assert.Equal("Ann 900", Text("Name1") + " " + Text("Score1"));
	}
}
