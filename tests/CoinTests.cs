/*
 * Plays the GameStart level and checks coins and pick-ups: stacked drops, collection and score,
 * the golden submarine, extra life, molasses, the giant, balloons, the coin pool, coin expiry,
 * difficulty bands and coin achievements. A coin counts as out while isActive is set, and new
 * coins are told apart by set difference against a snapshot taken before running. Several tests
 * bank 1000 seconds so the clock cannot end the game during long waits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Coins, pick-ups, difficulty, the giant and balloons, played through the GameStart level.</summary>
public class CoinTests : GameTest {

	static List<T> All<T>() where T : Component {
		return Host.AllObjects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
	}

	static List<Coin> Out() { return All<Coin>().Where(c => c.isActive).ToList(); }

	/// <summary>Runs until CoinManager drops its next three coins and returns them.</summary>
	static List<Coin> NextDrop(float seconds) {
		// Coins already out are excluded, so the wait ends when exactly three new coins are
		// active; they come back bottom first, ordered by y.
		List<Coin> before = Out();
		Assert.True(RunUntil(() => Out().Except(before).Count() == 3, seconds), "no coins dropped");
		return Out().Except(before).OrderBy(c => c.transform.position.y).ToList();
	}

	static Vector3 PlayerAt { get { return GameObject.Find("Player").transform.position; } }

	/// <summary>A game with time to spare, run until the named pick-up comes out, which is then put on the player.</summary>
	static GameManager TakePickUp(string name, float within) {
		GameManager gm = StartGame(0.5f);
		gm.Seconds = 1000;
		// Instantiated copies carry Unity's "(Clone)" suffix, which is what this name search waits
		// for.
		Assert.True(RunUntil(() => GameObject.Find(name + "(Clone)") != null, within));
		GameObject.Find(name + "(Clone)").transform.position = PlayerAt;
		return gm;
	}

	// ---- one test per job ----

	[Fact]
	public void CoinsDropInStacksOfThreeAndPayWhenTouched() {
		StartGame(0.5f);
		List<Coin> drop = NextDrop(8.5f);
		Assert.All(drop, c => Assert.Equal(1, c.Value));
		Assert.All(drop, c => Assert.Equal(drop[0].transform.position.x, c.transform.position.x, 4));
		Assert.Equal(0.0998f, drop[1].transform.position.y - drop[0].transform.position.y, 3);
		Run(0.5f);
		Coin coin = drop[0];
		coin.transform.position = PlayerAt;
		Run(0.2f);
		Assert.Equal(1, GameManager.Coins);
		// One coin shows as 100 points; the coin then rises away from the player and is
		// deactivated by 0.5 s, and the count staying at 1 shows it paid once.
		Assert.Contains("+ 100", Levels.Look());
		Assert.True(coin.transform.position.y > PlayerAt.y + 0.1f, "flies to the counter");
		Run(0.3f);
		Assert.False(coin.isActive);
		Assert.Equal(1, GameManager.Coins);
	}

	[Fact]
	public void GoldenSubmarinePaysEachCoinUnderItsRiderOnce() {
		StartGame(0.5f);
		GameObject sub = (GameObject)UnityEngine.Object.Instantiate(Get<PlatformManager>("PlatformManager").platform6Prefab);
		sub.transform.position = PlayerAt;
		Run(0.38f);
		Assert.Equal(3, GameManager.Coins);
		Run(0.62f);
		Assert.Equal(6, GameManager.Coins);
	}

	[Fact]
	public void ExtraLifeGivesALifeWithStars() {
		GameManager gm = TakePickUp("ExtraLife", 31);
		// The life is not added on touch: it is still 3 after 0.1 s and becomes 4 by 0.4 s.
		Run(0.1f);
		Assert.Equal(3, gm.numLives);
		Run(0.3f);
		Assert.Equal(4, gm.numLives);
		Assert.Equal("4", Text("Lives"));
		Run(0.5f);
		Assert.All(GameObject.Find("Particles Extra Life").GetComponentsInChildren<ParticleEmitter>(), e => Assert.Equal(3, e.emitCount));
		Assert.Contains("CONFETTI1", Get<AudioSource>("VOICE").played);
	}

	[Fact]
	public void MolassesSlowsTheRiverAndHoldsTheClock() {
		GameManager gm = TakePickUp("Molasses", 55);
		Run(0.1f);
		Assert.True(gm.GetGotMolasses());
		Assert.Equal(6, Out().Count(c => c.molassesCoin));
		// A ship in rows 1 to 5 and a log at y 0.15, both within 0.9 of the centre, are picked so
		// their one-frame moves can be measured.
		Ship ship = All<Ship>().First(s => s.isActive && s.row >= 1 && s.row <= 5 && Math.Abs(s.transform.position.x) < 0.9f);
		Log log = All<Log>().First(l => l.transform.position.y == 0.15f && Math.Abs(l.transform.position.x) < 0.9f);
		float sx = ship.transform.position.x, lx = log.transform.position.x;
		Host.Step();
		// Expected move: 0.0005 per 1/60 s frame, scaled by the frame's length and halved by
		// molasses; at 60 fps this is about 0.000251, then times each row's speed and direction.
		float step = 0.0005f * (Time.deltaTime / 0.0166f) / 2f;
		Assert.Equal(step * ship.rowSpeed * ship.direction, ship.transform.position.x - sx, 5);
		Assert.Equal(step * log.rowSpeed * log.direction, log.transform.position.x - lx, 5);
		Assert.Equal(0.6f, Get<SoundManager>("SoundManager").audio.pitch);
		string clock = Text("Timer");
		Run(4.5f);
		Assert.Equal(clock, Text("Timer"));
		Run(0.6f);
		Assert.False(gm.GetGotMolasses());
		Assert.Equal(1f, Get<SoundManager>("SoundManager").audio.pitch);
		Assert.InRange(int.Parse(Text("Timer")), int.Parse(clock) - 1, int.Parse(clock));
	}

	[Fact]
	public void GiantArrivesWithFallingCoinsAndShakesTheCameraUntilItLeaves() {
		GameManager gm = StartGame(0.5f);
		gm.Seconds = 1000;
		float start = gm.gameStartTime;
		List<Coin> before = Out();
		// before is re-taken each frame, so after the loop the set difference holds only coins
		// dropped in the frame the giant's sound printed.
		while (!Printed("sound: peregrineArrive") && Time.time - start < 91) {
			before = Out();
			Host.Step();
		}
		Assert.InRange(Time.time - start, 60f, 90.1f);
		CameraShake cs = Get<CameraShake>("Main Camera");
		Assert.True(cs.cameraShake);
		List<Coin> coins = Out().Except(before).ToList();
		Assert.Equal(6, coins.Count);
		float side = Math.Sign(coins[0].transform.position.x);
		// All six coins fall on one side, at x ±0.3992; the giant then enters from 1.5 on the
		// other side, its direction equal to the coins' side.
		Assert.All(coins, c => Assert.Equal(side * 0.3992f, c.transform.position.x, 4));
		Run(3.1f);
		Ship giant = All<Ship>().Single(s => s.isGiant && s.isActive);
		Assert.Equal(side, giant.direction);
		Assert.Equal(-side * 1.5f, giant.transform.position.x, 1);
		Assert.True(RunUntil(() => !giant.isActive, 15));
		Assert.False(cs.cameraShake);
		Assert.False(gm.GetGiantMode());
	}

	[Fact]
	public void BalloonComesAt35SecondsAndDropsCoins() {
		GameManager gm = StartGame(0.5f);
		gm.Seconds = 1000;
		float start = gm.gameStartTime;
		Run(34.8f - (Time.time - start));
		Assert.DoesNotContain(All<Ship>(), s => s.isBalloon && s.isActive);
		Run(0.3f);
		Ship balloon = All<Ship>().Single(s => s.isBalloon && s.isActive);
		Assert.True(gm.enabledBalloon);
		Assert.True(Printed("sound: balloon"));
		List<Coin> before = Out();
		Assert.True(RunUntil(() => Out().Except(before).Count(c => c.Value == 3) == 3, 6));
		List<Coin> coins = Out().Except(before).Where(c => c.Value == 3).OrderBy(c => c.transform.position.x).ToList();
		Assert.All(coins, c => Assert.Equal(balloon.transform.position.y - 0.05f, c.transform.position.y, 3));
		Assert.Equal(0.2f, coins[2].transform.position.x - coins[0].transform.position.x, 3);
		Assert.True(RunUntil(() => !balloon.isActive, 15));
		Assert.False(gm.enabledBalloon);
	}

	// ---- the rules they rest on ----

	[Theory]
	[InlineData(1, 20)]
	[InlineData(2, 20)]
	[InlineData(3, 30)]
	public void PoolHandsOutEachCoinOnceAfterAGameStart(int value, int count) {
		StartGame(0.5f);
		CoinPool cp = Get<CoinPool>("CoinPool");
		// Coins of this value already out count as taken and the pool supplies the rest up to
		// count, e.g. 30 for value 3; all must be distinct, and one more request throws.
		List<GameObject> taken = Out().Where(c => c.Value == value).Select(c => c.gameObject).ToList();
		taken.AddRange(Enumerable.Range(0, count - taken.Count).Select(i => cp.getCoin(value)));
		Assert.Equal(count, taken.Distinct().Count());
		Assert.All(taken, c => Assert.Equal(value, c.GetComponent<Coin>().Value));
		Assert.Throws<InvalidOperationException>(() => cp.getCoin(value));
	}

	[Fact]
	public void CoinWarnsInItsLastSecondsThenShrinksAwayUncollectable() {
		StartGame(0.5f);
		Coin coin = NextDrop(8.5f)[0];
		float dropped = Time.time;
		// Counts reversals of the coin's x scale, frame by frame: a sign change after a nonzero
		// direction counts one, so grow, shrink, grow gives 2; unchanged frames are ignored.
		Func<float, int> turns = seconds => {
			int n = 0;
			float last = coin.transform.localScale.x, dir = 0;
			for (float end = Time.time + seconds; Time.time < end; ) {
				Host.Step();
				float d = coin.transform.localScale.x - last;
				last = coin.transform.localScale.x;
				if (d != 0 && Math.Sign(d) != dir) {
					if (dir != 0)
						n++;
					dir = Math.Sign(d);
				}
			}
			return n;
		};
		// From 4 to 6.5 s after the drop the pulse turns once or twice; from 9 to 11.5 s it turns
		// 4 to 7 times, a faster warning.
		Run(4);
		Assert.InRange(turns(2.5f), 1, 2);
		Run(9 - (Time.time - dropped));
		Assert.InRange(turns(2.5f), 4, 7);
		Assert.True(RunUntil(() => coin.audio.played.Contains("coinAway"), 1));
		// The coinAway sound marks the end, 12 to 12.1 s after the drop; touching the coin after
		// that pays nothing and it shrinks to scale 0.
		Assert.InRange(Time.time - dropped, 12f, 12.1f);
		coin.transform.position = PlayerAt;
		Run(0.8f);
		Assert.Equal(0, GameManager.Coins);
		Assert.False(coin.isActive);
		Assert.Equal(0f, coin.transform.localScale.x);
	}

	[Theory]
	[InlineData(8, 0, 0.8f, 1.1f, 1, 7f, 8f)]   // the first drop comes 7.9 s after Play: still easy at 15.9 s
	[InlineData(16, 1, 1.5f, 1.3f, 1, 7f, 7f)]  // medium from 18 s on
	[InlineData(58, 2, 1.9f, 1.7f, 2, 6f, 7f)]
	[InlineData(100, 3, 2.35f, 2.4f, 3, 6f, 6f)]
	[InlineData(150, 4, 3f, 3.2f, 3, 4f, 4f)]
	[InlineData(255, 1, 1.5f, 1.3f, 1, 7f, 7f)] // back down from hard: medium again from 257 s
	public void EachDifficultyBandSetsSpeedsCoinValuesAndDelays(float playTime, int band, float ships, float platforms, int value, float minDelay, float maxDelay) {
		GameManager gm = StartGame(0.5f);
		Assert.Equal(1.1f, PlatformManager.row1Speed / PlatformManager.row1SpeedBase, 3); // the river opens at the easy speed
		// Moving gameStartTime back makes the game count playTime seconds as already played before
		// the first drop.
		gm.gameStartTime -= playTime;
		List<Coin> first = NextDrop(8.5f);
		float at = Time.time;
		Assert.Equal(band, gm.difficulty);
		Assert.Equal(ships, ObstacleManager.row1Speed / ObstacleManager.row1SpeedBase, 3);
		Assert.Equal(platforms, PlatformManager.row1Speed / PlatformManager.row1SpeedBase, 3);
		Assert.All(first, c => Assert.Equal(value, c.Value));
		NextDrop(maxDelay + 0.1f);
		Assert.InRange(Time.time - at, minDelay, maxDelay + 0.05f);
	}

	[Theory]
	[InlineData(500, "10002539")]
	[InlineData(1500, "10002540")]
	[InlineData(10000, "10002541")]
	public void LifetimeCoinAchievementsCompleteAtTheirTotal(int total, string id) {
		// Lifetime coins are primed three short before StartGame; e.g. for 500, 497 + 2 = 499
		// leaves the achievement unfinished and the next coin reaches 500.
		PlayerPrefs.SetInt("totalCoins", total - 3);
		GameManager gm = StartGame(0.5f);
		gm.addCoins(2, false);
		Assert.NotEqual(100f, PlayerPrefs.GetFloat(id));
		gm.addCoins(1, false);
		Assert.Equal(100f, PlayerPrefs.GetFloat(id));
	}

	[Fact]
	public void OnlySubmarineCoinsCountTowardGolden() {
		GameManager gm = StartGame(0.5f);
		// Only coins added with true count: 99 of them plus 50 ordinary ones fall short, and the
		// hundredth submarine coin completes it.
		gm.addCoins(99, true);
		gm.addCoins(50, false);
		Assert.NotEqual(100f, PlayerPrefs.GetFloat("10002529"));
		gm.addCoins(1, true);
		Assert.Equal(100f, PlayerPrefs.GetFloat("10002529"));
	}

	[Fact]
	public void DyingDuringMolassesGivesBackTheTimeLeftAndClearsItsCoins() {
		GameManager gm = TakePickUp("Molasses", 55);
		Run(2);
		Get<Player>("Player").KillPlayer();
		Run(0.1f);
		Assert.False(gm.GetGotMolasses());
		// A death after 2 s of molasses resets Seconds to EASY_TIME plus the molasses seconds
		// still unused.
		Assert.InRange(gm.Seconds, gm.EASY_TIME + 2, gm.EASY_TIME + 3);
		Run(0.8f);
		Assert.DoesNotContain(Out(), c => c.molassesCoin);
	}

	[Fact]
	public void GiantWaitsWhileBalloonsAreOut() {
		GameManager gm = StartGame(0.5f);
		gm.Seconds = 1000;
		// The predicate sets enabledBalloon every frame, holding a balloon out across the giant's
		// whole 60 to 90 s window.
		Assert.False(RunUntil(() => { gm.enabledBalloon = true; return Printed("sound: peregrineArrive"); }, 91));
		Assert.DoesNotContain(All<Ship>(), s => s.isGiant && s.isActive);
	}
}
