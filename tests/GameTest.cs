using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine stand-in afresh and builds its levels through the example's level builder.
/// </summary>
public abstract class GameTest : IDisposable {
	protected GameTest() {
		Host.Reset();
		Host.Output = null;
		Host.Seed(7);
		Messenger.Cleanup();
		Gree.Authorizer.authorized = false;
		Gree.Achievement.held.Clear();
		Gree.Leaderboard.held.Clear();
		Levels.Install();
	}

	/// <summary>The engine stand-in only counts a script's exception, so every test ends by checking that none came.</summary>
	public void Dispose() {
		Assert.True(Host.Errors.Count == 0, Host.Errors.Count + " script errors:\n" + string.Join("\n", Host.Errors.Take(3)));
	}

	protected static GameManager Gm { get { return Get<GameManager>("GameManager"); } }

	protected static void Load(string level) { Host.LoadLevel(level); Host.Step(); }
	protected static void Run(float seconds) { Host.Run(seconds); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<tk2dTextMesh>(name).committedText; }
	protected static bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }
	protected static bool Printed(string text) { return Host.Lines.Any(l => l.Contains(text)); }
	protected static void Press(string name) { Assert.True(Levels.Press(name), "no button " + name); Host.Step(); }

	/// <summary>Plays GameStart from its menu's Play button and runs on the given seconds: the real game, or the tutorial first when asked.</summary>
	protected static GameManager StartGame(float seconds, bool tutorial = false) {
		if (!tutorial)
			PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		Press("Play");
		Run(seconds);
		Assert.Equal(tutorial ? GameManager.HOW_TO : GameManager.GAME, Gm.GAME_STATE);
		return Gm;
	}

	/// <summary>Runs frame by frame until done() holds; false if the time runs out first.</summary>
	protected static bool RunUntil(Func<bool> done, float seconds) {
		float end = Time.time + seconds;
		while (!done()) {
			if (Time.time > end)
				return false;
			Host.Step();
		}
		return true;
	}

	/// <summary>Taps the key, times over, each time letting 0.2 s pass (a hop's length).</summary>
	protected static void Key(string key, int times = 1) {
		for (int i = 0; i < times; i++) {
			Host.Tap(key);
			Run(0.2f);
		}
	}
}
