/*
 * Plays a click when StartGame is invoked, then Update loads the GameStart level once more than
 * one second has passed since that call.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {

	public float startTime;

	public bool buttonPressed;

	public AudioClip buttonSound;

	// Use this for initialization
	void Start () {
	
		startTime = -1;

		buttonPressed = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Time.timeSinceLevelLoad - startTime > 1 & buttonPressed)
		{
			Application.LoadLevel("GameStart");	
		}
		else
		{
			
		}
	}

	void StartGame(){

		audio.PlayOneShot(buttonSound);

		startTime = Time.timeSinceLevelLoad;
		
		buttonPressed = true;
	}
}
