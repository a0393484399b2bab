using UnityEngine;

/// <summary>
/// The title levels and the older iPhone flow: Splash, Game (the title), GameiPhone (the iPhone title),
/// GameOver (its frame and continue button) and GameStartiPhone (the iPhone game on GameStart's river).
/// Each title button is named after the script it sits on and sends that script StartGame:
///   Game -> Game, GameiPhone -> GameiPhone, GameOver -> ContinueButton;
///   GameStartiPhone: InstructionsButton -> GameManageriPhone: setInstructions (starts the clock).
/// </summary>
public static partial class Levels {

	static void BuildSplash() {
		GameObject splash = Obj("Splash");
		Sprite(splash, 1.2f, 2f);
		splash.AddComponent<Splash>();
	}

	/// <summary>The title: the button grows in and pulses; a press slides it out, fades the music and loads GameStart.</summary>
	static void BuildGame() {
		Game game = TitleButton("Game").AddComponent<Game>();
		game.buttonSound = Clip("buttonSound");
		game.background = TitleBackground();
		game.audioManager = TitleMusic();
		game.Loading = TitleLoading();
	}

	/// <summary>The iPhone title: as Game, but the background and the Loading sign move too, and it loads GameStartiPhone.</summary>
	static void BuildGameiPhone() {
		GameiPhone game = TitleButton("GameiPhone").AddComponent<GameiPhone>();
		game.buttonSound = Clip("buttonSound");
		game.background = TitleBackground();
		game.audioManager = TitleMusic();
		game.Loading = TitleLoading();
	}

	/// <summary>The frame slides down into place; its continue button loads GameStart 1 s after a press.</summary>
	static void BuildGameOver() {
		GameObject frame = Obj("GameOverFrame", null, 0, 1.2f);
		Sprite(frame, 1f, 1.2f);
		frame.AddComponent<GameOverFrame>();
		tk2dButton b = Button("ContinueButton", frame, null, "StartGame", 0, 0.9f);
		b.targetObject = b.gameObject;
		Audio(b.gameObject);
		b.gameObject.AddComponent<ContinueButton>().buttonSound = Clip("buttonSound");
	}

	/// <summary>
	/// The iPhone game on GameStart's river: GameManageriPhone runs the clock, lives, score and docks;
	/// the GameManager that Player, Instructions and the field's managers read is there but disabled.
	/// The instructions' button starts the clock (the first time; later rounds start it at once).
	/// </summary>
	static void BuildGameStartiPhone() {
		BuildGameStartField();

		// GameManager: found by name by the managers, pools, logs and coins; never started here
		GameObject gmGo = Obj("GameManager");
		GameManager gm = gmGo.AddComponent<GameManager>();
		gm.enabled = false;
		Player player = GameObject.Find("Player").GetComponent<Player>();
		player.gm = gm;

		// SoundManager (Player, logs and particles find it) and the VOICE it finds
		GameObject soundGo = Obj("SoundManager");
		SoundManager sm = soundGo.AddComponent<SoundManager>();
		MusicSources(sm);
		sm.gm = gmGo;
		GameObject voiceGo = Obj("VOICE");
		Audio(voiceGo);
		sm.v = voiceGo.AddComponent<VOICE>();
		Clips(sm.v);

		// the HUD GameManageriPhone writes: clock, score, lives
		GameObject guiGo = Obj("GUI");
		UI ui = guiGo.AddComponent<UI>();
		Audio(guiGo);
		ui.Timer = Text("Timer", guiGo, "60", -0.4f, 0.9f);
		ui.Score = Text("Score", guiGo, "0", 0, 0.9f);
		ui.Lives = Text("Lives", guiGo, "3", 0.3f, 0.9f);

		// GameManageriPhone with the docks, their texts, the red warning, the managers and the player
		GameObject iGo = Obj("GameManageriPhone");
		GameManageriPhone gmi = iGo.AddComponent<GameManageriPhone>();
		Audio(iGo);
		Clips(gmi);
		gmi.ui = guiGo;
		gmi.player = player;
		BindField(gmi);
		gmi.RedObject = Obj("RedWarning", null, 0, 0, -0.5f);
		Sprite(gmi.RedObject, 1.2f, 2f);
		gmi.RedWarning = Tk2dSprite(gmi.RedObject, "RedWarning");

		// the instructions panel and its button, which starts GameManageriPhone's clock
		GameObject instrGo = Obj("Instructions", null, 0, 0.1f, -0.6f);
		Sprite(instrGo, 1f, 0.8f);
		Instructions instr = instrGo.AddComponent<Instructions>();
		instr.gm = gmGo;
		instr.buttonSound = Clip("buttonSound");
		instr.button = Button("InstructionsButton", instrGo, iGo, "setInstructions", 0, -0.2f).gameObject;
	}

	// ---- the title's pieces ----

	/// <summary>A tk2d button that sends StartGame to its own object, with the AudioSource its script plays the press on.</summary>
	static GameObject TitleButton(string name) {
		tk2dButton b = Button(name, null, null, "StartGame", 0, -0.3f);
		b.targetObject = b.gameObject;
		Audio(b.gameObject);
		return b.gameObject;
	}

	static GameObject TitleBackground() {
		GameObject bg = Obj("Background", null, 0, 0, 1);
		Sprite(bg, 1.2f, 2f);
		return bg;
	}

	/// <summary>The audio manager: the title music, which the press fades out.</summary>
	static GameObject TitleMusic() {
		GameObject am = Obj("AudioManager");
		AudioSource a = Music(am, "TitleMusic");
		a.Play();
		return am;
	}

	static GameObject TitleLoading() {
		GameObject loading = Obj("Loading", null, 0, -0.75f);
		Sprite(loading, 0.4f, 0.1f);
		return loading;
	}
}
