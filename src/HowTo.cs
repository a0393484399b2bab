/*
 * Runs an interactive tutorial as a numbered step machine that goes from state 0 to 8. Taps
 * broadcast as "HowTo: Tap" and the player progress flags polled in Update both advance it through
 * OnTap. OnTap swaps the visible instruction text, slides the tutorial panel and turns swipe input
 * and the delivery step on or off through Messenger broadcasts. InitHow and InitFirstPlay reset
 * the pirates, player and game manager and start the bobbing arrow. firstPlay decides whether
 * finishing returns to the main menu or ends the intro into play. MenuButtonPressed aborts at any
 * point. Enabled gates Update and the menu return in AutoMenu.
 */
using UnityEngine;
using System.Collections;

public class HowTo : MonoBehaviour {
	
	public GameObject MenuButton;
	
	public AudioClip buttonSound;
	public AudioClip achSound;
	public AudioClip kidsSound;
	
	public GameObject Hand;
	public GameObject Text;

	public GameObject DodgeText;
	public GameObject PlatformsText;
	
	public GameObject DidIt;
	
	public GameObject TutorialBg;
	
	public GameObject HuckArrow;
	
	public GameObject YouText;
	public GameObject PiratesText;
	public GameObject SwipeText;
	public GameObject SwipeHoldText;
	public GameObject PirateArrows;
	
	public GameObject GreatLogsText;
	public GameObject GreatDeliverText;
	
	public GameObject p1arrows;
	public GameObject p2arrows;
	public GameObject p3arrows;
	public GameObject p4arrows;
	public GameObject p5arrows;
	
	
	
	/// <summary>
	/// Each flag lets its Update branch fire only once per run; both Init methods clear them.
	/// </summary>
	private bool hasMoved = false;
	private bool hasKeptMoving = false;
	private bool madeLogs = false;
	private bool hasDelivered = false;
	
	
	/// <summary>
	/// True when the run is the first-play intro. It picks the panel x in step 5 and the ending
	/// path in InitFinished.
	/// </summary>
	private bool firstPlay = false;
	
	private bool pirateArrows = false;
	
	/// <summary>
	/// Current tutorial step. OnTap raises it by one, and RemindAboutPirates can force it to 3 and
	/// then back to 0.
	/// </summary>
	private int state = 0;
	
	/// <summary>
	/// Gates Update and AutoMenu. The Init methods set it; the finishing coroutines and
	/// MenuButtonPressed clear it.
	/// </summary>
	private bool Enabled = false;

	// Use this for initialization
	void Start () {
		// Taps arrive by message, so OnTap runs for every "HowTo: Tap" broadcast as well as from
		// Update.
		Messenger.AddListener("HowTo: Tap", OnTap);
	}
	
	/// <summary>
	/// Each call advances exactly one step. At state 8 no branch matches, so later taps change
	/// nothing.
	/// </summary>
	void OnTap () {
		if(state == 0)
		{
			state = 1;
			audio.PlayOneShot(buttonSound);
			YouText.renderer.enabled = false;
			DodgeText.renderer.enabled = true;
			
			Hashtable args = new Hashtable();
			args.Add("y",0.1172016f);
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
			
			HuckArrow.renderer.enabled = false;
		}
		else if(state == 1)
		{
			state = 2;
			audio.PlayOneShot(buttonSound);
			DodgeText.renderer.enabled = false;
			PlatformsText.renderer.enabled = true;
			
			Hashtable args = new Hashtable();
			args.Add("y",-0.6934317f);
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
		}
		else if(state == 2)
		{
			state = 3;
			audio.PlayOneShot(buttonSound);
			PlatformsText.renderer.enabled = false;
			PiratesText.renderer.enabled = true;
			
			Hashtable args = new Hashtable();
			
			args.Add("x", 0.0f);
			args.Add("time", 0.2f);
			args.Add("islocal", true);
			// The arrows arrive in 0.2s. Then ArrowBobPirates starts a bob that FinishPirateBob
			// repeats only while state stays 3.
			args.Add("oncomplete", "ArrowBobPirates");
			args.Add("oncompletetarget", this.gameObject);
			
			iTween.MoveTo(PirateArrows, args);
			
			
		}
		else if(state == 3)
		{
			state = 4;
			audio.PlayOneShot(buttonSound);
			// Swiping comes back on from this step; both Init methods turn it off at the start.
			Messenger.Broadcast<bool>("SwipeEnable", true);
			PiratesText.renderer.enabled = false;
			SwipeText.renderer.enabled = true;
			
			Hashtable args = new Hashtable();
			args.Add("y",0.1172016f);
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
			
			Hashtable args2 = new Hashtable();
			
			args2.Add("x", -1.421654f);
			args2.Add("time", 0.2f);
			args2.Add("islocal",true);
			
			// Sliding the pirate arrows back out to x -1.421654 happens as state leaves 3, so
			// their bob loop stops repeating.
			iTween.MoveTo(PirateArrows, args2);
		}
		else if(state == 4)
		{
			state = 5;
			SwipeText.renderer.enabled = false;
			SwipeHoldText.renderer.enabled = true;
		}
		
		else if(state == 5)
		{
			state = 6;
			SwipeHoldText.renderer.enabled = false;
			GreatLogsText.renderer.enabled = true;
			Hashtable args = new Hashtable();
			// firstPlay picks the panel x: 0.2 on a normal run and 0.0 on the first-play intro,
			// with the same y in both.
			if(!firstPlay)
			{
				args.Add("x",0.2f);
				args.Add("y",0.3772016f);
			}
			else
			{
				args.Add("x",0.0f);
				args.Add("y",0.3772016f);
			}
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
		}
		
		else if(state == 6)
		{
			state = 7;
			GreatLogsText.renderer.enabled = false;
			GreatDeliverText.renderer.enabled = true;
			// The delivery step is switched on here and off again at state 8, in InitFinished and
			// in MenuButtonPressed.
			Messenger.Broadcast<bool>("HowToDeliverStep", true);
			Hashtable args = new Hashtable();
			args.Add("x",0.0f);
			args.Add("y",-0.7472016f);
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
		}
		else if(state == 7)	
		{
			state = 8;
			
			GreatLogsText.renderer.enabled = false;
			GreatDeliverText.renderer.enabled = false;
			
			Messenger.Broadcast<bool>("HowToDeliverStep", false);
		}
	}
	
	
	/// <summary>
	/// Forces state 3 so the pirate arrow bob repeats, shows the arrows for three seconds, then
	/// slides them off. Afterwards it sets state to 0 whatever it was, so the next OnTap acts as
	/// the first step.
	/// </summary>
	public IEnumerator RemindAboutPirates()
	{
		state = 3;
		
		Hashtable args = new Hashtable();
			
			args.Add("x", 0.0f);
			args.Add("time", 0.2f);
			args.Add("islocal", true);
			args.Add("oncomplete", "ArrowBobPirates");
			args.Add("oncompletetarget", this.gameObject);
			
			iTween.MoveTo(PirateArrows, args);
		
		
		yield return new WaitForSeconds(3);
		Hashtable args2 = new Hashtable();
			
		args2.Add("x", -1.421654f);
		args2.Add("time", 0.2f);
		args2.Add("islocal",true);
		
		iTween.MoveTo(PirateArrows, args2);
		
		
		state = 0;
	}
	
	
	public void InitHow()
	{
		// Text visibility is reset before anything else, so only the opening text and the arrow
		// show.
		resetTextRenderers();
		state = 0;
		Enabled = true;
		
		hasMoved = false;
		hasKeptMoving = false;
		hasDelivered = false;
		madeLogs = false;
		
		firstPlay = false;
		
		Messenger.Broadcast<bool>("SwipeEnable", false);
		
		GameObject.Find ("Pirate1").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate2").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate3").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate4").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate5").GetComponent<Pirate>().StartPirates();
		
		// gameOver is cleared before InitGame runs.
		GameObject.Find ("GameManager").GetComponent<GameManager>().gameOver = false;
		
		GameObject.Find ("GameManager").GetComponent<GameManager>().InitGame();
		GameObject.Find ("Player").GetComponent<Player>().ResetPlayer();
		
		// These flags are cleared after ResetPlayer, so the first Update branch cannot fire on
		// stale progress.
		GameObject.Find ("Player").GetComponent<Player>().howToMoved = false;
		GameObject.Find ("Player").GetComponent<Player>().howToKeptMoving = false;
		
		
		//Tween instructions to ingame
		float tweenTime = 0.5f;
		float delay = 0.3f;
		
		Hashtable args = new Hashtable();
		
		args.Add("x", -0.5515103f);
		args.Add("time", tweenTime);
		args.Add("delay", delay);
		
		Hashtable args4 = new Hashtable();
		
		// Both zero-time moves place their targets at x 0 at once, and their completion starts
		// ArrowBob.
		args4.Add("x", 0.0f);
		args4.Add("time", 0.0f);
		args4.Add("oncomplete", "ArrowBob");
		args4.Add("oncompletetarget", this.gameObject);
		args4.Add("delay", 0.0f);
		
		Hashtable args5 = new Hashtable();
		args5.Add("x", 0.0f);
		args5.Add("time", 0.0f);
		args5.Add("oncomplete", "ArrowBob");
		args5.Add("oncompletetarget", this.gameObject);
		args5.Add("delay", 0.0f);
		
		iTween.MoveTo(TutorialBg, args4);
		iTween.MoveTo(HuckArrow, args5);
		// Only the menu button slides in, moving to x -0.5515103 over 0.5s after a 0.3s delay.
		iTween.MoveTo(MenuButton, args);	
		
		
		
	}
	
	private void InitLogs()
	{
		
	}

	
	/// <summary>
	/// When a run is already active, this only marks it as the intro through firstPlay. Otherwise
	/// it resets like InitHow, but without calling InitGame and without moving the menu button.
	/// </summary>
	public void InitFirstPlay()
	{
		if(!Enabled)
		{
		resetTextRenderers();
		Messenger.Broadcast<bool>("SwipeEnable", false);
		
		GameObject.Find ("Player").GetComponent<Player>().howToMoved = false;
		
		state = 0;
		
		Enabled = true;
		
		hasMoved = false;
		hasKeptMoving = false;
		hasDelivered = false;
		madeLogs = false;
		
		firstPlay = true;
		
		GameObject.Find ("Pirate1").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate2").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate3").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate4").GetComponent<Pirate>().StartPirates();
		GameObject.Find ("Pirate5").GetComponent<Pirate>().StartPirates();
		
		GameObject.Find ("GameManager").GetComponent<GameManager>().gameOver = false;
		GameObject.Find ("Player").GetComponent<Player>().ResetPlayer();
		
		GameObject.Find ("Player").GetComponent<Player>().howToMoved = false;
		GameObject.Find ("Player").GetComponent<Player>().howToKeptMoving = false;
		
		
		//Tween instructions to ingame
		float tweenTime = 0.5f;
		float delay = 0.3f;
		
		
		
		
		
		Hashtable args4 = new Hashtable();
		args4.Add("x", 0.0f);
		args4.Add("time", 0.0f);
		args4.Add("oncomplete", "ArrowBob");
		args4.Add("oncompletetarget", this.gameObject);
		args4.Add("delay", 0.0f);
		
		Hashtable args5 = new Hashtable();
		args5.Add("x", 0.0f);
		args5.Add("time", 0.0f);
		args5.Add("oncomplete", "ArrowBob");
		args5.Add("oncompletetarget", this.gameObject);
		args5.Add("delay", 0.0f);
		
		iTween.MoveTo(TutorialBg, args4);
		iTween.MoveTo(HuckArrow, args5);
		}
		else
		{
			firstPlay = true;	
		}
	}
	
	private void InitDock()
	{
	}
	
	/// <summary>
	/// Ends the delivery step. On the intro it stores 0 under firstPlayNewv2 and clears firstPlay
	/// before taking the intro ending; otherwise it schedules the return to the menu.
	/// </summary>
	private void InitFinished()
	{
		Messenger.Broadcast<bool>("HowToDeliverStep", false);
		
		if(firstPlay)
		{
			PlayerPrefs.SetInt("firstPlayNewv2", 0);
			firstPlay = false;
			StartCoroutine(FinishedFirstPlay());
		}
		else
		{
			StartCoroutine(AutoMenu());
		}
	}
	
	/// <summary>
	/// Waits 2.5 seconds, then returns to the main menu, but only if the run is still enabled.
	/// </summary>
	private IEnumerator AutoMenu()
	{
		yield return new WaitForSeconds(2.5f);
		if(Enabled)
		{
			Enabled = false;
		
			GameObject.Find ("Player").GetComponent<Player>().ResetPlayer();
			
			removeHowTo();
		
			GameObject.Find("GUI").GetComponent<UI>().AddDim();
			GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
			GameObject.Find("GameManager").GetComponent<GameManager>().MainMenu();
		}
	}
	
	private IEnumerator FinishedFirstPlay()
	{
		// Removing the tutorial and starting play are spread over 1s and 0.6s more.
		yield return new WaitForSeconds(1f);
		if(Enabled)
		{
			Enabled = false;
			
			removeHowTo();
		}
		yield return new WaitForSeconds(0.6f);
		// Runs even if Enabled was already cleared; only the menu button, which stops this
		// routine, keeps the intro from ending.
		GameObject.Find("GameManager").GetComponent<GameManager>().FinishedIntro();
		GameObject.Find("GameManager").GetComponent<GameManager>().GAME_STATE = GameManager.GAME;
	}
	
	/// <summary>
	/// Moves the arrow to local y -0.6 over 0.8s. FinishBob then snaps it to -0.47 and calls this
	/// again, and no state check ends that loop.
	/// </summary>
	private void ArrowBob()
	{
		Hashtable args = new Hashtable();
	
		args.Add("islocal", true);
		args.Add("y", -0.6f);
		args.Add("time", 0.8f);
		args.Add("oncomplete", "FinishBob");
		args.Add("oncompletetarget", this.gameObject);
		
		iTween.MoveTo(HuckArrow, args);
	}
	
	private void ArrowBobPirates()
	{
		Hashtable args = new Hashtable();
	
		args.Add("islocal", true);
		args.Add("y", 0.11f);
		args.Add("time", 0.8f);
		args.Add("oncomplete", "FinishPirateBob");
		args.Add("oncompletetarget", this.gameObject);
		
		iTween.MoveTo(PirateArrows, args);
		
	}
	
	private void FinishBob()
	{
		HuckArrow.transform.localPosition = new Vector3(0, -0.47f, 0);
		ArrowBob();
	}
	
	/// <summary>
	/// The pirate bob repeats only while the tutorial is on step 3; any other step lets it stop
	/// after its current move.
	/// </summary>
	private void FinishPirateBob()
	{
		if(state == 3)
		{
		PirateArrows.transform.localPosition = new Vector3(0, 0, 0);
		ArrowBobPirates();
		}
	}
	
	/// <summary>
	/// Looks up all six confetti emitters and the sound manager by name on every call.
	/// </summary>
	private void EmitConfetti()
	{
		GameObject.Find("Confetti1").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti2").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti3").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti4").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti5").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti6").GetComponent<ParticleEmitter>().Emit();
		
				
		GameObject.Find("SoundManager").GetComponent<SoundManager>().RandomCheer();
		GameObject.Find("SoundManager").GetComponent<SoundManager>().PlayEffectConfetti();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Enabled)
		{
		// Branches are checked in order and at most one fires per frame. The log and delivery
		// branches also need hasKeptMoving, so they cannot fire before the keep-moving step.
		if(GameObject.Find("Player").GetComponent<Player>().howToMoved == true && hasMoved == false)
		{
			OnTap();
			
			hasMoved = true;
			
			EmitConfetti();
			
			Hashtable args4 = new Hashtable();
			// The hand slides to x 1.03, the same x that removeHowTo uses.
			args4.Add("x", 1.03f);
			args4.Add("delay", 0.3f);
			args4.Add("time", 1f);
			iTween.MoveTo(Hand,args4);
			
			InitLogs();
			
			
		}
		else if(GameObject.Find("Player").GetComponent<Player>().howToKeptMoving == true && hasKeptMoving == false)
		{
			OnTap();
			
			hasKeptMoving = true;
			
			EmitConfetti();
			
			
		}
		else if(GameObject.Find("Player").GetComponent<Player>().isOnLog == true && madeLogs == false && hasKeptMoving == true)
		{
			OnTap();
			
			madeLogs = true;
			
			EmitConfetti();
			
			InitDock();
		}	
		else if(GameObject.Find("Player").GetComponent<Player>().isTeleporting == true && hasDelivered == false && hasKeptMoving == true)
		{
			OnTap();
			
			hasDelivered = true;
			
			Hashtable args = new Hashtable();
			args.Add("x",0.0f);
			args.Add("y",-0.0f);
			args.Add("time",0.8f);
			args.Add("islocal",true);
			
			iTween.MoveTo(TutorialBg, args);
			
			// Delivery shows the success text, hides the delivery prompt and hands off to
			// InitFinished for the ending.
			DidIt.renderer.enabled = true;
			
			GreatDeliverText.renderer.enabled = false;
			EmitConfetti();
			InitFinished();
		}
		}
	}
	
	/// <summary>
	/// Leaves only the opening text and the arrow visible.
	/// </summary>
	private void resetTextRenderers()
	{
		YouText.renderer.enabled = true;
		DodgeText.renderer.enabled = false;
		HuckArrow.renderer.enabled = true;
		PlatformsText.renderer.enabled = false;
		PiratesText.renderer.enabled = false;
		SwipeText.renderer.enabled = false;
		SwipeHoldText.renderer.enabled = false;
		GreatLogsText.renderer.enabled = false;
		GreatDeliverText.renderer.enabled = false;
		DidIt.renderer.enabled = false;
		
		pirateArrows = false;
	}
	
	/// <summary>
	/// Slides the menu button, hand and tutorial panel off after a 0.1s delay over 0.5s.
	/// </summary>
	private void removeHowTo()
	{
		float tweenTime = 0.5f;
		float delay = 0.1f;
		
		Hashtable args = new Hashtable();
		
		args.Add("x", -1.09f);
		args.Add("time", tweenTime);
		args.Add("delay", delay);
		
		Hashtable args2 = new Hashtable();
		args2.Add("x", 1.03f);
		args2.Add("time", tweenTime);
		args2.Add("delay", delay);
		
		Hashtable args3 = new Hashtable();
		args3.Add("x", -2.05f);
		args3.Add("time", tweenTime);
		args3.Add("delay", delay);
		
		Hashtable args4 = new Hashtable();
		args4.Add("x", -1.533409f);
		args4.Add("time", tweenTime);
		args4.Add("delay", delay);
		
		Hashtable args5 = new Hashtable();
		args5.Add("x", -1.395253f);
		args5.Add("time", tweenTime);
		args5.Add("delay", delay);
		
		Hashtable args6 = new Hashtable();
		args6.Add("x", -1.183829f);
		args6.Add("time", tweenTime);
		args6.Add("delay", delay);
		
		
		iTween.MoveTo(MenuButton, args);
		iTween.MoveTo(Hand, args2);
		iTween.MoveTo(TutorialBg, args4);
	}
	
	
	/// <summary>
	/// Ends the tutorial at once and gives back swiping. A pending AutoMenu or FinishedFirstPlay is
	/// stopped.
	/// </summary>
	public void MenuButtonPressed()
	{
		Enabled = false;
		// Stopping coroutines also halts RemindAboutPirates part way, which leaves state wherever
		// that routine set it.
		StopAllCoroutines();
		Messenger.Broadcast<bool>("SwipeEnable", true);
		Messenger.Broadcast<bool>("HowToDeliverStep", false);
		GameObject.Find ("Player").GetComponent<Player>().ResetPlayer();
		audio.PlayOneShot(buttonSound);
		
		removeHowTo();

		GameObject.Find("GUI").GetComponent<UI>().AddDim();
		GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
		GameObject.Find("GameManager").GetComponent<GameManager>().MainMenu();
	}
	
	
}
