/*
 * Signs in by pressing the main menu's Leaderboard button, then checks how the GREE class merges
 * achievement progress with local prefs and how it shapes score lists. The held lists in the Gree
 * namespace play the service side, and the GameTest constructor empties them before each test.
 * Each test loads GameStart first, because SignInThroughLeaderboard only presses buttons in a
 * level that is already loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GreeTests : GameTest {

	// In the loaded GameStart, opens the main menu's secondary buttons and presses Leaderboard: the GREE sign-in.
	static GREE SignInThroughLeaderboard() {
		// The 1 s and 1.5 s runs let the menu and then the secondary buttons slide in; before
		// that, Leaderboard is off screen and Press fails.
		Run(1f);
		Press("More");
		Run(1.5f);
		Press("Leaderboard");
		return Get<GREE>("GREE");
	}

	[Fact]
	public void LeaderboardSignsInMergesAchievementsAndOpensTheDashboard() {
		Gree.Achievement.held.RemoveAll(a => a.id == "10002542");   // the service lacks LikeUs
		Gree.Achievement.held[0].percentCompleted = 100;            // and has FirstRun complete
		Gree.Achievement.held.Reverse();                            // and sends them in its own order
		Load("GameStart");
		PlayerPrefs.SetFloat("10002542", 100f);                     // LikeUs done here after GREE read its prefs
		GREE gree = SignInThroughLeaderboard();
		Assert.True(Gree.Authorizer.IsAuthorized());
		Assert.True(Printed("Gree dashboard: {KeyMode=2, app_id=YOUR_GREE_APP_ID, user_id=" + Gree.User.LocalName + "}"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("10002526"));       // the service's higher progress is kept
		Assert.True(gree.reportAchievementComplete(GREE.Achievements.FirstRun));
		Assert.True(gree.reportAchievementComplete(GREE.Achievements.LikeUs)); // the local progress was reported
		// SpeedDemon is complete on neither side, so it is not reported.
		Assert.False(gree.reportAchievementComplete(GREE.Achievements.SpeedDemon));
		Assert.Equal(100, Gree.Achievement.held.Single(a => a.id == "10002527").percentCompleted);
		// With the two checked ids left out, a zero count shows that no other held entry reached
		// 100 percent through the merge.
		Assert.Equal(0, Gree.Achievement.held.Count(a => a.percentCompleted == 100 && a.id != "10002526" && a.id != "10002527"));
	}

	/// <summary>
	/// Six scores are held but at most four rows are listed. With best 1234 the player ranks sixth,
	/// so four names come first, the player is appended with rank 0, and playerIndex is -1. With
	/// best 9000 the player ranks first, playerIndex is 0, and Cy is the fourth row. The long name
	/// is cut to its first fifteen characters plus three dots.
	/// </summary>
	[Theory]
	[InlineData(1234, "AVeryLongPlayer...|Bob|Cy|LocalPlayer", "8000|7000|6000|1234", "1|2|3|0", -1)]
	[InlineData(9000, "LocalPlayer|AVeryLongPlayer...|Bob|Cy", "9000|8000|7000|6000", "1|2|3|4", 0)]
	public void ScoresListAtMostFourRowsAndThePlayer(long best, string names, string scores, string ranks, int playerIndex) {
		Gree.Leaderboard.held.AddRange(new[] {
			new Gree.Score("AVeryLongPlayerName1", 8000), new Gree.Score("Bob", 7000), new Gree.Score("Cy", 6000),
			new Gree.Score("Di", 5000), new Gree.Score("Ed", 4000), new Gree.Score(Gree.User.LocalName, best) });
		Load("GameStart");
		GREE gree = SignInThroughLeaderboard();
		Assert.Equal(best, gree.getHighScore());
		GREE.ScoreSet week = new GREE.ScoreSet(), all = new GREE.ScoreSet();
		// Both sets are checked right after these calls, so the callbacks must run before each
		// call returns; otherwise the default ScoreSet would fail the success check.
		gree.getThisWeekScores(s => week = s);
		gree.getAllTimeScores(s => all = s);
		foreach (GREE.ScoreSet set in new[] { week, all }) {
			Assert.True(set.success);
			Assert.Equal(names, string.Join("|", set.scoreListings.Select(l => l.name)));
			Assert.Equal(scores, string.Join("|", set.scoreListings.Select(l => l.score)));
			Assert.Equal(ranks, string.Join("|", set.scoreListings.Select(l => l.rank)));
			Assert.Equal(playerIndex, set.playerIndex);
		}
	}

	[Fact]
	public void NoHeldScoresGiveAnEmptySuccessfulList() {
		Load("GameStart");
		GREE gree = SignInThroughLeaderboard();
		GREE.ScoreSet week = new GREE.ScoreSet();
		gree.getThisWeekScores(s => week = s);
		// With nothing held the call still succeeds, and playerIndex -1 shows the player is not
		// listed.
		Assert.True(week.success);
		Assert.Empty(week.scoreListings);
		Assert.Equal(-1, week.playerIndex);
	}
}
