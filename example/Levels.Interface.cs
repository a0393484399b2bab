using System.Reflection;
using UnityEngine;

/// <summary>
/// GameStart's interface: GameManager and the screens around the river (main menu, tutorial, credits,
/// HUD, pause, score screen, achievement banner), the sound and voice managers and GREE.
/// Runs after BuildGameStartField (Levels.Field.cs) and wires GameManager to its objects by name.
/// World units: the camera shows about x -0.6..0.6 and y -1..1 (480x800 portrait); the x and y
/// values below are the scripts' own on- and off-screen tween targets, so each panel starts off screen.
///
/// Objects (what the scripts Find by name, then the buttons; a button sends its message to the named object):
///   GameManager (GameManager, AudioSource)
///   MainMenu (MainMenu, AudioSource): Title, Play (+ Play Particles), More, Back, Leaderboard, Achievements,
///     HowTo, Credits, Facebook, Survey           -> MainMenu: StartGame, MorePressed, BackPressed, showLeaderboard,
///                                                   showAchievements, HowToPressed, CreditsButtonPressed, FacebookButton, showSurvey
///   HowTo (HowTo, AudioSource): HowTo Menu -> HowTo: MenuButtonPressed; TutorialBg with the tutorial texts
///     (YouText, DodgeText, PlatformsText, PiratesText, SwipeText, SwipeHoldText, GreatLogsText, GreatDeliverText, DidIt, HowToTitle),
///     HuckArrow, Hand, PirateArrows (p1..p5 arrows)
///   Credits (Credits, AudioSource): its scrolling lines; Credits Menu -> Credits: MenuButtonPressed; Credits Background
///   GUI (UI, AudioSource): ScoreArea (Timer, Score, Lives, Deliveries, Clock, LifeSaver, TimeParticles 1-3),
///     Pause -> GameManager: PauseButton, Resume -> ResumeButtonPressed, Restart -> RestartButtonPressed, Go (GO)
///   ScoreScreen (GameOverGUI, AudioSource): ScoreSection (Final Score, Final Time, Final Delivered, Final Coins, Final Best),
///     Leaderboard Panel (This week -> ThisWeekButtonPressed, All time -> AllTimeButtonPressed, Loading, Name1-4, Score1-4, ScoreNum4),
///     HighScoreBG (HSName1, HSScore1), Retry -> Retry, Score Menu -> MainMenu, NewHighScore (2 particles)
///   GameOver, TimeBonus (TimeBonusText, ItemsDeliveredText, CoinsCollectedText, TimePlayedText)
///   Confetti1..6, AchievementConfetti (Achievement: Achievement Confetti 1-6, AchievementTitle)
///   SoundManager (SoundManager; its AudioSource is GameMusic; MenuMusic, ScoreMusic, RiverSound, HowToMusic), VOICE, GREE
/// The panels that share a name with a button (MainMenu, HowTo, Credits) are made before the buttons, so Find returns the panel.
/// </summary>
public static partial class Levels {

	static void BuildGameStartInterface() {
		GameObject playerGo = GameObject.Find("Player");
		GameObject camGo = GameObject.Find("Main Camera");

		// ---- the scripted objects, first, in the order Find must see them ----
		GameObject gmGo = Obj("GameManager");
		GameManager gm = gmGo.AddComponent<GameManager>();
		GameObject menuGo = Obj("MainMenu");
		MainMenu menu = menuGo.AddComponent<MainMenu>();
		GameObject howToGo = Obj("HowTo");
		HowTo howTo = howToGo.AddComponent<HowTo>();
		GameObject creditsGo = Obj("Credits", null, 1.526769f, 0.2f);
		Credits credits = creditsGo.AddComponent<Credits>();
		GameObject guiGo = Obj("GUI");
		UI ui = guiGo.AddComponent<UI>();
		GameObject scoreGo = Obj("ScoreScreen");
		GameOverGUI gog = scoreGo.AddComponent<GameOverGUI>();
		GameObject soundGo = Obj("SoundManager");
		SoundManager sm = soundGo.AddComponent<SoundManager>();
		GameObject voiceGo = Obj("VOICE");
		VOICE voice = voiceGo.AddComponent<VOICE>();
		Obj("GREE").AddComponent<GREE>();
		foreach (GameObject go in new[] { gmGo, menuGo, howToGo, creditsGo, guiGo, scoreGo, voiceGo }) Audio(go);
		foreach (MonoBehaviour b in new MonoBehaviour[] { gm, menu, howTo, credits, ui, gog, voice }) Clips(b);

		// ---- GameManager: the field part's objects, its prefabs, the GUI ----
		Player player = playerGo.GetComponent<Player>();
		gm.player = player;
		player.gm = gm;
		BindField(gm);
		gm.ui = guiGo;
		gm.gameoverPrefab = Prefab("GameOverPrefab", 0.8f, 0.2f);
		gm.timebonusPrefab = Prefab("TimeBonusPrefab", 0.8f, 0.5f);
		gm.feedbackPrefab = Prefab("FeedbackPrefab", 0.1f, 0.03f);
		gm.feedbackPrefab.AddComponent<tk2dTextMesh>();
		// gm.wee (a TextMesh) is read nowhere; left empty as in a scene that never set it.

		// ---- main menu (MainMenu tweens Title and More/Back locally, the rest in world x) ----
		menu.camera = camGo.GetComponent<Camera>();
		menu.Title = Obj("Title", menuGo, -1.254057f, 1.705404f);
		Sprite(menu.Title, 0.9f, 0.4f);
		menu.Play = Button("Play", menuGo, menuGo, "StartGame", 1.1306798f, -0.45f).gameObject;
		Particles("Play Particles", menu.Play, 1.1306798f, -0.45f);
		menu.MoreButton = Button("More", menuGo, menuGo, "MorePressed", 1.176196f, 0.8554636f).gameObject;
		menu.BackButton = Button("Back", menuGo, menuGo, "BackPressed", 1.176196f, 0.8554636f).gameObject;
		menu.Leaderboard = Button("Leaderboard", menuGo, menuGo, "showLeaderboard", -1.322359f, 0.45f).gameObject;
		menu.Achievements = Button("Achievements", menuGo, menuGo, "showAchievements", -1.341908f, 0.25f).gameObject;
		menu.HowTo = Button("HowTo", menuGo, menuGo, "HowToPressed", -1.332814f, 0.05f).gameObject;
		menu.Credits = Button("Credits", menuGo, menuGo, "CreditsButtonPressed", -1.3658608f, -0.15f).gameObject;
		menu.Facebook = Button("Facebook", menuGo, menuGo, "FacebookButton", -1.322359f, -0.35f).gameObject;
		menu.SurveyButton = Button("Survey", menuGo, menuGo, "showSurvey", -1.016777f, -0.55f).gameObject;

		// ---- tutorial: the panel slides to x 0 and bobs in local y; its texts are shown one at a time ----
		howTo.MenuButton = Button("HowTo Menu", howToGo, howToGo, "MenuButtonPressed", -1.09f, 0.88f).gameObject;
		howTo.TutorialBg = Obj("TutorialBg", howToGo, -1.533409f, 0.3772016f);
		Sprite(howTo.TutorialBg, 1.1f, 0.3f);
		howTo.YouText = HiddenText("YouText", howTo.TutorialBg, "This is you!");
		howTo.DodgeText = HiddenText("DodgeText", howTo.TutorialBg, "Dodge the ships");
		howTo.PlatformsText = HiddenText("PlatformsText", howTo.TutorialBg, "Hop on the platforms");
		howTo.PiratesText = HiddenText("PiratesText", howTo.TutorialBg, "The pirates wait at the docks");
		howTo.SwipeText = HiddenText("SwipeText", howTo.TutorialBg, "Swipe to move");
		howTo.SwipeHoldText = HiddenText("SwipeHoldText", howTo.TutorialBg, "Swipe and hold to keep moving");
		howTo.GreatLogsText = HiddenText("GreatLogsText", howTo.TutorialBg, "Great! Ride the logs");
		howTo.GreatDeliverText = HiddenText("GreatDeliverText", howTo.TutorialBg, "Great! Now deliver to a dock");
		howTo.DidIt = HiddenText("DidIt", howTo.TutorialBg, "You did it!");
		howTo.Text = HiddenText("HowToTitle", howTo.TutorialBg, "How to play");
		howTo.HuckArrow = Obj("HuckArrow", howToGo, 0, -0.47f);
		Sprite(howTo.HuckArrow, 0.1f, 0.1f).enabled = false;
		howTo.Hand = Obj("Hand", howToGo, 1.03f, -0.3f);
		Sprite(howTo.Hand, 0.15f, 0.15f);
		howTo.PirateArrows = Obj("PirateArrows", howToGo, -1.421654f, 0);
		for (int i = 1; i <= 5; i++) {
			GameObject a = Obj("p" + i + "arrows", howTo.PirateArrows, -1.421654f - 0.4f + 0.2f * (i - 1), 0.38f);
			Sprite(a, 0.06f, 0.06f);
			Set(howTo, "p" + i + "arrows", a);
		}

		// ---- credits: the lines scroll left from x 1.53; the menu button and background stay put ----
		Text("CreditsTitle", creditsGo, "Credits", 1.526769f, 0.4f);
		Text("CreditsLine", creditsGo, "Thanks for playing!", 1.526769f, 0.2f);
		credits.MenuButton = Button("Credits Menu", null, creditsGo, "MenuButtonPressed", -1.09f, 0.88f).gameObject;
		credits.Background = Obj("Credits Background", null, 0, 0, 0.8995361f);
		Sprite(credits.Background, 1.2f, 2f);

		// ---- HUD: ScoreArea slides from y 0.25 to -0.01, Pause from -1.31 to -0.9, Go from -1 up to -0.74 ----
		GameObject area = Obj("ScoreArea", guiGo, 0, 0.25f);
		ui.Timer = Text("Timer", area, "30", -0.4f, 1.15f);
		ui.Score = Text("Score", area, "0", 0, 1.15f);
		ui.Lives = Text("Lives", area, "3", 0.3f, 1.15f);
		ui.Deliveries = Text("Deliveries", area, "0", 0.45f, 1.15f);
		ui.ClockObject = Obj("Clock", area, -0.5f, 1.15f);
		Sprite(ui.ClockObject, 0.08f, 0.08f);
		ui.LifeSaver = Obj("LifeSaver", area, 0.22f, 1.15f);
		Sprite(ui.LifeSaver, 0.08f, 0.08f);
		ui.ScoreArea = area;
		ui.TimeParticles = Obj("TimeParticles", area, -0.4f, 1.15f);
		for (int i = 1; i <= 3; i++) Particles("TimeParticles" + i, ui.TimeParticles, -0.4f, 1.15f);
		ui.pause = Button("Pause", guiGo, gmGo, "PauseButton", -0.45f, -1.31f).gameObject;
		Button("Resume", guiGo, gmGo, "ResumeButtonPressed", -0.9808512f, -1.408669f);
		Button("Restart", guiGo, gmGo, "RestartButtonPressed", -0.9808512f, -1.408669f);
		GameObject goSign = Obj("Go", guiGo, 0, -1f);
		ui.GO = Text("GO", goSign, "GO!", 0, -1f).gameObject;
		ui.GO.transform.localScale = new Vector3(0, 0, 1);

		// ---- score screen: panels slide down from y 1.86 to 0.3, ScoreSection up from -0.77 to -0.16, Retry/Menu in from the sides ----
		gog.ScoreSection = Obj("ScoreSection", scoreGo, 0, -0.7702044f);
		gog.Score = Text("Final Score", gog.ScoreSection, "0", 0, -1.05f);
		gog.Timer = Text("Final Time", gog.ScoreSection, "", -0.3f, -1.12f);
		gog.Delivered = Text("Final Delivered", gog.ScoreSection, "", 0, -1.12f);
		gog.Coins = Text("Final Coins", gog.ScoreSection, "", 0.3f, -1.12f);
		gog.HighScore = Text("Final Best", gog.ScoreSection, "", 0, -1.19f);
		GameObject board = Obj("Leaderboard Panel", scoreGo, 0, 1.86f);
		Sprite(board, 1f, 0.8f);
		gog.Leaderboard = board;
		gog.ThisWeek = Button("This week", board, scoreGo, "ThisWeekButtonPressed", -0.25f, 2.2f).gameObject;
		Tk2dSprite(gog.ThisWeek, "This_Week_Button", "This_Week_Button_Un");
		gog.AllTime = Button("All time", board, scoreGo, "AllTimeButtonPressed", 0.25f, 2.2f).gameObject;
		Tk2dSprite(gog.AllTime, "All_Time_Button", "All_Time_Button_Un");
		gog.Loading = Text("Loading", board, "Loading...", 0, 1.86f);
		gog.Loading.renderer.enabled = false;
		for (int i = 1; i <= 4; i++) {
			Set(gog, "Name" + i, HiddenTextMesh("Name" + i, board, "", -0.2f, 2.1f - 0.1f * i));
			Set(gog, "Score" + i, HiddenTextMesh("Score" + i, board, "", 0.3f, 2.1f - 0.1f * i));
		}
		gog.ScoreNum4 = Text("ScoreNum4", board, "4", -0.4f, 1.7f);
		gog.HighScoreBG = Obj("HighScoreBG", scoreGo, 0, 1.86f);
		Sprite(gog.HighScoreBG, 1f, 0.4f);
		gog.HSName1 = Text("HSName1", gog.HighScoreBG, "", -0.2f, 1.86f);
		gog.HSScore1 = Text("HSScore1", gog.HighScoreBG, "", 0.3f, 1.86f);
		gog.RetryButton = Button("Retry", scoreGo, scoreGo, "Retry", 1.102085f, -0.75f).gameObject;
		Particles("Retry Particles", gog.RetryButton, 1.102085f, -0.75f);
		gog.MenuButton = Button("Score Menu", scoreGo, scoreGo, "MainMenu", -1.027043f, -0.75f).gameObject;
		gog.NewHighScore = Obj("NewHighScore", scoreGo, -1.364179f, 0.65f);
		Sprite(gog.NewHighScore, 0.5f, 0.1f);
		Particles("NewHighScore Particles 1", gog.NewHighScore, -1.5f, 0.65f);
		Particles("NewHighScore Particles 2", gog.NewHighScore, -1.25f, 0.65f);

		// ---- game over sign and time bonus frame (slides in to x 0, then out to 1.9) ----
		Sprite(Obj("GameOver", null, 0, 0.55f), 0.8f, 0.2f);
		GameObject bonus = Obj("TimeBonus", null, -1.9f, 0.1f);
		Sprite(bonus, 0.9f, 0.5f);
		Text("ItemsDeliveredText", bonus, "", -1.75f, 0.25f);
		Text("CoinsCollectedText", bonus, "", -1.75f, 0.15f);
		Text("TimePlayedText", bonus, "", -1.75f, 0.05f);
		Text("TimeBonusText", bonus, "", -1.75f, -0.05f);

		// ---- confetti and the achievement banner (title flies in to x 0 and out to -1.44) ----
		for (int i = 1; i <= 6; i++) Particles("Confetti" + i, null, -0.5f + 0.2f * (i - 1), 1.05f);
		GameObject achGo = Obj("AchievementConfetti");
		Achievement ach = achGo.AddComponent<Achievement>();
		for (int i = 1; i <= 6; i++) Set(ach, "pe" + i, Particles("Achievement Confetti " + i, achGo, -0.5f + 0.2f * (i - 1), 1.05f));
		ach.title = Obj("AchievementTitle", achGo, -1.44f, 0.3f);
		Sprite(ach.title, 0.8f, 0.2f);
		ach.title.transform.localScale = new Vector3(0, 0, 1);

		// ---- sound: SoundManager pitches and fades its own AudioSource, the game music ----
		MusicSources(sm);
		sm.gm = gmGo;
		sm.v = voice;
	}

	// ---- small builders for this part ----

	/// <summary>Fills each AudioClip field the inspector would hold with a clip named as the field.</summary>
	static void Clips(MonoBehaviour b) {
		foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(AudioClip) && f.GetValue(b) == null) f.SetValue(b, Clip(f.Name));
	}

	/// <summary>Gives a game manager the field part's managers, docks, dock icons and texts.</summary>
	static void BindField(MonoBehaviour manager) {
		Set(manager, "os", GameObject.Find("ObstacleManager").GetComponent<ObstacleManager>());
		Set(manager, "pm", GameObject.Find("PlatformManager").GetComponent<PlatformManager>());
		for (int i = 1; i <= 5; i++) {
			Set(manager, "D" + i, GameObject.Find("D" + i));
			Set(manager, "D" + i + "Text", GameObject.Find("D" + i + "Text"));
			Set(manager, "Dock" + i, GameObject.Find("Dock" + i).GetComponent<tk2dSprite>());
			Set(manager, "Dock" + i + "Text", GameObject.Find("Dock" + i + "Text").GetComponent<tk2dTextMesh>());
		}
	}

	/// <summary>Sets a script's field by name: the numbered inspector ones (D1..D5, pe1..pe6, Name1..Name4), or a private one a test sets.</summary>
	public static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>SoundManager's own AudioSource is the game music; the other music plays from sources of their own. The river sounds from the level's start, as the scene's source plays by itself.</summary>
	static void MusicSources(SoundManager sm) {
		sm.GameMusic = Music(sm.gameObject, "GameMusic");
		sm.MenuMusic = Music(Obj("MenuMusic", sm.gameObject), "MenuMusic");
		sm.ScoreMusic = Music(Obj("ScoreMusic", sm.gameObject), "ScoreMusic");
		sm.RiverSound = Music(Obj("RiverSound", sm.gameObject), "RiverSound");
		sm.RiverSound.Play();
		sm.HowToMusic = Music(Obj("HowToMusic", sm.gameObject), "HowToMusic");
	}

	static AudioSource Music(GameObject go, string clip) {
		AudioSource a = Audio(go);
		a.clip = Clip(clip);
		return a;
	}

	static GameObject Prefab(string name, float w, float h) {
		GameObject go = Obj(name);
		Sprite(go, w, h);
		return Prefab(go);
	}

	/// <summary>A text the tutorial shows by enabling its renderer; hidden until then.</summary>
	static GameObject HiddenText(string name, GameObject parent, string text) {
		return HiddenTextMesh(name, parent, text, parent.transform.position.x, parent.transform.position.y).gameObject;
	}

	static tk2dTextMesh HiddenTextMesh(string name, GameObject parent, string text, float x, float y) {
		tk2dTextMesh t = Text(name, parent, text, x, y);
		t.renderer.enabled = false;
		return t;
	}
}
