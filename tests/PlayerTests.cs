/*
 * Plays the player through GameStart. CalmGame starts a real game and switches off ships,
 * collidable logs and the obstacle and platform managers. Place then drops one platform at the
 * player's x, so each test builds its own ride. Key, Swipe and Host key calls feed input, and
 * positions are checked against the start point and Lane. The first tests check whole jobs; the
 * rest pin down the rules beneath them: key repeat, the swipe threshold, bounds, leaving the log
 * lane, platform kinds and guards against a second death.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starting a game, moving, riding and dying, through the GameStart level.</summary>
public class PlayerTests : GameTest {
	/// <summary>
	/// Lane is one step on either axis: two ups take y from -0.5487206 to -0.3491206.
	/// </summary>
	const float StartX = 0.001683425f, StartY = -0.5487206f, Lane = 0.0998f;

	static Player P { get { return Get<Player>("Player"); } }

	/// <summary>A real game on an emptied river (no ships, no drawn platforms), so a test places the ride it needs.</summary>
	static void CalmGame() {
		StartGame(0.2f);
		foreach (GameObject go in Host.AllObjects)
			if (go.GetComponent<Ship>() != null || go.GetComponent<Log>() != null && go.collider != null)
				go.SetActive(false);
		GameObject.Find("ObstacleManager").SetActive(false);
		GameObject.Find("PlatformManager").SetActive(false);
	}

	/// <summary>
	/// The prefab goes at the player's x and depth 0.9 and the given y, with the given Log
	/// direction.
	/// </summary>
	static Log Place(GameObject prefab, float y, int direction = 0) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.position = new Vector3(P.transform.position.x, y, 0.9f);
		Log log = go.GetComponent<Log>();
		log.direction = direction;
		return log;
	}

	/// <summary>
	/// One touch is fed over five frames from (240, 400): Began, Moved at 25%, 60% and 100% of the
	/// swipe, then Ended at the end point. The 0.2 s after it lets the hop finish.
	/// </summary>
	static void Swipe(float dx, float dy) {
		float[] f = { 0, 0.25f, 0.6f, 1, 1 };
		for (int i = 0; i < f.Length; i++) {
			Touch t = new Touch();
			t.phase = i == 0 ? TouchPhase.Began : i == f.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
			t.position = new Vector2(240 + dx * f[i], 400 + dy * f[i]);
			Host.Touches.Add(t);
			Host.Step();
		}
		Run(0.2f);
	}

	/// <summary>
	/// The Huck sprite with the bubble emitter off is how the player looks on the log lane, not
	/// swimming.
	/// </summary>
	static bool Hops { get { tk2dSprite s = P.GetComponent<tk2dSprite>(); return s.spriteId == s.GetSpriteIdByName("Huck") && !P.bubble1.emit; } }

	// ---- the jobs ----

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Play_StartsTutorialFirstElseGame_AndResetsHud(bool playedBefore) {
		if (playedBefore) PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1f);
		// The HUD texts and pirate clips are dirtied first, so Play's reset shows.
		foreach (string n in new[] { "Score", "Lives", "Deliveries" }) {
			Get<tk2dTextMesh>(n).text = "9";
			Get<tk2dTextMesh>(n).Commit();
		}
		for (int i = 1; i <= 5; i++) Get<tk2dAnimatedSprite>("Pirate" + i).Play("walk");
		Press("Play");
		Run(0.4f);
		SoundManager sm = Get<SoundManager>("SoundManager");
		Assert.Equal(playedBefore ? 2 : 4, Gm.GAME_STATE);
		Assert.Equal(playedBefore, sm.GameMusic.isPlaying);
		Assert.Equal(!playedBefore, sm.HowToMusic.isPlaying);
		Assert.Equal(new[] { "0", "3", "0" }, new[] { Text("Score"), Text("Lives"), Text("Deliveries") });
		Assert.Equal(30, Gm.Seconds);
		Assert.Equal(3, Gm.numLives);
		for (int i = 1; i <= 5; i++) Assert.Equal("idle", Get<tk2dAnimatedSprite>("Pirate" + i).CurrentClipName);
		Coin[] pack = Host.AllObjects.Select(o => o.GetComponent<Coin>()).Where(c => c != null && c.isActive).ToArray();
		Assert.Equal(playedBefore ? 6 : 0, pack.Length);
		Assert.All(pack, c => Assert.Equal(1, c.Value));
		Assert.Equal(playedBefore, Levels.Look().Contains("GO: GO!"));
		if (playedBefore) Assert.Equal("30", Text("Timer"));
	}

	[Fact]
	public void Keys_MoveOneLaneStepPerPress() {
		CalmGame();
		Key("up");
		Key("w");
		Assert.Equal(2, P.Row);
		Assert.Equal(StartY + 2 * Lane, P.transform.position.y, 4);
		Key("right");
		Key("a", 2);
		Assert.Equal(StartX - Lane, P.transform.position.x, 4);
		Key("down");
		Key("s");
		Assert.Equal(0, P.Row);
		Assert.Equal(StartY, P.transform.position.y, 4);
		Assert.True(P.bubble1.emit && !Hops);
	}

	[Fact]
	public void Riding_LogLaneDrifts_PlatformCarries() {
		CalmGame();
		LogManager lm = Get<LogManager>("LogManager");
		// Four ups reach the log lane: the player is parented to LogLane and drifts with it in
		// proportion to logSpeed and direction, and Marvin follows his x.
		Key("up", 4);
		Assert.Equal("LogLane", P.transform.parent.name);
		Assert.True(P.isOnLog && Hops);
		float x = P.transform.position.x;
		Run(0.5f);
		Assert.Equal(0.3325e-3f * lm.logSpeed * lm.direction * 30 / 60 / 0.0166f, P.transform.position.x - x, 3);
		Assert.Equal(P.transform.position.x, GameObject.Find("Marvin").transform.position.x, 4);

		// Row 5 speed 4 with direction 1 moves the raft more than 0.05 in 0.5 s. The player on it
		// moves exactly as far, leaves the log state and hides Marvin.
		PlatformManager.row5Speed = 4;
		Log raft = Place(Gm.pm.platform2Prefab, -0.05f, 1);
		Key("up");
		Assert.Same(raft.transform, P.transform.parent);
		Assert.Equal(-0.05f, P.transform.position.y, 4);
		Assert.False(P.isOnLog || GameObject.Find("Marvin").renderer.enabled);
		float px = P.transform.position.x, rx = raft.transform.position.x;
		Run(0.5f);
		Assert.Equal(raft.transform.position.x - rx, P.transform.position.x - px, 4);
		Assert.True(raft.transform.position.x - rx > 0.05f);
		Assert.False(P.isDead);
	}

	[Fact]
	public void ShipHit_CostsLifeThenRespawnsFadedThenClockRuns() {
		StartGame(0.2f);
		// One up enters the ship lane, and a ship hits within 20 s.
		Key("up");
		Assert.True(RunUntil(() => P.isDead, 20f));
		Assert.Equal("drown", P.spriteAnim.CurrentClipName);
		Assert.True(Printed("sound: hit"));
		Assert.Equal(2, Gm.numLives);
		// Still dead at 1.9 s, respawned by 2.1 s at the start point, half transparent. He is
		// opaque 0.5 s later, and the clock only falls from 30 after that, showing 28 2.1 s after
		// respawn.
		Run(1.9f);
		Assert.True(P.isDead);
		Run(0.2f);
		Assert.True(P.isResetting && !P.isDead);
		Assert.Equal(new Vector3(StartX, StartY, 0.9f), P.transform.position);
		Assert.Equal(0, P.Row);
		Assert.Equal(0.5f, P.spriteAnim.color.a);
		Assert.Equal(new[] { "2", "30" }, new[] { Text("Lives"), Text("Timer") });
		Run(0.5f);
		Assert.Equal(1f, P.spriteAnim.color.a);
		Run(1.6f);
		Assert.Equal("28", Text("Timer"));
	}

	// ---- the rules they rest on ----

	[Fact]
	public void HeldKey_RepeatsEvery017s() {
		CalmGame();
		// Held 0.5 s, the key gives three hops, at about 0, 0.17 and 0.34 s. The 0.3 s after
		// release lets the last hop end.
		Host.KeyDown("up");
		Run(0.5f);
		Host.KeyUp("up");
		Run(0.3f);
		Assert.Equal(3, P.Row);
	}

	/// <summary>
	/// A swipe moves one step along its larger axis, and screen y grows upward, so dy 80 is one row
	/// up. dx 30, dy 20 is about 36 px long, under 37, so nothing moves.
	/// </summary>
	[Theory]
	[InlineData(0, 80, 1, 0)]
	[InlineData(80, 30, 0, 1)]
	[InlineData(-60, -20, 0, -1)]
	[InlineData(30, 20, 0, 0)]
	public void Swipe_Over37pxMovesOneStepInItsMainDirection(float dx, float dy, int rows, int cols) {
		CalmGame();
		Swipe(dx, dy);
		Assert.Equal(rows, P.Row);
		Assert.Equal(StartY + rows * Lane, P.transform.position.y, 4);
		Assert.Equal(StartX + cols * Lane, P.transform.position.x, 4);
	}

	[Fact]
	public void Bounds_UpRefusedDownClampedSidesShortened() {
		CalmGame();
		// Down at row 0 is refused. Five lefts stop at MAX_POS_LEFT and nine rights at
		// MAX_POS_RIGHT. At row 9, up changes neither y nor Row.
		Key("down");
		Assert.Equal(StartY, P.transform.position.y, 4);
		Assert.Equal(0, P.Row);
		Key("left", 5);
		Assert.Equal(Player.MAX_POS_LEFT, P.transform.position.x, 4);
		Key("right", 9);
		Assert.Equal(Player.MAX_POS_RIGHT, P.transform.position.x, 4);
		P.transform.position = new Vector3(0.08f, 0.4f, 0.9f);
		P.Row = 9;
		Key("up");
		Assert.Equal(0.4f, P.transform.position.y, 4);
		Assert.Equal(9, P.Row);
	}

	[Theory]
	[InlineData("up", true)]
	[InlineData("down", false)]
	public void LeavingTheLogLane_KillsOnlyInTheHopZone(string key, bool dies) {
		CalmGame();
		// From the log lane, up with no platform drowns the player and costs a life. Down leaves
		// him alive, unparented and off the log.
		Key("up", 4);
		Key(key);
		Assert.Equal(dies, P.isDead);
		Assert.Equal(dies ? 2 : 3, Gm.numLives);
		Assert.Equal(dies, Printed("sound: drown"));
		Assert.True(dies || !P.isOnLog && !GameObject.Find("Marvin").renderer.enabled);
		Assert.Null(P.transform.parent);
	}

	[Fact]
	public void IcePlatform_SlidesOnOneMoreLane() {
		CalmGame();
		Key("up", 4);
		// Hopping onto ice at -0.05 slides the player one lane further, onto the raft at 0.05, row
		// 5, alive.
		Place(Gm.pm.largeIcePrefab, -0.05f);
		Log raft = Place(Gm.pm.platform2Prefab, 0.05f);
		Key("up");
		Run(0.3f);
		Assert.Same(raft.transform, P.transform.parent);
		Assert.Equal(0.05f, P.transform.position.y, 4);
		Assert.Equal(5, P.Row);
		Assert.False(P.isDead);
	}

	[Fact]
	public void SinkingPlatform_BreaksAfter19s_AndItsBreakingKillsTheRider() {
		CalmGame();
		Key("up", 4);
		// The crate starts on its unbroken frame. Breaking begins between 1.5 and 1.8 s after the
		// hop, and by 2.4 s the rider is dead, a life is gone and the crate is destroyed.
		Log crate = Place(Gm.pm.platform9Prefab, -0.05f);
		Key("up");
		Assert.Same(crate.transform, P.transform.parent);
		tk2dSprite s = crate.GetComponent<tk2dSprite>();
		Assert.Equal(s.GetSpriteIdByName("BrokenPlatform0002"), s.spriteId);
		Run(1.5f);
		Assert.False(crate.spriteAnim.isPlaying());
		Run(0.3f);
		Assert.Equal("Breaking", crate.spriteAnim.CurrentClipName);
		Assert.True(crate.spriteAnim.isPlaying() && !P.isDead);
		Run(0.6f);
		Assert.True(P.isDead);
		Assert.Equal(2, Gm.numLives);
		Assert.True(crate == null);
	}

	[Fact]
	public void Submarine_BouncesInWarning_DiveKillsRider_ThenSurfaces() {
		CalmGame();
		Key("up", 4);
		Log log = Place(Gm.pm.platform4Prefab, -0.05f);
		Submarine sub = log.GetComponent<Submarine>();
		Key("up");
		Assert.Same(sub.transform, P.transform.parent);
		// The wait is for the warning clip submarine1. After 0.62 s more the scale is back near 1
		// and the rider lives; the dive then tags it Submerged and kills him, and within 3 s it
		// surfaces as a Platform.
		Assert.True(RunUntil(() => sub.anim.isPlaying() && sub.anim.CurrentClipName == "submarine1", 4f));
		Run(0.62f);
		// up() sends the warning's squeeze back to full size before the down/up2 bounce
		Assert.InRange(sub.transform.localScale.x, 0.98f, 1.001f);
		Assert.False(P.isDead);
		Assert.True(RunUntil(() => P.isDead, 2f));
		Assert.Equal("Submerged", sub.tag);
		Assert.Equal(2, Gm.numLives);
		Assert.True(RunUntil(() => sub.tag == "Platform", 3f));
		Assert.Equal("surface", sub.anim.CurrentClipName);
	}

	[Fact]
	public void TimerDeathDuringTheTeleportStillRespawnsAndGivesBackTheKeys() {
		CalmGame();
		// This spot sets isTeleporting within 0.05 s. A timer death there must still respawn and
		// clear the flag, and the final up reaching row 1 shows keys work again.
		P.transform.position = new Vector3(-0.016f, 0.35f, 0.9f);
		Run(0.05f);
		Assert.True(P.isTeleporting);
		P.KillPlayerTimer();
		Assert.True(RunUntil(() => !P.isDead && !P.isResetting, 5f));
		Assert.False(P.isTeleporting);
		Key("up");
		Assert.Equal(1, P.Row);
	}

	[Fact]
	public void AShipFromThePoolTurnsItsMeshColliderBackOn() {
		StartGame(0.2f);
		Ship ship = Get<ShipPool>("ShipPool").getNormalShip().GetComponent<Ship>();
		// The MeshCollider is disabled here so the test can show that Activate enables it.
		MeshCollider mesh = ship.gameObject.AddComponent<MeshCollider>();
		mesh.enabled = false;
		ship.Activate();
		Assert.True(mesh.enabled);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void CarriedPastASideBound_KillsAndRespawnsAtOnce(int direction) {
		CalmGame();
		Key("up", 4);
		LogManager lm = Get<LogManager>("LogManager");
		// logSpeed 60 carries the rider past a side bound within 3 s in either direction. This
		// death respawns at once, with no 2 s wait, restoring position, parent and the 30 s clock.
		lm.direction = direction;
		lm.logSpeed = 60;
		Assert.True(RunUntil(() => Gm.numLives == 2, 3f));
		Assert.True(P.isResetting && !P.isDead);
		Assert.Equal(new Vector3(StartX, StartY, 0.9f), P.transform.position);
		Assert.Null(P.transform.parent);
		Assert.Equal(30, Gm.Seconds);
	}

	[Fact]
	public void ClockBelowZero_KillsOnceAndResetsIt() {
		CalmGame();
		// From 1 s the clock runs out within 3 s, kills once and resets to 30; 1.5 s later no
		// second life is lost.
		Gm.Seconds = 1;
		Assert.True(RunUntil(() => P.isDead, 3f));
		Assert.Equal(2, Gm.numLives);
		Assert.Equal(30, Gm.Seconds);
		Run(1.5f);
		Assert.Equal(2, Gm.numLives);
	}

	[Theory]
	[InlineData("dead")]
	[InlineData("resetting")]
	[InlineData("teleporting")]
	public void WhileDeadResettingOrTeleporting_NoInputAndNoSecondDeath(string state) {
		CalmGame();
		// Dead takes KillPlayer plus 0.05 s, resetting 2.05 s, teleporting the teleport spot. A
		// tap and a second KillPlayer then change neither lives, position nor row.
		if (state == "teleporting") P.transform.position = new Vector3(-0.016f, 0.35f, 0.9f);
		else P.KillPlayer();
		Run(state == "resetting" ? 2.05f : 0.05f);
		Assert.True(state == "dead" ? P.isDead : state == "resetting" ? P.isResetting : P.isTeleporting);
		int lives = Gm.numLives;
		Vector3 at = P.transform.position;
		Host.Tap("up");
		Run(0.1f);
		P.KillPlayer();
		Assert.Equal(lives, Gm.numLives);
		Assert.Equal(at, P.transform.position);
		Assert.Equal(0, P.Row);
	}
}
