/*
 * Drives the tutorial, credits, pirate reminder and back key in the GameStart scene through the
 * test host, using button presses, key taps, injected touches and direct player placement. The
 * tutorial is walked in order: four info panels advanced by space or tap, the up key to move, the
 * log lane, then the delivery spot. Place moves the player onto each trigger spot. Whether Play
 * starts the tutorial depends on the firstPlayNewv2 preference, so several tests set it before
 * loading. Timings check when automatic returns to the menu fire and that they are cancelled when
 * the player leaves first.
 */
using UnityEngine;
using Xunit;

/// <summary>The tutorial (from the menu and as the first play), the pirate reminder, credits and the Android back key.</summary>
public class TutorialTests : GameTest {
	/// <summary>
	/// Looks the player up on every access, so it always reflects the current scene object.
	/// </summary>
	static Player P { get { return Get<Player>("Player"); } }
	/// <summary>
	/// Counts confetti bursts; the logs step adds two and the delivery adds two more.
	/// </summary>
	static int Confetti { get { return Get<ParticleEmitter>("Confetti1").emitCount; } }

	static void Touch() {
		// A Touch is a struct, so its fields are filled before it is queued; one host step then
		// processes the tap.
		Touch t = new Touch();
		t.fingerId = 0;
		t.phase = TouchPhase.Began;
		Host.Touches.Add(t);
		Host.Step();
	}

	/// <summary>
	/// Opens the More panel, waits out its transition, presses the given button and lets the new
	/// screen settle.
	/// </summary>
	static void Menu(string button) { Press("More"); Run(1.5f); Press(button); Run(1); }

	/// <summary>Puts the player on a spot once it is free to move, so the triggers there fire.</summary>
	static void Place(float x, float y) {
		Run(0.3f);
		while (P.isDead || P.isResetting) Host.Step();
		P.transform.position = new Vector3(x, y, 0.9f);
		// One short run lets the triggers at the new spot fire.
		Run(0.1f);
	}

	/// <summary>The panels, the first move and moving on (the up key does both), then the log lane: the delivery step.</summary>
	static void ToDeliveryStep() {
		// Four spaces go from the first panel to SwipeText; up then both moves the player and
		// leaves the panels.
		for (int i = 0; i < 4; i++) Key("space");
		Key("up");
		Place(0, -0.1498f);
		Assert.True(Shown("GreatDeliverText"));
	}

	static void Deliver() { Place(-0.01608922f, 0.45f); }

	[Fact]
	public void HowToFromMenuRunsEveryStepThenReturnsToMenu() {
		Load("GameStart");
		Run(1);
		Menu("HowTo");
		Assert.Equal(GameManager.HOW_TO, Gm.GAME_STATE);
		Assert.True(Shown("YouText"));
		string[] panels = { "DodgeText", "PlatformsText", "PiratesText", "SwipeText" };
		foreach (string panel in panels) {
			Key("space");
			Run(1);
			Assert.True(Shown(panel), panel);
			if (panel == "PiratesText") Assert.Equal(0f, GameObject.Find("PirateArrows").transform.localPosition.x, 3);
		}
		// The pirate arrows slide in to x 0 only while the Pirates panel shows and are back out
		// once the panels end.
		Assert.Equal(-1.421654f, GameObject.Find("PirateArrows").transform.localPosition.x, 3);
		Key("up");
		Run(0.3f);
		Assert.True(Shown("GreatLogsText"));
		Assert.Equal(2, Confetti);
		Place(0, -0.1498f);
		Assert.True(Shown("GreatDeliverText"));
		Deliver();
		Assert.True(Shown("DidIt"));
		Assert.Equal(4, Confetti);
		// After delivery the tutorial holds for between 2.3 s and 2.6 s, then returns to the menu
		// on its own.
		Run(2.3f);
		Assert.Equal(GameManager.HOW_TO, Gm.GAME_STATE);
		Run(0.3f);
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Assert.True(Get<AudioSource>("MenuMusic").isPlaying);
	}

	[Fact]
	public void FirstPlayRunsTheTutorialThenStartsTheGame() {
		StartGame(1, tutorial: true);
		Assert.True(Shown("YouText"));
		Assert.True(Get<AudioSource>("HowToMusic").isPlaying);
		ToDeliveryStep();
		Deliver();
		// Finishing the first-play tutorial records that the first play is done, so later Play
		// presses skip the tutorial.
		Assert.True(PlayerPrefs.HasKey("firstPlayNewv2"));
		Run(1.7f);
		Assert.Equal(GameManager.GAME, Gm.GAME_STATE);
		Assert.True(Get<AudioSource>("SoundManager").isPlaying);
		Assert.False(Get<AudioSource>("HowToMusic").isPlaying);
		// After 1.7 s the game has taken over: game music replaces the tutorial music and the
		// tutorial background has moved off to the left.
		Assert.True(GameObject.Find("TutorialBg").transform.position.x < -1);
		Run(0.5f);
		Assert.True(GameObject.Find("GO").transform.localScale.x > 0);
		string timer = Text("Timer");
		Run(3);
		Assert.NotEqual(timer, Text("Timer"));
	}

	[Fact]
	public void OneLifeLeftWithNothingDeliveredBobsThePirateArrowsFor3Seconds() {
		StartGame(1);
		Transform arrows = GameObject.Find("PirateArrows").transform;
		Assert.Equal(-1.421654f, arrows.localPosition.x, 3);
		Gm.numLives = 1;
		// With one life left and nothing delivered, the arrows slide in within 1.5 s and bob
		// vertically. They are out again by 3.5 s and stay out 4 s later, so the reminder shows
		// once.
		Run(1.5f);
		Assert.Equal(0f, arrows.localPosition.x, 3);
		float y = arrows.localPosition.y;
		Run(0.5f);
		Assert.NotEqual(y, arrows.localPosition.y);
		Run(1.5f);
		Assert.Equal(-1.421654f, arrows.localPosition.x, 3);
		Run(4);
		Assert.Equal(-1.421654f, arrows.localPosition.x, 3);
	}

	[Fact]
	public void CreditsScrollSteadilyThenReturnToMenuAfter33Seconds() {
		Load("GameStart");
		Run(1);
		Menu("Credits");
		Assert.Equal(GameManager.CREDITS, Gm.GAME_STATE);
		Transform credits = GameObject.Find("Credits").transform;
		float x = credits.position.x;
		Run(1);
		// The credits move 0.0023 per 0.0166 s step, so after one second they have moved 0.0023 /
		// 0.0166 ≈ 0.1386 to the left.
		Assert.Equal(x - 60 * 0.0023f / 60 / 0.0166f, credits.position.x, 3);
		// The credits hold for between 32.5 s and 33.5 s, then return to the menu and reset to the
		// position they rest at on the menu.
		Run(30.5f);
		Assert.Equal(GameManager.CREDITS, Gm.GAME_STATE);
		Run(1);
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Assert.Equal(1.526769f, credits.position.x, 4);
		Run(1);
		Assert.Equal(1.526769f, credits.position.x, 4);
	}

	[Theory]
	[InlineData("menu")]
	[InlineData("game")]
	[InlineData("score")]
	[InlineData("tutorial")]
	[InlineData("credits")]
	public void AndroidBackLeavesEachScreen(string screen) {
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		// The score case needs a running game first; the up key makes the first move so the game
		// is under way.
		if (screen == "game" || screen == "score") {
			Press("Play");
			Run(1);
			Key("up");
		}
		if (screen == "score") {
			Gm.numLives = 1;
			P.KillPlayer();
			Run(8);
			Assert.Equal(GameManager.SCORE_SCREEN, Gm.GAME_STATE);
		}
		if (screen == "tutorial") Menu("HowTo");
		if (screen == "credits") Menu("Credits");
		Run(0.3f);
		Key("escape");
		// Back asks to quit only on the menu. Every other screen returns to the menu within a
		// second, and the credits and the player are reset to their menu positions.
		Assert.Equal(screen == "menu", Host.QuitRequested);
		Run(1);
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Assert.Equal(1.526769f, GameObject.Find("Credits").transform.position.x, 4);
		if (screen != "score") Assert.Equal(-0.5487206f, P.transform.position.y, 3);
		Press("Play");
		Assert.Equal(GameManager.GAME, Gm.GAME_STATE);
	}

	[Fact]
	public void BackKeyDoesNothingOffAndroid() {
		Load("GameStart");
		Run(1);
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// The finally block restores Android so later steps on the shared host see the usual
		// platform even if the key throws.
		try { Key("escape"); } finally { Host.Platform = RuntimePlatform.Android; }
		Assert.False(Host.QuitRequested);
	}

	[Fact]
	public void TapsAdvanceThePanelsOnlyWhileSwipingIsOff() {
		Load("GameStart");
		Run(1);
		Menu("HowTo");
		// On the first panel, up neither moves the player, who stays at the menu height, nor
		// advances the panel.
		Key("up");
		Assert.Equal(-0.5487206f, P.transform.position.y, 3);
		Assert.True(Shown("YouText"));
		Touch();
		Assert.False(Shown("YouText"));
		Assert.True(Shown("DodgeText"));
		for (int i = 0; i < 3; i++) Touch();
		Assert.True(Shown("SwipeText"));
		// Once SwipeText shows, neither a tap nor space advances the panel and no confetti fires,
		// so only a swipe moves on.
		Touch();
		Key("space");
		Assert.True(Shown("SwipeText"));
		Assert.Equal(0, Confetti);
	}

	[Fact]
	public void MenuButtonLeavesAtAnyStepHidingItsPanelsAndGivingSwipingBack() {
		Load("GameStart");
		Run(1);
		Menu("HowTo");
		for (int i = 0; i < 4; i++) Key("space");
		// Swiping up on SwipeText brings up the hold panel, which must be hidden when the tutorial
		// is opened again.
		Program.Run("swipe up");
		Assert.True(Shown("SwipeHoldText"));
		Press("HowTo Menu");
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Run(1);
		Menu("HowTo");
		Assert.True(Shown("YouText"));
		Assert.False(Shown("SwipeHoldText"));
		Press("HowTo Menu");
		Run(1);
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Press("Play");
		Run(1);
		Key("up");
		Run(0.2f);
		// In a real game after leaving the tutorial, up moves the player one row, showing that
		// movement input works again.
		Assert.Equal(1, P.Row);
	}

	[Fact]
	public void DeathInTheDeliveryStepRespawnsOnTheLogLaneUntilTheTutorialEnds() {
		Load("GameStart");
		Run(1);
		Menu("HowTo");
		ToDeliveryStep();
		// A death during the delivery step respawns the player on the log lane, riding it as a
		// child object. Leaving resets the player to the menu height with no parent.
		P.PlayerHitByObstacle();
		Run(2.2f);
		Assert.Equal(-0.1498f, P.transform.position.y, 3);
		Assert.Equal("LogLane", P.transform.parent.name);
		Press("HowTo Menu");
		Assert.Equal(-0.5487206f, P.transform.position.y, 3);
		Assert.Null(P.transform.parent);
	}

	[Fact]
	public void AutoMenuAfterDeliveryIsSkippedWhenTheMenuButtonLeftFirst() {
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		Menu("HowTo");
		ToDeliveryStep();
		Deliver();
		Press("HowTo Menu");
		// The tutorial is reopened about 2.9 s after delivery, later than the 2.6 s when the
		// automatic return would fire. Still being in HOW_TO shows that leaving through the menu
		// cancelled that return.
		Run(0.8f);
		Press("More");
		Run(0.6f);
		Press("HowTo");
		Run(1.5f);
		Assert.Equal(GameManager.HOW_TO, Gm.GAME_STATE); // a tutorial begun again within 2.5 s goes on
		Assert.True(Shown("YouText"));
		Press("HowTo Menu");
		Run(1);
		Press("Play");
		Run(3);
		Assert.Equal(GameManager.GAME, Gm.GAME_STATE);
	}

	[Fact]
	public void CreditsMenuButtonReturnsOnceAndStopsTheTimedReturn() {
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		Menu("Credits");
		Press("Credits Menu");
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		// A second menu message after the first return must not play the sound again, so exactly
		// one clip is recorded.
		GameObject.Find("Credits").SendMessage("MenuButtonPressed");
		Assert.Single(Get<AudioSource>("Credits").played);
		Run(1);
		Menu("Credits");
		// The first visit's 33 s return would fall about 29.5 s into this visit, because this
		// visit opened 3.5 s after it. Still being in CREDITS at 32 s shows the menu button
		// stopped it.
		Run(31);
		Assert.Equal(GameManager.CREDITS, Gm.GAME_STATE); // credits opened again run their own 33 s
		Run(2);
		Assert.Equal(GameManager.MAIN_MENU, Gm.GAME_STATE);
		Run(1);
		Press("Play");
		// A full 33 s in the game with no return to the menu shows that no credits timer is left
		// pending.
		Run(33);
		Assert.Equal(GameManager.GAME, Gm.GAME_STATE);
	}
}
