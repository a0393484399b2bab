/*
 * Checks the title level and the GameStart menu by the positions buttons reach after fixed runs
 * and by the lines the game prints for sounds, events, urls and sign-in. Printed finds such a line
 * and Count counts them. OpenMore leaves the menu with the secondary buttons shown and Back in
 * More's place, and most tests press buttons from there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	/// <summary>
	/// Counting instead of Printed shows whether a sound or event was printed more than once, as
	/// when a locked button is pressed twice.
	/// </summary>
	static int Count(string text) { return Host.Lines.Count(l => l.Contains(text)); }
	static float X(string name) { return GameObject.Find(name).transform.position.x; }
	static float LocalX(string name) { return GameObject.Find(name).transform.localPosition.x; }

	// The main menu with its secondary buttons slid in.
	static void OpenMore() {
		Load("GameStart");
		Run(1f);
		Press("More");
		Run(1.5f);
	}

	[Fact]
	public void TitleButtonWorksOnceSlidesOutFadesMusicAndLoadsGameStart() {
		Load("Game");
		Run(1.5f);
		Game game = Get<Game>("Game");
		// The second press is ignored: the button sound prints once. GameStart loads only after
		// the slide-out and the fade, between 0.95 and 1.05 s.
		Press("Game");
		Press("Game");
		Assert.Equal(1, Count("sound: buttonSound"));
		Run(0.95f);
		Assert.Equal("Game", Host.CurrentLevel);
		Assert.Equal(-2f, game.transform.position.x, 3);
		Assert.Equal(0f, game.audioManager.audio.volume, 3);
		Run(0.1f);
		Assert.Equal("GameStart", Host.CurrentLevel);
	}

	[Fact]
	public void GameStartOpensOnTheMainMenuWithTitleAndPlaySlidingIn() {
		Load("GameStart");
		// Already in the first frame the state is the main menu and the music has started. After
		// 1.2 s Play, Title and More are at their rest places.
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Assert.True(Printed("sound: MenuMusic"));
		Assert.True(Get<ParticleEmitter>("Play Particles").emit);
		Assert.False(Levels.Press("Leaderboard"));                  // secondary buttons stay off screen
		Run(1.2f);
		Assert.Equal(0.408204f, X("Play"), 4);
		Assert.Equal(0.007307395f, GameObject.Find("Title").transform.localPosition.y, 4);
		Assert.Equal(0.4971314f, LocalX("More"), 4);
	}

	[Fact]
	public void MoreSlidesTheSecondaryButtonsInAndBackReturnsThem() {
		OpenMore();
		Assert.True(Printed("Flurry event: MoreButton"));
		// More and Back swap local x between 0.4971314 and 1.176196, and Back swaps them again,
		// returning Leaderboard to -1.322359.
		Assert.Equal(-0.3875942f + 0.735f, X("Leaderboard"), 4);
		Assert.Equal(-0.276777f + 0.735f, X("Survey"), 4);
		Assert.Equal(1.176196f, LocalX("More"), 4);
		Assert.Equal(0.4971314f, LocalX("Back"), 4);
		Press("Back");
		Run(1f);
		Assert.True(Printed("pressed"));
		// Two sounds: one for More, one for Back.
		Assert.Equal(2, Count("sound: buttonSound"));
		Assert.Equal(-1.322359f, X("Leaderboard"), 4);
		Assert.Equal(0.4971314f, LocalX("More"), 4);
		Assert.Equal(1.176196f, LocalX("Back"), 4);
	}

	[Fact]
	public void SurveyAndFacebookOpenTheirPagesAndFacebookCompletesLikeUs() {
		OpenMore();
		Press("Survey");
		Press("Facebook");
		Assert.True(Printed("Flurry event: SurveyButton"));
		Assert.True(Printed("url: http://www.surveymonkey.com/s/FWPZ8QQ"));
		Assert.True(Printed("Flurry event: FacebookButton"));
		Assert.True(Printed("url: http://bit.ly/AWfbAndroid"));
		// Facebook also sets the LikeUs progress pref to 100, which GREE then reports as complete.
		Assert.Equal(100f, PlayerPrefs.GetFloat("10002542"));
		Assert.True(Get<GREE>("GREE").reportAchievementComplete(GREE.Achievements.LikeUs));
	}

	[Fact]
	public void AchievementsSignsInOnceAndBothOpenTheDashboard() {
		OpenMore();
		// The first press signs in and opens the dashboard in KeyMode 4. Leaderboard then opens it
		// in KeyMode 2 without a second login.
		Press("Achievements");
		Assert.True(Printed("Flurry event: AchievementsButton"));
		Assert.True(Printed("KeyMode=4"));
		Press("Leaderboard");                                       // already signed in: straight to the dashboard
		Assert.True(Printed("KeyMode=2"));
		Assert.Equal(1, Count("Gree login"));
		Assert.Equal(2, Count("Gree dashboard"));
	}

	[Theory]
	[InlineData("Play", "StartButton", GameManager.GAME)]
	[InlineData("HowTo", "HowButton", GameManager.HOW_TO)]
	[InlineData("Credits", "CreditsButton", GameManager.CREDITS)]
	public void ScreenButtonsLockTheMenuSlideItOutAndStartTheirScreen(string button, string evt, int state) {
		// With the played-before flag set, Play starts the game, not the tutorial, so GAME_STATE
		// matches the data.
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		OpenMore();
		if (button == "Play") {
			// Play is pressed only after Back has brought the main buttons in again.
			Press("Back");
			Run(1f);
		}
		Press(button);
		Assert.True(Levels.Press(button));                          // a second press reaches a locked menu
		Host.Step();
		// One event for two presses shows the lock. The particles stop, and after 1.6 s Play and
		// Title rest at their slid-out places.
		Assert.Equal(1, Count("Flurry event: " + evt));
		Assert.Equal(state, Gm.GAME_STATE);
		Assert.False(Get<ParticleEmitter>("Play Particles").emit);
		Run(1.6f);
		Assert.Equal(1.1306798f, X("Play"), 4);
		Assert.Equal(1.705404f, GameObject.Find("Title").transform.localPosition.y, 4);
	}
}
