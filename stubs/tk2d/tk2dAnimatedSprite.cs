// Stands in for 2D Toolkit's animated sprite and its clips: a small working replacement written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class tk2dAnimationClip {
	public string name;
	public float length; // seconds
	public bool loop;

	public tk2dAnimationClip(string name, float length, bool loop) {
		this.name = name;
		this.length = length;
		this.loop = loop;
	}
}

public class tk2dAnimatedSprite : tk2dSprite {
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);

	public List<tk2dAnimationClip> clips = new List<tk2dAnimationClip>(); // a clip's id is its index
	public int clipId;
	public bool playAutomatically;
	public AnimationCompleteDelegate animationCompleteDelegate;
	bool playing;
	float clipTime;

	public string CurrentClipName {
		get { return clipId >= 0 && clipId < clips.Count ? clips[clipId].name : null; }
	}

	void Start() {
		if (playAutomatically)
			Play();
	}

	public void Play() {
		PlayClip(clipId);
	}

	public void Play(string name) {
		int id = clips.FindIndex(c => c.name == name);
		if (id < 0)
			Debug.Log("tk2d: no clip named " + name + " on " + gameObject.name);
		else
			PlayClip(id);
	}

	void PlayClip(int id) {
		if (id < 0 || id >= clips.Count)
			return;
		clipId = id;
		clipTime = 0f;
		playing = true;
	}

	public void Stop() {
		playing = false;
	}

	public bool isPlaying() {
		return playing;
	}

	/// <summary>
	/// Update only counts time and ends non-looping clips; unlike 2D Toolkit, it never switches
	/// spriteId to each frame's sprite.
	/// </summary>
	void Update() {
		if (!playing)
			return;
		clipTime += Time.deltaTime;
		tk2dAnimationClip clip = clips[clipId];
		if (clip.loop || clipTime < clip.length)
			return;
		playing = false;
		if (animationCompleteDelegate != null)
			animationCompleteDelegate(this, clipId);
	}
}
