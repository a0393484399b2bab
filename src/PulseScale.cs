/*
 * Rocks this object back and forth without end: Start calls Down, and Down and Up each name the
 * other as iTween's onComplete, so the z rotation swings to -8, then to 8, and so on.
 */
using UnityEngine;
using System.Collections;

public class PulseScale : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Down();
	}
	
	void Down()
	{
		Hashtable args = new Hashtable();
		// Each swing takes a random 1.8 to 2.2 seconds.
		float rand = Random.Range(1.8f,2.2f);
		args.Add("z", -8);
		args.Add("time", rand);
		args.Add("easetype", iTween.EaseType.easeInOutSine);
		args.Add("onComplete", "Up");
		iTween.RotateTo(gameObject, args);
	}
	
	void Up()
	{
		Hashtable args = new Hashtable();
		float rand = Random.Range(1.8f,2.2f);
		args.Add("z", 8);
		args.Add("time", rand);
		args.Add("easetype", iTween.EaseType.easeInOutSine);
		args.Add("onComplete", "Down");
		iTween.RotateTo(gameObject, args);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
