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
	
		startTime = -5;
		
		buttonPressed = false;

		Hashtable hiddenOptions = new Hashtable();
		hiddenOptions.Add("x", 0f);
		hiddenOptions.Add("y", 0f);
		
		hiddenOptions.Add("time", 0.7f);
		hiddenOptions.Add("delay", 0.5f);
		
		hiddenOptions.Add("onComplete", "finished2");
	
		// Grows the button from zero after 0.5 s. onComplete then starts the finished/finished2
		// pulse between 0.94 and 1, taking 1.8 s each way.
		iTween.ScaleFrom(gameObject, hiddenOptions);

		left = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		// Clearing buttonPressed makes LoadLevelAsync start only once. After one second the 0.25 s
		// delay plus 0.7 s slide has ended.
		if(Time.timeSinceLevelLoad - startTime > 1 & buttonPressed){

			buttonPressed = false;
			Application.LoadLevelAsync("GameStart");
		}
		else
		{
		}
	}

	void StartGame(){

		// left allows only one press. iTween.Stop with no target stops every tween in the scene,
		// including the pulse, before the slide-out and music fade start.
		if(left == false)
		{
			left = true;

			iTween.Stop();
			
			Hashtable cookieOption = new Hashtable();
			cookieOption.Add("x", -2f);
			
			cookieOption.Add("time", 0.7f);
			
			cookieOption.Add("delay", 0.25f);
			
			iTween.MoveTo(gameObject, cookieOption);
			
			Hashtable cookieOption2 = new Hashtable();
			cookieOption2.Add("volume", 0f);
			
			cookieOption2.Add("time", 0.7f);

			iTween.AudioTo(audioManager, cookieOption2);
			
			audio.PlayOneShot(buttonSound);
			
			startTime = Time.timeSinceLevelLoad;
			
			buttonPressed = true;
		}
	}
	
	void finished()
	{
		Hashtable cookieOption = new Hashtable();
		cookieOption.Add("x", 1f);
		cookieOption.Add("y", 1f);
		
		cookieOption.Add("time", 1.8f);
		cookieOption.Add("easeType", iTween.EaseType.easeInOutSine);
		
		cookieOption.Add("onComplete", "finished2");
		
		iTween.ScaleTo(gameObject, cookieOption);
	}
	
	void finished2()
	{
		Hashtable cookieOption = new Hashtable();
		cookieOption.Add("x", 0.94f);
		cookieOption.Add("y", 0.94f);
		
		cookieOption.Add("time", 1.8f);
		cookieOption.Add("easeType", iTween.EaseType.easeInOutSine);
		
		cookieOption.Add("onComplete", "finished");
		
		iTween.ScaleTo(gameObject, cookieOption);
	}
}
