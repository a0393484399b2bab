using UnityEngine;
using Xunit;

/// <summary>The tk2d, iTween and Messenger replacements, seen through the game's scripts in the GameStart level.</summary>
public class LibraryTests : GameTest {
	static readonly Vector3 Start = new Vector3(0.001683425f, -0.5487206f, 0.9f);

	static void StartGame(bool tutorial = false) {
		if (!tutorial) PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Load("GameStart");
		Run(1);
		Press("Play");
		Run(2);
	}

	/// <summary>The player swims into dock 1's landing: GameManager takes the delivery and the player teleports.</summary>
	static Player DeliverToDock1() {
		StartGame();
		Player player = Get<Player>("Player");
		player.transform.position = GameObject.Find("Dock1 Landing").transform.position;
		Host.Step();
		Assert.True(player.isTeleporting);
		return player;
	}

	[Fact]
	public void DockFeedbackGrowsToFullSizeIn08SecondsThenResetFeedbackHidesAndLowersIt() {
		DeliverToDock1();
		Transform fb = GameObject.Find("DockFeedback1").transform;
		float y = fb.position.y;
		Assert.StartsWith("+ ", fb.GetComponent<tk2dTextMesh>().committedText);
		Run(0.1f);
		Assert.InRange(fb.localScale.x, 0.3f, 0.95f);
		Assert.Equal(fb.localScale.x, fb.localScale.y);
		Run(0.6f);
		Assert.InRange(fb.localScale.x, 0.99f, 1f);
		Assert.Equal(y, fb.position.y); // no move asked: the height stays while it grows
		Run(0.15f);
		Assert.Equal(new Vector3(0, 0, 1), fb.localScale);
		Assert.Equal(y - 0.1f, fb.position.y, 4);
	}

	[Fact]
	public void TeleportClipEndingRespawnsThePlayerAtTheStart() {
		Player player = DeliverToDock1();
		tk2dAnimatedSprite anim = player.spriteAnim;
		Assert.Equal("teleport", anim.CurrentClipName);
		Run(0.5f);
		Assert.True(player.isTeleporting);
		Assert.NotEqual(Start, player.transform.position);
		Run(0.15f);
		Assert.False(player.isTeleporting);
		Assert.Equal(Start, player.transform.position);
		Assert.Equal("idle", anim.CurrentClipName);
		Assert.True(anim.isPlaying());
		Run(2);
		Assert.True(anim.isPlaying()); // idle loops
	}

	[Fact]
	public void DockTimerTweenWaitsItsTimeThenCallsFinishD1() {
		StartGame();
		Transform d1 = GameObject.Find("D1").transform;
		Vector3 at = d1.position;
		for (int i = 0; i < 40 * 60 && d1.localScale.x == 1; i++) Host.Step(); // the dock expires after 30 s
		Assert.True(d1.localScale.x < 1, "dock 1 never expired");
		int gone = -1; // the frame it shrank to nothing: 0.2 s on, when the timer's FinishD1 came and grows it back in 0.8 s
		for (int i = 0; i < 75; i++) {
			Host.Step();
			if (gone < 0 && d1.localScale.x == 0) gone = i;
			Assert.Equal(at, d1.position); // the timer tween is given no place to go
		}
		Assert.InRange(gone, 10, 12);
		Assert.Equal(new Vector3(1, 1, 1), d1.localScale);
	}

	[Fact]
	public void TutorialTapsReachHowToAndItsFourthStepSwitchesSwipingOn() {
		StartGame(tutorial: true);
		Player player = Get<Player>("Player");
		GameObject you = GameObject.Find("YouText"), dodge = GameObject.Find("DodgeText");
		Assert.True(you.renderer.enabled);
		Host.Tap("up");
		Run(0.5f);
		Assert.Equal(0, player.Row); // SwipeEnable false: keys are ignored
		Host.Tap("space");
		Run(0.3f);
		Assert.False(you.renderer.enabled);
		Assert.True(dodge.renderer.enabled);
		for (int i = 0; i < 3; i++) { Host.Tap("space"); Run(0.3f); }
		Assert.True(GameObject.Find("SwipeText").renderer.enabled);
		Host.Tap("up");
		Run(0.5f);
		Assert.Equal(1, player.Row);
	}
}
