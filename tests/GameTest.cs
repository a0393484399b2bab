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

	protected static void Load(string level) { Host.LoadLevel(level); Host.Step(); }
	protected static void Run(float seconds) { Host.Run(seconds); }
	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	protected static bool Printed(string text) { return Host.Lines.Any(l => l.Contains(text)); }
	protected static void Press(string name) { Assert.True(Levels.Press(name), "no button " + name); Host.Step(); }
}
