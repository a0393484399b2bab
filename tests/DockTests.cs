/*
 * Plays the GameStart level and checks the five delivery docks: the reward each shows, delivering
 * and the player's respawn, expiry and regrowth, multiplier pick-ups, reward odds and ranges, and
 * delivery achievements. Reach drops the player into a dock's landing box and lets the trigger
 * fire; dock state is read from its text, icon sprite and scale, and primed through Levels.Set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DockTests : GameTest {
	const int COIN = 0, TIME = 1;
	const string FirstRun = "10002526", SpeedDemon = "10002527", RumRunner = "10002528", TimeToKill = "10002532";
	/// <summary>
	/// World x of docks 1 to 5, indexed by dock number minus one.
	/// </summary>
	static readonly float[] Slots = { -0.6201821f, -0.3053862f, -0.01092835f, 0.2910796f, 0.58931255f };

	// The player arrives in the dock's landing box; the trigger does the rest.
	static void Reach(int dock) {
		Transform p = GameObject.Find("Player").transform;
		// Detached first so a platform it rides cannot carry it away before the one step that lets
		// the landing trigger fire.
		p.parent = null;
		p.position = GameObject.Find("Dock" + dock + " Landing").transform.position;
		Host.Step();
	}

	static int Amount(int dock) { return int.Parse(Text("Dock" + dock + "Text").Substring(1)); }
	static string Clip(string name) { return Get<tk2dAnimatedSprite>(name).CurrentClipName; }
	static float Scale(string name) { return GameObject.Find(name).transform.localScale.x; }
	static bool IsCoin(int dock) { tk2dSprite s = Get<tk2dSprite>("Dock" + dock); return s.spriteId == s.GetSpriteIdByName("Dock Coin"); }
	static void SetDock(GameManager gm, int dock, int type, int amount) { Levels.Set(gm, "Dock" + dock + "Type", type); Levels.Set(gm, "Dock" + dock + "Amount", amount); }
	static int Count(string line) { return Host.Lines.Count(l => l == line); }

	// ---- the jobs ----

	[Fact]
	public void EachDockShowsARewardWhenTheGameStarts() {
		StartGame(1.2f);
		for (int i = 1; i <= 5; i++) {
			tk2dSprite icon = Get<tk2dSprite>("Dock" + i);
			Assert.Matches(@"^\+\d+$", Text("Dock" + i + "Text"));
			Assert.Contains(icon.spriteId, new[] { icon.GetSpriteIdByName("Dock Coin"), icon.GetSpriteIdByName("Dock Clock") });
			Assert.Equal(1f, Scale("D" + i), 3);
		}
	}

	[Fact]
	public void ReachingADockDeliversAndThePlayerRespawns() {
		StartGame(1.2f);
		Player player = Get<Player>("Player");
		bool coin = IsCoin(3);
		int n = Amount(3);
		ParticleEmitter star = Get<ScoreParticles>("Particles Dock Score").star1.particleEmitter;
		Reach(3);
		Assert.Equal(1, GameManager.itemsDelivered);
		Assert.True(player.isTeleporting);
		Assert.Equal("teleport", player.spriteAnim.CurrentClipName);
		// Coin docks score 100 per coin plus 1000 for the delivery, so 7 coins shows "+ 1700"; a
		// clock dock shows just "+ 1000".
		Assert.Equal(coin ? "+ " + (n * 100 + 1000) : "+ 1000", Text("DockFeedback3"));
		Assert.Equal("walk", Clip("Pirate3"));
		Assert.True(Printed("sound: madeIt"));
		Assert.Equal(1, star.emitCount);
		Assert.Equal(Slots[2], GameObject.Find("Particles Dock Score").transform.position.x, 4);
		Transform feedback = GameObject.Find("DockFeedback3").transform;
		float y = feedback.position.y;
		Run(0.1f);
		Assert.InRange(feedback.localScale.x, 0.3f, 0.95f); // the feedback grows in 0.8 s where it stands
		Assert.Equal(feedback.localScale.x, feedback.localScale.y);
		Run(0.6f);
		Assert.InRange(feedback.localScale.x, 0.99f, 1f);
		Assert.Equal(y, feedback.position.y);
		Assert.Equal(new Vector3(0.001683425f, -0.5487206f, 0.9f), player.transform.position);
		Assert.Equal("idle", player.spriteAnim.CurrentClipName);
		Run(0.15f);
		Assert.Equal(new Vector3(0, 0, 1), feedback.localScale); // then hides and drops 0.1
		Assert.Equal(y - 0.1f, feedback.position.y, 4);
		Run(1.15f);
		Assert.False(player.isTeleporting || player.isResetting);
		Assert.Equal(0, player.Row);
		Assert.True(player.spriteAnim.isPlaying()); // idle loops
		Assert.Equal("1", Text("Deliveries"));
		Assert.Equal(3, star.emitCount);
		Assert.Equal(1f, Scale("D3"), 3);
		Assert.Matches(@"^\+\d+$", Text("Dock3Text"));
	}

	[Fact]
	public void ADockLeftAloneExpiresAndComesBackInItsPlace() {
		GameManager gm = StartGame(1.2f);
		gm.Seconds = 100;
		float[] x = Enumerable.Range(1, 5).Select(i => GameObject.Find("D" + i).transform.position.x).ToArray();
		Run(23.5f);
		// Dock 2 is left alone: its pirate still idles at 23.5 s, jumps as a warning by 24.5 s,
		// and the dock expires with a sound by 29 s.
		Assert.Equal("idle", Clip("Pirate2"));
		Run(1f);
		Assert.Equal("jump", Clip("Pirate2"));
		Assert.False(Printed("sound: expiredSound"));
		Run(4.5f);
		Assert.True(Printed("sound: expiredSound"));
		Assert.True(Scale("D2") < 0.2f); // it has shrunk away and grows back
		Assert.Equal("idle", Clip("Pirate2"));
		Run(1.5f);
		for (int i = 1; i <= 5; i++) {
			Assert.Equal(1f, Scale("D" + i), 3);
			Assert.Equal(x[i - 1], GameObject.Find("D" + i).transform.position.x, 4);
			Assert.Matches(@"^\+\d+$", Text("Dock" + i + "Text"));
		}
	}

	[Fact]
	public void AMultiplierPickUpBoostsOneDockAndFliesToIt() {
		GameManager gm = StartGame(1.2f);
		int[] before = Enumerable.Range(1, 5).Select(Amount).ToArray();
		GameObject pick = (GameObject)Object.Instantiate(gm.pm.Multiplier3Prefab);
		pick.transform.position = GameObject.Find("Player").transform.position;
		float lastX = 0;
		// Steps up to 60 frames until the pick-up is destroyed (Unity's == null); lastX keeps its
		// x from the frame before, which must be over the chosen dock.
		for (int f = 0; f < 60 && pick != null; f++) { lastX = pick.transform.position.x; Host.Step(); }
		Assert.True(pick == null);
		Assert.True(Printed("sound: mult3Sound"));
		Run(0.3f);
		int[] after = Enumerable.Range(1, 5).Select(Amount).ToArray();
		// Exactly one dock changes, k counting from 0 for dock 1, and its amount triples.
		int k = Enumerable.Range(0, 5).Single(i => after[i] != before[i]);
		Assert.Equal(before[k] * 3, after[k]);
		Assert.Equal(Slots[k], lastX, 2);
		Assert.Equal(Slots[k], GameObject.Find("Particles Multiplier").transform.position.x, 4);
		Assert.Contains("CONFETTI1", Get<AudioSource>("VOICE").played);
		Run(0.5f);
		Assert.All(GameObject.Find("Particles Multiplier").GetComponentsInChildren<ParticleEmitter>(), e => Assert.Equal(3, e.emitCount));
	}

	// ---- the rules they rest on ----

	[Theory]
	[InlineData(1)]
	[InlineData(-1)]
	public void RewardsFollowEachDocksOddsAndRangesAndTheDirection(int direction) {
		GameManager gm = StartGame(1.2f);
		gm.pm.direction = direction;
		bool r = direction == 1;
		// share is each dock's odds of a coin reward; each want row gives the fewest and most
		// coins, then seconds, with docks 1 and 5 swapping ranges when direction is -1.
		double[] share = { 0.3, 0.5, 0.5, 0.5, 0.3 };
		int[][] want = { // the fewest and most coins, then seconds
			new[] { r ? 9 : 5, r ? 13 : 9, r ? 14 : 9, r ? 19 : 14 },
			new[] { 3, 6, 9, 12 },
			new[] { 2, 4, 7, 9 },
			new[] { 3, 6, 9, 12 },
			new[] { r ? 5 : 9, r ? 9 : 13, r ? 9 : 14, r ? 14 : 19 } };
		for (int i = 1; i <= 5; i++) {
			SortedSet<int> coins = new SortedSet<int>();
			SortedSet<int> secs = new SortedSet<int>();
			int nCoin = 0;
			for (int k = 0; k < 1000; k++) {
				// FinishD1 to FinishD5 are found by name as public methods and called with no
				// arguments; each call deals that dock a new reward.
				typeof(GameManager).GetMethod("FinishD" + i).Invoke(gm, null);
				if (IsCoin(i)) {
					nCoin++;
					coins.Add(Amount(i));
				} else {
					secs.Add(Amount(i));
				}
			}
			int[] w = want[i - 1];
			Assert.InRange(nCoin / 1000.0, share[i - 1] - 0.06, share[i - 1] + 0.06);
			// 1000 draws must hit every value of each range and none outside, e.g. dock 2's coins
			// 3 to 6 give Range(3, 4) = 3, 4, 5, 6; the coin share may stray 0.06.
			Assert.Equal(Enumerable.Range(w[0], w[1] - w[0] + 1), coins);
			Assert.Equal(Enumerable.Range(w[2], w[3] - w[2] + 1), secs);
		}
	}

	[Theory]
	[InlineData(COIN)]
	[InlineData(TIME)]
	public void DeliveryPaysTheRewardAndStopsTheClockUntilTheRespawn(int type) {
		GameManager gm = StartGame(1.2f);
		SetDock(gm, 2, type, 7);
		int coins = GameManager.Coins, shown = int.Parse(Text("Timer")), add = type == TIME ? 7 : 0;
		Reach(2);
		Assert.Equal(coins + (type == COIN ? 7 : 0), GameManager.Coins);
		Assert.Equal(shown + add, gm.Seconds);
		Assert.Equal(type == COIN ? "+ 1700" : "+ 1000", Text("DockFeedback2"));
		Run(1f);
		Assert.True(Get<Player>("Player").isResetting);
		Assert.Equal((shown + add).ToString(), Text("Timer"));
		// A time dock adds its seconds at once (shown 29 plus 7 makes 36); while the player resets
		// the clock holds there, clockSound prints once per added second, and 3.4 s after arrival
		// it is two lower.
		Assert.Equal(add, Count("sound: clockSound"));
		Run(2.4f);
		Assert.Equal((shown + add - 2).ToString(), Text("Timer"));
	}

	[Fact]
	public void ReachedAchievementsCelebrateOnceAndMuteTheDeliveryLine() {
		StartGame(1.2f);
		AudioSource voice = Get<AudioSource>("VOICE");
		Reach(1);
		Assert.Equal(100f, PlayerPrefs.GetFloat(FirstRun));
		Assert.Equal(1, Count("sound: achSound"));
		Achievement confetti = Get<Achievement>("AchievementConfetti");
		Assert.All(new[] { confetti.pe1, confetti.pe2, confetti.pe3, confetti.pe4, confetti.pe5, confetti.pe6 }, e => Assert.Equal(1, e.emitCount));
		Run(0.6f);
		Assert.Equal(0f, confetti.title.transform.position.x, 3); // the title slides in, then out again
		Run(2.9f);
		Assert.Equal(-1.44f, confetti.title.transform.position.x, 3);
		Assert.Equal(1, voice.played.Count(c => c.StartsWith("ALRIGHTCEL") || c.StartsWith("WOHO")));
		int lines = voice.played.Count;
		Reach(2);
		Run(1f);
		Assert.Equal(1, Count("sound: achSound"));
		Assert.Equal(lines + 1, voice.played.Count);
	}

	[Theory]
	[InlineData(0f, true)]
	[InlineData(6.5f, false)]
	public void SpeedDemonNeedsADeliveryWithinSevenSeconds(float wait, bool reached) {
		StartGame(1.2f);
		Run(wait);
		Reach(4);
		Assert.Equal(reached, PlayerPrefs.HasKey(SpeedDemon));
	}

	[Theory]
	[InlineData(false, true)]
	[InlineData(true, false)]
	public void RumRunnerNeedsTwentyDeliveriesWithoutDying(bool dieFirst, bool reached) {
		GameManager gm = StartGame(1.2f);
		// The streak is primed at 19 so one delivery makes 20; a death and its 2.7 s respawn first
		// leave it unreached.
		Levels.Set(gm, "rumRunnerCount", 19);
		if (dieFirst) {
			Get<Player>("Player").KillPlayer();
			Run(2.7f);
		}
		Reach(1);
		Assert.Equal(reached, PlayerPrefs.HasKey(RumRunner));
	}

	[Theory]
	[InlineData(8, "10002536", false)]
	[InlineData(9, "10002536", true)]
	[InlineData(498, "10002537", false)]
	[InlineData(499, "10002537", true)]
	[InlineData(999, "10002538", true)]
	public void LifetimeDeliveriesCompleteTheDeliveryAchievements(int earlier, string id, bool reached) {
		// Reach adds one delivery to the primed total: 9 + 1 = 10 and 499 + 1 = 500 reach their
		// thresholds, while 8 and 498 fall one short.
		PlayerPrefs.SetInt("totalDeliveries", earlier);
		StartGame(1.2f);
		Reach(5);
		Assert.Equal(reached, PlayerPrefs.HasKey(id));
	}

	[Theory]
	[InlineData(TIME, 10, true)]
	[InlineData(TIME, 9, false)]
	[InlineData(COIN, 10, false)]
	public void TimeToKillCountsSecondsFromTimeDocksInOneGame(int type, int amount, bool reached) {
		GameManager gm = StartGame(1.2f);
		// timeCollected is primed at 110, so a time dock of 10 makes 120 while 9 makes 119; a coin
		// dock of 10 adds no time.
		Levels.Set(gm, "timeCollected", 110);
		SetDock(gm, 3, type, amount);
		Reach(3);
		Assert.Equal(reached, PlayerPrefs.HasKey(TimeToKill));
	}

	[Fact]
	public void MultiplierPicksEveryDockAboutOneTimeInFive() {
		GameManager gm = StartGame(1.2f);
		int[] n = new int[6];
		// AddMultiplier returns the dock number 1 to 5, so n[0] stays unused; 1000 picks expect
		// about 200 each, allowed 150 to 250.
		for (int k = 0; k < 1000; k++) n[gm.AddMultiplier(2)]++;
		for (int i = 1; i <= 5; i++) Assert.InRange(n[i], 150, 250);
	}

	[Theory]
	[InlineData(4f, 4)]
	[InlineData(2.5f, 2)]
	public void MultiplierActsAfterAPauseByTheWholeFactor(float factor, int times) {
		GameManager gm = StartGame(1.2f);
		// Every dock is set to 3 coins so whichever dock is picked shows the change; was[0] is
		// padding so was[k] matches dock k.
		for (int i = 1; i <= 5; i++) SetDock(gm, i, COIN, 3);
		string[] was = Enumerable.Range(0, 6).Select(i => i == 0 ? "" : Text("Dock" + i + "Text")).ToArray();
		int k = gm.AddMultiplier(factor);
		Run(0.2f);
		Assert.Equal(was[k], Text("Dock" + k + "Text"));
		Run(0.2f);
		// The dock is unchanged at 0.2 s and multiplied by 0.4 s, by the factor cut to a whole
		// number: 2.5 gives 3 × 2 = 6, and 4 gives 12.
		Assert.Equal(3 * times, Amount(k));
	}

	[Fact]
	public void DeliveriesAndMultipliersRestartTheirDocksThirtySeconds() {
		GameManager gm = StartGame(1.2f);
		gm.Seconds = 100;
		Run(22.3f);
		Reach(3);
		int k = gm.AddMultiplier(2);
		Run(2f);
		// After 22.3 s and 2 s more, untouched docks are in their jumping warning, while the
		// delivered dock and the multiplied one restart and idle; k may be 3 itself.
		for (int i = 1; i <= 5; i++) Assert.Equal(i == k || i == 3 ? "idle" : "jump", Clip("Pirate" + i));
	}
}
