// Stands in for the Unity 4 engine's player loop: the host hook that loads levels, steps frames and gives input (used by the example and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static HashSet<long> touching = new HashSet<long>();
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
		static HashSet<string> previous = new HashSet<string>(), taps = new HashSet<string>();
		static bool loading, inFrame;
		static string pendingLevel;
		static float fixedTime;

		/// <summary>Builds the named level's objects; false when there is no such level.</summary>
		public static Func<string, bool> LevelBuilder;
		public static string CurrentLevel { get; private set; }
		public static float FrameTime = 1f / 60f;
		public static Action<string> Output = Console.WriteLine;
		public static readonly List<string> Lines = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static List<Touch> Touches = new List<Touch>();
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static int ScreenWidth = 480, ScreenHeight = 800;
		public static bool QuitRequested { get; private set; }

		public static string PrefsFile {
			get { return PlayerPrefs.file; }
			set { PlayerPrefs.file = value; PlayerPrefs.Load(); }
		}

		public static IEnumerable<GameObject> AllObjects { get { return objects.ToList(); } }

		public static void Seed(int seed) { Random.seed = seed; }

		public static void Print(string line) {
			Lines.Add(line);
			if (Output != null) Output(line);
		}

		// ---- input ----
		public static void KeyDown(string key) { held.Add(key); }
		public static void KeyUp(string key) { held.Remove(key); }
		/// <summary>Holds the key for exactly the next frame.</summary>
		public static void Tap(string key) { held.Add(key); taps.Add(key); }

		// ---- application events ----
		public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		public static void Quit() {
			if (QuitRequested) return;
			QuitRequested = true;
			Print("quit");
			Broadcast("OnApplicationQuit");
		}

		static void Broadcast(string message, params object[] args) {
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awoken)) Call(b, message, args);
		}

		// ---- levels and prefabs ----
		internal static void RequestLevel(string name) {
			if (inFrame) pendingLevel = name;
			else LoadLevel(name);
		}

		/// <summary>Ends the level's objects (not DontDestroyOnLoad ones) and builds the named level; false when there is no such level.</summary>
		public static bool LoadLevel(string name) {
			pendingLevel = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) DestroyNow(go);
			Time.sinceLoad = 0;
			CurrentLevel = name;
			loading = true;
			bool built = LevelBuilder != null && LevelBuilder(name);
			loading = false;
			if (!built) Print("no level named " + name);
			foreach (GameObject go in objects.ToList()) Activate(go);
			return built;
		}

		/// <summary>Makes the object and its children an asset: out of the scene, copied by Instantiate.</summary>
		public static void MakePrefab(GameObject go) {
			go.isAsset = true;
			objects.Remove(go);
			foreach (Transform child in go.transform) MakePrefab(child.gameObject);
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void Added(MonoBehaviour b) {
			if (!loading && b.gameObject.live) Wake(b);
		}

		static void Wake(MonoBehaviour b) {
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		/// <summary>Awake and OnEnable, once, for the behaviours of a hierarchy that has become active.</summary>
		internal static void Activate(GameObject go) {
			if (loading || !go.live) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) Wake(b);
			foreach (Transform child in go.transform) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go) {
			if (!go.live) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
				if (b.enabled && b.awoken) Call(b, "OnDisable");
				b.StopAllCoroutines();
			}
			foreach (Transform child in go.transform) Deactivate(child.gameObject);
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				Deactivate(go);
				foreach (Component c in go.components) c.destroyed = true;
				go.transform.Attach(null);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)obj;
			MonoBehaviour b = comp as MonoBehaviour;
			if (b != null) {
				if (b.enabled && b.awoken && b.gameObject.live) Call(b, "OnDisable");
				b.StopAllCoroutines();
			}
			comp.gameObject.components.Remove(comp);
			comp.destroyed = true;
		}

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo>();
				methods[type] = byName;
			}
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			byName[name] = m;
			return m;
		}

		internal static void Call(MonoBehaviour b, string name, params object[] args) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m != null) Invoke(b, m, m.GetParameters().Length == 0 ? null : args);
		}

		/// <summary>Calls a script method as the engine does: an exception is written out and counted, and the game goes on.</summary>
		internal static void Invoke(MonoBehaviour b, MethodInfo m, object[] args) {
			try {
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			} catch (TargetInvocationException e) {
				Report(e.InnerException, b.GetType().Name + "." + m.Name);
			}
		}

		static void Report(Exception e, string where) {
			Errors.Add(e);
			string line = "exception in " + where + ": " + e.GetType().Name + ": " + e.Message;
			Lines.Add(line);
			Console.Error.WriteLine(line + Environment.NewLine + e.StackTrace);
		}

		// ---- coroutines ----
		internal class Routine {
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public readonly Coroutine handle = new Coroutine();
			public float resumeAt;
			public int frame = -1;
			public Coroutine waitFor;
			public Routine(IEnumerator e) { stack.Push(e); }
		}

		internal static void Advance(MonoBehaviour b, Routine r) {
			r.waitFor = null;
			r.resumeAt = 0;
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Report(e, b.GetType().Name + " coroutine");
					more = false;
					r.stack.Clear();
				}
				if (!more) {
					if (r.stack.Count > 0) r.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) r.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) r.waitFor = (Coroutine)y;
				// Any other yield (null, WaitForFixedUpdate or WaitForEndOfFrame alike) resumes at
				// the next frame's coroutine pass. Unity resumes the latter two after the fixed
				// step or at the end of the same frame.
				r.frame = Time.frameCount;
				return;
			}
			r.handle.done = true;
			b.routines.Remove(r);
		}

		// ---- the frame loop ----
		static IEnumerable<MonoBehaviour> Behaviours() {
			foreach (GameObject go in objects.ToList())
				if (go.live)
					foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
						yield return b;
		}

		/// <summary>Runs frames for that many seconds of frame time.</summary>
		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Step();
		}

		/// <summary>One frame: Start, Update, coroutines, FixedUpdate steps, triggers, then pending destroys.</summary>
		public static void Step() {
			inFrame = true;
			Time.frameCount++;
			// Every frame lasts exactly FrameTime scaled by timeScale, whereas Unity's deltaTime
			// follows the measured time between frames.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.sinceLoad += Time.deltaTime;
			down = new HashSet<string>(held.Except(previous));
			up = new HashSet<string>(previous.Except(held));
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.awoken && !b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours())
				if (b.enabled && b.started && !b.destroyed && b.gameObject.live) Call(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
				foreach (Routine r in b.routines.ToList())
					if (!b.destroyed && b.gameObject.live && r.frame != Time.frameCount && (r.waitFor == null || r.waitFor.done) && Time.time >= r.resumeAt)
						Advance(b, r);
			// Unity runs FixedUpdate before Update and coroutines, but here the fixed steps come
			// after both within the frame.
			float delta = Time.deltaTime;
			Time.deltaTime = Time.fixedDeltaTime;
			for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime - 1e-6f; fixedTime -= Time.fixedDeltaTime)
				foreach (MonoBehaviour b in Behaviours())
					if (b.enabled && b.started && !b.destroyed) Call(b, "FixedUpdate");
			Time.deltaTime = delta;
			Triggers();
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			previous = new HashSet<string>(held);
			held.ExceptWith(taps);
			taps.Clear();
			Touches.Clear();
			inFrame = false;
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		static void Triggers() {
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in objects.ToList())
				if (go.live) all.AddRange(go.GetComponents<Collider>().Where(c => c.enabled));
			Dictionary<int, Collider> byId = all.ToDictionary(c => c.id);
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Bounds a = boxes[i], b = boxes[j];
					// Only overlap in x and y is tested, and any two enabled colliders on
					// different objects qualify. Unity's physics also weighs z and sends trigger
					// messages only when the pair has a trigger and a rigidbody.
					if (all[i].gameObject != all[j].gameObject && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
						now.Add(Key(all[i], all[j]));
				}
			foreach (long k in now.Where(k => !touching.Contains(k)).ToList()) SendTrigger(byId, k, "OnTriggerEnter");
			foreach (long k in touching.Where(k => !now.Contains(k)).ToList()) SendTrigger(byId, k, "OnTriggerExit");
			touching = now;
		}

		internal static void Untouch(Collider c) {
			touching.RemoveWhere(k => (int)(k >> 32) == c.id || (int)(k & 0xffffffff) == c.id);
		}

		static long Key(Collider a, Collider b) {
			return a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
		}

		static void SendTrigger(Dictionary<int, Collider> byId, long key, string message) {
			Collider a, b;
			if (!byId.TryGetValue((int)(key >> 32), out a) || !byId.TryGetValue((int)(key & 0xffffffff), out b)) return;
			if (a.destroyed || b.destroyed || !a.enabled || !b.enabled || !a.gameObject.live || !b.gameObject.live) return;
			foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) if (m.enabled) Call(m, message, b);
			foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) if (m.enabled) Call(m, message, a);
		}

		/// <summary>Ends everything, DontDestroyOnLoad objects too, and starts time, input and storage afresh.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			touching.Clear();
			held.Clear();
			previous.Clear();
			taps.Clear();
			down.Clear();
			up.Clear();
			Touches.Clear();
			Lines.Clear();
			Errors.Clear();
			pendingLevel = null;
			CurrentLevel = null;
			QuitRequested = false;
			fixedTime = 0;
			FrameTime = 1f / 60f;
			ScreenWidth = 480;
			ScreenHeight = 800;
			Platform = RuntimePlatform.Android;
			Time.Reset();
			PlayerPrefs.file = null;
			PlayerPrefs.values.Clear();
			AudioListener.pause = false;
		}
	}
}
