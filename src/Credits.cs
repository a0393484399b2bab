/*
 * Runs a scrolling credits screen. InitMove slides the menu button in, moves the background to z =
 * -0.52 and starts a 33-second timer, while Update scrolls this object left every frame. Either
 * the timer running out or MenuButtonPressed closes the screen. Both restore the background depth
 * and this object's x, slide the button back to x = -1.09 and call UI, MainMenu and GameManager
 * objects found by name, and the initMove flag lets only the first of them run.
 */
using UnityEngine;
using System.Collections;

public class Credits : MonoBehaviour {
	
	private float move;

	private bool initMove;
	
	public GameObject MenuButton;

	public GameObject Background;

	public AudioClip buttonSound;

	// Use this for initialization
	void Start () {
		
		move = 0.0023f;
	}
	
	public void InitMove(){
		
		initMove = true;
		
		float time = 0.5f;
		
		float delay = 0.3f;
		
		Hashtable hMenu = new Hashtable();
		hMenu.Add("x", -0.5515103f);
		hMenu.Add("time", time);
		hMenu.Add("delay", delay);
		iTween.MoveTo(MenuButton, hMenu);
		
		Background.transform.position = new Vector3(Background.transform.position.x, Background.transform.position.y, -0.52f);
		StartCoroutine(BackToMenu());
		
	}

	private IEnumerator BackToMenu(){

		yield return new WaitForSeconds(33f);

		if(initMove)
		{
			initMove = false;
			
			Background.transform.position = new Vector3(Background.transform.position.x, Background.transform.position.y, 0.8995361f);
			transform.position = new Vector3(1.526769f, transform.position.y, transform.position.z);
			
			float time = 0.5f;
			
			float delay = 0.1f;
			
			Hashtable hMenu = new Hashtable();
			hMenu.Add("x", -1.09f);
			hMenu.Add("time", time);
			hMenu.Add("delay", delay);
			iTween.MoveTo(MenuButton, hMenu);
			
			GameObject.Find("GUI").GetComponent<UI>().AddDim();
			GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
			GameObject.Find("GameManager").GetComponent<GameManager>().MainMenu();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(initMove)
		{
			// Scaling by deltaTime/0.0166 keeps the speed per second steady: 0.0023 units per
			// frame at 60 fps (deltaTime about 0.0166) and about 0.0046 at 30 fps, roughly 0.14
			// units per second either way.
			float newX = gameObject.transform.position.x - move*(Time.deltaTime/0.0166f);
			
			Vector3 pos = new Vector3(newX, gameObject.transform.position.y, gameObject.transform.position.z);
			
			gameObject.transform.position = pos;
		}
		
	}

	public void MenuButtonPressed(){
		
		if(initMove)
		{			
			audio.PlayOneShot(buttonSound);
			
			initMove = false;
			// Cancels the pending BackToMenu so it cannot repeat the close sequence after this
			// one.
			StopAllCoroutines();
			
			Background.transform.position = new Vector3(Background.transform.position.x, Background.transform.position.y, 0.8995361f);
			transform.position = new Vector3(1.526769f, transform.position.y, transform.position.z);
			
			float time = 0.5f;
			
			float delay = 0.1f;
			
			Hashtable hMenu = new Hashtable();
			hMenu.Add("x", -1.09f);
			hMenu.Add("time", time);
			hMenu.Add("delay", delay);
			iTween.MoveTo(MenuButton, hMenu);
			
			GameObject.Find("GUI").GetComponent<UI>().AddDim();
			GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
			GameObject.Find("GameManager").GetComponent<GameManager>().MainMenu();
		}
	}
}
