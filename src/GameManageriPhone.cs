/*
 * Runs one timed round: a countdown measured from startTime, five docks that each offer a random
 * reward of coins or extra seconds, lives, and the score shown on the ui object. Start resets the
 * round and rolls all five docks. deliverItem pays out a dock and tweens it, and the tween's
 * completion callback FinishDn snaps it back and rolls a new reward. Update drives the clock, the
 * red warning, the timed steps on os and pm, timer deaths and the switch to the GameOver scene.
 * Coins, score, highscore and instructions are static; while instructions is 0 the round stays
 * paused until setInstructions runs.
 */
using UnityEngine;
using System.Collections;

public class GameManageriPhone : MonoBehaviour {
	/// <summary>
	/// DocknType holds one of these: ITEM_COIN pays coins, ITEM_TIME adds seconds to the clock.
	/// </summary>
	private const int ITEM_COIN = 0;
	private const int ITEM_TIME = 1;

	public static int Coins = 0;
	/// <summary>
	/// A budget counted from startTime, not the seconds left: Update shows Seconds minus elapsed
	/// time, so adding to it extends the clock.
	/// </summary>
	public int Seconds = 0;
	public int MAX_LIVES = 3;
	public int START_TIME = 60;
	/// <summary>
	/// Static, so these outlive the scene; Start zeroes all but highscore and instructions.
	/// </summary>
	public static int totalTime = 0;
	public static int score = 0;
	public static int itemsDelivered = 0;
	public static int highscore = 0;
	public static int instructions = 0;
	public TextMesh wee;
	public int currentSecond = 0; 
	public int numLives = 0;
	public bool gameOver = false;
	public GameObject ui;
	public AudioClip coinSound;
	public AudioClip deathSound;
	public AudioClip deliverSound;
	public AudioClip clockSound;
	public tk2dTextMesh Dock1Text;
	public tk2dTextMesh Dock2Text;
	public tk2dTextMesh Dock3Text;
	public tk2dTextMesh Dock4Text;
	public tk2dTextMesh Dock5Text;
	public tk2dSprite Dock1;
	public tk2dSprite Dock2;
	public tk2dSprite Dock3;
	public tk2dSprite Dock4;
	public tk2dSprite Dock5;
	public GameObject D1;
	public GameObject D2;
	public GameObject D3;
	public GameObject D4;
	public GameObject D5;
	public GameObject D1Text;
	public GameObject D2Text;
	public GameObject D3Text;
	public GameObject D4Text;
	public GameObject D5Text;
	public tk2dSprite RedWarning;
	public GameObject RedObject;
	public Player player;
	private int Dock1Type = 0;
	private int Dock2Type = 0;
	private int Dock3Type = 0;
	private int Dock4Type = 0;
	private int Dock5Type = 0;
	private float gameOverTime = 0;
	private int Dock1Amount = 0;
	private int Dock2Amount = 0;
	private int Dock3Amount = 0;
	private int Dock4Amount = 0;
	private int Dock5Amount = 0;
	private bool isPaused = false;
	private bool clockWarned = false;
	private int WARNING_TIME = 10;
	private int clockID = 0;
	private int coinID = 0;
	/// <summary>
	/// Time.timeSinceLevelLoad when play begins, set in Start or setInstructions; all elapsed times
	/// here are measured from it.
	/// </summary>
	private float startTime = 0f;

	private int EASY = 0;
	private int MEDIUM = 1;
	private int HARD = 2;
	private int HARDER = 3;
	private int HUCKED = 4;
	/// <summary>
	/// Advanced one level at a time by Update, so each os/pm step happens once per round.
	/// </summary>
	private int difficulty = 0;
	
	public ObstacleManager os;
	public PlatformManager pm;

	// Use this for initialization
	void Start () {
		Coins = 0;
		gameOver = false;
		if(getInstructions() == 1) {
			isPaused = false;
			startTime = Time.timeSinceLevelLoad;
		}
		else {
			isPaused = true;
		}		

		difficulty = EASY;
			
		RedWarning.color = new Color(1, 1, 1, 0);

		WARNING_TIME = 10;
		Seconds = START_TIME;	
		numLives = MAX_LIVES;
		changeLives(numLives);
		itemsDelivered = 0;
		score = 0;
		totalTime = 0;
		clockWarned = false;

		// Both ids come from Dock1's sprite collection and are assigned to all five dock sprites.
		clockID = Dock1.GetSpriteIdByName("Dock Clock");
		coinID = Dock1.GetSpriteIdByName("Dock Coin");

		// Must follow the sprite id lookups, since each roll assigns coinID or clockID.
		generateTypes();
	}

	public bool isGamePaused() {
		return isPaused;
	}
	public void Pause() {
		isPaused = true;
	}

	public void UnPause() {
		isPaused = false;
	}

	void generateTypes() {
		generateTypeDock1();
		generateTypeDock2();
		generateTypeDock3();
		generateTypeDock4();
		generateTypeDock5();

	}

	/// <summary>
	/// Integer Random.Range excludes its upper bound, so typeRoll is 0..99 and coins come up 30% of
	/// the time: 6 to 10 coins, otherwise 12 to 17 seconds. Dock5 uses the same odds and ranges.
	/// </summary>
	void generateTypeDock1() {
		int typeRoll = Random.Range(0, 100);
		if(typeRoll < 30) {
			Dock1Type = ITEM_COIN;
			Dock1.spriteId = coinID;
		
			int amountRoll = Random.Range(0, 5);
			Dock1Amount = 6 + amountRoll;
			Dock1Text.text = "+ " + Dock1Amount;
			Dock1Text.Commit();
		}
		else {
			Dock1Type = ITEM_TIME;
			Dock1.spriteId = clockID;
		
			int amountRoll = Random.Range(0, 6);
			Dock1Amount = 12 + amountRoll;
			Dock1Text.text = "+ " + Dock1Amount;
			Dock1Text.Commit();
		}
	}

	public int getInstructions() {
		return instructions;
	}

	/// <summary>
	/// Starting the clock here keeps time spent on the instructions out of the countdown.
	/// </summary>
	public void setInstructions(){
		instructions = 1;
		startTime = Time.timeSinceLevelLoad;
		UnPause();
	}
	
	/// <summary>
	/// Even odds: 3 to 6 coins or 9 to 12 seconds. Dock4 uses the same odds and ranges.
	/// </summary>
	void generateTypeDock2() {
		int typeRoll = Random.Range(0, 100);
		if(typeRoll < 50) {
			Dock2Type = ITEM_COIN;
			Dock2.spriteId = coinID;
		
			int amountRoll = Random.Range(0, 4);
			Dock2Amount = 3 + amountRoll;
			Dock2Text.text = "+ " + Dock2Amount;
			Dock2Text.Commit();
		}
		else {
			Dock2Type = ITEM_TIME;
			Dock2.spriteId = clockID;
		
			int amountRoll = Random.Range(0, 4);
			Dock2Amount = 9 + amountRoll;
			Dock2Text.text = "+ " + Dock2Amount;
			Dock2Text.Commit();
		}
	}
	
	/// <summary>
	/// Even odds: 2 to 4 coins or 7 to 9 seconds, the smallest rewards of the five docks.
	/// </summary>
	void generateTypeDock3() {
		int typeRoll = Random.Range(0, 100);
		if(typeRoll < 50) {
			Dock3Type = ITEM_COIN;
			Dock3.spriteId = coinID;
		
			int amountRoll = Random.Range(0, 3);
			Dock3Amount = 2 + amountRoll;
			Dock3Text.text = "+ " + Dock3Amount;
			Dock3Text.Commit();
		}
		else {
			Dock3Type = ITEM_TIME;
			Dock3.spriteId = clockID;
		
			int amountRoll = Random.Range(0, 3);
			Dock3Amount = 7 + amountRoll;
			Dock3Text.text = "+ " + Dock3Amount;
			Dock3Text.Commit();
		}
	}
	
	void generateTypeDock4() {
		int typeRoll = Random.Range(0, 100);
		if(typeRoll < 50) {
			Dock4Type = ITEM_COIN;
			Dock4.spriteId = coinID;
		
			int amountRoll = Random.Range(0, 4);
			Dock4Amount = 3 + amountRoll;
			Dock4Text.text = "+ " + Dock4Amount;
			Dock4Text.Commit();
		}
		else {
			Dock4Type = ITEM_TIME;
			Dock4.spriteId = clockID;
		
			int amountRoll = Random.Range(0, 4);
			Dock4Amount = 9 + amountRoll;
			Dock4Text.text = "+ " + Dock4Amount;
			Dock4Text.Commit();
		}
	}
	
	void generateTypeDock5() {
		int typeRoll = Random.Range(0, 100);
		if(typeRoll < 30) {
			Dock5Type = ITEM_COIN;
			Dock5.spriteId = coinID;
		
			int amountRoll = Random.Range(0, 5);
			Dock5Amount = 6 + amountRoll;
			Dock5Text.text = "+ " + Dock5Amount;
			Dock5Text.Commit();
		}
		else {
			Dock5Type = ITEM_TIME;
			Dock5.spriteId = clockID;
		
			int amountRoll = Random.Range(0, 6);
			Dock5Amount = 12 + amountRoll;
			Dock5Text.text = "+ " + Dock5Amount;
			Dock5Text.Commit();
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While paused nothing runs, not even the score label or the game-over scene load.
		if(isGamePaused()) {
			return;
		}
		if(Time.timeSinceLevelLoad > 1) {
			float curTime = Time.timeSinceLevelLoad;
			// Seconds 60 with 12.6 s elapsed gives round(47.4) = 47 on screen; trueTime truncates
			// elapsed seconds and drives the difficulty steps.
			int displayTime = (int)Mathf.Round(Seconds - (curTime - startTime));
			int trueTime = (int)(curTime - startTime);
			//difficulty switching (yeah, I'm going there)
			if(trueTime > 45 && difficulty == EASY) {
				// Steps come at 45, 90, 150 and 260 seconds; the else-if chain plus the level
				// check allow at most one step per frame.
				os.setMedium();
				pm.setMedium();
				difficulty = MEDIUM;
			}
			else if(trueTime > 90 && difficulty == MEDIUM) {
				os.setHard();
				pm.setHard();
				difficulty = HARD;
			}
			else if(trueTime > 150 && difficulty == HARD) {
				os.setHarder();
				pm.setHarder();
				difficulty = HARDER;
			}
			else if(trueTime > 260 && difficulty == HARDER) {
				os.setHucked();
				pm.setHucked();
				difficulty = HUCKED;
			}

			// The warning shows once the countdown drops below WARNING_TIME and hides when dock
			// time lifts it above; at exactly WARNING_TIME it keeps its state.
			if(displayTime < WARNING_TIME && !clockWarned) {
				clockWarned = true;
				audio.PlayOneShot(clockSound);
				RedWarning.color = new Color(1, 1, 1, 1);
			}
			else if(displayTime > WARNING_TIME && clockWarned == true) {
				clockWarned = false;
				RedWarning.color = new Color(1, 1, 1, 0);
			}
			// From -1 the label stops updating and a timer death fires; the isDead and isResetting
			// checks keep it from repeating on following frames.
			if(displayTime > -1) {
				ui.GetComponent<UI>().Timer.text = displayTime.ToString();
				ui.GetComponent<UI>().Timer.Commit();
			}
			else {
				if(!gameOver && !player.isDead && !player.isResetting) {
					player.KillPlayerTimer();
					playerDead();	
				}
			}
		}
		if(gameOver && (Time.timeSinceLevelLoad - gameOverTime) > 2) {
			Application.LoadLevel("GameOver");	
		}
		// The running score leaves out the time bonus.
		ui.GetComponent<UI>().Score.text = CalculateScore(false).ToString();
		ui.GetComponent<UI>().Score.Commit();
	}

	void NewDock() {

	}

	/// <summary>
	/// Coins score 100, deliveries 300 and, in the final score only, each whole second 5: 12 coins,
	/// 3 deliveries and 100 seconds give 1200 + 900 + 500 = 2600, while play shows 2100.
	/// </summary>
	int CalculateScore(bool final) {
		if(final) {
			totalTime = (int)(Time.timeSinceLevelLoad - startTime);
			return Coins*100 + totalTime*5 + itemsDelivered*300;
		}
		else {
			return Coins*100 + itemsDelivered*300;			
		}
	}

	public void addCoins() {
		audio.PlayOneShot(coinSound);
		Coins++;		
	}

	void addDockCoins(int amount) {
		audio.PlayOneShot(coinSound);
		Coins+=amount;
	}
	/// <summary>
	/// Each call costs a life; below 1 the final score is taken, highscore raised if beaten, and
	/// gameOverTime set so Update loads GameOver 2 seconds later.
	/// </summary>
	public void playerDead() {
		numLives--;
		audio.PlayOneShot(deathSound);
		changeLives(numLives);
		if(numLives < 1) {
			totalTime = (int)(Time.timeSinceLevelLoad - startTime);
			score = CalculateScore(true);
			if(score > highscore) {
				highscore = score;
			}
			gameOverTime = Time.timeSinceLevelLoad;
			gameOver = true;
		}
		else { // player is restarting
			NewDock();
			// Restarts the countdown at START_TIME: startTime 2.3 and a death at 50.7 give Seconds
			// = (50 + 60) - 2 = 108, shown as round(108 - 48.4) = 60.
			Seconds = ((int)Time.timeSinceLevelLoad + START_TIME) - (int)startTime;
		}
	}

	public void changeLives(int lives) {
			if(lives > -1) {
			ui.GetComponent<UI>().Lives.text = lives.ToString();
			ui.GetComponent<UI>().Lives.Commit();
			}
	}

	/// <summary>
	/// Called by name as the iTween onComplete target set in deliverItem, so renaming it breaks the
	/// reset; it snaps D1 back, returns D1Text with a zero-length tween and rolls a new reward.
	/// FinishD2 to FinishD5 do the same for their docks.
	/// </summary>
	public void FinishD1() {
		Vector3 newPos = new Vector3(-0.6513006f, 0.5388528f, D1.transform.position.z);
		D1.transform.position = newPos;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5081023f);
		args.Add("time", 0.0);
		iTween.MoveTo(D1Text, args);
		generateTypeDock1();
	}

	public void FinishD2() {
		Vector3 newPos = new Vector3(-0.3513007f, 0.5388528f, D2.transform.position.z);
		D2.transform.position = newPos;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5081023f);
		args.Add("time", 0.0);
		iTween.MoveTo(D2Text, args);
		generateTypeDock2();
	}

	public void FinishD3() {
		Vector3 newPos = new Vector3(-0.05803669f, 0.5388528f, D3.transform.position.z);
		D3.transform.position = newPos;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5081023f);
		args.Add("time", 0.0);
		iTween.MoveTo(D3Text, args);
		generateTypeDock3();
	}

	public void FinishD4() {
		Vector3 newPos = new Vector3(0.2491755f, 0.5388528f, D4.transform.position.z);
		D4.transform.position = newPos;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5081023f);
		args.Add("time", 0.0);
		iTween.MoveTo(D4Text, args);
		generateTypeDock4();
	}
	
	public void FinishD5() {
		Vector3 newPos = new Vector3(0.5659488f, 0.5388528f, D5.transform.position.z);
		D5.transform.position = newPos;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5081023f);
		args.Add("time", 0.0);
		iTween.MoveTo(D5Text, args);
		generateTypeDock5();
	}
	
	/// <summary>
	/// Matched by substring in order Dock1 to Dock5, so the first match wins; a name matching none
	/// still plays the sound and counts a delivery.
	/// </summary>
	public void deliverItem(string name) {
		audio.PlayOneShot(deliverSound);
		itemsDelivered++;
		if(name.IndexOf("Dock1") != -1) {
			if(Dock1Type == ITEM_TIME) {
				Seconds += Dock1Amount;
			}
			else {
				addDockCoins(Dock1Amount);
			}
			// Both tweens run 0.8 seconds; the end of the dock's tween calls FinishD1 on this
			// object.
			Hashtable dockArgs = new Hashtable();
			dockArgs.Add("y", 0.6112792);
			dockArgs.Add("onComplete", "FinishD1");
			dockArgs.Add("oncompletetarget", gameObject);
			dockArgs.Add("time", 0.8);

			iTween.MoveTo(D1, dockArgs);
			
			Hashtable textArgs = new Hashtable();
			textArgs.Add("y", 0.5712792);
			textArgs.Add("time", 0.8);
			iTween.MoveTo(D1Text, textArgs);
		}
		else if(name.IndexOf("Dock2") != -1) {
			if(Dock2Type == ITEM_TIME) {
				Seconds += Dock2Amount;
			}
			else {
				addDockCoins(Dock2Amount);
			}
			Hashtable dockArgs = new Hashtable();
			dockArgs.Add("y", 0.6112792);
			dockArgs.Add("onComplete", "FinishD2");
			dockArgs.Add("oncompletetarget", gameObject);
			dockArgs.Add("time", 0.8);

			iTween.MoveTo(D2, dockArgs);

			Hashtable textArgs = new Hashtable();
			textArgs.Add("y", 0.5712792);
			textArgs.Add("time", 0.8);
			iTween.MoveTo(D2Text, textArgs);

			iTween.MoveTo(D2, dockArgs);
		}
		else if(name.IndexOf("Dock3") != -1) {
			if(Dock3Type == ITEM_TIME) {
				Seconds += Dock3Amount;
			}
			else {
				addDockCoins(Dock3Amount);
			}
			Hashtable dockArgs = new Hashtable();
			dockArgs.Add("y", 0.6112792);
			dockArgs.Add("onComplete", "FinishD3");
			dockArgs.Add("oncompletetarget", gameObject);
			dockArgs.Add("time", 0.8);

			iTween.MoveTo(D3, dockArgs);
			
			Hashtable textArgs = new Hashtable();
			textArgs.Add("y", 0.5712792);
			textArgs.Add("time", 0.8);
			iTween.MoveTo(D3Text, textArgs);
		}
		else if(name.IndexOf("Dock4") != -1) {
			if(Dock4Type == ITEM_TIME) {
				Seconds += Dock4Amount;
			}
			else {
				addDockCoins(Dock4Amount);
			}
			Hashtable dockArgs = new Hashtable();
			dockArgs.Add("y", 0.6112792);
			dockArgs.Add("onComplete", "FinishD4");
			dockArgs.Add("oncompletetarget", gameObject);
			dockArgs.Add("time", 0.8);

			iTween.MoveTo(D4, dockArgs);
			
			Hashtable textArgs = new Hashtable();
			textArgs.Add("y", 0.5712792);
			textArgs.Add("time", 0.8);
			iTween.MoveTo(D4Text, textArgs);
		}
		else if(name.IndexOf("Dock5") != -1) {
			if(Dock5Type == ITEM_TIME) {
				Seconds += Dock5Amount;
			}
			else {
				addDockCoins(Dock5Amount);
			}
			Hashtable dockArgs = new Hashtable();
			dockArgs.Add("y", 0.6112792);
			dockArgs.Add("onComplete", "FinishD5");
			dockArgs.Add("oncompletetarget", gameObject);
			dockArgs.Add("time", 0.8);
			iTween.MoveTo(D5, dockArgs);
			
			Hashtable textArgs = new Hashtable();
			textArgs.Add("y", 0.5712792);
			textArgs.Add("time", 0.8);
			iTween.MoveTo(D5Text, textArgs);
			
		}
	}
}
