// Stands in for the Etcetera plugin for Android (the store's review prompt): prints the prompt through Debug.Log.
using UnityEngine;

public class EtceteraAndroid
{
	public static void askForReviewNow(string title, string message, string packageName, bool isAmazonAppStore)
	{
		Debug.Log("Review prompt: \"" + title + "\" \"" + message + "\" (" + packageName + (isAmazonAppStore ? ", Amazon)" : ")"));
	}
}
