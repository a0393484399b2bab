// Stands in for the Unity 4 engine's runtime services: time, input, application, screen, stored preferences, log, yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode { Escape = 27 }

	public sealed class Time {
		internal static float sinceLoad;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float timeSinceLevelLoad { get { return sinceLoad; } }
		/// <summary>
		/// Always 0.02 and has no setter. Unity starts at the same value but lets scripts change
		/// it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static int frameCount { get; internal set; }
		internal static void Reset() { time = deltaTime = sinceLoad = 0; frameCount = 0; timeScale = 1; }
	}

	public struct Touch {
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
	}

	public sealed class Input {
		public static Touch[] touches { get { return Host.Touches.ToArray(); } }
		public static bool GetKey(string name) { return Host.held.Contains(name); }
		public static bool GetKeyDown(string name) { return Host.down.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return Host.up.Contains(key.ToString().ToLowerInvariant()); }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal bool done; }
	public sealed class AsyncOperation : YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Level loads go through the host's level builder; what needs a device or a page is printed by the host.</summary>
	public sealed class Application {
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static void LoadLevel(string name) { Host.RequestLevel(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { Host.RequestLevel(levelName); return new AsyncOperation(); }
		public static void Quit() { Host.Quit(); }
		public static void OpenURL(string url) { Host.Print("url: " + url); }
		public static void ExternalEval(string script) { Host.Print("eval: " + script); }
		public static void ExternalCall(string functionName, params object[] args) {
			Host.Print("call: " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	public sealed class Screen {
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	/// <summary>The device's storage: a file the host names, one "key&lt;tab&gt;type&lt;tab&gt;value" a line; in memory where none is named.</summary>
	public sealed class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;

		internal static void Load() {
			values.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[p[0]] = p[1] == "f" ? (object)float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture) : int.Parse(p[2]);
		}

		static void Save() {
			if (file == null) return;
			File.WriteAllLines(file, values.Select(v => v.Key + "\t" + (v.Value is float ? "f\t" + ((float)v.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : "i\t" + v.Value)));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
		/// <summary>
		/// Every SetInt, SetFloat or DeleteKey rewrites the file at once, whereas Unity keeps
		/// changes in memory until PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { values[key] = value; Save(); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
	}

	public sealed class Debug {
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
	}
}
