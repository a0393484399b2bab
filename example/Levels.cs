using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's level builder: each level is built in code the way the engine would load its scene,
/// with just the objects, inspector fields and prefabs the scripts use. Art is blank.
/// </summary>
public static partial class Levels {

	public static void Install() {
		Host.LevelBuilder = Build;
		// The service is set up with the game's 17 achievements (ids 10002526 to 10002542), none begun.
		if (Gree.Achievement.held.Count == 0)
			for (int id = 10002526; id <= 10002542; id++) Gree.Achievement.held.Add(new Gree.Achievement(id.ToString(), 0));
	}

	public static bool Build(string level) {
		switch (level) {
		case "Splash": BuildSplash(); return true;
		case "Game": BuildGame(); return true;
		case "GameStart": BuildGameStartField(); BuildGameStartInterface(); return true;
		case "GameiPhone": BuildGameiPhone(); return true;
		case "GameStartiPhone": BuildGameStartiPhone(); return true;
		case "GameOver": BuildGameOver(); return true;
		}
		return false;
	}

	// ---- small builders shared by every level ----

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A visible blank sprite area: a renderer of that size.</summary>
	public static MeshRenderer Sprite(GameObject go, float w, float h) {
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.size = new Vector3(w, h, 0);
		return r;
	}

	public static BoxCollider Box(GameObject go, float w, float h, string tag = null) {
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = new Vector3(w, h, 1);
		if (tag != null) go.tag = tag;
		return c;
	}

	public static tk2dSprite Tk2dSprite(GameObject go, params string[] names) {
		tk2dSprite s = go.AddComponent<tk2dSprite>();
		s.spriteNames.AddRange(names);
		return s;
	}

	/// <summary>An animated sprite with clips given as name, length, loop triples.</summary>
	public static tk2dAnimatedSprite Anim(GameObject go, params object[] clips) {
		if (go.renderer == null) Sprite(go, 0.05f, 0.05f);
		tk2dAnimatedSprite a = go.AddComponent<tk2dAnimatedSprite>();
		for (int i = 0; i + 2 < clips.Length; i += 3)
			a.clips.Add(new tk2dAnimationClip((string)clips[i], Convert.ToSingle(clips[i + 1]), (bool)clips[i + 2]));
		return a;
	}

	public static tk2dTextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0) {
		GameObject go = Obj(name, parent, x, y);
		Sprite(go, 0.1f, 0.03f);
		tk2dTextMesh t = go.AddComponent<tk2dTextMesh>();
		t.text = text;
		t.Commit();
		return t;
	}

	public static tk2dButton Button(string name, GameObject parent, GameObject target, string message, float x = 0, float y = 0) {
		GameObject go = Obj(name, parent, x, y);
		Sprite(go, 0.1f, 0.05f);
		tk2dButton b = go.AddComponent<tk2dButton>();
		b.targetObject = target;
		b.messageName = message;
		return b;
	}

	public static AudioClip Clip(string name) {
		return new AudioClip(name);
	}

	public static AudioSource Audio(GameObject go) {
		return go.AddComponent<AudioSource>();
	}

	public static ParticleEmitter Particles(string name, GameObject parent = null, float x = 0, float y = 0) {
		GameObject go = Obj(name, parent, x, y);
		return go.AddComponent<ParticleEmitter>();
	}

	// ---- what the host does with a level: clicks and the screen ----

	/// <summary>Clicks the tk2d button on the active object of that name: sends its message to its target.</summary>
	public static bool Press(string name) {
		foreach (GameObject go in Host.AllObjects) {
			if (go.name != name || !go.activeInHierarchy || !OnScreen(go)) continue;
			tk2dButton b = go.GetComponent<tk2dButton>();
			if (b == null || !b.enabled) continue;
			GameObject target = b.targetObject != null ? b.targetObject : go;
			target.SendMessage(b.messageName);
			return true;
		}
		return false;
	}

	/// <summary>Whether the object stands inside the main camera's view (every object does where there is no camera).</summary>
	public static bool OnScreen(GameObject go) {
		GameObject cam = GameObject.Find("Main Camera");
		Camera c = cam != null ? cam.GetComponent<Camera>() : null;
		if (c == null) return true;
		Vector3 min = c.ViewportToWorldPoint(new Vector3(0, 0, 0)), max = c.ViewportToWorldPoint(new Vector3(1, 1, 0)), p = go.transform.position;
		return p.x >= min.x - 0.01f && p.x <= max.x + 0.01f && p.y >= min.y - 0.01f && p.y <= max.y + 0.01f;
	}

	/// <summary>What the screen shows: every visible text mesh, the player and the game state.</summary>
	public static string Look() {
		List<string> lines = new List<string>();
		foreach (GameObject go in Host.AllObjects) {
			tk2dTextMesh t = go.GetComponent<tk2dTextMesh>();
			if (t == null || !go.activeInHierarchy || (go.renderer != null && !go.renderer.enabled) || !OnScreen(go)) continue;
			Vector3 scale = go.transform.lossyScale;
			if (scale.x == 0 || scale.y == 0) continue; // shrunk to nothing: pooled coins' feedback, expired docks
			lines.Add(go.name + ": " + t.committedText);
		}
		GameObject p = GameObject.Find("Player");
		Player player = p != null ? p.GetComponent<Player>() : null;
		if (player != null)
			lines.Add(string.Format("player: ({0:0.000}, {1:0.000}) row {2}", p.transform.position.x, p.transform.position.y, player.Row));
		GameObject g = GameObject.Find("GameManager");
		GameManager gm = g != null ? g.GetComponent<GameManager>() : null;
		if (gm != null && gm.enabled)
			lines.Add("lives: " + gm.numLives + "  GAME_STATE: " + gm.GAME_STATE);
		return string.Join("\n", lines);
	}
}
