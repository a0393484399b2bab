/*
 * Keeps one persistent object that asks the web page's kongregateUnitySupport script, if it
 * exists, to load its API and call OnKongregateAPILoaded on this object by name. After that
 * callback, the static SubmitStatistic forwards each stat to the page; before it, submissions are
 * dropped.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour {
    
    private static Kongregate instance = null;
    public bool isKongregateEnabled = false;
    private static bool isKongregate = false;
    
	// Use this for initialization
	void Start () {
		
		if(!isKongregateEnabled)
		{
			Destroy(gameObject);
		}
		else
		{
		DontDestroyOnLoad(gameObject);
		
		if(instance == null)
		{
			Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){" + " kongregateUnitySupport.initAPI('" + gameObject.name + "', 'OnKongregateAPILoaded');" + "}");
		}
		instance = this;
		}
	}
	
	void OnKongregateAPILoaded(string userInfoString)
	{
		Debug.Log("KONG ON");
		isKongregate = true;
	}
	
	
	public static void SubmitStatistic(string stat, int val)
	{
		if(isKongregate)
		{
			Application.ExternalCall("kongregate.stats.submit", stat, val);
			
		}
	}
}
