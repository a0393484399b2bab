/*
 * Plays the GameStart level through GameTest's helpers and checks the in-game clock: its text
 * counting down from 30, the red and white blink, particles and faster music under ten seconds,
 * and how Pause, Resume and Restart bank, freeze and reset the time. The expected texts fit a
 * clock that rounds up: 30 − 3.3 = 26.7 shows 27.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The in-game clock, Pause, Resume and Restart, through the GameStart level.</summary>
public class ClockTests : GameTest {
	static Color TimerColor() { return Get<tk2dTextMesh>("Timer").renderer.material.GetColor("_Color"); }
	/// <summary>
	/// True only when all three emitters, TimeParticles1 to 3, are emitting; NoTimeParticles needs
	/// all three off, so a mix fails both.
	/// </summary>
	static bool TimeParticles() { return Enumerable.Range(1, 3).All(i => Get<ParticleEmitter>("TimeParticles" + i).emit); }
	static bool NoTimeParticles() { return Enumerable.Range(1, 3).All(i => !Get<ParticleEmitter>("TimeParticles" + i).emit); }

	[Fact]
	public void ClockCountsDownWarnsUnderTenAndClearsWhenTimeIsAdded() {
		GameManager gm = StartGame(0);
		AudioSource music = Get<AudioSource>("SoundManager");
		Run(3.3f);
		Assert.Equal("27", Text("Timer"));
		Assert.Equal(1f, music.pitch);
		Assert.True(NoTimeParticles());

		Run(18);
		Assert.Equal("9", Text("Timer"));
		Assert.True(TimeParticles());
		Assert.Equal(1.6f, music.pitch);
		// Each loop polls in 0.1 s steps for at most 1 s, so the clock must blink red, then white,
		// then red within a second each.
		for (int i = 0; i < 10 && !TimerColor().Equals(Color.red); i++) Run(0.1f);
		Assert.Equal(Color.red, TimerColor());
		for (int i = 0; i < 10 && !TimerColor().Equals(Color.white); i++) Run(0.1f);
		Assert.Equal(Color.white, TimerColor());
		for (int i = 0; i < 10 && !TimerColor().Equals(Color.red); i++) Run(0.1f);
		Assert.Equal(Color.red, TimerColor());

		// Time banked while the clock shows red (as a delivery adds it) turns the clock white again.
		gm.Seconds += 20;
		Run(0.1f);
		Assert.True(int.Parse(Text("Timer")) > 10);
		Assert.Equal(Color.white, TimerColor());
		Run(1);
		Assert.Equal(Color.white, TimerColor());
		Assert.True(NoTimeParticles());
		Assert.Equal(1f, music.pitch);
		Assert.Equal(1, gm.audio.played.Count(c => c == "recordSound"));
	}

	[Fact]
	public void PauseBanksTimeAndFreezesResumeRestartsFromTheBank() {
		GameManager gm = StartGame(0);
		Run(5.2f);
		Assert.Equal("25", Text("Timer"));
		Press("Pause");
		Run(0.1f);
		// Pause does not freeze at once: 0.1 s after the press time still runs, yet the clock is
		// already banked at 25, and only by 0.3 s is timeScale 0.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(25, gm.Seconds);
		Assert.Equal(5, GameManager.totalTime);
		Run(0.2f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.False(Levels.OnScreen(GameObject.Find("Pause")));
		Assert.True(Levels.OnScreen(GameObject.Find("Resume")));
		Assert.True(Levels.OnScreen(GameObject.Find("Restart")));

		// With timeScale at 0, five seconds of frames leave the clock at 25.
		Run(5);
		Assert.Equal("25", Text("Timer"));
		Press("Resume");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Run(2.2f);
		Assert.Equal("23", Text("Timer"));
		Assert.True(Levels.OnScreen(GameObject.Find("Pause")));
		Assert.False(Levels.OnScreen(GameObject.Find("Resume")));
	}

	[Fact]
	public void RestartResumesAndStartsANewGame() {
		GameManager gm = StartGame(0);
		Run(21.3f);
		GameManager.Coins = 5;
		// At 22.3 s the clock is under ten, so the music has the fast 1.6 pitch that Restart has
		// to undo.
		Run(1);
		Assert.Equal(1.6f, Get<AudioSource>("SoundManager").pitch);
		Press("Pause");
		Run(0.3f);
		Press("Restart");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.True(gm.player.isResetting);
		Assert.Equal(1f, Get<AudioSource>("SoundManager").pitch);
		Assert.Equal(30, gm.Seconds);
		Assert.Equal(0, GameManager.Coins);
		Assert.Equal(0, GameManager.totalTime);
		Assert.Equal("0", Text("Score"));
		Run(2.2f);
		Assert.Equal("28", Text("Timer"));
		Assert.True(NoTimeParticles());
	}
}
