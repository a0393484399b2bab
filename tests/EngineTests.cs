using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The river's logs and a voice line that waits out a pause, in the GameStart level.</summary>
public class EngineTests : GameTest {
	static GameObject[] Logs() { return Host.AllObjects.Where(o => o.name == "RiverLog(Clone)").ToArray(); }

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
		StartGame(2);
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
}
