// Stands in for the community Messenger event bus: a small working replacement written from the game's calls.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);

public static class Messenger {
	static readonly Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

	public static void AddListener(string eventType, Callback handler) {
		Add(eventType, handler);
	}

	public static void AddListener<T>(string eventType, Callback<T> handler) {
		Add(eventType, handler);
	}

	static void Add(string eventType, Delegate handler) {
		Delegate d;
		listeners.TryGetValue(eventType, out d);
		listeners[eventType] = Delegate.Combine(d, handler); // throws if the event already has another signature
	}

	public static void Broadcast(string eventType) {
		Delegate d;
		if (listeners.TryGetValue(eventType, out d))
			((Callback)d)();
	}

	public static void Broadcast<T>(string eventType, T arg1) {
		Delegate d;
		if (listeners.TryGetValue(eventType, out d))
			((Callback<T>)d)(arg1);
	}

	public static void Cleanup() {
		listeners.Clear();
	}
}
