/*
 * Drives the game-over screen. Init shows the score, hides the leaderboard rows and asks gree for
 * this week's scores, which onScoresLoaded fills in, or shows the local best when not connected;
 * it also starts RateTheApp and, for a new high score, the banner particles and ScoreSound.
 * AddInterface slides panels and buttons in; Retry and MainMenu slide them out and hand control to
 * GameManager, with pressed blocking a second press until Init runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameOverGUI : MonoBehaviour {

	public tk2dTextMesh Timer;
	public tk2dTextMesh Score;
	public tk2dTextMesh Delivered;
	public tk2dTextMesh HighScore;
	public tk2dTextMesh Coins;
	public AudioClip buttonSound;
	public AudioClip scoreSound;
	/// <summary>
	/// Set by the first Retry or MainMenu press so later presses do nothing; Init clears it.
	/// </summary>
	bool pressed = false;

	private GREE gree;

	//Interface
	public GameObject NewHighScore;
	public GameObject AllTime;
	public GameObject ThisWeek;
	public GameObject Leaderboard;
	public GameObject HighScoreBG;
	public GameObject ScoreSection;
	public GameObject RetryButton;
	public GameObject MenuButton;
	public tk2dTextMesh Loading;
	public tk2dTextMesh HSName1;
	public tk2dTextMesh HSScore1;
	public tk2dTextMesh Name1;
	public tk2dTextMesh Score1;
	public tk2dTextMesh Name2;
	public tk2dTextMesh Score2;
	public tk2dTextMesh Name3;
	public tk2dTextMesh Score3;
	public tk2dTextMesh ScoreNum4;
	public tk2dTextMesh Name4;
	public tk2dTextMesh Score4;

	private SoundManager sm;
	/// <summary>
	/// While true Update moves the banner right; ScoreSound sets it, and reaching x 1.7 or
	/// removeInterface clears it.
	/// </summary>
	private bool sail = false;
	private bool canBack = false;

	private ScoreLineTextMesh[] scoreLineTextMeshes;
	/// <summary>
	/// Pairs a row's name and score labels so onScoresLoaded can fill row i by index; Start fills
	/// the four entries.
	/// </summary>
	private struct ScoreLineTextMesh {
		public tk2dTextMesh name;
		public tk2dTextMesh score;
	}

	private int scoreHold = 0;
	private bool wasHigh = false;

	// Use this for initialization
	void Start () {
		RetryButton.GetComponentInChildren<ParticleEmitter>().emit = false;
		canBack = false;

		foreach(ParticleEmitter particle in NewHighScore.GetComponentsInChildren<ParticleEmitter>()) {
			particle.emit = false;
		}
		
		// Found by name once, so the scene needs objects named GREE and SoundManager carrying
		// these components.
		gree = GameObject.Find("GREE").GetComponent<GREE>();
		sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		scoreLineTextMeshes = new ScoreLineTextMesh[4];
		scoreLineTextMeshes[0].name = Name1;
		scoreLineTextMeshes[0].score = Score1;
		
		scoreLineTextMeshes[1].name = Name2;
		scoreLineTextMeshes[1].score = Score2;
		
		scoreLineTextMeshes[2].name = Name3;
		scoreLineTextMeshes[2].score = Score3;
		
		scoreLineTextMeshes[3].name = Name4;
		scoreLineTextMeshes[3].score = Score4;
	}

	void Update() {
		if(sail) {
			Vector3 newPos = NewHighScore.transform.position;
			
			// Scaled by frame time: near 60 fps deltaTime/0.0166 is about 1, so about 0.41 units a
			// second, and the trip from Init's -3.1 to 1.7 takes roughly 12 seconds.
			newPos.x += (0.00675f)*(Time.deltaTime/0.0166f);
			
			if(newPos.x > 1.7f) {
				sail = false;
				foreach(ParticleEmitter particle in NewHighScore.GetComponentsInChildren<ParticleEmitter>()) {
					particle.emit = false;
				}						
			}
			NewHighScore.transform.position = newPos;
		}
	}
	
	/// <summary>
	/// isNewHighScore marks a new high score; it starts the banner particles and the delayed celebration
	/// sounds.
	/// </summary>
	public void Init(int score, int delivered, int coins, int time, ArrayList deathRows, ArrayList difficulty, bool isNewHighScore) {
		pressed = false;
		SetScore(score);
		scoreHold = score;
		wasHigh = isNewHighScore;

		hideScores();
		
		Loading.renderer.enabled = true;
		
		// Without a connection only the PlayerPrefs highScore is shown, labelled You.
		if(gree.isConnected()) {
			gree.getThisWeekScores(onScoresLoaded);
		} else {
			HSScore1.text = PlayerPrefs.GetInt("highScore").ToString();
			HSName1.text = "You";
			
			HSScore1.Commit();
			HSName1.Commit();
		}
		
		SetThisWeekSprite();
		StartCoroutine(RateTheApp(score, delivered, coins, deathRows, difficulty, time));
		
		NewHighScore.transform.position = new Vector3(-3.1f, NewHighScore.transform.position.y, NewHighScore.transform.position.z);
		if(isNewHighScore){
			foreach(ParticleEmitter particle in NewHighScore.GetComponentsInChildren<ParticleEmitter>()) {
				particle.emit = true;
			}
			StartCoroutine(ScoreSound());
		} else {
		}
	}
	
	void onGREELoginButtonPress() {
	}
	
	void onLoggedIn() {
		
		if(gree.isConnected()) {
		}
	}

	private IEnumerator RateTheApp(int score, int delivered, int coins, ArrayList deaths, ArrayList difficulty, int time) {
		Dictionary<string,string> myDictionary = new Dictionary<string,string>();
		Dictionary<string,string> myDeathDictionary = new Dictionary<string,string>();

		myDictionary.Add("Score", score.ToString());
		myDictionary.Add("Delivered", delivered.ToString());
		myDictionary.Add("Coins", coins.ToString());
		myDictionary.Add("Time", time.ToString());

		// At most five deaths are logged; deaths and difficulty are read at the same index, so
		// difficulty needs as many entries, each a boxed int.
		int deathCount = deaths.Count;
		if(deathCount > 5) 
			deathCount = 5;
		for(int i = 0; i < deathCount; i ++) {
			myDeathDictionary.Add("DeathRow" + i.ToString(), ((int)deaths[i]).ToString());
			myDeathDictionary.Add("DeathDifficulty" + i.ToString(), ((int)difficulty[i]).ToString());
		}

		
		// The play count, review prompt and logging all happen 5.2 seconds after Init.
		yield return new WaitForSeconds(5.2f);
		int plays = 0;
		if (PlayerPrefs.HasKey ("totalPlays")) {
			plays = PlayerPrefs.GetInt ("totalCoins");
		}
		if(PlayerPrefs.HasKey("totalPlays")) {
			plays = PlayerPrefs.GetInt("totalPlays");
		} else {
			PlayerPrefs.SetInt("totalPlays", 0);
			plays = 0;
		}
		plays++;
		PlayerPrefs.SetInt("totalPlays", plays);
		myDictionary.Add("Times Played", plays.ToString());
		// From the third play, the review prompt appears when the score beats 70% of the best,
		// taken from gree when connected and from PlayerPrefs otherwise; a best of 2000 needs more
		// than 1400.
		if(plays >= 3) {
			if(gree.isConnected()) {
				if(score > gree.getHighScore() * 0.7f) {
					EtceteraAndroid.askForReviewNow("Enjoying Huck's River Run?", "If so, please rate us 5 stars in Google Play so we can keep the free updates coming.", "com.example.huck", false);
					myDictionary.Add("Rate App", plays.ToString());
				}
			}
		else {
				if(score > PlayerPrefs.GetInt("highScore") * 0.7f) {
					EtceteraAndroid.askForReviewNow("Enjoying Huck's River Run?", "If so, please rate us 5 stars in Google Play so we can keep the free updates coming.", "com.example.huck", false);
					myDictionary.Add("Rate App", plays.ToString());
				}
			}
		}
		// Sent after the wait, so the first event carries the play count and any Rate App entry.
		FlurryAndroid.logEvent("EventWithParams", myDictionary);
		FlurryAndroid.logEvent("EventDeathParams", myDeathDictionary);

	}
	
	/// <summary>
	/// Marks This Week as selected: All Time gets its _Un sprite for every button state, This Week
	/// its plain one; SetAllTimeSprite swaps them.
	/// </summary>
	void SetThisWeekSprite() {
		AllTime.GetComponent<tk2dButton>().buttonUpSprite = "All_Time_Button_Un";
		AllTime.GetComponent<tk2dButton>().buttonDownSprite = "All_Time_Button_Un";
		AllTime.GetComponent<tk2dButton>().buttonPressedSprite = "All_Time_Button_Un";
		AllTime.GetComponent<tk2dSprite>().spriteId = AllTime.GetComponent<tk2dSprite>().GetSpriteIdByName("All_Time_Button_Un");
		
		ThisWeek.GetComponent<tk2dButton>().buttonUpSprite = "This_Week_Button";
		ThisWeek.GetComponent<tk2dButton>().buttonDownSprite = "This_Week_Button";
		ThisWeek.GetComponent<tk2dButton>().buttonPressedSprite = "This_Week_Button";
		ThisWeek.GetComponent<tk2dSprite>().spriteId = ThisWeek.GetComponent<tk2dSprite>().GetSpriteIdByName("This_Week_Button");
	}
	private void SetAllTimeSprite() {
		AllTime.GetComponent<tk2dButton>().buttonUpSprite = "All_Time_Button";
		AllTime.GetComponent<tk2dButton>().buttonDownSprite = "All_Time_Button";
		AllTime.GetComponent<tk2dButton>().buttonPressedSprite = "All_Time_Button";
		AllTime.GetComponent<tk2dSprite>().spriteId = AllTime.GetComponent<tk2dSprite>().GetSpriteIdByName("All_Time_Button");
		
		ThisWeek.GetComponent<tk2dButton>().buttonUpSprite = "This_Week_Button_Un";
		ThisWeek.GetComponent<tk2dButton>().buttonDownSprite = "This_Week_Button_Un";
		ThisWeek.GetComponent<tk2dButton>().buttonPressedSprite = "This_Week_Button_Un";
		ThisWeek.GetComponent<tk2dSprite>().spriteId = ThisWeek.GetComponent<tk2dSprite>().GetSpriteIdByName("This_Week_Button_Un");
	}


	/// <summary>
	/// After a new high score the banner sails at 1 s, the score sound plays at 7 s and the
	/// celebration voice at 8 s.
	/// </summary>
	private IEnumerator ScoreSound() {
		yield return new WaitForSeconds(1f);
		sail = true;
		yield return new WaitForSeconds(6f);
		audio.PlayOneShot(scoreSound);
		yield return new WaitForSeconds(1.0f);
		sm.PlayVOCelebration();
	}

	/// <summary>
	/// Hides the loading text, then shows one row per listing; on failure or an empty list the rows
	/// stay hidden as hideScores left them.
	/// </summary>
	private void onScoresLoaded(GREE.ScoreSet scores) {
		Loading.renderer.enabled = false;
		
		if(scores.success && scores.scoreListings.Count > 0) {
			
			for(int i = 0; i < scores.scoreListings.Count; i++) {
				
				scoreLineTextMeshes[i].name.text = scores.scoreListings[i].name;
				scoreLineTextMeshes[i].name.Commit();
				
				scoreLineTextMeshes[i].score.text = scores.scoreListings[i].score;
				scoreLineTextMeshes[i].score.Commit();
				
				scoreLineTextMeshes[i].name.renderer.enabled = true;
				scoreLineTextMeshes[i].score.renderer.enabled = true;
			}
			
			// With playerIndex -1 the last row's number shows that listing's rank instead of 4.
			if(scores.playerIndex == -1) {
				int lastPosition = scores.scoreListings.Count - 1;
				
				ScoreNum4.text = scores.scoreListings[lastPosition].rank;
				ScoreNum4.Commit();
			}
		}
		else {
		}
	}
	
	/// <summary>
	/// Also resets the fourth row's number to 4, undoing any rank written by onScoresLoaded.
	/// </summary>
	void hideScores() {
		Name1.renderer.enabled = false;
		Score1.renderer.enabled = false;
		
		Name2.renderer.enabled = false;
		Score2.renderer.enabled = false;
		
		Name3.renderer.enabled = false;
		Score3.renderer.enabled = false;
		
		Name4.renderer.enabled = false;
		Score4.renderer.enabled = false;
		
		ScoreNum4.text = "4";
		ScoreNum4.Commit();
	}
	
	/// <summary>
	/// Each tab press hides the rows and sends a new request; onScoresLoaded shows whatever result
	/// arrives.
	/// </summary>
	void ThisWeekButtonPressed() {
		SetThisWeekSprite();
		hideScores();
		Loading.renderer.enabled = true;
		gree.getThisWeekScores(onScoresLoaded);
	}
	
	void AllTimeButtonPressed() {
		SetAllTimeSprite();
		hideScores();
		
		Loading.renderer.enabled = true;
		gree.getAllTimeScores(onScoresLoaded);
	}

	void SetScore(int score) {
		Score.text = score.ToString();
		Score.Commit();
	}

	void Retry() {
		if(!pressed) {
			FlurryAndroid.logEvent("RetryButton");
			pressed = true;
			audio.PlayOneShot(buttonSound);
			removeInterface();
			GameObject.Find("GameManager").GetComponent<GameManager>().StartGame();
		}
	}
	
	/// <summary>
	/// The leaderboard slides in when connected, the local high-score panel otherwise; canBack is
	/// set at once, not when the 0.5 s slides end.
	/// </summary>
	public void AddInterface() {
		RetryButton.GetComponentInChildren<ParticleEmitter>().emit = true;

		Hashtable slideUpArgs = new Hashtable();
		slideUpArgs.Add("y", 0.3f);
		slideUpArgs.Add("time", 0.5f);
		if(gree.isConnected()) {
			iTween.MoveTo(Leaderboard, slideUpArgs);
		}
		else {
			iTween.MoveTo(HighScoreBG, slideUpArgs);
		}
		
		Hashtable slideUpScoreSectionArgs = new Hashtable();
		slideUpScoreSectionArgs.Add("y", -0.1590987f);
		slideUpScoreSectionArgs.Add("time", 0.5f);
		iTween.MoveTo(ScoreSection, slideUpScoreSectionArgs);
		
		Hashtable slideRetryArgs = new Hashtable();
		slideRetryArgs.Add("x", 0.4246215f);
		slideRetryArgs.Add("time", 0.5f);
		iTween.MoveTo(RetryButton, slideRetryArgs);
		
		Hashtable slideMenuArgs = new Hashtable();
		slideMenuArgs.Add("x", -0.5209028f);
		slideMenuArgs.Add("time", 0.5f);
		iTween.MoveTo(MenuButton, slideMenuArgs);	
		
		canBack = true;
	}
	
	/// <summary>
	/// Slides both panels out, since either may have been shown.
	/// </summary>
	private void removeInterface() {
		sail = false;

		RetryButton.GetComponentInChildren<ParticleEmitter>().emit = false;
		foreach(ParticleEmitter particle in NewHighScore.GetComponentsInChildren<ParticleEmitter>()) {
			particle.emit = false;
		}
		Vector3 spot = NewHighScore.transform.position;
		spot.x = -1.364179f;
		NewHighScore.transform.position = spot;


		// move things offscreen
		Hashtable slideDownArgs = new Hashtable();
		slideDownArgs.Add("y", 1.86f);
		slideDownArgs.Add("time", 0.5f);
		iTween.MoveTo(Leaderboard, slideDownArgs);
		iTween.MoveTo(HighScoreBG, slideDownArgs);
		
		Hashtable slideDownScoreSectionArgs = new Hashtable();
		slideDownScoreSectionArgs.Add("y", -0.7702044f);
		slideDownScoreSectionArgs.Add("time", 0.5f);
		iTween.MoveTo(ScoreSection, slideDownScoreSectionArgs);
		
		Hashtable slideRetryArgs = new Hashtable();
		slideRetryArgs.Add("x", 1.102085f);
		slideRetryArgs.Add("time", 0.5f);
		iTween.MoveTo(RetryButton, slideRetryArgs);
		
		Hashtable slideMenuArgs = new Hashtable();
		slideMenuArgs.Add("x", -1.027043f);
		slideMenuArgs.Add("time", 0.5f);
		iTween.MoveTo(MenuButton, slideMenuArgs);
		
		canBack = false;
	}
	
	/// <summary>
	/// Needs a first press and a prior AddInterface; it restores the main menu interface and hands
	/// control to GameManager.
	/// </summary>
	public void MainMenu() {
		if(!pressed && canBack) {
			FlurryAndroid.logEvent("MainMenuButton");
			pressed = true;
			audio.PlayOneShot(buttonSound);
			removeInterface();
			GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
			GameObject.Find("GameManager").GetComponent<GameManager>().MainMenu();
		}
	}

}
