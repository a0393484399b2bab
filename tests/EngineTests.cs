using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The engine stand-in's bookkeeping, seen through the game's scripts in the GameStart level.</summary>
public class EngineTests : GameTest {
	static GameObject[] Logs() { return Host.AllObjects.Where(o => o.name == "RiverLog(Clone)").ToArray(); }

	static void StartGame() {
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		Press("Play");
		Run(2);
	}

	[Fact]
	public void LogManagerSpawnsAtOnceAndEvery585Seconds_LogsRideTheLaneAndGoPast1_1() {
		Load("GameStart");
		float d = Get<LogManager>("LogManager").direction;
		Assert.Equal(6, Logs().Length); // the starting row of five and one at the lane's edge, in the first frame
		Assert.Contains(Logs(), l => l.transform.position.x == -d * 1.01f);
		Run(5.8f);
		Assert.Equal(6, Logs().Length);
		Run(0.1f);
		Assert.Equal(7, Logs().Length);
		Assert.All(Logs(), l => Assert.Equal(-0.15f, l.transform.position.y));

		GameObject far = Logs().OrderBy(l => d * l.transform.position.x).Last();
		float x0 = far.transform.position.x, last = x0;
		Run(1);
		Assert.Equal(x0 + d * 0.06f, far.transform.position.x, 2);
		for (int i = 0; i < 1200 && far != null; i++) { last = far.transform.position.x; Host.Step(); }
		Assert.True(far == null, "the log was never destroyed");
		Assert.InRange(d * last, 1.098f, 1.1f); // gone the frame it passed 1.1
	}

	[Fact]
	public void GameCoroutineWaitingInScaledTimeStopsWhilePaused() {
		StartGame();
		AudioSource voice = Get<AudioSource>("VOICE");
		Get<Player>("Player").PlayerHitByObstacle(); // GameManager.deadVO waits 1 s, then a voice line
		int lines = voice.played.Count;
		Press("Pause");
		Run(0.3f);
		Assert.Equal(0f, Time.timeScale);
		Run(3);
		Assert.Equal(lines, voice.played.Count);
		Press("Resume");
		Run(0.5f);
		Assert.Equal(lines, voice.played.Count);
		Run(0.5f);
		Assert.Equal(lines + 1, voice.played.Count);
	}

	[Fact]
	public void PooledCopiesPointAtTheirOwnParts() {
		Load("GameStart");
		CoinPool pool = Get<CoinPool>("CoinPool");
		GameObject prefab = Get<CoinManager>("CoinManager").coin2Prefab;
		Coin a = pool.getCoin(2).GetComponent<Coin>(), b = pool.getCoin(2).GetComponent<Coin>();
		Assert.NotSame(a, b);
		Assert.Equal("Coin2(Clone)", a.name);
		Assert.Equal(2, a.Value);
		foreach (Coin c in new[] { a, b }) {
			Assert.Same(c.transform, c.anim.transform.parent); // its own Shine child, not the prefab's
			Assert.Equal("shimmer2", c.anim.clips[0].name);
			Assert.Same(prefab.GetComponent<Coin>().feedbackPrefab, c.feedbackPrefab); // outside the copy: kept
		}
		Assert.NotSame(a.anim, b.anim);
	}

	[Fact]
	public void PlayerHoppingOntoTheNextPlatformLandsBeforeItLeaves() {
		StartGame();
		foreach (GameObject go in Host.AllObjects.Where(o => o.tag == "Platform" || o.tag == "PlatformIce")) Object.Destroy(go);
		GameObject prefab = Get<PlatformManager>("PlatformManager").platform3Prefab;
		GameObject low = (GameObject)Object.Instantiate(prefab), high = (GameObject)Object.Instantiate(prefab);
		low.transform.position = new Vector3(0, -0.05f, 0.9f);
		high.transform.position = new Vector3(0, 0.05f, 0.9f);
		Player player = Get<Player>("Player");
		player.transform.position = new Vector3(0, -0.05f, 0.9f);
		Run(0.2f);
		Assert.Same(low.transform, player.transform.parent);

		float frame = Host.FrameTime;
		Host.FrameTime = 0.05f; // a slow frame: the hop leaves the low box and reaches the high one at once
		try {
			Host.Tap("up");
			Host.Step();
		} finally { Host.FrameTime = frame; }
		Assert.False(player.isDead);
		Assert.Same(high.transform, player.transform.parent);
		Assert.Equal(0.05f, player.transform.position.y, 4);
	}
}
