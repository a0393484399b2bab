/*
 * Drives a start button that grows in with iTween.ScaleFrom, then pulses between scale 0.94 and 1
 * through the finished/finished2 onComplete chain. StartGame runs once, guarded by the left flag.
 * It stops the tweens, slides the button to x = -2, fades audioManager's volume to 0, plays the
 * click and records the time. Update then starts loading GameStart asynchronously once more than a
 * second has passed.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {

	public float startTime;
	
	public bool buttonPressed;
	
	public AudioClip buttonSound;
	
	public GameObject background;

	public GameObject audioManager;

	public bool left;

	public GameObject Loading;

	// Use this for initialization
	void Start () {
	
		// With buttonPressed false, Update's load condition stays false until StartGame sets both
		// fields.
		startTime = -5;
		
		buttonPressed = false;

		Hashtable hiddenOptions = new Hashtable();
		hiddenOptions.Add("x", 0f);
		hiddenOptions.Add("y", 0f);
		
		hiddenOptions.Add("time", 0.7f);
		hiddenOptions.Add("delay", 0.5f);
		
		hiddenOptions.Add("onComplete", "finished2");
	
		iTween.ScaleFrom(gameObject, hiddenOptions);

		left = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Time.timeSinceLevelLoad - startTime > 1 & buttonPressed){

			// Clearing the flag first makes LoadLevelAsync start once, not on every frame while
			// the load runs.
			buttonPressed = false;
			Application.LoadLevelAsync("GameStart");
		}
		else
		{
		}
	}

	void StartGame(){

		if(left == false)
		{
			left = true;

			// The static Stop ends all running tweens, including the pulse loop, before the exit
			// move starts.
			iTween.Stop();
			
			Hashtable args = new Hashtable();
			args.Add("x", -2f);
			
			args.Add("time", 0.7f);
			
			args.Add("delay", 0.25f);
			
			iTween.MoveTo(gameObject, args);
			
			Hashtable args2 = new Hashtable();
			args2.Add("volume", 0f);
			
			args2.Add("time", 0.7f);

			iTween.AudioTo(audioManager, args2);
			
			audio.PlayOneShot(buttonSound);
			
			startTime = Time.timeSinceLevelLoad;
			
			buttonPressed = true;
		}
	}
	
	void finished()
	{
		Hashtable args = new Hashtable();
		args.Add("x", 1f);
		args.Add("y", 1f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		
		args.Add("onComplete", "finished2");
		
		iTween.ScaleTo(gameObject, args);
	}
	
	void finished2()
	{
		Hashtable args = new Hashtable();
		args.Add("x", 0.94f);
		args.Add("y", 0.94f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		
		args.Add("onComplete", "finished");
		
		iTween.ScaleTo(gameObject, args);
	}
}
