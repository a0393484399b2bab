using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's part: loads the first level, then reads typed commands, one a line, and runs frames at 1/60 s.
/// Debug.Log lines, sounds, URLs, analytics and script exceptions are printed by the engine stand-in as they happen.
/// </summary>
public static class Program {

	const string Help = "commands: press NAME | up | down | left | right | space | back | swipe up|down|left|right | wait SECONDS | look | quit";

	public static int Main(string[] args) {
		string level = args.Length > 0 ? args[0] : "Splash";
		Host.PrefsFile = "PlayerPrefs.txt";
		Levels.Install();
		if (!Host.LoadLevel(level)) {
			Console.WriteLine("levels: Splash, Game, GameStart, GameiPhone, GameStartiPhone, GameOver");
			return 1;
		}
		Host.Step();
		Host.ApplicationFocus(true); // the app has the device's focus once it has started
		bool echo = Console.IsInputRedirected;
		if (!echo) Console.WriteLine(Help);

		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (echo) Console.WriteLine("> " + line);
			if (!Run(line)) break;
			if (Host.QuitRequested) return 0;
		}
		Quit();
		return 0;
	}

	static void Quit() {
		if (!Host.QuitRequested) Application.Quit();
	}

	/// <summary>Runs one command; false ends the program.</summary>
	public static bool Run(string line) {
		string[] words = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		string cmd = words[0].ToLowerInvariant();
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (cmd) {
		case "press":
			if (arg.Length == 0) { Console.WriteLine("press what?"); break; }
			if (!Levels.Press(arg)) Console.WriteLine("no button named " + arg + " on screen");
			Host.Step();
			break;
		case "up": case "down": case "left": case "right": case "space":
			Key(cmd);
			break;
		case "back":
			Key("escape");
			break;
		case "swipe":
			Swipe(arg.ToLowerInvariant());
			break;
		case "wait":
			float seconds;
			if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0) {
				Console.WriteLine("wait how long? (seconds, e.g. wait 2.5)");
				break;
			}
			Host.Run(seconds);
			break;
		case "look":
			Console.WriteLine(Levels.Look());
			break;
		case "quit":
			Quit();
			return false;
		case "help":
			Console.WriteLine(Help);
			break;
		default:
			Console.WriteLine("unknown command: " + line + "\n" + Help);
			break;
		}
		return true;
	}

	/// <summary>Holds the key for exactly one frame, then lets one more frame pass (the key is up then).</summary>
	static void Key(string key) {
		Host.Tap(key);
		Host.Step();
		Host.Step();
	}

	/// <summary>A one-finger swipe of 80 px from the screen's middle over five frames: Began, Moved past Player's 37 px, then Ended.</summary>
	static void Swipe(string dir) {
		float dx = 0, dy = 0;
		switch (dir) {
		case "up": dy = 1; break;
		case "down": dy = -1; break;
		case "left": dx = -1; break;
		case "right": dx = 1; break;
		default: Console.WriteLine("swipe up, down, left or right"); return;
		}
		float[] steps = { 0, 20, 50, 80, 80 };
		for (int i = 0; i < steps.Length; i++) {
			Touch t = new Touch();
			t.fingerId = 0;
			t.phase = i == 0 ? TouchPhase.Began : i == steps.Length - 1 ? TouchPhase.Ended : TouchPhase.Moved;
			t.position = new Vector2(Host.ScreenWidth / 2f + dx * steps[i], Host.ScreenHeight / 2f + dy * steps[i]);
			Host.Touches.Add(t);
			Host.Step();
		}
		Host.Step();
	}
}
