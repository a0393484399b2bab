// Stands in for the Flurry analytics plugin for Android: prints each call, parameters included, through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		// Unlike the real plugin, no Flurry session opens and no ads load.
		Debug.Log("Flurry session start: " + apiKey + " (ads " + initializeAds + ", test ads " + enableTestAds + ")");
	}

	public static void setLogEnabled(bool enable)
	{
		Debug.Log("Flurry log enabled: " + enable);
	}

	public static void onEndSession()
	{
		Debug.Log("Flurry session end");
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry event: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry event: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
	}
}
