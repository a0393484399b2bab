// Stands in for the iTween tweening library: a small working replacement written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Each tween is an iTween component on its target that removes itself when done.
public class iTween : MonoBehaviour {
	public enum EaseType { easeInSine, easeOutSine, easeInOutSine, linear, easeOutElastic }
	public enum NamedValueColor { _Color }

	Dictionary<string, object> args;
	string kind;
	bool local, started, done, fixedGoal;
	bool[] axes = new bool[3];
	int ease = -1; // -1: iTween's default curve (ease out expo)
	float time, delay, elapsed;
	Vector3 from, goal;
	Renderer[] renderers;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, "move", true); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, "scale", true); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", false); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "fade", false); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, "audio", false); }

	public static void ValueTo(GameObject target, Hashtable args) {
		object onUpdate = Get(args, "onupdate");
		// Value tweens only replace one that feeds the same onUpdate method.
		Launch(target, args, "value:" + (onUpdate == null ? "" : onUpdate.ToString().ToLowerInvariant()), false);
	}

	// Called every frame: moves the AudioSource a deltaTime/time share of the way to volume and pitch.
	public static void AudioUpdate(GameObject target, float volume, float pitch, float time) {
		AudioSource a = target.audio;
		if (a == null)
			return;
		float k = time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
		a.volume += (volume - a.volume) * k;
		a.pitch += (pitch - a.pitch) * k;
	}

	public static void Stop() {
		foreach (GameObject go in Host.AllObjects)
			foreach (iTween t in go.GetComponents<iTween>())
				t.End();
	}

	static object Get(Hashtable args, string key) {
		foreach (DictionaryEntry e in args)
			if (string.Equals(e.Key.ToString(), key, StringComparison.OrdinalIgnoreCase))
				return e.Value;
		return null;
	}

	static void Launch(GameObject target, Hashtable hash, string kind, bool isFrom) {
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = new Dictionary<string, object>();
		foreach (DictionaryEntry e in hash)
			t.args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// The duration comes only from time. iTween's speed argument is not read, and neither are
		// looptype, onstart or oncompleteparams, so each tween plays once and its completion
		// callback gets no argument.
		t.time = t.Num("time", 1f);
		t.delay = t.Num("delay", 0f);
		if (t.Has("easetype"))
			t.ease = Convert.ToInt32(t.args["easetype"]);
		t.local = t.Has("islocal") && Convert.ToBoolean(t.args["islocal"]);
		if (kind == "move" || kind == "scale" || kind == "rotate")
			t.axes = new bool[] { t.Has("x"), t.Has("y"), t.Has("z") };
		else if (kind == "fade")
			t.axes = new bool[] { t.Has("alpha"), false, false };
		else if (kind == "audio")
			t.axes = new bool[] { t.Has("volume"), t.Has("pitch"), false };
		else
			t.axes = new bool[] { true, false, false };
		if (kind == "fade") {
			bool children = !t.Has("includechildren") || Convert.ToBoolean(t.args["includechildren"]);
			t.renderers = children ? target.GetComponentsInChildren<Renderer>() : new Renderer[] { target.renderer };
		}
		if (isFrom) {
			// The object jumps to the given values now and tweens back to where it was.
			t.goal = t.Read();
			t.Write(t.Target(t.goal));
			t.fixedGoal = true;
		}
	}

	bool Has(string key) {
		return args.ContainsKey(key);
	}

	float Num(string key, float fallback) {
		return Has(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	string ColorName() {
		return Has("namedcolorvalue") ? args["namedcolorvalue"].ToString() : "_Color";
	}

	Vector3 Read() {
		switch (kind) {
		case "move": return local ? transform.localPosition : transform.position;
		case "scale": return transform.localScale;
		case "rotate": return (local ? transform.localRotation : transform.rotation).eulerAngles;
		case "fade":
			foreach (Renderer r in renderers)
				if (r != null)
					return new Vector3(r.material.GetColor(ColorName()).a, 0f, 0f);
			return Vector3.zero;
		case "audio":
			AudioSource a = audio;
			return a == null ? Vector3.zero : new Vector3(a.volume, a.pitch, 0f);
		default: return new Vector3(Num("from", 0f), 0f, 0f);
		}
	}

	// The target values: the current ones with each axis given in the arguments replaced.
	Vector3 Target(Vector3 v) {
		if (kind == "fade")
			v.x = Num("alpha", v.x);
		else if (kind == "audio") {
			v.x = Num("volume", v.x);
			v.y = Num("pitch", v.y);
		} else if (kind.StartsWith("value"))
			v.x = Num("to", 0f);
		else {
			v.x = Num("x", v.x);
			v.y = Num("y", v.y);
			v.z = Num("z", v.z);
		}
		return v;
	}

	// Sets only the axes this tween was given, so a timer (no values) changes nothing.
	void Write(Vector3 v) {
		if (kind.StartsWith("value")) {
			if (Has("onupdate"))
				SendMessage(args["onupdate"].ToString(), v.x);
			return;
		}
		if (!axes[0] && !axes[1] && !axes[2])
			return;
		Vector3 c = Read();
		if (axes[0]) c.x = v.x;
		if (axes[1]) c.y = v.y;
		if (axes[2]) c.z = v.z;
		switch (kind) {
		case "move":
			if (local)
				transform.localPosition = c;
			else
				transform.position = c;
			break;
		case "scale":
			transform.localScale = c;
			break;
		case "rotate":
			if (local)
				transform.localRotation = Quaternion.Euler(c.x, c.y, c.z);
			else
				transform.rotation = Quaternion.Euler(c.x, c.y, c.z);
			break;
		case "fade":
			foreach (Renderer r in renderers) {
				if (r == null)
					continue;
				Color col = r.material.GetColor(ColorName());
				col.a = c.x;
				r.material.SetColor(ColorName(), col);
			}
			break;
		case "audio":
			AudioSource a = audio;
			if (a != null) {
				a.volume = c.x;
				a.pitch = c.y;
			}
			break;
		}
	}

	void Begin() {
		started = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.started && !other.done && other.kind == kind)
				other.End();
		from = Read();
		if (!fixedGoal)
			goal = Target(from);
		if (kind == "rotate") // turn the short way round
			goal = new Vector3(Near(from.x, goal.x), Near(from.y, goal.y), Near(from.z, goal.z));
	}

	static float Near(float from, float to) {
		return from + Mathf.Repeat(to - from + 180f, 360f) - 180f;
	}

	void End() {
		done = true;
		Destroy(this);
	}

	void Update() {
		if (done)
			return;
		elapsed += Time.deltaTime;
		if (!started) {
			if (elapsed < delay)
				return;
			Begin();
		}
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		if (t < 1f) {
			Write(from + (goal - from) * Ease(t));
			return;
		}
		Write(goal);
		End();
		if (Has("oncomplete")) {
			GameObject to = Has("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
			if (to != null)
				to.SendMessage(args["oncomplete"].ToString());
		}
	}

	float Ease(float t) {
		switch (ease) {
		case 0: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case 1: return Mathf.Sin(t * Mathf.PI / 2f);
		case 2: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
		case 3: return t;
		case 4: return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
		default: return 1f - Mathf.Pow(2f, -10f * t);
		}
	}
}
