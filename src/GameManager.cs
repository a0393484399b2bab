/*
 * Runs a whole round of the game from one MonoBehaviour. Start looks up scene objects and shows
 * the main menu, and StartGame then InitGame reset all per-round state. While GAME_STATE equals
 * GAME, Update drives every timer: the five dock expiries, the difficulty curve, the countdown and
 * timeout death, and the life, molasses, multiplier, giant and balloon events. deliverItem pays
 * out a dock's rolled reward (coins or seconds) and tweens it away, and iTween then calls
 * FinishD1–FinishD5 by name to roll a new reward. playerDead spends lives; at zero it saves
 * lifetime totals in PlayerPrefs, reports the score and chains gameOverRoutine, timeBonusRoutine
 * and gameOverGo into the score screen.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {


	/// <summary>
	/// Values stored in GAME_STATE. Update runs game logic only for GAME, and the Android back
	/// button branches on each of these values.
	/// </summary>
	public const int MAIN_MENU = 1;
	public const int GAME = 2;
	public const int SCORE_SCREEN = 3;
	public const int HOW_TO = 4;
	public const int CREDITS = 5;

	/// <summary>
	/// Dock reward kinds kept in Dock1Type–Dock5Type. A coin dock adds to Coins, and a time dock
	/// adds its amount to Seconds.
	/// </summary>
	private const int ITEM_COIN = 0;
	private const int ITEM_TIME = 1;
		
	/// <summary>
	/// Coins collected this round. InitGame zeroes it, addCoins adds to it only in GAME state, and
	/// CalculateScore weights it by 100.
	/// </summary>
	public static int Coins;
	/// <summary>
	/// Countdown budget in whole seconds. While the timer runs, the remaining time is Seconds minus
	/// the rounded seconds since timerStartTime. Each time the timer stops, the elapsed seconds are
	/// subtracted from Seconds.
	/// </summary>
	public int Seconds;
	//Score as we need it
	public static int totalTime;
	/// <summary>
	/// Final score, set by CalculateScore(true) only when the last life is lost.
	/// </summary>
	public static int score;
	public static int itemsDelivered;

	/// <summary>
	/// Set to 1 by InitGame and returned by getInstructions.
	/// </summary>
	public static int instructions;

	public GameObject gameoverPrefab;
	public GameObject timebonusPrefab;
	public int GAME_STATE;
	/// <summary>
	/// Time.time at which the countdown last started, or -1 while it is stopped: after a delivery,
	/// after a death, or until StartTimer or UnPause restarts it.
	/// </summary>
	private float timerStartTime;
	
	public TextMesh wee;
	public int currentSecond;

	public int numLives;
	public bool gameOver;
	
	public GameObject ui;
	public GameObject feedbackPrefab;

	public AudioClip coinSound;
	public AudioClip deathSound;
	public AudioClip deliverSound;
	public AudioClip clockSound;
	public AudioClip molassesSound;
	public AudioClip madeIt;
	public AudioClip expiredSound;
	public AudioClip recordSound;
	public AudioClip peregrineSound;
	public AudioClip mult2Sound;
	public AudioClip mult3Sound;
	public AudioClip mult4Sound;
	public AudioClip achSound;
	public AudioClip kidsSound;
	public AudioClip cheerSound;
	public AudioClip peregrineArrive;

	// Dock Text
	public tk2dTextMesh Dock1Text;
	/// <summary>
	/// One tk2dTextMesh per dock shows its "+amount" label. Each generateTypeDockN rewrites the
	/// label and commits it.
	/// </summary>
	public tk2dTextMesh Dock2Text;
	public tk2dTextMesh Dock3Text;
	public tk2dTextMesh Dock4Text;
	public tk2dTextMesh Dock5Text;

	// Dockss
	public Player player;
	public tk2dSprite Dock1;
	public tk2dSprite Dock2;
	public tk2dSprite Dock3;
	public tk2dSprite Dock4;
	public tk2dSprite Dock5;
	
	//Dock parents
	public GameObject D1;
	public GameObject D2;
	public GameObject D3;
	public GameObject D4;
	public GameObject D5;
	
	//Dock text parents
	public GameObject D1Text;
	public GameObject D2Text;
	public GameObject D3Text;
	public GameObject D4Text;
	public GameObject D5Text;

	/// <summary>
	/// Rows where the player died and the difficulty at each death, appended together so index i in
	/// both lists is the same death. gog.Init receives both lists.
	/// </summary>
	ArrayList DeathRow;
	ArrayList DeathDifficulty;

	tk2dTextMesh CoinsCollectedMesh;
	tk2dTextMesh ItemsDeliveredMesh;
	tk2dTextMesh TimeBonusMesh;
	tk2dTextMesh TimePlayedMesh;
	
	GameObject GameOverSprite;
	GameObject TimeBonusFrame;
	
	Color d1Color;
	
	/// <summary>
	/// Coins added with isSub true this round. When the count reaches 100, the Golden achievement
	/// check runs.
	/// </summary>
	int subCoinCount;
	/// <summary>
	/// Number of AddLife calls this round. The Lifer check runs only when the count equals 10.
	/// </summary>
	int liferCounter;
	/// <summary>
	/// Seconds gained from time docks this round, checked against 120 for TimeToKill.
	/// </summary>
	int timeCollected;
	/// <summary>
	/// Deliveries since the last death. playerDead zeroes it, and the RumRunner check runs at 20.
	/// </summary>
	int rumRunnerCount;
	int totalDeliveries;
				
	/// <summary>
	/// Lifetime totals loaded from PlayerPrefs at round start. Achievement checks add this round's
	/// counts to them, and they are written back only at game over.
	/// </summary>
	int totalCoins;
	int HighScore;
	
	/// <summary>
	/// True while an Achievement animation is playing. It blocks a second animation from starting,
	/// and the voice-over coroutines skip their line while it is true.
	/// </summary>
	bool achSequence;
	
	/// <summary>
	/// Resting y for dock icons and labels. Deliveries tween to it, and FinishD1–FinishD5 snap back
	/// to it.
	/// </summary>
	private float DockIconY;
	
	GameObject Dock1Feedback;
	GameObject Dock2Feedback;
	GameObject Dock3Feedback;
	GameObject Dock4Feedback;
	GameObject Dock5Feedback;
	
	/// <summary>
	/// Per-dock reward kind (ITEM_COIN or ITEM_TIME) and size, rolled by generateTypeDockN and
	/// multiplied in place by Mult.
	/// </summary>
	int Dock1Type, Dock2Type, Dock3Type, Dock4Type, Dock5Type;
	int Dock1Amount, Dock2Amount, Dock3Amount, Dock4Amount, Dock5Amount;
	
	/// <summary>
	/// Component references that Start fills with GameObject.Find by exact scene object name. If
	/// any name is missing, the GetComponent call on null throws and later code fails.
	/// </summary>
	GREE gree;
	SoundManager sm;
	Achievement AchievementConfetti;
	CoinManager cm;
	CameraShake cs;
	ScoreParticles DockParticleScore;
	MultiplierParticles mp;
	Pirate pirate1, pirate2, pirate3, pirate4, pirate5; 
	
	GameOverGUI gog;
	UI gui;

	/// <summary>
	/// Set by Pause and cleared by UnPause. While it is true, Update returns before any game logic
	/// or back-button handling.
	/// </summary>
	bool isPaused;
	
	/// <summary>
	/// One-shot flag for the pirate reminder in Update. InitGame resets it each round.
	/// </summary>
	bool piratesDeliver = false;
	
	public int MAX_LIVES = 3;

	public int START_TIME = 45;
	
	/// <summary>
	/// InitGame overwrites all five with 30, so inspector values count only until the first round
	/// starts. playerDead picks one of them by difficulty to refill Seconds after a death.
	/// </summary>
	public int EASY_TIME = 45;
	public int MEDIUM_TIME = 40;
	public int HARD_TIME = 35;
	public int VERY_HARD_TIME = 30;
	public int HUCKED_TIME = 25;
	
	/// <summary>
	/// Each pair is the rolled delay and the absolute Time.time at which Update next raises the
	/// matching need flag.
	/// </summary>
	private int extraLifeDelay;
	private float extraLifeTime;
	
	private int multiplierDelay;
	private float multiplierTime;
	
	/// <summary>
	/// Molasses settings: MolassesTime is the next request time, MolassesTimeLength (5) is the
	/// effect length, and MolassesGotTime is the Time.time at which an active effect ends.
	/// </summary>
	private float MolassesDelay;
	private float MolassesTime;
	private float MolassesTimeLength;
	private float MolassesFactor;
	private float MolassesGotTime;
	private bool gotMolasses;
	public bool clockWarned = false;
	
	/// <summary>
	/// Lifetime of a dock, 30 s. DockNTime is the absolute expiry. It is pushed forward on
	/// delivery, on multiplier and on expiry.
	/// </summary>
	private float DockTimeLength;
	private float Dock1Time;
	private float Dock2Time;
	private float Dock3Time;
	private float Dock4Time;
	private float Dock5Time;
	
	/// <summary>
	/// Raised by Update's timers and cleared by the Filled methods or InitGame. Update does not
	/// look at these flags before rescheduling.
	/// </summary>
	private bool needLife = false;
	private bool needMolasses = false;
	private bool needMultiplier = false;
	/// <summary>
	/// Below this many remaining seconds, Update switches to fast music once. Above it, the music
	/// goes back to normal.
	/// </summary>
	private int WARNING_TIME;
	
	/// <summary>
	/// Giant mode and balloons exclude each other: each one's timer only reschedules itself while
	/// the other is active. StopGiantMode clears this flag.
	/// </summary>
	private bool giantMode = false;
	private float giantModeTime;
	
	private float balloonTime;
	
	/// <summary>
	/// Time.time when the round began. The difficulty sine curve measures time from here.
	/// </summary>
	public float gameStartTime;
	
	public bool enabledBalloon = false;
	
	public ObstacleManager os;
	public PlatformManager pm;

	/// <summary>
	/// True between a time-dock delivery and the next StartTimer. While true, Update neither
	/// redraws the timer nor applies timeout death, so the GUI's incrementClock animation is not
	/// overwritten.
	/// </summary>
	private bool isIncrementingTime = false;

	/// <summary>
	/// Sprite ids for the clock and coin icons, looked up from Dock1's collection and applied to
	/// all five docks.
	/// </summary>
	private int clockID;
	private int coinID;
	
	/// <summary>
	/// Difficulty levels compared against difficulty. Update raises the level along the sine curve,
	/// and playerDead uses it to pick the refill time.
	/// </summary>
	public int EASY = 0;	
	public int MEDIUM = 1;
	public int HARD = 2;
	public int HARDER = 3;
	public int HUCKED = 4;
	
	public int difficulty;
		
	/// <summary>
	/// Balloon spacing in seconds, a float in 55–70.
	/// </summary>
	private float getBalloonDelay(){
		return 55f + Random.Range(0, 15f );
	}
	
	/// <summary>
	/// Giant spacing in seconds, a float in 80–110.
	/// </summary>
	private float getGiantDelay(){
		return 80f + Random.Range(0f,30f);
	}
	
	
	// Finds scene references and shows the main menu
	void Start () {		
		
		// Caches scene references in a fixed order, hides the game-over sprite and ends in
		// MainMenu, so the first state is MAIN_MENU.
		DockIconY = 0.3252664f;
		
		// gree 
		gree	= GameObject.Find("GREE").GetComponent<GREE>();
		// Each lookup uses GameObject.Find by exact name, so renaming one of these scene objects
		// breaks Start.
		sm		    = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		TimeBonusMesh 			= GameObject.Find("TimeBonusText").GetComponentInChildren<tk2dTextMesh>();
		CoinsCollectedMesh  	= GameObject.Find("CoinsCollectedText").GetComponentInChildren<tk2dTextMesh>();
		ItemsDeliveredMesh	    = GameObject.Find("ItemsDeliveredText").GetComponentInChildren<tk2dTextMesh>();
		TimePlayedMesh			= GameObject.Find("TimePlayedText").GetComponentInChildren<tk2dTextMesh>();
		DockParticleScore = GameObject.Find("Particles Dock Score").GetComponent<ScoreParticles>(); 
		AchievementConfetti	    = GameObject.Find("AchievementConfetti").GetComponent<Achievement>();
		mp		    = GameObject.Find("Particles Multiplier").GetComponent<MultiplierParticles>(); 
		Dock1Feedback = GameObject.Find("DockFeedback1");
		Dock2Feedback = GameObject.Find("DockFeedback2");
		Dock3Feedback = GameObject.Find("DockFeedback3");
		Dock4Feedback = GameObject.Find("DockFeedback4");
		Dock5Feedback = GameObject.Find("DockFeedback5");
		cm 		 = GameObject.Find("CoinManager").GetComponent<CoinManager>();
		cs		 = GameObject.Find("Main Camera").GetComponent<CameraShake>();
		
		pirate1 = GameObject.Find("Pirate1").GetComponent<Pirate>();
		pirate2 = GameObject.Find("Pirate2").GetComponent<Pirate>();
		pirate3 = GameObject.Find("Pirate3").GetComponent<Pirate>();
		pirate4 = GameObject.Find("Pirate4").GetComponent<Pirate>();
		pirate5 = GameObject.Find("Pirate5").GetComponent<Pirate>();
		
		// GUI
		gog = GameObject.Find("ScoreScreen").GetComponent<GameOverGUI>();
		gui = GameObject.Find("GUI").GetComponent<UI>();
		
		// game object references
		GameOverSprite = GameObject.Find("GameOver");
		// A zero scale keeps the game-over sprite invisible until gameOverRoutine tweens it to 1.
		GameOverSprite.transform.localScale = new Vector3(0,0,1);
		TimeBonusFrame = GameObject.Find("TimeBonus");
		
		
		// Sets GAME_STATE to MAIN_MENU and sets the obstacle and platform managers to easy.
		MainMenu();

	}
	
	/// <summary>
	/// Starts a Flurry analytics session when the app gains focus and ends it on focus loss.
	/// OnApplicationQuit also ends the session.
	/// </summary>
	void OnApplicationFocus(bool focus){
		if(focus){
			// Logging is switched on on every focus gain.
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
			FlurryAndroid.setLogEnabled (true);
		}
		else if(!focus){
			
			// The analytics session closes whenever focus is lost, for example when the app goes
			// to the background.
			FlurryAndroid.onEndSession(); 
			
		}
	}
	
	/// <summary>
	/// Closes the analytics session on quit, as a focus loss does.
	/// </summary>
	void OnApplicationQuit() {
		FlurryAndroid.onEndSession(); 
	}
	
	/// <summary>
	/// Resets every per-round value. StartGame calls it on both its paths, so RestartButtonPressed
	/// also ends up here. The GAME_STATE check near the end depends on StartGame having set the
	/// state before this call.
	/// </summary>
	public void InitGame(){
		
		//New Load
		Messenger.Broadcast<bool>("Coin: Deactivate", true);
		

		//Clear array lists so they don't write over current game
		DeathRow = null;
		// Fresh lists, so deaths from the previous round do not reach the score screen through
		// gog.Init.
		DeathRow = new ArrayList();
		DeathDifficulty = null;
		DeathDifficulty = new ArrayList();
		
		Coins = 0;
		
		subCoinCount = 0;
		liferCounter = 0;
		timeCollected = 0;
		rumRunnerCount = 0;
		piratesDeliver = false;
		
		
		// For each lifetime key: load it if it exists, otherwise create it as 0. The three keys
		// are the same strings that playerDead writes at game over.
		if(PlayerPrefs.HasKey("totalCoins")){
			totalCoins = PlayerPrefs.GetInt("totalCoins");
		}
		else{
			PlayerPrefs.SetInt("totalCoins", 0);
			totalCoins = 0;
		}
		
		if(PlayerPrefs.HasKey("totalDeliveries")){
			totalDeliveries = PlayerPrefs.GetInt("totalDeliveries");
		}
		else{
			PlayerPrefs.SetInt("totalDeliveries", 0);
			totalDeliveries = 0;
		}
		
		if(PlayerPrefs.HasKey("highScore")){
			HighScore = PlayerPrefs.GetInt("highScore");
		}
		else{
			PlayerPrefs.SetInt("highScore", 0);
			HighScore = 0;
		}
		
		// Clears game-over and every pending request, so a restart starts with no queued life,
		// molasses or multiplier.
		gameOver = false;
		needLife = false;
		needMolasses = false;
		needMultiplier = false;
		// Starts the countdown now. On a first play, FinishedIntro starts it again after the
		// intro.
		timerStartTime = Time.time;
		instructions = 1;
		isPaused = false;
		// Difficulty goes back to easy together with both managers, so the sine curve's first rise
		// starts from EASY.
		difficulty = EASY;
		os.setEasy();
		pm.setEasy();
		
		//Ensure Docks animate correctly
		Hashtable hD = new Hashtable();
		// Scales every dock and label from whatever scale it had back to full over 0.8 s,
		// including docks left shrunk by an expiry at the end of the last round.
		hD.Add("x", 1f);
		hD.Add("y", 1f);
		hD.Add("time", 0.8f);
		iTween.ScaleTo( D1, hD );
		iTween.ScaleTo( D2, hD );
		iTween.ScaleTo( D3, hD );
		iTween.ScaleTo( D4, hD );
		iTween.ScaleTo( D5, hD );
		
		Hashtable hDT = new Hashtable();
		hDT.Add("x", 1f);
		hDT.Add("y", 1f);
		hDT.Add("time", 0.8f);
		iTween.ScaleTo( D1Text, hDT );
		iTween.ScaleTo( D2Text, hDT );
		iTween.ScaleTo( D3Text, hDT );
		iTween.ScaleTo( D4Text, hDT );
		iTween.ScaleTo( D5Text, hDT );
		
		// All five docks expire together 30 s after the round starts, unless a delivery or
		// multiplier refreshes one of them.
		gameStartTime = Time.time;
		// The dock lifetime is set here, before it is used in the five expiry times below.
		DockTimeLength = 30f;
		Dock1Time = Time.time + DockTimeLength;
		Dock2Time = Time.time + DockTimeLength;
		Dock3Time = Time.time + DockTimeLength;
		Dock4Time = Time.time + DockTimeLength;
		Dock5Time = Time.time + DockTimeLength;
		isIncrementingTime = false;
		giantMode = false;
		// The first giant comes after 60–90 s and the first balloon after 35 s. Later ones follow
		// getGiantDelay and getBalloonDelay.
		giantModeTime = Time.time + 60f + Random.Range(0, 30f);
		
		enabledBalloon = false;
		balloonTime = Time.time + 35f;
		
		WARNING_TIME = 10;
		// The five refill times are all set to 30 here. Seconds starts from EASY_TIME, so the
		// first countdown is 30 s.
		EASY_TIME = 30;
		MEDIUM_TIME = 30;
		HARD_TIME = 30;
		VERY_HARD_TIME = 30;
		HUCKED_TIME = 30;
		Seconds = EASY_TIME;
		
		// Full lives, with the score counters zeroed. These counters are static and otherwise keep
		// the last round's values.
		numLives = MAX_LIVES;
		itemsDelivered = 0;
		score = 0;
		totalTime = 0;
		
		clockWarned = false;
		
		// Looks up both sprite ids before generateTypes runs, because every dock roll assigns one
		// of them.
		clockID = Dock1.GetSpriteIdByName("Dock Clock");
		coinID = Dock1.GetSpriteIdByName("Dock Coin");
		
		extraLifeDelay = getExtraLifeDelay();
		// The first life request comes 40 s sooner than the normal spacing. With a delay of 45–69,
		// it arrives 5–29 s into the round.
		extraLifeTime = Time.time + extraLifeDelay - 40f;
		
		multiplierDelay = getMultiplierDelay();
		// The first multiplier request comes after 40–59 s.
		multiplierTime = Time.time + multiplierDelay;
		
		MolassesDelay = getMolassesDelay();
		// The first molasses request comes 25 s sooner than the normal spacing: 20–49 s into the
		// round.
		MolassesTime = Time.time + MolassesDelay - 25f;
		MolassesTimeLength = 5f;
		MolassesFactor = 2f;
		gotMolasses = false;
		
		Coins = 0;
		
		gui.resetScore();
		gui.resetDeliveries();
		
		gui.ResetLives();
		
		//Ensures clock doesn't come back when resetting game from game over
		if(GAME_STATE == GAME){
			// On a first play, StartGame calls FirstHowTo before InitGame, so the state is HOW_TO
			// here, and the "Go" and start voice are left for FinishedIntro.
			gui.BringGo();
			sm.PlayVOStartGame();
			
			
		}
		
		// Rolls a reward for all five docks, after the sprite ids above are set.
		generateTypes();

	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so multiplier spacing is 40–59 s, molasses
	/// 45–74 s and extra life 45–69 s.
	/// </summary>
	private int getMultiplierDelay(){
		return 40 + Random.Range(0, 20);
	}
	
	private int getMolassesDelay(){
		return 45 + Random.Range(0, 30);
	}
	
	private int getExtraLifeDelay(){
		return 45 + Random.Range(0, 25);
	}
	
	/// <summary>
	/// Waits 0.35 s before adding the life and updating the GUI. AddLife plays its sound at once.
	/// </summary>
	IEnumerator Life(){
		yield return new WaitForSeconds(0.35f);
		numLives++;
		changeLives(numLives);
	}
	
	/// <summary>
	/// Grants a life through the delayed coroutine and counts it toward Lifer.
	/// </summary>
	public void AddLife(){
		StartCoroutine(Life());
		audio.PlayOneShot(deliverSound, 0.4f);
		liferCounter++;
		// The Lifer test uses == 10, so it runs on the tenth life of a round only. The celebration
		// starts only when reportAchievementComplete returns false.
		if(liferCounter == 10 && ! gree.reportAchievementComplete(GREE.Achievements.Lifer)) {
			StartCoroutine(Achievement());
		}

	}
	
	
	/// <summary>
	/// Pause state read by Update at the start of each frame.
	/// </summary>
	public bool isGamePaused(){
		return isPaused;
	}
	
	// Random docks
	private void generateTypes(){
		// Rolls all five docks. Only InitGame calls this; each FinishDN rerolls a single dock.
		generateTypeDock1();
		generateTypeDock2();
		generateTypeDock3();
		generateTypeDock4();
		generateTypeDock5();		
	}

	/// <summary>
	/// Switches Update into game logic. StartGame calls this before InitGame.
	/// </summary>
	public void SetStateGame(){
		GAME_STATE = GAME;
	}
	
	public void SetStateHowTo(){
		GAME_STATE = HOW_TO;
	}
	
	// Dock 1 Type/Sprite/Amount.
	private void generateTypeDock1(){
		// Dock1 reward. Random.Range(0,100) gives 0–99, so the dock holds coins 30% of the time
		// and time 70% of the time.
		int rand = Random.Range(0,100);
		// Dock1 and Dock5 mirror each other on pm.direction. When it is 1, Dock1 rolls the larger
		// ranges (coins 9–13, time 14–19) and Dock5 the smaller ones (coins 5–9, time 9–14).
		// Otherwise the two docks swap ranges.
		if (rand<30){ 	

			Dock1Type = ITEM_COIN;
			Dock1.spriteId = coinID;
			int a  = Random.Range(0,5);
			
			// Coin amount: a is 0–4, so the result is 9–13 when direction is 1 and 5–9 otherwise.
			if(pm.direction==1){
				Dock1Amount = 9+a;
			}
			else{
				Dock1Amount = 5+a;
			}
			
			// The label shows the amount with a plus sign, for example "+11".
			Dock1Text.text = "+"+Dock1Amount;
			// tk2dTextMesh shows the new text only after Commit.
			Dock1Text.Commit();
			
		}else{
			Dock1Type = ITEM_TIME;
			Dock1.spriteId = clockID;
			int a  = Random.Range(0,6);
			
			if(pm.direction==1){
				Dock1Amount = 14+a;
			}
			else{
				Dock1Amount = 9+a;
			}
						
			Dock1Text.text = "+"+Dock1Amount;
			Dock1Text.Commit();
		}
	}
	
	public int getInstructions(){
		return instructions;
	}
	
	// Sets both Dock 2 type, sprite and amount
	private void generateTypeDock2(){
		// Dock2 is an even coin or time split: coins 3–6, time 9–12, with no dependence on
		// direction. Dock4 uses the same ranges.
		int rand = Random.Range(0,100);
		if (rand<50){ 	
			Dock2Type = ITEM_COIN;
			Dock2.spriteId = coinID;
			int a  = Random.Range(0,4);
			Dock2Amount = 3+a;
			
			Dock2Text.text = "+"+Dock2Amount;
			Dock2Text.Commit();
			
		}else{
			Dock2Type = ITEM_TIME;
			Dock2.spriteId = clockID;
			int a  = Random.Range(0,4);
			Dock2Amount = 9+a;
			
			Dock2Text.text = "+"+Dock2Amount;
			Dock2Text.Commit();

		}
	}
	
	// Sets both Dock 3 type, sprite and amount
	private void generateTypeDock3(){
		// Dock3 is an even split with the smallest rewards: coins 2–4, time 7–9.
		int rand = Random.Range(0,100);
		if (rand<50){ 	
			Dock3Type = ITEM_COIN;
			Dock3.spriteId = coinID;
			int a  = Random.Range(0,3);
			Dock3Amount = 2+a;
			
			Dock3Text.text = "+"+Dock3Amount;
			Dock3Text.Commit();
		}else{
			Dock3Type = ITEM_TIME;
			Dock3.spriteId = clockID;
			int a  = Random.Range(0,3);
			Dock3Amount = 7+a;
			
			Dock3Text.text = "+"+Dock3Amount;
			Dock3Text.Commit();  
		}
	}
	
	// Sets both Dock 4 type, sprite and amount
	private void generateTypeDock4(){
		// Same split and ranges as Dock2: coins 3–6, time 9–12.
		int rand = Random.Range(0,100);
		if (rand<50){ 	
			Dock4Type = ITEM_COIN;
			Dock4.spriteId = coinID;
			int a  = Random.Range(0,4);
			Dock4Amount = 3+a;
			
			Dock4Text.text = "+"+Dock4Amount;
			Dock4Text.Commit();
		}else{
			Dock4Type = ITEM_TIME;
			Dock4.spriteId = clockID;
			int a  = Random.Range(0,4);
			Dock4Amount = 9+a;
			
			Dock4Text.text = "+"+Dock4Amount;
			Dock4Text.Commit();  
		}
	}
	
	
	// Sets both Dock 5 type, sprite and amount
	private void generateTypeDock5(){
		
		// Dock5 mirrors Dock1 on pm.direction, with the same 30% coin chance.
		int rand = Random.Range(0,100);
		if (rand<30){ 	
			Dock5Type = ITEM_COIN;
			Dock5.spriteId = coinID;
			int a  = Random.Range(0,5);
			
			// When direction is 1, coins are 5–9 and time 9–14. Otherwise coins are 9–13 and time
			// 14–19.
			if(pm.direction==1){
				Dock5Amount = 5+a;
			}
			else{
				Dock5Amount = 9+a;
			}
			
			Dock5Text.text = "+"+Dock5Amount;
			Dock5Text.Commit();
		}else{
			Dock5Type = ITEM_TIME;
			Dock5.spriteId = clockID;
			int a  = Random.Range(0,6);
			
			if(pm.direction==1){
				Dock5Amount = 9+a;
			}
			else{
				Dock5Amount = 14+a;
			}
						
			Dock5Text.text = "+"+Dock5Amount;
			Dock5Text.Commit();
		} 
		
	}
	
	/// <summary>
	/// Plays the arrival sound, waits 3 s, then asks os to create the giant moving in direction d
	/// and plays its sound. Update has already set giantMode and started the coins and camera
	/// shake.
	/// </summary>
	private IEnumerator GiantWait(int d){
		audio.PlayOneShot(peregrineArrive);
		yield return new WaitForSeconds(3f);
		os.CreateGiant(d);
		audio.PlayOneShot (peregrineSound);
	}
	
	// Update pirates Docks, Giant and Checks if game is over
	void Update () {
		// If gamestate is game and not paused
		if(GAME_STATE == GAME){
			
			// While paused, nothing below runs, including the back-button handling at the end of
			// Update.
			if(isGamePaused()){
				return;
			}
			
			// Reminder for remaining pirates
			if(numLives == 1 && ! piratesDeliver && itemsDelivered == 0){
				// Shows the pirate reminder once per round, the first time the player is down to
				// one life with no delivery made.
				piratesDeliver = true;
				StartCoroutine(GameObject.Find("HowTo").GetComponent<HowTo>().RemindAboutPirates());
			}
			
			//Timers; Life , Molasses, Multiplier, Giant, Balloon
			// extra life
			
			if(Time.time>extraLifeTime){
				needLife = true;
				extraLifeTime = Time.time + getExtraLifeDelay();
			}
			
			// Molasses
			if(Time.time>MolassesTime){
				// Same request-and-reschedule pattern for molasses, 45–74 s apart.
				needMolasses = true;
				MolassesTime = Time.time + getMolassesDelay();
			}
			// When an active molasses effect ends, MolassesTimeLength (5) is added back to
			// Seconds.
			if(Time.time>MolassesGotTime && gotMolasses){
				gotMolasses = false;
				Seconds += (int)MolassesTimeLength;
			}
			
			// Handles Death
			if(gotMolasses && player.isDead){
				gotMolasses = false;
				Seconds += (int)MolassesGotTime - (int)Time.time;
			}
			
			// Multiplier
			if(Time.time>multiplierTime){
				needMultiplier = true;
				multiplierTime = Time.time + getMultiplierDelay();
			}
			
			// Giant
			if(Time.time>giantModeTime){
				
				// If a balloon's not running
				if(!enabledBalloon){
					// A giant starts only when no balloon is active. Otherwise only its timer
					// moves forward by another 80–110 s.
					giantMode = true;
					giantModeTime = Time.time + getGiantDelay();
					int d;
					
					// Picks the direction with a 50/50 chance. The same d goes to GiantWait and
					// picks the side the falling coins start from.
					if(Random.Range(0f,1f) < 0.5f){
						d = -1;
					}
					else{
						d = 1;
					}
					
					// The coroutine delays the giant by 3 s, while the coins and camera shake
					// below start right away.
					StartCoroutine(GiantWait(d));
					
					// Starts the falling coins
					if(d==-1){
						cm.CreateCoinLeft();
					}
					else{
						cm.CreateCoinRight();
					}
					
					// Sets the shake flag on the main camera's CameraShake.
					cs.cameraShake = true;
				}
				else{
					giantModeTime = Time.time + getGiantDelay();
				}
				
			}
			// Balloon
			if(Time.time > balloonTime){
				
				// Balloons are created only when giant mode is off. Otherwise only the balloon
				// timer is rescheduled.
				if(!giantMode){
					enabledBalloon = true;
					balloonTime = Time.time + getBalloonDelay();
					
					// Balloon count by difficulty: 1 for EASY and MEDIUM, 2 for HARD, 3 for HARDER
					// and HUCKED.
					if(difficulty == EASY){
						os.CreateBalloons(1);
					}
					else if(difficulty == MEDIUM){
						os.CreateBalloons(1);
					}
					else if(difficulty == HARD){
						os.CreateBalloons(2);
					}
					else if(difficulty == HARDER){
						os.CreateBalloons(3);
					}
					else if(difficulty == HUCKED){
						os.CreateBalloons(3);
					}					
				}
				else{
					balloonTime = Time.time + getBalloonDelay();
				}
				
			}
			
			//Achievments for game
			if(score >= 10000 && ! gree.reportAchievementComplete(GREE.Achievements.OnTheScoreboard)) {
				StartCoroutine(Achievement());
			}
			// Score thresholds at 10000, 50000 and 100000. Each test runs every frame, but the
			// celebration starts only when reportAchievementComplete returns false.
			if ( score >= 50000 && ! gree.reportAchievementComplete(GREE.Achievements.Scoretastic ) ) {
				StartCoroutine(Achievement());
			}
			if ( score >= 100000 && ! gree.reportAchievementComplete(GREE.Achievements.Scoremonger ) ) {
				StartCoroutine(Achievement());
			}
			
			// Length of the expiry tweens. A dock shrinks out in 0.2 s, then FinishDN restores it.
			float dockSpeed = 0.2f;        
        	// Control that timers are ready, reset a wait time for each dock, and start expiring docks
			if(Time.time>Dock1Time) {
				Dock1Time = Time.time + DockTimeLength;

				pirate1.ResetJump();
				Hashtable hD1 = new Hashtable();
				hD1.Add("onComplete", "FinishD1");
				hD1.Add("oncompletetarget", this.gameObject);
				hD1.Add("time", dockSpeed);
				iTween.MoveTo( D1, hD1 );
				
				Hashtable hDT1 = new Hashtable();
				hDT1.Add("time", dockSpeed);
				iTween.MoveTo( D1Text, hDT1 );
				
				Hashtable hD1S = new Hashtable();
				hD1S.Add("x", 0f);
				hD1S.Add("y", 0f);
				hD1S.Add("time", dockSpeed);
				iTween.ScaleTo( D1, hD1S );
			
				Hashtable hDT1S = new Hashtable();
				hDT1S.Add("x", 0f);
				hDT1S.Add("y", 0f);
				hDT1S.Add("time", dockSpeed);
				iTween.ScaleTo( D1Text, hDT1S );
				
				audio.PlayOneShot(expiredSound, 0.4f);
			} else if(Time.time > Dock1Time - 5f ){
				// During the last 5 s before expiry, StartJump is called every frame.
				pirate1.StartJump();
			}

		    // Docks 2–5 repeat the Dock1 expiry logic, each with its own timer, pirate and
		    // FinishDN callback.
		    if(Time.time>Dock2Time) {
				Dock2Time = Time.time + DockTimeLength;
				
				pirate2.ResetJump();
				Hashtable hD2 = new Hashtable();
				hD2.Add("onComplete", "FinishD2");
				hD2.Add("oncompletetarget", this.gameObject);
				hD2.Add("time", dockSpeed);
				iTween.MoveTo( D2, hD2 );
				
				Hashtable hDT2 = new Hashtable();
				hDT2.Add("time", dockSpeed);
				iTween.MoveTo( D2Text, hDT2 );
				
				Hashtable hD2S = new Hashtable();
				hD2S.Add("x", 0f);
				hD2S.Add("y", 0f);
				hD2S.Add("time", dockSpeed);
				iTween.ScaleTo( D2, hD2S );
				
				Hashtable hDT2S = new Hashtable();
				hDT2S.Add("x", 0f);
				hDT2S.Add("y", 0f);
				hDT2S.Add("time", dockSpeed);
				iTween.ScaleTo( D2Text, hDT2S );
				
				audio.PlayOneShot(expiredSound, 0.4f);
		    } else if(Time.time > Dock2Time - 5f ){
				pirate2.StartJump();
			}
		    
			if(Time.time>Dock3Time) {
		 		Dock3Time = Time.time + DockTimeLength;
				
				pirate3.ResetJump();
				Hashtable hD3 = new Hashtable();
				hD3.Add("onComplete", "FinishD3");
				hD3.Add("oncompletetarget", this.gameObject);
				hD3.Add("time", dockSpeed);
				iTween.MoveTo( D3, hD3 );
				
				Hashtable hDT3 = new Hashtable();
				hDT3.Add("time", dockSpeed);
				iTween.MoveTo( D3Text, hDT3 );
				
				Hashtable hD3S = new Hashtable();
				hD3S.Add("x", 0f);
				hD3S.Add("y", 0f);
				hD3S.Add("time", dockSpeed);
				iTween.ScaleTo( D3, hD3S );
				
				Hashtable hDT3S = new Hashtable();
				hDT3S.Add("x", 0f);
				hDT3S.Add("y", 0f);
				hDT3S.Add("time", dockSpeed);
				iTween.ScaleTo( D3Text, hDT3S );
				
				audio.PlayOneShot(expiredSound, 0.4f);
		    } else if(Time.time > Dock3Time - 5f ){
				pirate3.StartJump();
			}

		    if(Time.time>Dock4Time) {
				Dock4Time = Time.time + DockTimeLength;
				
				pirate4.ResetJump();
				Hashtable hD4 = new Hashtable();
				hD4.Add("onComplete", "FinishD4");
				hD4.Add("oncompletetarget", this.gameObject);
				hD4.Add("time", dockSpeed);
				iTween.MoveTo( D4, hD4 );
				
				Hashtable hDT4 = new Hashtable();
				hDT4.Add("time", dockSpeed);
				iTween.MoveTo( D4Text, hDT4 );
				
				Hashtable hD4S = new Hashtable();
				hD4S.Add("x", 0f);
				hD4S.Add("y", 0f);
				hD4S.Add("time", dockSpeed);
				iTween.ScaleTo( D4, hD4S );
				
				Hashtable hDT4S = new Hashtable();
				hDT4S.Add("x", 0f);
				hDT4S.Add("y", 0f);
				hDT4S.Add("time", dockSpeed);
				iTween.ScaleTo( D4Text, hDT4S );
				
				audio.PlayOneShot(expiredSound, 0.4f);
		    } else if(Time.time > Dock4Time - 5f ){
				pirate4.StartJump();
			}

		    if(Time.time>Dock5Time) {
				Dock5Time = Time.time + DockTimeLength;
				
				pirate5.ResetJump();
				Hashtable hD5 = new Hashtable();
				hD5.Add("onComplete", "FinishD5");
				hD5.Add("oncompletetarget", this.gameObject);
				hD5.Add("time", dockSpeed);
				iTween.MoveTo( D5, hD5 );
				
				Hashtable hDT5 = new Hashtable();
				hDT5.Add("time", dockSpeed);
				iTween.MoveTo( D5Text, hDT5 );
				
				Hashtable hD5S = new Hashtable();
				hD5S.Add("x", 0f);
				hD5S.Add("y", 0f);
				hD5S.Add("time", dockSpeed);
				iTween.ScaleTo( D5, hD5S );
				
				Hashtable hDT5S = new Hashtable();
				hDT5S.Add("x", 0f);
				hDT5S.Add("y", 0f);
				hDT5S.Add("time", dockSpeed);
				iTween.ScaleTo( D5Text, hDT5S );
				
				audio.PlayOneShot(expiredSound, 0.4f);
		    } else if(Time.time > Dock5Time - 5f ){
				pirate5.StartJump();
			}
		    
		    // Difficulty, timer and timeout run only after the scene has been loaded for more than
		    // 1 s.
		    if((Time.timeSinceLevelLoad) > 1f) {
				
				// Sinewave tilt in time based on (easy, medium, hard, etc);
				// Each difficulty takes place after a slope change.
				
				// Time since play begins
				float time = Time.time - gameStartTime;
				// Frequency changer; how long lows last for
				float freq = 50f;
				// The phase is time/50 plus a constant of about −114.53, so the curve has a period
				// of about 314 s. At time 0 sin ≈ −0.99 and rising. On the first rise it crosses
				// −0.88 at about 18 s (MEDIUM), −0.53 at about 44 s (HARD), 0 at about 72 s
				// (HARDER) and 0.9 at about 128 s (HUCKED), and falls below 0.9 again at about 173
				// s. Time.time stops while timeScale is 0, so pauses do not advance the curve.
				float sin = Mathf.Sin((1f/freq) * -(Mathf.PI/2f) - (2f*freq) + (time/freq) -14.5f);
				
				// The managers are switched only when the level changes, so their setters run once
				// per transition and not every frame.
				if(sin<-0.88){
					// Easy
				}
				else if(sin >=-0.88 && sin<-0.53){
					// Each band above the easy one sets both managers on entry and then records
					// the level.
					if(difficulty != MEDIUM){
				    	os.setMedium();
				    	pm.setMedium();
					}  
				   	difficulty = MEDIUM;
				}
				else if(sin >=-0.53 && sin<0){
					if(difficulty != HARD){
					 	os.setHard();
					  	pm.setHard();
					}
					difficulty = HARD;
				}
				else if(sin >=0 && sin<0.9){		    
					if(difficulty != HARDER){
						os.setHarder();
						pm.setHarder();
					}
				   	difficulty = HARDER;
				}
				else if (sin>= 0.9){
					if(difficulty != HUCKED){
						os.setHucked();
				    	pm.setHucked();
					}
				    difficulty = HUCKED;
				}
				//End Speed Increase
				
				// Figure out speed achievement
				if(totalTime >= 600 && ! gree.reportAchievementComplete(GREE.Achievements.Hucked) ) {
					// Hucked is tested against totalTime, the seconds banked this round by
					// deliveries, deaths and pauses.
					StartCoroutine(Achievement());
				}
				
				// Remaining seconds. Example: with Seconds 30 and a start at 100.0, at 112.6 the
				// rounded elapsed time is 13, so 17 remain. The result is always a whole number.
				float currentSeconds = Seconds - Mathf.Round(Time.time - timerStartTime);
				//Adjusts clock per amount; start clock fix
				if(timerStartTime == -1f){
					currentSeconds = Seconds;
				}
				
				// Tick tock up the Pushing On Speed, and do your best
				if(currentSeconds<WARNING_TIME && !clockWarned) {
					// The warning fires once on dropping below 10 and resets on rising above 10.
					// At exactly 10 neither branch runs.
					clockWarned = true;
					sm.setFast();
					audio.PlayOneShot(recordSound, 1.0f);
				} else if(currentSeconds>WARNING_TIME && clockWarned) {
					clockWarned = false;
					sm.setNormal();
				}
				
				// Updates GUI and handles Death
				if(timerStartTime == -1f && ! isIncrementingTime) {
						// While the timer is stopped, the GUI shows the banked Seconds.
						gui.updateTimer(Seconds);
				}
				else if(currentSeconds > -1f && !isIncrementingTime) {
					// Molasses only skips the redraw; currentSeconds keeps falling underneath.
					if(!GetGotMolasses()){
						gui.updateTimer( (int)currentSeconds );
					}
				}
				else if(currentSeconds < 0 && !isIncrementingTime && !gameOver && !player.isDead && ! player.isResetting && ! player.isTeleporting) {

					// Timeout death happens at −1 or below, and only when the player is not
					// already dead, resetting or teleporting and the game is not over. playerDead
					// then stops the timer, so it fires once.
					player.KillPlayerTimer();
					playerDead();
			    }
		    
		    }
			// Sine wave end
		    
		    gui.updateScore(Coins);
		    // The GUI gets the coin and delivery counts every game frame.
		    gui.updateDeliveries(itemsDelivered);

		}
	
		// Back button
		if(Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape)) {
			// The Android back key acts on key-up. It quits from the menu, leaves a running game
			// for the menu, and passes the press to the score, how-to or credits screen. In GAME
			// after game over it does nothing.
			if(GAME_STATE == MAIN_MENU){
				Application.Quit();
			}
			else if(GAME_STATE == GAME && !gameOver){
				GameObject.Find("Player").GetComponent<Player>().ResetPlayer();
				GameObject.Find("MainMenu").GetComponent<MainMenu>().AddInterface(0.65f);
				gui.RemoveGameInterface();
				MainMenu();
				
			}
			else if(GAME_STATE == SCORE_SCREEN){
				gog.MainMenu();
			}
			else if(GAME_STATE == HOW_TO){
				GameObject.Find("HowTo").GetComponent<HowTo>().MenuButtonPressed();
			}
			else if(GAME_STATE == CREDITS){
				GameObject.Find("Credits").GetComponent<Credits>().MenuButtonPressed();
			}
			
		}
		// END Escape
	}
	
	/// <summary>
	/// Each Need/Filled pair reads or clears the request flag raised by Update's timers.
	/// </summary>
	public bool NeedLife(){
		return needLife;
	}
	
	public void FilledLife(){
		needLife = false;
	}
	
	public bool NeedMultiplier(){
		return needMultiplier;
	}
	
	public void FilledMultiplier(){
		needMultiplier = false;
	}
	
	public bool NeedMolasses(){
		return needMolasses;
	}
	
	public void FilledMolasses(){
		needMolasses = false;
	}
	
	
	/// <summary>
	/// After 0.3 s, refreshes dock i's lifetime to a full 30 s, multiplies its amount, relabels it
	/// and plays an elastic grow to 1.35 with particles. Any i other than 1–4 lands on Dock5.
	/// </summary>
	IEnumerator Mult(int i, float factor){
		// The amount changes only after this delay, even though AddMultiplier has already returned
		// the dock number.
		yield return new WaitForSeconds(0.3f);
		float scale = 1.35f;
		float time = 0.4f;
		Hashtable ht = new Hashtable();
		Hashtable ht2 = new Hashtable();
		// (int)factor truncates: a factor of 2.7 multiplies by 2, so a 6-coin dock becomes 12.
		if(i==1){
			Dock1Time = Time.time + DockTimeLength;
			// Multiplication is in place, so a second multiplier on the same dock stacks. A dock
			// at 6 after ×2 and ×3 shows 36.
			Dock1Amount *= (int)factor;
			Dock1Text.text = "+"+Dock1Amount;
			Dock1Text.Commit();
			ht.Add("x", scale);
			ht.Add("y", scale);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("time", time);
			iTween.ScaleTo(D1, ht);
			ht2.Add("x", scale);
			ht2.Add("y", scale);
			ht2.Add("easetype", iTween.EaseType.easeOutElastic);
			ht2.Add("time", time);
			iTween.ScaleTo(D1Text, ht2);
			mp.EmitDock1();
		}
		else if(i==2){
			Dock2Time = Time.time + DockTimeLength;
			Dock2Amount *= (int)factor;
			Dock2Text.text = "+"+Dock2Amount;
			Dock2Text.Commit();
			
			ht = new Hashtable();
			ht.Add("x", scale);
			ht.Add("y", scale);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("time", time);
			iTween.ScaleTo(D2, ht);
			
			ht2 = new Hashtable();
			ht2.Add("x", scale);
			ht2.Add("y", scale);
			ht2.Add("easetype", iTween.EaseType.easeOutElastic);
			ht2.Add("time", time);
			iTween.ScaleTo(D2Text, ht2);
			mp.EmitDock2();
		}
		else if(i==3){
			Dock3Time = Time.time + DockTimeLength;
			Dock3Amount *= (int)factor;
			Dock3Text.text = "+"+Dock3Amount;
			Dock3Text.Commit();
			
			ht = new Hashtable();
			ht.Add("x", scale);
			ht.Add("y", scale);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("time", time);
			iTween.ScaleTo(D3, ht);
			
			ht2 = new Hashtable();
			ht2.Add("x", scale);
			ht2.Add("y", scale);
			ht2.Add("easetype", iTween.EaseType.easeOutElastic);
			ht2.Add("time", time);
			iTween.ScaleTo(D3Text, ht2);
			mp.EmitDock3();
		}
		else if(i==4){
			Dock4Time = Time.time + DockTimeLength;
			Dock4Amount *= (int)factor;
			Dock4Text.text = "+"+Dock4Amount;
			Dock4Text.Commit();
			
			ht = new Hashtable();
			ht.Add("x", scale);
			ht.Add("y", scale);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("time", time);
			iTween.ScaleTo(D4, ht);
			
			ht2 = new Hashtable();
			ht2.Add("x", scale);
			ht2.Add("y", scale);
			ht2.Add("easetype", iTween.EaseType.easeOutElastic);
			ht2.Add("time", time);
			iTween.ScaleTo(D4Text, ht2);		
			mp.EmitDock4();
		}
		else{
			Dock5Time = Time.time + DockTimeLength;
			Dock5Amount *= (int)factor;
			Dock5Text.text = "+"+Dock5Amount;
			Dock5Text.Commit();
			
			ht = new Hashtable();
			ht.Add("x", scale);
			ht.Add("y", scale);
			ht.Add("easetype", iTween.EaseType.easeOutElastic);
			ht.Add("time", time);
			iTween.ScaleTo(D5, ht);
			
			ht2 = new Hashtable();
			ht2.Add("x", scale);
			ht2.Add("y", scale);
			ht2.Add("easetype", iTween.EaseType.easeOutElastic);
			ht2.Add("time", time);
			iTween.ScaleTo(D5Text, ht2);
			mp.EmitDock5();
		}
		sm.PlayEffectConfetti();
	}
	
	// Random dock got multiplier
	public int AddMultiplier(float factor){
		// Picks a dock uniformly: a float in [0,1) falls into one of five 0.2-wide bands for Docks
		// 1–5.
		float rand = Random.Range(0f,1f);
		
		// Only factors of exactly 2, 3 or 4 play a sound. Any other factor is still applied
		// without one.
		if(factor==2){
			audio.PlayOneShot(mult2Sound);
		}
		else if(factor==3){
			audio.PlayOneShot(mult3Sound);
		}
		else if(factor==4){
			audio.PlayOneShot(mult4Sound);
		}
		
		// Returns the chosen dock number right away. The amount changes 0.3 s later inside Mult.
		if(rand<0.2){
			StartCoroutine(Mult(1, factor));
			return 1;
		}
		else if(rand<0.4){
			StartCoroutine(Mult(2, factor));
			return 2;
		}		
		else if(rand<0.6){
			StartCoroutine(Mult(3, factor));
			return 3;
		}		
		else if(rand<0.8){
			StartCoroutine(Mult(4, factor));
			return 4;

		}		
		else{
			StartCoroutine(Mult(5, factor));
			return 5;
		}
	}
	
	/// <summary>
	/// Starts a 5 s molasses window. GetGotMolasses returns true until Update ends the window and
	/// adds the 5 s back. It also scatters the coins and plays the record sound 0.2 s later.
	/// </summary>
	public void GotMolasses(){
		gotMolasses = true;
		// The end time is absolute. Update compares Time.time against it.
		MolassesGotTime = Time.time + MolassesTimeLength;
		
		audio.PlayOneShot(molassesSound);
		// Calls ScatterBoard on the coin manager at the moment the molasses is picked up.
		cm.ScatterBoard();
		StartCoroutine(recordDelay());
	}
	
	/// <summary>
	/// Plays the record sound 0.2 s after the molasses sound.
	/// </summary>
	IEnumerator recordDelay(){
		yield return new WaitForSeconds(0.2f);
		audio.PlayOneShot(recordSound, 1f);	
	}
	
	public bool GetGotMolasses(){
		return gotMolasses;
	}
	
	/// <summary>
	/// Always returns 2, the value InitGame sets.
	/// </summary>
	public float GetMolassesFactor(){
		return MolassesFactor;
	}
	
	// Calculating score
	private int CalculateScore(bool final){
		
		// Final score: 100 per coin, 50 per second played and 1000 per delivery. Example: 12
		// coins, 95 s and 3 deliveries give 1200 + 4750 + 3000 = 8950. Without final, the time
		// term is left out.
		if(final){
		return Coins*100 + totalTime*50 + itemsDelivered*1000;
		}
		else{
			return Coins*100 + itemsDelivered*1000;
		}
	}
		
	// Adds coins and checks the coin achievements
	public void addCoins(int val, bool isSub){
		// Coins change only in GAME state, so coin docks delivered during the how-to or after game
		// over add nothing.
		if(GAME_STATE == GAME){
			Coins += val;
			// Sub coins count separately toward Golden at 100 or more.
			if(isSub) {
				subCoinCount += val;
				if(subCoinCount >= 100 && ! gree.reportAchievementComplete( GREE.Achievements.Golden )) {
					StartCoroutine(Achievement());
				}
			}
			// Lifetime thresholds add this round's Coins to the total loaded at round start.
			// Example: 480 stored plus 20 collected reaches 500 for SpareChange.
			if( (Coins+totalCoins) >= 500 && ! gree.reportAchievementComplete( GREE.Achievements.SpareChange )) {
				StartCoroutine(Achievement());
			}
			if( (Coins+totalCoins) >=1500 && ! gree.reportAchievementComplete( GREE.Achievements.Coinage ) ) {
				StartCoroutine(Achievement());		
			}
			if( (Coins+totalCoins) >=10000 && ! gree.reportAchievementComplete( GREE.Achievements.Mint ) ) {
				StartCoroutine(Achievement());
			}
		}
	}
	
	/// <summary>
	/// Dock coins go through addCoins as non-sub coins, so they count toward the lifetime coin
	/// achievements but not toward Golden.
	/// </summary>
	private void addDockCoins(int amount){
		addCoins(amount, false);
	}
	
	/// <summary>
	/// Starts 1.4 s after gameOverRoutine hands off. It moves the state to SCORE_SCREEN, which
	/// stops Update's game logic, and resets difficulty. It then hides the game-over sprite, slides
	/// in the bonus frame, fills the four result texts and fades them in one by one before handing
	/// off to gameOverGo.
	/// </summary>
	private IEnumerator timeBonusRoutine(bool highScore){
		yield return new WaitForSeconds(1.4f);
		
		// Reset Game State
		gameStartTime = Time.time;
		// GAME_STATE changes here and not at the moment of death, so the back button still sees
		// GAME (with gameOver set) during the first 2.4 s.
		GAME_STATE = SCORE_SCREEN;
		difficulty = EASY;
		os.setEasy();
		pm.setEasy();
		
		// Bring game over
		Hashtable htScaleOver = new Hashtable();
		htScaleOver.Add("time", 0.5f);
		htScaleOver.Add("x", 0f);
		htScaleOver.Add("y", 0f);
		
		// Shrinks the game-over sprite back to zero, the same hidden state Start sets.
		iTween.ScaleTo( GameOverSprite, htScaleOver);
		
		// Bring out Bonus Box
		Hashtable ht = new Hashtable();
		ht.Add("x", 0f);
		ht.Add("easetype", iTween.EaseType.easeOutSine);
		ht.Add("time", 0.4);
		// Slides the bonus frame to x = 0. gameOverGo later moves it to x = 1.9.
		iTween.MoveTo( TimeBonusFrame, ht );
		
		// Change scores to reflect final score and pass in
		TimeBonusMesh.text = "+ " + (totalTime*50).ToString();
		// The bonus text repeats CalculateScore's time term: 95 s shows "+ 4750".
		TimeBonusMesh.Commit();
		
		CoinsCollectedMesh.text = ""+Coins+"  (x 100)";
		CoinsCollectedMesh.Commit();
		
		ItemsDeliveredMesh.text = ""+itemsDelivered+"  (x 1000)";
		ItemsDeliveredMesh.Commit();
		
		// Shown as minutes:seconds with two-digit seconds: 95 s shows "1:35". TimeSpan.Minutes
		// covers only 0–59, so 3700 s shows "1:40".
		TimePlayedMesh.text = ""+System.TimeSpan.FromSeconds(totalTime).Minutes+":"+System.TimeSpan.FromSeconds(totalTime).Seconds.ToString("00");
		TimePlayedMesh.Commit();
		
		// Alpha fades up scores
		TimeBonusMesh.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));
		// All four texts start fully transparent so that the FadeTo calls below can bring each one
		// up to alpha 1 through the material's "_Color".
		CoinsCollectedMesh.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));
		ItemsDeliveredMesh.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));
		TimePlayedMesh.renderer.material.SetColor("_Color", new Color(1f,1f,1f,0f));
		
		// One options table is shared by all four fades: alpha 1 over 0.4 s on the named "_Color"
		// value.
		Hashtable alpha = new Hashtable();
		alpha.Add("alpha", 1.0f);
		alpha.Add("easetype", iTween.EaseType.easeOutSine);
		alpha.Add("time", 0.4f);
		alpha.Add("namedcolorvalue", "_Color");
		
		// The score screen gets its data before any fade, with the high-score flag worked out in
		// playerDead.
		gog.Init(score, itemsDelivered, Coins, totalTime, DeathRow, DeathDifficulty, highScore);

		// Fades run 0.55 s apart: deliveries, then coins, then time played, then after 0.75 s the
		// bonus with confetti. Counting from the death: 2.95 s, 3.5 s, 4.05 s and 4.8 s.
		yield return new WaitForSeconds(0.55f);
		sm.PlayEffectBonus3();
		iTween.FadeTo(ItemsDeliveredMesh.gameObject ,alpha);

		yield return new WaitForSeconds(0.55f);
		sm.PlayEffectBonus2();
		iTween.FadeTo(CoinsCollectedMesh.gameObject, alpha);
		
		yield return new WaitForSeconds(0.55f);
		sm.PlayEffectBonus1();
		iTween.FadeTo(TimePlayedMesh.gameObject ,alpha);
		yield return new WaitForSeconds(0.75f);
		EmitConfetti();
		iTween.FadeTo(TimeBonusMesh.gameObject ,alpha);
		StartCoroutine(gameOverGo());
	}
	
	/// <summary>
	/// Fires one burst from each of the six confetti emitters found by name, plus the confetti and
	/// kids sounds.
	/// </summary>
	private void EmitConfetti(){
		// Start Confetti Effects
		GameObject.Find("Confetti1").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti2").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti3").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti4").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti5").GetComponent<ParticleEmitter>().Emit();
		GameObject.Find("Confetti6").GetComponent<ParticleEmitter>().Emit();
			
		sm.PlayEffectConfetti();
		audio.PlayOneShot(kidsSound);
	}
	
	// TIME TO GAME OVER
	private IEnumerator gameOverRoutine(bool highScore){
		// Removes the in-game interface at once, then waits 1 s before the score music and the
		// game-over animation.
		gui.RemoveGameInterface();
		gui.ResetUI();
		
		yield return new WaitForSeconds(1f);
		sm.PlayScoreMusic();
		// Start Game Over Animation
		// And Big Icon Animation		
		Hashtable htMove = new Hashtable();
		// MoveFrom starts the sprite 0.15 lower and springs it up to its current place with an
		// elastic ease, while the scale grows from zero to 1.
		htMove.Add("y", GameOverSprite.transform.position.y-0.15f);
		htMove.Add("easetype", iTween.EaseType.easeOutElastic);
		htMove.Add("time", 0.8f);
		
		// Scale and move run together over 0.8 s.
		iTween.MoveFrom(GameOverSprite, htMove);
		
		Hashtable htScale = new Hashtable();
		htScale.Add("time", 0.8f);
		htScale.Add("x", 1.0f);
		htScale.Add("y", 1.0f);
		
		// Undoes the zero scale set in Start or at the end of the previous game over.
		iTween.ScaleTo( GameOverSprite, htScale);
		
		// Hands off to the bonus sequence, which starts 2.4 s after the death.
		StartCoroutine( timeBonusRoutine(highScore) );
	}
	
	
	/// <summary>
	/// Started 4.8 s after the death. After 2.5 s more (7.3 s) it slides the bonus frame to x =
	/// 1.9, and 0.32 s later (7.62 s) it shows the score-screen interface.
	/// </summary>
	private IEnumerator gameOverGo(){
		yield return new WaitForSeconds(2.5f);
		
		Hashtable ht = new Hashtable();
		ht.Add("x", 1.9f);
		ht.Add("time", 0.3);
		iTween.MoveTo(TimeBonusFrame, ht);	
		
		yield return new WaitForSeconds(0.32f);
		gog.AddInterface();
	}

	// MENUS
	public void MainMenu(){
		// Plays the menu music, opens the menu, sets MAIN_MENU and sets both managers to easy. The
		// back button and the score screen both come back through here.
		sm.PlayMenuMusic();
		GameObject.Find("MainMenu").GetComponent<MainMenu>().Init();
		GAME_STATE = MAIN_MENU;
		
		//Ensure Back to Easy
		pm.setEasy();
		// Difficulty is reset on the managers only; the difficulty field itself keeps its value
		// until InitGame or timeBonusRoutine.
		os.setEasy();
	}
	
	/// <summary>
	/// Each hide method disables every Renderer under the named object. The objects stay in the
	/// scene and only stop drawing.
	/// </summary>
	private void hideScoreScreen(){
		Renderer[] r = GameObject.Find("ScoreScreen").GetComponentsInChildren<Renderer>();
		
		foreach(Renderer _r in r){
			_r.enabled = false;
		}
	}
	
	/// <summary>
	/// Same as hideScoreScreen, for the object found by the name "HowTo".
	/// </summary>
	private void hideHowTo(){
		Renderer[] r = GameObject.Find("HowTo").GetComponentsInChildren<Renderer>();
		
		foreach(Renderer _r in r){
			_r.enabled = false;
		}
	}
	
	private void hideCredits(){
		Renderer[] r = GameObject.Find("Credits").GetComponentsInChildren<Renderer>();
		
		foreach(Renderer _r in r){
			_r.enabled = false;
		}
	}
	
	private void hideMainMenu(){
		Renderer[] r = GameObject.Find("MainMenu").GetComponentsInChildren<Renderer>();
		
		foreach(Renderer _r in r){
			_r.enabled = false;
		}
	}
	
	// Only called the FIRST time the user loads the game after installation
	public void FinishedIntro(){
		// Start the timer for the player
		timerStartTime = Time.time;
		// Restarts the countdown that InitGame started, so the intro's length is not charged to
		// the first 30 s. It then plays the music, coin pack, "Go" and voice that StartGame
		// skipped on this path.
		sm.PlayGameMusic();
		// Pack of coins in the beginning
		cm.StartPackOfCoinBottom(2, 12);
		gui.BringGo();
		sm.PlayVOStartGame();
	}
	
	/// <summary>
	/// Sets HOW_TO first, so playerDead ignores deaths during the how-to.
	/// </summary>
	public void StartHowTo(){
		SetStateHowTo();
		sm.PlayHowToMusic();
		GameObject.Find("HowTo").GetComponent<HowTo>().InitHow();
	}
	
	/// <summary>
	/// Used on the first-play path of StartGame. It sets HOW_TO before InitGame runs.
	/// </summary>
	public void FirstHowTo(){
		GameObject.Find("HowTo").GetComponent<HowTo>().InitFirstPlay();
		GAME_STATE = HOW_TO;
	}
	
	// Game Methods
	public void StartGame(){
	
		// The state must be GAME before InitGame on the normal path, so that InitGame shows "Go"
		// and plays the start voice.
		SetStateGame();
		gui.SetGameInterface();
		
		// Play different things depending on if it is first play.
		if(PlayerPrefs.HasKey("firstPlayNewv2")){

			// Returning player: game music, a full reset and a starting pack of coins.
			sm.PlayGameMusic();
			InitGame();
			cm.StartPackOfCoinBottom(2, 12);
		}
		else{
			// First play: FirstHowTo sets HOW_TO before InitGame, so the "Go" and coin pack wait
			// for FinishedIntro. This branch does not write the PlayerPrefs key it tests.
			FirstHowTo();
			sm.PlayHowToMusic();
			InitGame();
		}
		
		// All five pirates are started on both paths, after InitGame.
		pirate1.StartPirates();
		pirate2.StartPirates();
		pirate3.StartPirates();
		pirate4.StartPirates();
		pirate5.StartPirates();
		
	}
	
	/// <summary>
	/// Each voice-over coroutine waits and then plays its line only if no achievement animation is
	/// running at that moment: 1 s for the death line, 1.5 s for the game-over line.
	/// </summary>
	private IEnumerator deadVO(){
		yield return new WaitForSeconds(1f);
		// achSequence is read after the wait, so an achievement that starts during the delay still
		// silences this line.
		if(!achSequence){
			sm.PlayVODead();
		}
	}
	
	/// <summary>
	/// Game-over voice, 1.5 s after the last life is lost.
	/// </summary>
	private IEnumerator goVO(){
		yield return new WaitForSeconds(1.5f);
		if(!achSequence){
			sm.PlayVOGameOver();
		}
	}
	
	// Called when the player dies, also when the timer reaches zero
	public void playerDead(){
		// Deaths during the how-to change nothing: no life is lost, nothing is recorded and the
		// timer is not stopped.
		if(GAME_STATE != HOW_TO){
		rumRunnerCount = 0;
		// Each death clears the RumRunner streak, takes a life and records the player's row with
		// the current difficulty.
		numLives--;

		// DeathRow and DeathDifficulty grow together so that each index is one death.
		DeathRow.Add(player.Row);
		DeathDifficulty.Add(difficulty);
		
		audio.PlayOneShot(deathSound);
		changeLives(numLives);
		
		// Banks the elapsed seconds into totalTime and stops the timer. It restarts only through
		// StartTimer.
		totalTime += (int)(Time.time - timerStartTime);
		// With the timer stopped, Update shows the banked Seconds and skips timeout death until
		// StartTimer.
		timerStartTime = -1f;
		
			bool highScore = false;
			// With no lives left, the round ends here. Otherwise only Seconds is refilled.
			if(numLives < 1) {
				
				gameOver = true;
				StartCoroutine(goVO());
				
				// Report achievement progress
				float coinage = ( (totalCoins+Coins)/1500f)*100f;
				// Each progress value is the lifetime total as a percent of the threshold, capped
				// at 100. Example: 300 stored plus 45 collected toward 500 gives 69.
				if(coinage>100){
					coinage = 100f;
				}
				// Progress uses the same thresholds as the in-game checks: coins 1500, 10000 and
				// 500, deliveries 10, 500 and 1000.
				gree.reportAchievementProgress(GREE.Achievements.Coinage, coinage , false);
				
				coinage = ( (totalCoins+Coins)/10000f)*100f;
				if(coinage>100){
					coinage = 100f;
				}
				gree.reportAchievementProgress(GREE.Achievements.Mint, coinage , false);
				
				
				coinage = ( (totalCoins+Coins)/500f)*100f;
				if(coinage>100){
					coinage = 100f;
				}
				gree.reportAchievementProgress(GREE.Achievements.SpareChange, coinage , false);
				
				// The float divisor keeps the fraction. With ints, 7/10 would be 0.
				coinage = ( (totalDeliveries+itemsDelivered)/10f)*100f;
				if(coinage>100){
					coinage = 100f;
				}
				gree.reportAchievementProgress(GREE.Achievements.DeliveryBoy, coinage , false);
				
				coinage = ( (totalDeliveries+itemsDelivered)/500f)*100f;
				if(coinage>100){
					coinage = 100f;
				}
				gree.reportAchievementProgress(GREE.Achievements.OfficialCurrier, coinage , false);
				
				coinage = ( (totalDeliveries+itemsDelivered)/1000f)*100f;
				if(coinage>100){
					coinage = 100f;
				}
				gree.reportAchievementProgress(GREE.Achievements.Deliverance, coinage , false);
				
				
				// Increment Coins
				PlayerPrefs.SetInt("totalCoins", totalCoins + Coins);
				
				// Lifetime totals are written only at game over. A round left through the back
				// button or a restart adds nothing to them.
				PlayerPrefs.SetInt("totalDeliveries", totalDeliveries+itemsDelivered);
				// Calculate High Scores
				score = CalculateScore(true);
				// A new record must beat both the local best and the value from gree.getHighScore
				// before the score screen is told so. Example: local 8000, remote 12000, score
				// 9000 stores 12000 and reports 9000 with no record flag.
				if(score > HighScore) {
					// The remote best is checked only when the local best is already beaten.
					if( score > gree.getHighScore() ){
						highScore = true;
						HighScore = score;
					}
					else{
						// When the remote best is higher, the local best is raised to it instead
						// of to this score.
						HighScore = (int) gree.getHighScore();
					}
					
					// The score is reported and the best is saved whenever the local best is
					// beaten, whether or not the record flag was set.
					gree.reportScore(score);
					PlayerPrefs.SetInt("highScore", HighScore);
				}
				
				StartCoroutine(gameOverRoutine(highScore));

			} else {
				
				// Seconds Reset
				if(difficulty == EASY){
						// After a death, Seconds is refilled by the current difficulty. InitGame
						// sets all five values to 30, so the refill is 30 s in practice.
						Seconds = EASY_TIME;
				}
				else if(difficulty == MEDIUM){
					Seconds = MEDIUM_TIME;
				}
				else if(difficulty == HARD){
					Seconds = HARD_TIME;
				}
				else if(difficulty == HARDER){
					Seconds = VERY_HARD_TIME;
				}
				else if(difficulty == HUCKED){
					Seconds = HUCKED_TIME;
				}
				// Plays the death voice 1 s later unless an achievement animation is running then.
				StartCoroutine(deadVO());
			}
		}	
	}
	
	/// <summary>
	/// Restarts the countdown from the banked Seconds and clears isIncrementingTime, so Update
	/// redraws the clock and can apply timeout death again.
	/// </summary>
	public void StartTimer(){
		isIncrementingTime = false;
		timerStartTime = Time.time;
	}
	
	/// <summary>
	/// Updates the lives display for any count of zero or more. Negative counts are ignored.
	/// </summary>
	public void changeLives(int lives) {
		// Zero still reaches the GUI, so the display shows no lives at game over.
		if(lives>-1){
			gui.updateLives(lives);

		}
	}
	
	/// <summary>
	/// Giant mode is set by Update when a giant starts and cleared only through StopGiantMode.
	/// While it is set, balloons are held back.
	/// </summary>
	public bool GetGiantMode(){
		return giantMode;
	}
	
	/// <summary>
	/// Only clears the flag; the giant timer has already been rescheduled in Update.
	/// </summary>
	public void StopGiantMode(){
		giantMode = false;
	}
	
	// Dock Finish+Restarts
	public void FinishD1() {
		
		// iTween calls FinishD1 by its name string after an expiry or delivery tween, so renaming
		// it silently breaks the dock reset. The method snaps the dock to DockIconY at zero scale.
		Vector3 v = new Vector3(D1.transform.position.x, DockIconY, D1.transform.position.z );
		D1.transform.position = v;
		D1.transform.localScale = new Vector3(0,0,1);
		D1Text.transform.localScale = new Vector3(0,0,1);
		
		// A zero-time move snaps the label's y to DockIconY right away.
		Hashtable ht = new Hashtable();
		ht.Add("y", DockIconY);
		ht.Add("time", 0.0);
		iTween.MoveTo(D1Text, ht);
		
		// Rerolls the reward while the dock is invisible, then grows the dock and label back to
		// full size over 0.8 s.
		generateTypeDock1();
		Hashtable hD1 = new Hashtable();
		hD1.Add("x", 1f);
		hD1.Add("y", 1f);
		hD1.Add("time", 0.8f);
		iTween.ScaleTo( D1, hD1 );
		
		Hashtable hD1S = new Hashtable();
		hD1S.Add("x", 1f);
		hD1S.Add("y", 1f);
		hD1S.Add("time", 0.8f);
		iTween.ScaleTo( D1Text, hD1S );
	}
	
	/// <summary>
	/// Same reset as FinishD1, for Dock2.
	/// </summary>
	public void FinishD2() {
		
		Vector3 v = new Vector3(D2.transform.position.x, DockIconY, D2.transform.position.z );
		D2.transform.position = v;
		D2.transform.localScale = new Vector3(0,0,1);
		D2Text.transform.localScale = new Vector3(0,0,1);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", DockIconY);
		ht.Add("time", 0.0);
		iTween.MoveTo(D2Text, ht);
		
		generateTypeDock2();
		Hashtable hD2 = new Hashtable();
		hD2.Add("x", 1f);
		hD2.Add("y", 1f);
		hD2.Add("time", 0.8f);
		iTween.ScaleTo( D2, hD2 );
		
		Hashtable hD2S = new Hashtable();
		hD2S.Add("x", 1f);
		hD2S.Add("y", 1f);
		hD2S.Add("time", 0.8f);
		iTween.ScaleTo( D2Text, hD2S );
	}
	
	public void FinishD3() {
		
		Vector3 v = new Vector3(D3.transform.position.x, DockIconY, D3.transform.position.z );
		D3.transform.position = v;
		D3.transform.localScale = new Vector3(0,0,1);
		D3Text.transform.localScale = new Vector3(0,0,1);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", DockIconY);
		ht.Add("time", 0.0);
		iTween.MoveTo(D3Text, ht);
		
		generateTypeDock3();
		Hashtable hD3 = new Hashtable();
		hD3.Add("x", 1f);
		hD3.Add("y", 1f);
		hD3.Add("time", 0.8f);
		iTween.ScaleTo( D3, hD3 );
		
		Hashtable hD3S = new Hashtable();
		hD3S.Add("x", 1f);
		hD3S.Add("y", 1f);
		hD3S.Add("time", 0.8f);
		iTween.ScaleTo( D3Text, hD3S );
	}
	
	public void FinishD4() {
		
		Vector3 v = new Vector3(D4.transform.position.x, DockIconY, D4.transform.position.z );
		D4.transform.position = v;
		D4.transform.localScale = new Vector3(0,0,1);
		D4Text.transform.localScale = new Vector3(0,0,1);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", DockIconY);
		ht.Add("time", 0.0);
		iTween.MoveTo(D4Text, ht);
		
		generateTypeDock4();
		Hashtable hD4 = new Hashtable();
		hD4.Add("x", 1f);
		hD4.Add("y", 1f);
		hD4.Add("time", 0.8f);
		iTween.ScaleTo( D4, hD4 );
		
		Hashtable hD4S = new Hashtable();
		hD4S.Add("x", 1f);
		hD4S.Add("y", 1f);
		hD4S.Add("time", 0.8f);
		iTween.ScaleTo( D4Text, hD4S );
	}
	
	/// <summary>
	/// Sets CREDITS so the Android back button routes to the credits screen.
	/// </summary>
	public void CreditsState(){
		GAME_STATE = CREDITS;
	}
	
	/// <summary>
	/// Same reset as FinishD1, except that the dock's x is set to a fixed value instead of keeping
	/// its current x.
	/// </summary>
	public void FinishD5() {
		
		// Only Dock5's x is forced here; the other four keep whatever x they have.
		Vector3 v = new Vector3(0.3115545f, DockIconY, D5.transform.position.z );
		D5.transform.position = v;
		D5.transform.localScale = new Vector3(0,0,1);
		D5Text.transform.localScale = new Vector3(0,0,1);
		
		Hashtable ht = new Hashtable();
		ht.Add("y", DockIconY);
		ht.Add("time", 0.0);
		iTween.MoveTo(D5Text, ht);
		
		generateTypeDock5();
		Hashtable hD5 = new Hashtable();
		hD5.Add("x", 1f);
		hD5.Add("y", 1f);
		hD5.Add("time", 0.8f);
		iTween.ScaleTo( D5, hD5 );
		
		Hashtable hD5S = new Hashtable();
		hD5S.Add("x", 1f);
		hD5S.Add("y", 1f);
		hD5S.Add("time", 0.8f);
		iTween.ScaleTo( D5Text, hD5S );
	}
	
	/// <summary>
	/// Plays the coin or time delivery voice 0.75 s after a delivery unless an achievement
	/// animation is running then.
	/// </summary>
	private IEnumerator deliveryVO(bool CoinsFlag){
		yield return new WaitForSeconds(0.75f);
		if(!achSequence){
			sm.PlayVODelivery(CoinsFlag);
		}
	}
	
	// Called when dock is played, selected by Dock name
	public void deliverItem(string name){
		// The success sound plays for every delivery, in any state.
		audio.PlayOneShot(madeIt, 1f);
		
		bool CoinsFlag = false;
		
		//Achievement handling, single
		if(GAME_STATE == GAME){
			// The counters, timer banking and achievements below run only in GAME. The dock payout
			// further down runs in any state.
			itemsDelivered++;
			rumRunnerCount++;
			// Banks the elapsed time and stops the timer, as playerDead does, but truncates with
			// (int) where Update rounds. With Seconds 30 and 12.8 s elapsed, Seconds becomes 18.
			Seconds = Seconds - (int)(Time.time-timerStartTime);
			totalTime += (int)(Time.time - timerStartTime);
			
			// The SpeedDemon test needs the old timerStartTime, so it must come before the timer
			// is set to −1. A delivery within 7 s qualifies.
			if((Time.time-timerStartTime)<=7f && ! gree.reportAchievementComplete(GREE.Achievements.SpeedDemon ) ) {
				StartCoroutine(Achievement());
			}
			// Stops the countdown. It stays stopped until StartTimer.
			timerStartTime=-1f;
			// The FirstRun check runs on every delivery in GAME state.
			if(! gree.reportAchievementComplete(GREE.Achievements.FirstRun ) ) {
				StartCoroutine(Achievement());
			}
			if( rumRunnerCount >= 20 && ! gree.reportAchievementComplete(GREE.Achievements.RumRunner ) ) {
				StartCoroutine(Achievement());
			}
			
			// Lifetime delivery thresholds use the total loaded at round start plus this round's
			// deliveries.
			if(  (totalDeliveries+itemsDelivered) >= 10 && ! gree.reportAchievementComplete(GREE.Achievements.DeliveryBoy ) ) {
				StartCoroutine(Achievement());
			}
			
			if(  (totalDeliveries+itemsDelivered) >= 500 && ! gree.reportAchievementComplete(GREE.Achievements.OfficialCurrier ) ) {
				StartCoroutine(Achievement());
			}
			
			if(  (totalDeliveries+itemsDelivered) >= 1000 && ! gree.reportAchievementComplete(GREE.Achievements.Deliverance ) ) {
				StartCoroutine(Achievement());
			}
		}
		
		// Set dock's y of feedback text forms depending on its number
		float feedbackTextY = 0.182908f;
		// Y used for every dock's score popup, and the scale each delivered dock grows to before
		// FinishDN resets it.
		float dockScale = 1.4f;
		// Handles each dock
		if (name.IndexOf("Dock1")!=-1){
			// The dock is chosen by substring, and the first match wins, in order Dock1 to Dock5.
			// A name matching none still plays the sound, updates the counters and starts the
			// voice, but pays nothing.
			if(Dock1Type == ITEM_TIME){
				// Holds Update's timer redraw and timeout until StartTimer, while the GUI animates
				// the clock from Seconds up to Seconds plus the amount.
				isIncrementingTime = true;
				timeCollected +=  Dock1Amount;
				// Updates the clock in the GUI by finding the Go and Clock
				gui.incrementClock(Seconds, (Seconds+Dock1Amount) );
				
				//Time Item Feedback
				Seconds += Dock1Amount;
				// A time dock's popup shows the 1000 that CalculateScore gives per delivery; the
				// seconds are not converted to points.
				Dock1Feedback.GetComponent<tk2dTextMesh>().text = "+ "+1000;
				Dock1Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock1Feedback.transform.position = new Vector3(-0.3919007f, feedbackTextY, Dock1Feedback.transform.position.z);
				Dock1Feedback.GetComponent<CoinFeedback>().AnimateDock();
			}
			else{
				//Coin Item Feedback
				addDockCoins(Dock1Amount);

				// A coin dock's popup shows amount × 100 + 1000, following CalculateScore's
				// weights: 6 coins show "+ 1600".
				Dock1Feedback.GetComponent<tk2dTextMesh>().text = "+ "+((Dock1Amount*100) + 1000);
				Dock1Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock1Feedback.transform.position = new Vector3(-0.3919007f, feedbackTextY, Dock1Feedback.transform.position.z);
				Dock1Feedback.GetComponent<CoinFeedback>().AnimateDock();
				
				CoinsFlag = true;
			}
			
			//Caps off each Dock if animation ended; restart Dock
			Hashtable ht = new Hashtable();
			// Grows the delivered dock to 1.4 at DockIconY over 0.8 s. The tween's onComplete
			// calls FinishD1, which snaps it to zero and rolls a new reward.
			ht.Add("y", DockIconY);
			ht.Add("onComplete", "FinishD1");
			ht.Add("oncompletetarget", this.gameObject);
			ht.Add("time", 0.8);
			iTween.MoveTo( D1, ht );
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("y", DockIconY);
			ht2.Add("time", 0.8);
			iTween.MoveTo( D1Text, ht2 );
						
			// Label scale tween, matching the dock's.
			Hashtable hD1 = new Hashtable();
			hD1.Add("x", dockScale);
			hD1.Add("y", dockScale);
			hD1.Add("time", 0.8f);
			iTween.ScaleTo( D1, hD1 );
			
			Hashtable hD1S = new Hashtable();
			hD1S.Add("x", dockScale);
			hD1S.Add("y", dockScale);
			hD1S.Add("time", 0.8f);
			iTween.ScaleTo( D1Text, hD1S );
			
			// A full new lifetime stops Update from expiring the dock during its 0.8 s tween. The
			// pirate is sent back.
			Dock1Time = Time.time + DockTimeLength;
			DockParticleScore.EmitDock1();
			pirate1.WalkBack();
		}
		else if (name.IndexOf("Dock2")!=-1){
			// Dock2 delivery, the same as Dock1 but with its own feedback x, callback and pirate.
			if(Dock2Type == ITEM_TIME){
				
				isIncrementingTime = true;
				timeCollected +=  Dock2Amount;
				gui.incrementClock(Seconds, (Seconds+Dock2Amount) );
				Seconds += Dock2Amount;
				Dock2Feedback.GetComponent<tk2dTextMesh>().text = "+ "+1000;
				Dock2Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock2Feedback.transform.position = new Vector3(-0.2135814f, feedbackTextY, Dock2Feedback.transform.position.z);
				Dock2Feedback.GetComponent<CoinFeedback>().AnimateDock();
			}
			else{
				addDockCoins(Dock2Amount);
				Dock2Feedback.GetComponent<tk2dTextMesh>().text = "+ "+((Dock2Amount*100) + 1000);
				Dock2Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock2Feedback.transform.position = new Vector3(-0.2135814f, feedbackTextY, Dock2Feedback.transform.position.z);
				Dock2Feedback.GetComponent<CoinFeedback>().AnimateDock();

				CoinsFlag = true;
			}
			
			Hashtable ht = new Hashtable();
			ht.Add("y", DockIconY);
			ht.Add("onComplete", "FinishD2");
			ht.Add("oncompletetarget", this.gameObject);
			ht.Add("time", 0.8);
			iTween.MoveTo( D2, ht );
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("y", DockIconY);
			ht2.Add("time", 0.8);
			iTween.MoveTo( D2Text, ht2 );
			
			Hashtable hD2 = new Hashtable();
			hD2.Add("x", dockScale);
			hD2.Add("y", dockScale);
			hD2.Add("time", 0.8f);
			iTween.ScaleTo( D2, hD2 );
			
			Hashtable hD2S = new Hashtable();
			hD2S.Add("x", dockScale);
			hD2S.Add("y", dockScale);
			hD2S.Add("time", 0.8f);
			iTween.ScaleTo( D2Text, hD2S );
			
			Dock2Time = Time.time + DockTimeLength;
			DockParticleScore.EmitDock2();
			pirate2.WalkBack();
		}
		else if (name.IndexOf("Dock3")!=-1){
			// Dock3 delivery, the same pattern as Dock1.
			if(Dock3Type == ITEM_TIME){
				isIncrementingTime = true;
				timeCollected += Dock3Amount;
				gui.incrementClock(Seconds, (Seconds+Dock3Amount) );
				Seconds += Dock3Amount;
				Dock3Feedback.GetComponent<tk2dTextMesh>().text = "+ "+1000;
				Dock3Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock3Feedback.transform.position = new Vector3(-0.01608922f, feedbackTextY, Dock3Feedback.transform.position.z);
				Dock3Feedback.GetComponent<CoinFeedback>().AnimateDock();
			}
			else{
				addDockCoins(Dock3Amount);
				Dock3Feedback.GetComponent<tk2dTextMesh>().text = "+ "+((Dock3Amount*100) + 1000);
				Dock3Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock3Feedback.transform.position = new Vector3(-0.01608922f, feedbackTextY, Dock3Feedback.transform.position.z);
				Dock3Feedback.GetComponent<CoinFeedback>().AnimateDock();
				
				CoinsFlag = true;
			}
			
			Hashtable ht = new Hashtable();
			ht.Add("y", DockIconY);
			ht.Add("onComplete", "FinishD3");
			ht.Add("oncompletetarget", this.gameObject);
			ht.Add("time", 0.8);
			iTween.MoveTo( D3, ht );
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("y", DockIconY);
			ht2.Add("time", 0.8);
			iTween.MoveTo( D3Text, ht2 );
			
			Hashtable hD3 = new Hashtable();
			hD3.Add("x", dockScale);
			hD3.Add("y", dockScale);
			hD3.Add("time", 0.8f);
			iTween.ScaleTo( D3, hD3 );
			
			Hashtable hD3S = new Hashtable();
			hD3S.Add("x", dockScale);
			hD3S.Add("y", dockScale);
			hD3S.Add("time", 0.8f);
			iTween.ScaleTo( D3Text, hD3S );
			
			Dock3Time = Time.time + DockTimeLength;
			DockParticleScore.EmitDock3();
			pirate3.WalkBack();
		}
		else if (name.IndexOf("Dock4")!=-1){
			// Dock4 delivery, the same pattern as Dock1.
			if(Dock4Type == ITEM_TIME){
				isIncrementingTime = true;
				timeCollected +=  Dock4Amount;
				gui.incrementClock(Seconds, (Seconds+Dock4Amount) );
				Seconds += Dock4Amount;
				Dock4Feedback.GetComponent<tk2dTextMesh>().text = "+ "+1000;
				Dock4Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock4Feedback.transform.position = new Vector3(0.175679f, feedbackTextY, Dock4Feedback.transform.position.z);
				Dock4Feedback.GetComponent<CoinFeedback>().AnimateDock();
			}
			else{
				addDockCoins(Dock4Amount);
				Dock4Feedback.GetComponent<tk2dTextMesh>().text = "+ "+((Dock4Amount*100) + 1000);
				Dock4Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock4Feedback.transform.position = new Vector3(0.175679f, feedbackTextY, Dock4Feedback.transform.position.z);
				Dock4Feedback.GetComponent<CoinFeedback>().AnimateDock();
				
				CoinsFlag = true;
			}
			
			Hashtable ht = new Hashtable();
			ht.Add("y", DockIconY);
			ht.Add("onComplete", "FinishD4");
			ht.Add("oncompletetarget", this.gameObject);
			ht.Add("time", 0.8);
			iTween.MoveTo( D4, ht );
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("y", DockIconY);
			ht2.Add("time", 0.8);
			iTween.MoveTo( D4Text, ht2 );
			
			Hashtable hD4 = new Hashtable();
			hD4.Add("x", dockScale);
			hD4.Add("y", dockScale);
			hD4.Add("time", 0.8f);
			iTween.ScaleTo( D4, hD4 );
			
			Hashtable hD4S = new Hashtable();
			hD4S.Add("x", dockScale);
			hD4S.Add("y", dockScale);
			hD4S.Add("time", 0.8f);
			iTween.ScaleTo( D4Text, hD4S );
			
			Dock4Time = Time.time + DockTimeLength;
			DockParticleScore.EmitDock4();
			pirate4.WalkBack();
		}
		else if (name.IndexOf("Dock5")!=-1){
			// Dock5 delivery, the same pattern as Dock1.
			if(Dock5Type == ITEM_TIME){
				isIncrementingTime = true;
				timeCollected += Dock5Amount;
				gui.incrementClock(Seconds, (Seconds+Dock5Amount) );
				Seconds += Dock5Amount;
				Dock5Feedback.GetComponent<tk2dTextMesh>().text = "+ "+1000;
				Dock5Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock5Feedback.transform.position = new Vector3(0.3731715f, feedbackTextY, Dock5Feedback.transform.position.z);
				Dock5Feedback.GetComponent<CoinFeedback>().AnimateDock();
			}
			else{
				addDockCoins(Dock5Amount);
				Dock5Feedback.GetComponent<tk2dTextMesh>().text = "+ "+((Dock5Amount*100) + 1000);
				Dock5Feedback.GetComponent<tk2dTextMesh>().Commit();
				Dock5Feedback.transform.position = new Vector3(0.3731715f, feedbackTextY, Dock5Feedback.transform.position.z);
				Dock5Feedback.GetComponent<CoinFeedback>().AnimateDock();
				
				CoinsFlag = true;
			}
			
			Hashtable ht = new Hashtable();
			ht.Add("y", DockIconY);
			ht.Add("onComplete", "FinishD5");
			ht.Add("oncompletetarget", this.gameObject);
			ht.Add("time", 0.8);
			iTween.MoveTo( D5, ht );
			
			Hashtable ht2 = new Hashtable();
			ht2.Add("y", DockIconY);
			ht2.Add("time", 0.8);
			iTween.MoveTo( D5Text, ht2 );
			
			Hashtable hD5 = new Hashtable();
			hD5.Add("x", dockScale);
			hD5.Add("y", dockScale);
			hD5.Add("time", 0.8f);
			iTween.ScaleTo( D5, hD5 );
			
			Hashtable hD5S = new Hashtable();
			hD5S.Add("x", dockScale);
			hD5S.Add("y", dockScale);
			hD5S.Add("time", 0.8f);
			iTween.ScaleTo( D5Text, hD5S );
			
			Dock5Time = Time.time + DockTimeLength;
			DockParticleScore.EmitDock5();
			pirate5.WalkBack();
		}
		
		// Time achiement
		if(GAME_STATE == GAME && timeCollected >= 120 && ! gree.reportAchievementComplete(GREE.Achievements.TimeToKill )  ) {
			// TimeToKill needs 120 or more seconds collected from time docks this round.
			StartCoroutine(Achievement());
		}
		
		// Starts the delivery voice with the coin flag, after the dock handling above.
		StartCoroutine(deliveryVO(CoinsFlag));
	}
	
	//Game pause handling
	public IEnumerator Pause(){

		// Pausing banks the elapsed time and, after the buttons slide in, freezes the game with
		// timeScale 0.
		isPaused = true;

		// For starting Clock at 0
		if(timerStartTime != -1f){
			// Banks elapsed time into Seconds and totalTime only while the timer runs. UnPause
			// restarts it from the banked value, so the paused span is never counted.
			Seconds = Seconds - (int)(Time.time-timerStartTime);
			totalTime += (int)(Time.time - timerStartTime);
		}
		
		float time = 0.2f;
		
		Hashtable hPause = new Hashtable();
		Hashtable hResume = new Hashtable();
		Hashtable hRestart = new Hashtable();
		
		hPause.Add("time", time);
		hResume.Add("time", time);
		hRestart.Add("time", time);
		
		// Moves the pause button and slides the resume and restart buttons to their shown
		// positions over 0.2 s.
		hPause.Add("y", -1.31f);
		hResume.Add("y", -0.6469441f);
		hResume.Add("x", 0f);
		hRestart.Add("y",  0.1878225f);
		hRestart.Add("x",  0f);
		
		iTween.MoveTo(GameObject.Find("Pause"), hPause);
		iTween.MoveTo(GameObject.Find("Resume"), hResume);
		iTween.MoveTo(GameObject.Find("Restart"), hRestart);
		
		// The 0.25 s wait runs on scaled time, before timeScale drops to 0, so the button tweens
		// can finish first.
		yield return new WaitForSeconds(0.25f);
		audio.Pause();
		AudioListener.pause = true;
		// With timeScale 0, Time.time stops, so dock timers, spawn timers and the difficulty curve
		// all hold still.
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Reverses Pause: unfreezes audio and time, restarts a running countdown and hides the resume
	/// and restart buttons.
	/// </summary>
	public void UnPause(){
		// Cleared first, so Update resumes game logic on the next frame.
		isPaused = false;
		
		audio.Play();
		AudioListener.pause = false;
		Time.timeScale = 1;
		
		//For starting clock at 0
		if(timerStartTime != -1f){
			// A stopped timer (−1) is left stopped. A running one restarts from the Seconds banked
			// in Pause.
			timerStartTime = Time.time;
		}
		
		float time = 0.2f;
		
		Hashtable hResume = new Hashtable();
		Hashtable hRestart = new Hashtable();
		
		hResume.Add("time", time);
		hRestart.Add("time", time);
		
		hResume.Add("y", -1.408669f);
		hResume.Add("x", -.9808512f);
		hRestart.Add("y", -1.408669f);
		hRestart.Add("x", -.9808512f);
		
		// Resets the pause button in the GUI, then slides the resume and restart buttons out over
		// 0.2 s.
		gui.ResetPause();
		iTween.MoveTo(GameObject.Find("Resume"), hResume);
		iTween.MoveTo(GameObject.Find("Restart"), hRestart);
	}
	
	//Achievement animations
	private IEnumerator Achievement(){
		// Only one animation at a time. A call made while one is playing ends at once without
		// showing anything, even though its achievement check already passed.
		if(!achSequence){
			// The flag also silences the voice-over coroutines for the whole sequence, about 3.15
			// s.
			achSequence = true;
			AchievementConfetti.pe1.Emit();
			AchievementConfetti.pe2.Emit();
			AchievementConfetti.pe3.Emit();
			AchievementConfetti.pe4.Emit();
			AchievementConfetti.pe5.Emit();
			AchievementConfetti.pe6.Emit();
	
			sm.PlayEffectConfetti();

			Hashtable ht = new Hashtable();
			ht.Add("x", 0);
			ht.Add("time", 0.5f);
			
			iTween.MoveTo(AchievementConfetti.title, ht);

			Hashtable hts = new Hashtable();
			hts.Add("x", 1);
			hts.Add("y", 1);
			hts.Add("time", 0.8f);
			iTween.ScaleTo(AchievementConfetti.title, hts);

			audio.PlayOneShot(achSound);
			
			// The title stays on screen for 1.25 s, the cheer plays, and 0.45 s later the title
			// slides out and shrinks over 0.5 s.
			yield return new WaitForSeconds(1.25f);
			
			audio.PlayOneShot(cheerSound);
			
			yield return new WaitForSeconds(0.45f);
	
		    Hashtable ht_move = new Hashtable();
			ht_move.Add("x", -1.44f);
			ht_move.Add("time", 0.5f);
			
			iTween.MoveTo(AchievementConfetti.title, ht_move);

			Hashtable htss = new Hashtable();
			htss.Add("x", 0);
			htss.Add("y", 0);
			htss.Add("time", 0.5f);
			iTween.ScaleTo(AchievementConfetti.title, htss);
			
			sm.PlayVOCelebration();
			
			yield return new WaitForSeconds(1.45f);
			
			// Cleared 1.45 s after the title leaves, so the next animation and voice lines can
			// play again.
			achSequence = false;
		}	
	}
	
	// Pause and Restart button handling
	private void PauseButton(){
		// Pause is a coroutine, so it must run through StartCoroutine.
		StartCoroutine(Pause());
	}
	
	/// <summary>
	/// Resumes play through UnPause.
	/// </summary>
	private void ResumeButtonPressed(){
		UnPause();
	}
	
	/// <summary>
	/// Restarts the round from the pause menu.
	/// </summary>
	private void RestartButtonPressed(){
		// Unpausing first sets timeScale back to 1 and clears isPaused before the player reset and
		// StartGame.
		UnPause();
		GameObject.Find("Player").GetComponent<Player>().ResetPlayer();
		// StartGame runs InitGame again, which clears all per-round state. Normal music is set
		// last, which undoes any fast music left from the clock warning.
		StartGame();
		sm.setNormal();
	}
}
