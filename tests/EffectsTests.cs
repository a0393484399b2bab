/*
 * Plays the GameStart level, and GameOver once, to check music per screen, pitch changes,
 * voice-line clip choices, particle bursts and small scene components: the FPS counter,
 * aspect-ratio boxing, Bruno's walk, Marvin, camera shake and tweens, the Kongregate bridge,
 * MessengerHelper and a swaying flag. Host's frame time, screen size and printed lines serve as
 * the knobs and readouts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Music, pitch and voice lines, particle effects and the small components (FPS, aspect ratio, Bruno, Marvin, camera, Kongregate, Messenger, pulse), through the GameStart level.</summary>
public class EffectsTests : GameTest {
	static AudioSource Music(string name) { return Get<AudioSource>(name); }
	static int Emits(string name) { return Get<ParticleEmitter>(name).emitCount; }

	/// <summary>
	/// Fails unless the named source is the only one of the four playing; the message names the
	/// source that broke it.
	/// </summary>
	static void Playing(string only) {
		foreach (string m in new[] { "MenuMusic", "SoundManager", "ScoreMusic", "HowToMusic" })
			Assert.True(Music(m).isPlaying == (m == only), m);
	}

	/// <summary>Banks the seconds that make the clock show s.</summary>
	static void ClockTo(int s) {
		// Adds the gap between the wanted and shown seconds, e.g. shown 27 and wanted 9 bank −18.
		Gm.Seconds += s - int.Parse(Text("Timer"));
		Run(0.1f);
	}

	static GameObject Drop(GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.position = GameObject.Find("Player").transform.position;
		Run(0.1f);
		return go;
	}

	[Fact]
	public void OneMusicPlaysForEachScreen() {
		Load("GameStart");
		Run(1);
		Playing("MenuMusic");
		Press("More");
		Run(1);
		Press("HowTo");
		Playing("HowToMusic");
		Run(2);
		Press("HowTo Menu");
		Run(2);
		Playing("MenuMusic");
		PlayerPrefs.SetInt("firstPlayNewv2", 1);
		Press("Play");
		Run(3);
		Playing("SoundManager");
	}

	[Fact]
	public void GameOverFadesTheGameMusicIntoScoreMusicAndConfetti() {
		StartGame(3);
		Gm.numLives = 1;
		Gm.Seconds = 0;
		Run(2);
		Assert.True(Gm.gameOver);
		Playing("ScoreMusic");
		Run(4);
		Assert.True(Music("SoundManager").volume < 0.3f);
		Assert.Equal(1, Emits("Confetti1"));
		Assert.Equal(1, Emits("Confetti6"));
	}

	[Fact]
	public void MolassesEndingWhileTheClockWarnsGoesBackToFast() {
		StartGame(3);
		// At nine seconds the clock warns with 1.6 pitch; molasses drops it to 0.6, and when
		// molasses ends the pitch goes back to 1.6 rather than 1.
		ClockTo(9);
		Drop(GameObject.Find("PlatformManager").GetComponent<PlatformManager>().MolassesPrefab);
		Assert.Equal(0.6f, Music("SoundManager").pitch);
		Run(5.5f);
		Assert.Equal(1.6f, Music("SoundManager").pitch);
	}

	[Theory]
	[InlineData("PlayVOStartGame", null, "LG1 LG2 LG3")]
	[InlineData("PlayVODead", null, "HAHA1 HAHA2 HAHA3 ARR1 ARR2 ARR3 ARR4 ARR5 RUM1 RUM2 LOST1 LOST2 WHERE1 WHERE2 OHMANDEATH1")]
	[InlineData("PlayVODelivery", true, "METUM1 METUM2 METUM3 METUM4 SHIVER1 SHIVER2 SHIVER3 SONG1 THANKYE1 THANKYE2 THANKYE3 SONG2 YIPEE1 ALRIGHTDELIVERY1 YOHO1 YOHO2 YOHO3 YOHO4 COINS1 COINS2")]
	[InlineData("PlayVODelivery", false, "METUM1 METUM2 METUM3 METUM4 SHIVER1 SHIVER2 SHIVER3 SONG1 THANKYE1 THANKYE2 THANKYE3 SONG2 YIPEE1 ALRIGHTDELIVERY1 YOHO1 YOHO2 YOHO3 YOHO4 TIMING1 TIMING2")]
	[InlineData("PlayVOGameOver", null, "OHNO1 OHMAN1")]
	[InlineData("PlayVOIce", null, "ICE1 ICE2 ICE3")]
	[InlineData("PlayVOCelebration", null, "ALRIGHTCEL1 ALRIGHTCEL2 ALRIGHTCEL3 WOHO1 WOHO2 WOHO3")]
	[InlineData("RandomCheer", null, "Cheer1 Cheer2")]
	public void VoicePicksEveryClipOfItsLineAndNoOther(string line, object arg, string clips) {
		Load("GameStart");
		AudioSource voice = Get<AudioSource>("VOICE");
		voice.played.Clear();
		// 400 sends must each play one clip, and the distinct clips must equal the listed set; the
		// largest line, 20 clips, gets about 20 tries each. PlayVODelivery's bool picks the COINS
		// or the TIMING pair.
		for (int i = 0; i < 400; i++)
			GameObject.Find("SoundManager").SendMessage(line, arg);
		Assert.Equal(400, voice.played.Count);
		Assert.Equal(clips.Split(' ').OrderBy(c => c), voice.played.Distinct().OrderBy(c => c));
	}

	[Fact]
	public void FpsShowsTheFrameRateEveryHalfSecond() {
		Load("GameStart");
		Run(0.6f);
		Assert.Equal("60.0 FPS", Text("FPS"));
		// The host runs at 60 fps until FrameTime changes; 1.1 s at 30 fps covers two half-second
		// refreshes.
		Host.FrameTime = 1f / 30f;
		Run(1.1f);
		Assert.Equal("30.0 FPS", Text("FPS"));
	}

	[Theory]
	[InlineData(480, 800, true)]
	[InlineData(800, 800, false)]
	public void AspectRatioBoxesTheCameraToTheMapAndMovesItsPanels(int w, int h, bool letterbox) {
		Host.ScreenWidth = w;
		Host.ScreenHeight = h;
		Load("GameStart");
		Camera cam = Get<Camera>("Main Camera");
		// 480×800 gives 0.6 / 0.695 ≈ 0.863, under 1, so the view is letterboxed to that height
		// from y ≈ 0.068; 800×800 gives ≈ 1.439, so it is pillarboxed to width ≈ 0.695 from x ≈
		// 0.153.
		float scale = (float)w / h / 0.695f;
		Rect r = cam.rect;
		if (letterbox) {
			Assert.Equal(new[] { 0f, (1 - scale) / 2, 1f, scale }, new[] { r.x, r.y, r.width, r.height });
			Assert.Equal(scale, GameObject.Find("Panel Top").transform.position.y, 4);
			Assert.Equal(-scale, GameObject.Find("Panel Bottom").transform.position.y, 4);
		} else {
			Assert.Equal(new[] { (1 - 1 / scale) / 2, 0f, 1 / scale, 1f }, new[] { r.x, r.y, r.width, r.height });
			Assert.Equal(cam.ViewportToWorldPoint(Vector3.zero).x, GameObject.Find("Panel Left").transform.position.x, 4);
			Assert.Equal(cam.ViewportToWorldPoint(new Vector3(1, 0, 0)).x, GameObject.Find("Panel Right").transform.position.x, 4);
		}
	}

	[Fact]
	public void BrunoWalksRightThenLeftForEver() {
		Load("GameStart");
		GameObject bruno = GameObject.Find("Bruno");
		Run(7.5f);
		// Bruno walks between x 0.075 and −0.1, eight seconds a leg, and his walking sprite is
		// hidden at the turn.
		Assert.Equal(0.075f, bruno.transform.position.x, 3);
		Assert.True(bruno.renderer.enabled && !GameObject.Find("Bruno Walk").renderer.enabled);
		Run(8);
		Assert.Equal(-0.1f, bruno.transform.position.x, 3);
		Run(8);
		Assert.Equal(0.075f, bruno.transform.position.x, 3);
	}

	[Fact]
	public void MarvinFollowsThePlayerOnlyWhileShown() {
		StartGame(3);
		Transform player = GameObject.Find("Player").transform;
		Marvin marvin = Get<Marvin>("Marvin");
		player.position = new Vector3(0.2f, -0.15f, player.position.z);
		Run(0.05f);
		Assert.True(marvin.renderer.enabled);
		// Marvin tracks the player's x to two places while shown; once disable() is called he
		// stays near 0.2 when the player moves to −0.2.
		Assert.Equal(player.position.x, marvin.transform.position.x, 2);
		marvin.disable();
		player.position = new Vector3(-0.2f, -0.15f, player.position.z);
		Run(0.05f);
		Assert.True(marvin.transform.position.x > 0.19f);
	}

	[Fact]
	public void CameraShakesAroundItsRestAndTweensZoomAndPan() {
		Load("GameStart");
		CameraShake cs = Get<CameraShake>("Main Camera");
		Camera cam = cs.camera;
		cs.cameraShake = true;
		Run(0.2f);
		Vector3 p = cs.transform.position;
		Assert.True(p.x != 0 && Mathf.Abs(p.x) <= 0.009f && Mathf.Abs(p.y) <= 0.009f);
		cs.StopShake();
		Assert.Equal(Vector3.zero.x, cs.transform.position.x);
		cs.ZoomIn();
		Run(2.5f);
		Assert.Equal(0.5f, cam.orthographicSize);
		cs.MoveX(1);
		cs.MoveY(-1);
		Run(2.1f);
		// With zoom at 0.5, MoveX(1) and MoveY(-1) end at half of 0.3992 and −0.5487206.
		Assert.Equal(0.5f * 0.3992f, cs.transform.position.x, 4);
		Assert.Equal(0.5f * -0.5487206f, cs.transform.position.y, 4);
		cs.ZoomOut();
		Run(2.5f);
		Assert.Equal(1f, cam.orthographicSize);
	}

	[Fact]
	public void KongregateAsksThePageThenSubmitsAfterItsCallback() {
		Load("GameStart");
		Assert.Null(GameObject.Find("Kongregate"));
		GameObject kong = new GameObject("Kong");
		kong.AddComponent<Kongregate>().isKongregateEnabled = true;
		Host.Step();
		// The bridge object is created by hand, and its name, Kong, is what the page script is
		// told to call back.
		Assert.True(Printed("eval: if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('Kong', 'OnKongregateAPILoaded');}"));
		kong.SendMessage("OnKongregateAPILoaded", "user");
		Kongregate.SubmitStatistic("Coins", 5);
		Assert.True(Printed("call: kongregate.stats.submit(Coins, 5)"));
		// After the callback, statistics go out as a call line; the object then survives loading
		// GameOver.
		Load("GameOver");
		Assert.NotNull(GameObject.Find("Kong"));
	}

	[Fact]
	public void MessengerHelperClearsListenersWhenDisabled() {
		Load("GameStart");
		int heard = 0;
		Messenger.AddListener("ping", () => heard++);
		Get<MessengerHelper>("MessengerHelper").enabled = false;
		Messenger.Broadcast("ping");
		Assert.Equal(0, heard);
	}

	[Fact]
	public void PulseScaleSwaysBetweenEightDegreesEachWay() {
		Load("GameStart");
		Transform flag = GameObject.Find("Flag").transform;
		float min = 0, max = 0;
		for (int i = 0; i < 60; i++) {
			Run(0.1f);
			// eulerAngles.z lies in 0 to 360, so angles over 180 are shifted down to read as
			// negative tilts; 60 samples over 6 s must reach −8 and 8 to one place.
			float z = flag.rotation.eulerAngles.z;
			if (z > 180) z -= 360;
			min = System.Math.Min(min, z);
			max = System.Math.Max(max, z);
		}
		Assert.Equal(-8f, min, 1);
		Assert.Equal(8f, max, 1);
	}
}
