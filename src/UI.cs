/*
 * Shows the in-game HUD values for timer, score, lives and deliveries, and animates their changes.
 * Outside callers use the setters to record a target value and start an iTween pop to 1.1 scale.
 * Update then counts the score and the clock up one unit at a time toward their targets, ticking a
 * sound per step, and scales them back to 1 when caught up. Below 10 the timer flashes red and
 * white and the three particle emitters under TimeParticles turn on, until the timer rises above
 * 10 again. Other methods slide the score area, pause button and Go sign in and out.
 */
using UnityEngine;
using System.Collections;

public class UI : MonoBehaviour {
	
	public tk2dTextMesh Timer;
	public tk2dTextMesh Score;
	public tk2dTextMesh Lives;
	public tk2dTextMesh Deliveries;
	
	public GameObject TimeParticles;
	public GameObject LifeSaver;
	public GameObject ClockObject;
	public GameObject ScoreArea;
	public GameObject pause;
	public GameObject GO;
	
	public AudioClip clockSound;
	public AudioClip scoreSound;
	
	/// <summary>
	/// hasIncrement and hasScore mark a running count-up of the clock and the score; timeRunningOut
	/// turns on the red and white flashing.
	/// </summary>
	private bool hasIncrement;
	private bool hasScore;
	private bool timeRunningOut;
	
	private float timeColorDelay;
	private float lastColorTime;
	private string currentColor;
	
	private int realScore;
	
	private int lives;
	
	/// <summary>
	/// animatedScoreVal is the number on screen and realScore the target; lastTime is when the next
	/// 0.08 s step may run.
	/// </summary>
	private int animatedScoreVal;
	private float delay;
	private float lastTime;
	
	private float lastClockTime;
	private float delayClock;
	private int animatedTime;
	private int realTime;
	
	private int deliveries;
	
	// Use this for initialization
	void Start () {
		hasIncrement = false;
		hasScore = false;
		realScore = 0;
		deliveries = 0;
		lives = 3;
		animatedScoreVal = 0;
		delay = 0.08f;
		timeColorDelay = 0.5f;
		currentColor = "white";
		delayClock = 0.03f;
	}
	
	public void SetDim(){
	}
	
	public void BringGo(){
		//Puts the go in position in between the buttons
		Hashtable GoPosition = new Hashtable();
		GoPosition.Add("y", -0.7397667);
		GoPosition.Add("time", 0.5f);
		GoPosition.Add("delay", 0.2f);
		iTween.MoveTo(GameObject.Find("Go"), GoPosition);
		
		//Scales up the go string
		GO.transform.localScale = new Vector3(0, 0, 1);
		Hashtable GoS = new Hashtable();
		GoS.Add("x", 1);
		GoS.Add("y", 1);
		GoS.Add("time", 0.7f);
		GoS.Add("delay", 0.2f);
		iTween.ScaleTo(GO, GoS);

		StartCoroutine(GoAwayGo());
	}
	/// <summary>
	/// It waits 0.9 s, the 0.2 s delay plus the 0.7 s grow from BringGo, so the Go sign starts
	/// leaving just as it finishes growing.
	/// </summary>
	IEnumerator GoAwayGo(){
		yield return new WaitForSeconds(0.9f);
		Hashtable Go = new Hashtable();
		Go.Add("y", -1d);
		Go.Add("time", 0.5f);
		iTween.MoveTo(GameObject.Find("Go"), Go);
		
		Hashtable GoScale = new Hashtable();
		GoScale.Add("x", 0);
		GoScale.Add("y", 0);
		GoScale.Add("time", 0.7f);
		iTween.ScaleTo(GO, GoScale);
	}
	
	public void SetGameInterface(){
		float time = 1f;
		
		Hashtable scoreArea = new Hashtable();
		scoreArea.Add("y", -0.01f);
		scoreArea.Add("time", 0.5f);
		scoreArea.Add("delay", time);
		
		Hashtable pauseArea = new Hashtable();
		pauseArea.Add("y", -0.9f);
		pauseArea.Add("time", 0.5f);
		pauseArea.Add("delay", time);
		
		iTween.MoveTo(ScoreArea, scoreArea);
		iTween.MoveTo(pause, pauseArea);
		SetDim();
	}
	public void AddDim(){
	}
	
	
	public void RemoveGameInterface(){
		float time = 0f;
		Hashtable scoreArea = new Hashtable();
		scoreArea.Add("y", 0.25f);
		scoreArea.Add("time", 0.5f);
		scoreArea.Add("delay", time);
		
		Hashtable pauseArea = new Hashtable();
		pauseArea.Add("y", -1.31f);
		pauseArea.Add("time", 0.5f);
		pauseArea.Add("delay", time);
		
		iTween.MoveTo(ScoreArea, scoreArea);
		iTween.MoveTo(pause, pauseArea);
	}
	
	public void ResetPause(){
		Hashtable ht = new Hashtable();
		ht.Add("y", -0.9f);
		ht.Add("time", 0.5f);
		ht.Add("delay", delay);
		iTween.MoveTo(pause, ht);
	}
	
	public void ResetLives(){
		Lives.text = "3";
		Lives.Commit();;
	}
	
	public void ResetUI(){
		// Needs at least three children under TimeParticles, each with one emitter; updateTimer
		// switches the same three together.
		TimeParticles.transform.GetChild(0).gameObject.particleEmitter.emit = false;
		TimeParticles.transform.GetChild(1).gameObject.particleEmitter.emit = false;
		TimeParticles.transform.GetChild(2).gameObject.particleEmitter.emit = false;
	}
	
	public void updateDeliveries(int d){
		if(deliveries < d){
			deliveries = d;
			Hashtable ht = new Hashtable();
			float s = 1.1f;
			ht.Add("x", s);
			ht.Add("y", s);
			ht.Add("time", 0.3f);
			ht.Add("oncomplete", "ScaleDown");
			// ScaleDown is a method of this UI object, not of the tweened text, so the completion
			// target has to be given explicitly.
			ht.Add("oncompletetarget", gameObject);
			iTween.ScaleTo(Deliveries.gameObject, ht);
			Deliveries.text = deliveries.ToString();
			Deliveries.Commit();
		}
	}
	
	void ScaleDown(){
		Hashtable ht = new Hashtable();
		float s = 1f;
		ht.Add("x", s);
		ht.Add("y", s);
		ht.Add("time", 0.3f);
		iTween.ScaleTo(Deliveries.gameObject, ht);	
	}

	// Update is called once per frame
	void Update () {
		if(hasScore){
			// Steps at most once per 0.08 s, further limited by frame rate: a jump from 0 to 5
			// shows 1, 2, 3, 4, 5 over about 0.4 s with five ticks.
			if(animatedScoreVal < realScore && Time.time > lastTime){
				animatedScoreVal ++;
				Score.text = animatedScoreVal.ToString();
				Score.Commit();
				lastTime = Time.time + delay;
				this.audio.PlayOneShot(scoreSound);
			}
			else if(animatedScoreVal == realScore && Time.time > lastTime){
				hasScore = false;
				Hashtable ht = new Hashtable();
				float s = 1f;
				ht.Add("x", s);
				ht.Add("y", s);
				ht.Add("time", 0.3f);
				iTween.ScaleTo(Score.gameObject, ht);
			}
		}
		
		if(hasIncrement){
			// The clock counts one step per 0.03 s, so incrementClock(20, 30) shows ten steps in
			// about 0.3 s, each ticking at volume 0.6.
			if(animatedTime < realTime && Time.time > lastClockTime){
				animatedTime ++;
				Timer.text = animatedTime.ToString();
				Timer.Commit();
				lastClockTime = Time.time + delayClock;
				this.audio.PlayOneShot(clockSound, 0.6f);
			}
			else if(animatedTime == realTime){
				hasIncrement = false;
				Hashtable ht = new Hashtable();
				float s = 1f;
				ht.Add("x", s);
				ht.Add("y", s);
				ht.Add("time", 0.3f);
				iTween.ScaleTo(Timer.gameObject, ht);
			}
		}
		
		// Flips colour every 0.5 s; currentColor records which colour is shown so the next flip
		// picks the other.
		if(timeRunningOut && Time.time > lastColorTime){
			if(currentColor == "white"){
				Timer.renderer.material.SetColor("_Color", new Color(1f,0f,0f,1f));
				currentColor = "red";
			}
			else{
				Timer.renderer.material.SetColor("_Color", new Color(1f,1f,1f,1f));
				currentColor = "white";
			}
			lastColorTime = Time.time + timeColorDelay;
		}
	}
	
	IEnumerator scaleLivesDown(){
		yield return new WaitForSeconds(0.5f);
		Hashtable ht = new Hashtable();
		float s = 1f;
		ht.Add("x", s);
		ht.Add("y", s);
		ht.Add("time", 0.3f);
		ht.Add("delay", 0.3f);
		iTween.ScaleTo(Lives.gameObject, ht);
		iTween.ScaleTo(LifeSaver, ht);
	}
	
	public void updateLives(int l){
		Lives.text = l.ToString();
		Lives.Commit();
		// Only a rise in lives pops the counter and lifesaver; scaleLivesDown brings them back to
		// 1 after a 0.5 s wait plus a 0.3 s tween delay.
		if(l > lives){
			Hashtable ht = new Hashtable();
			float s = 1.1f;
			ht.Add("x", s);
			ht.Add("y", s);
			ht.Add("time", 0.3f);
			iTween.ScaleTo(Lives.gameObject, ht);
			iTween.ScaleTo(LifeSaver, ht);
			StartCoroutine(scaleLivesDown());
		}
		lives = l;
	}
	
	public void updateScore(int score){
		// Pops to 1.1 only when no count is running, so repeated calls during a count do not
		// restart the pop; the target is still updated below.
		if(!hasScore && realScore != score){
			Hashtable ht = new Hashtable();
			float s = 1.1f;
			ht.Add("x", s);
			ht.Add("y", s);
			ht.Add("time", 0.3f);
			iTween.ScaleTo(Score.gameObject, ht);
		}
		if(realScore != score){
			realScore = score;
			hasScore = true;
		}
	}
	
	public void resetScore(){
		hasScore = false;
		realScore = 0;
		animatedScoreVal = 0;
		Score.text = "0";
		Score.Commit();
	}
	
	public void resetDeliveries(){
		deliveries = 0;
		Deliveries.text = "0";
		Deliveries.Commit();
	}
	
	public void updateTimer(int timer){
		Timer.text = timer.ToString();
		Timer.Commit();
		// A value of exactly 10 matches neither branch and leaves the current warning state as it
		// is.
		if(timer > 10 && timeRunningOut){
			timeRunningOut = false;
			currentColor = "white";
			Timer.renderer.material.SetColor("_Color", new Color(1f,1f,1f,1f));
			Hashtable ht = new Hashtable();
			float s = 1f;
			ht.Add("x", s);
			ht.Add("y", s);
			ht.Add("time", 0.3f);
			iTween.ScaleTo(Timer.gameObject, ht);
			TimeParticles.transform.GetChild(0).gameObject.particleEmitter.emit = false;
			TimeParticles.transform.GetChild(1).gameObject.particleEmitter.emit = false;
			TimeParticles.transform.GetChild(2).gameObject.particleEmitter.emit = false;
		}
		else if(timer < 10 && !timeRunningOut){
			timeRunningOut = true;
			lastColorTime = Time.time;
			Hashtable ht = new Hashtable();
			float s = 1.1f;
			ht.Add("x", s);
			ht.Add("y", s);
			ht.Add("time", 0.3f);
			iTween.ScaleTo(Timer.gameObject, ht);
			TimeParticles.transform.GetChild(0).gameObject.particleEmitter.emit = true;
			TimeParticles.transform.GetChild(1).gameObject.particleEmitter.emit = true;
			TimeParticles.transform.GetChild(2).gameObject.particleEmitter.emit = true;
		}
	}
	
	public void incrementClock(int baseTime, int newTime){
		// Counting starts from baseTime, whatever the timer text showed before.
		hasIncrement = true;
		lastClockTime = Time.time;
		animatedTime = baseTime;
		realTime = newTime;
		
		Hashtable ht = new Hashtable();
		float s = 1.1f;
		ht.Add("x", s);
		ht.Add("y", s);
		ht.Add("time", 0.3f);
		iTween.ScaleTo(Timer.gameObject, ht);
	}
}
