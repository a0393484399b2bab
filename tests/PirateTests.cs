/*
 * Drives the five docks' pirates through GameManager's per-dock deadline fields, which DockLeft
 * rewrites by name, and reads each pirate's clip. Near the deadline a pirate jumps; expiry, a
 * delivery or a restart bring him back to idle at his own place.
 */
using UnityEngine;
using Xunit;

public class PirateTests : GameTest {
	// Sets how long a dock has left: the time GameManager's Update reads for it.
	static void DockLeft(int dock, float seconds) { Levels.Set(Gm, "Dock" + dock + "Time", Time.time + seconds); }

	[Fact]
	public void ADockRunningOutMakesItsPirateJumpThenStandIdle() {
		StartGame(1);
		tk2dAnimatedSprite pirate = Get<tk2dAnimatedSprite>("Pirate1");
		Vector3 place = pirate.transform.position;
		Assert.Equal("idle", pirate.CurrentClipName);
		// Idle with 5.2 s left but jumping with 4.7 s left, so the jump starts between those
		// times; Pirate2 is unaffected.
		DockLeft(1, 5.5f);
		Run(0.3f);
		Assert.Equal("idle", pirate.CurrentClipName);
		Run(0.5f);
		Assert.Equal("jump", pirate.CurrentClipName);
		Assert.Equal("idle", Get<tk2dAnimatedSprite>("Pirate2").CurrentClipName);
		Run(5f);
		Assert.True(Printed("sound: expiredSound"));
		Assert.Equal("idle", pirate.CurrentClipName);
		Assert.Equal(place, pirate.transform.position);
		// A multiplier renewing a jumping pirate's dock ends his jump.
		for (int d = 1; d <= 5; d++) DockLeft(d, 3f);
		Run(0.2f);
		// AddMultiplier returns a dock number, used here to pick that dock's pirate.
		tk2dAnimatedSprite boosted = Get<tk2dAnimatedSprite>("Pirate" + Gm.AddMultiplier(2));
		Assert.Equal("jump", boosted.CurrentClipName);
		Run(1f);
		Assert.Equal("idle", boosted.CurrentClipName);
	}

	[Fact]
	public void ADeliveryWalksItsPirateBackThenIdle() {
		StartGame(1);
		tk2dAnimatedSprite pirate = Get<tk2dAnimatedSprite>("Pirate2");
		Vector3 place = pirate.transform.position;
		DockLeft(2, 3f);
		Run(0.2f);
		Assert.Equal("jump", pirate.CurrentClipName);
		// Putting the player on the landing delivers. The pirate walks above his place, then idles
		// back on it.
		GameObject.Find("Player").transform.position = GameObject.Find("Dock2 Landing").transform.position;
		Run(0.3f);
		Assert.Equal("walk", pirate.CurrentClipName);
		Assert.True(pirate.transform.position.y > place.y);
		Run(1f);
		Assert.Equal("idle", pirate.CurrentClipName);
		Assert.Equal(place, pirate.transform.position);
	}

	[Fact]
	public void ARestartPutsAJumpingPirateBackToIdle() {
		StartGame(1);
		tk2dAnimatedSprite pirate = Get<tk2dAnimatedSprite>("Pirate3");
		DockLeft(3, 3f);
		Run(0.2f);
		Assert.Equal("jump", pirate.CurrentClipName);
		Press("Pause");
		Run(0.5f);
		// Restart must idle a pirate that was jumping, and he stays idle a second later.
		Press("Restart");
		Run(0.2f);
		Assert.Equal("idle", pirate.CurrentClipName);
		Run(1f);
		Assert.Equal("idle", pirate.CurrentClipName);
	}
}
