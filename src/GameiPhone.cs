/*
 * Runs a title-screen start button. On load the object scales up from nothing, then pulses between
 * scale 0.94 and 1.0 as finished and finished2 start each other through iTween completion
 * callbacks. StartGame acts once: it stops the tweens, slides this object and the background left,
 * fades the audio manager to silence, drops the loading graphic into place and plays the button
 * sound. It also records the press time, so Update loads the GameStartiPhone scene asynchronously
 * once more than one second has passed.
 */
using UnityEngine;
using System.Collections;

public class GameiPhone : MonoBehaviour {

	public float startTime;
	public bool buttonPressed;
	public AudioClip buttonSound;
	public GameObject background;
	public GameObject audioManager;
	public bool left = false;
	public GameObject Loading;
	
	// Use this for initialization
	void Start () {
		
		// At -5 the one-second gap in Update is already met, so buttonPressed alone holds back the
		// load until a press.
		startTime = -5;
		buttonPressed = false;
		
		Hashtable args = new Hashtable();
		args.Add("x", 0f);
		args.Add("y", 0f);
		
		args.Add("time", 0.7f);
		args.Add("delay", 0.5f);
		// The scale-in hands off to finished2, which starts the endless pulse loop.
		args.Add("onComplete", "finished2");
				
		iTween.ScaleFrom(this.gameObject,args);
		
		left = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		// A press at 10.2s loads once timeSinceLevelLoad passes 11.2s. Clearing the flag first
		// stops the load from being requested again on later frames.
		if(Time.timeSinceLevelLoad - this.startTime > 1.0f && this.buttonPressed == true)
		{
			this.buttonPressed = false;
			Application.LoadLevelAsync("GameStartiPhone");
		}
		
		
	}
	
	void StartGame(){
		
		// left is set once and only Start clears it, so repeated presses after the first do
		// nothing.
		if(!left){
		left = true;
		// Called with no arguments, this stops every running tween, including the pulse loop,
		// before the slide-out begins.
		iTween.Stop();
		
		Hashtable args = new Hashtable();
		args.Add("x", -2.0f);
		args.Add("time", 0.7f);
		args.Add("delay", 0.25f);
						
		iTween.MoveTo(this.gameObject, args);
		// Both moves share one args table, so this object and the background slide together.
		iTween.MoveTo(background, args);
		
		
		Hashtable args2 = new Hashtable();
		
		args2.Add("volume", 0.0f);
		args2.Add("time", 0.7f);
		
		iTween.AudioTo(audioManager, args2);
		
		
		Hashtable cloudargs = new Hashtable();
		
		// MoveFrom starts the loading graphic 0.15 above its current y and lets it settle into
		// place over 2.5 seconds.
		cloudargs.Add("y",  Loading.transform.position.y + 0.15);
		cloudargs.Add("time",  2.5);
		cloudargs.Add("delay",  0);
		
		iTween.MoveFrom(Loading, cloudargs);

		audio.PlayOneShot(buttonSound);
		
		startTime = Time.timeSinceLevelLoad;
		buttonPressed = true;
		}
	}
	
	
	void finished(){
		
		Hashtable args = new Hashtable();
		args.Add("x", 1.0f);
		args.Add("y", 1.0f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		args.Add("onComplete", "finished2");
		
		iTween.ScaleTo(this.gameObject,args);
		
	}
	
	void finished2(){
		
		Hashtable args = new Hashtable();
		args.Add("x", 0.94f);
		args.Add("y", 0.94f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		args.Add("onComplete", "finished");
		
		iTween.ScaleTo(this.gameObject,args);
		
		
	}
}
