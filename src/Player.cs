using UnityEngine;
using System.Collections;

/// <summary>
/// Order is relied on only by name; MovePlayer and UpdatePosition switch on these values, so a new
/// member needs a case in both or it is silently ignored.
/// </summary>
enum Direction { UP, DOWN, LEFT, RIGHT };
public class Player : MonoBehaviour {
	public GameManager gm;
	public LogManager logManager;

	/// <summary>
	/// One lane step. UP adds exactly this to y, so Row counts steps and the top bound check
	/// compares against the position after one more step.
	/// </summary>
	private const float MOVE_OFFSET = 0.0998f; 
	/// <summary>
	/// Sideways step while on a platform or log is shorter than the open-water step.
	/// </summary>
	private const float MOVE_OFFSET_PLATFORM = 0.078f;

	public tk2dAnimatedSprite spriteAnim;
	public AudioClip moveSound;
	public AudioClip jumpSound;
	public AudioClip hitSound;
	public AudioClip drownSound;
	public AudioClip teleportSound;
	public AudioClip respawnSound;
	public AudioClip phewSound;
	public AudioClip goSound; 


	public ParticleEmitter bubble1;
	public ParticleEmitter bubble2;
	public ParticleEmitter bubble3;

	private bool HowToDeliverStep = false;


	/// <summary>
	/// Limits are in world space and are checked before a step starts, so a step is refused or
	/// shortened rather than clamped afterwards.
	/// </summary>
	public const float MAX_POS_TOP = 0.449924f;
	public const float MAX_POS_RIGHT = 0.3992f;
	public const float MAX_POS_BOTTOM = -0.5487206f;
	public const float MAX_POS_LEFT = -0.3992f;



	/// <summary>
	/// Kill bounds are wider than the move limits; only being carried by a log or platform can push
	/// the player past them.
	/// </summary>
	private const float BOUNDS_RIGHT = 0.76f; 
	private const float BOUNDS_LEFT = -0.7815212f; 


	/// <summary>
	/// Respawn point; its y equals MAX_POS_BOTTOM so a fresh player cannot step further down.
	/// </summary>
	Vector3 START_POS = new Vector3(0.001683425f, -0.5487206f, 0.9f);
	/// <summary>
	/// At or above this world y the player is in hop mode; below it in swim mode. Leaving a
	/// platform at or above it is a fall and kills.
	/// </summary>
	private const float SQUID_Y_THRESHOLD = -.15f;
	
	private const float MOVE_SPEED	= 0.028f; 
	private const float MOVE_SPEED_SQUID	= 0.028f;
	private const float MOVE_SPEED_TOUCH = 0.028f;
	
	private const float DEATH_DELAY = 2f;
	private const float RESET_DELAY = 0.5f;
	private const float PLATFORM_JUMP_DIST = 0.09f;

	private tk2dSprite sprite;

	private int huckSpriteID;
	private int squidSpriteID; 
	private int deadSpriteID;
	
	/// <summary>
	/// Minimum swipe length in screen pixels before a touch counts as a move.
	/// </summary>
	private int swipeAmount = 37;
	
	private float nextInputTime;
	private float deathTimer;
	private float resetTimer;
	
	private bool isOnPlatform = false;
	public bool isOnLog = false;
	/*for logs this variable will determine whether the player is touching the mesh or not. 
	-Might be worth changing to be more general over time, though it'll be alright for now
	*/
	private bool isOnSquid = true;
	private bool isMoving = false;
	/// <summary>
	/// isDead, isResetting and isTeleporting each block input and triggers; while any is set the
	/// player only waits for a timer or an animation callback.
	/// </summary>
	public bool isDead { get; private set;}
	private bool showSkull = false;
	public bool isResetting { get; private set;}
	private bool isTouch;
	private bool resetTouch;
	public bool isTeleporting { get; private set;}
	
	public bool howToMoved = false;
	public bool howToKeptMoving = false;
	//this is used to see if the player has moved or not during the how to
	//mainly used for producing the tap arrows in the markers... 


	

	public int Row = 0;
	public Marvin Marvin;
	bool singleSwipe;
	
	private bool SwipeStatus = true; //If this is off then the player will not be able to swipe 

	Direction moveDirection;
	
	float touchX;
	float touchY;
	private SoundManager sm;
	public Vector3 destPos;
	
	void EmitBubbles() {
		bubble1.emit = true;
		bubble2.emit = true;
		bubble3.emit = true;
	}
	
	void StopBubbles() {
		bubble1.emit = false;
		bubble2.emit = false;
		bubble3.emit = false;
	}
	
	void IdleBubbles() {
		float sp = 100f;
		bubble1.minEmission = sp;
		bubble2.minEmission = sp;
		bubble3.minEmission = sp;		
	}
	
	void SwimBubbles() {
		
	}
	//special function as these take a bool... 
	//I know there's probably a better way to do this, such as with iTween... 
	//But I can't find a listener unless I do this.. 
	void SwipeEnable(bool tf)
	{
		SwipeStatus = tf;
	}
	
	void SetHowToDeliverStep(bool tf)
	{
		HowToDeliverStep = tf; 
	}
	
	/// <summary>
	/// Listeners are added here with no matching removal in this class.
	/// </summary>
	void Start() {
		sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		Messenger.AddListener<bool>("SwipeEnable", SwipeEnable);
		Messenger.AddListener<bool>("HowToDeliverStep", SetHowToDeliverStep);
		sprite = GetComponent<tk2dSprite>();
		spriteAnim.animationCompleteDelegate = AnimCompleteDelegate;
		squidSpriteID = sprite.GetSpriteIdByName("PlayerIdleSquid00");
		huckSpriteID = sprite.GetSpriteIdByName("Huck");
		deadSpriteID = sprite.GetSpriteIdByName("crossbones");


		isOnPlatform = false;
		isOnLog = false;
		Marvin.disable();
		isOnSquid = true;
		EmitBubbles();
		
		isMoving = false;
		isDead = false;
		showSkull = false;
		isTeleporting = false; 
		isResetting = false; 
		Row = 0;

	}
	
	/// <summary>
	/// Fires when any clip finishes. Death wins over teleport so a dock hit during death cannot
	/// respawn twice; a finished teleport clip is what triggers the respawn.
	/// </summary>
	void AnimCompleteDelegate(tk2dAnimatedSprite anim, int clipID)
	{
		if (isDead)
		{
			showSkull = true;
		}
		else if (isTeleporting)
		{
			ResetPlayer();
			isTeleporting = false;
		}
		else if (isOnSquid)
		{
			anim.Play("idle");
		}
		else 
		{
			anim.Play("huckIdle");
		}
	}
	

	/// <summary>
	/// Steps toward destPos each frame and snaps to it once the next step would overshoot, which
	/// ends the move. Speed is scaled to 60 fps: at deltaTime 0.0332 one frame moves 0.056, so a
	/// 0.0998 lane step takes two frames.
	/// </summary>
	void UpdatePosition() {
		float moveSpeed = MOVE_SPEED;
		
		if (isOnSquid) {
			moveSpeed = MOVE_SPEED_SQUID;
		}
		if(isTouch){
			moveSpeed = MOVE_SPEED_TOUCH;
		}
		
		if (isMoving) {
			
			switch (moveDirection) 
			{
				
				case Direction.UP:
					// UP and DOWN work in world position, LEFT and RIGHT in local position,
					// because destPos.x is taken from localPosition so horizontal moves stay
					// relative to a moving parent.
					Vector3 curPosU = new Vector3(transform.position.x,transform.position.y,transform.position.z);
					
					if((curPosU.y + (moveSpeed*(Time.deltaTime/.0166f))) < destPos.y)
				{
					curPosU.y += moveSpeed*(Time.deltaTime/.0166f);
				}
				
				else {
				curPosU.y = destPos.y;
				isMoving = false;
			}
					
					transform.position = curPosU;
					break;
				
				
				
				case Direction.DOWN:
					Vector3 curPosD = new Vector3(transform.position.x,transform.position.y,transform.position.z);
					
					if((curPosD.y - (moveSpeed*(Time.deltaTime/.0166f))) > destPos.y)
				{
					curPosD.y -= moveSpeed*(Time.deltaTime/.0166f);
				}
				
				else {
				curPosD.y = destPos.y;
				isMoving = false;
			}
					
					transform.position = curPosD;
					break;
				
				
				
				case Direction.LEFT:
					Vector3 curPosL = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
					
					if((curPosL.x - (moveSpeed*(Time.deltaTime/.0166f))) > destPos.x)
				{
					curPosL.x -= moveSpeed*(Time.deltaTime/.0166f);
				}
				
				else {
				curPosL.x = destPos.x;
				isMoving = false;
			}
					
					transform.localPosition = curPosL;
					break;
				
				
				
				case Direction.RIGHT:
					Vector3 curPosR = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
					
					if((curPosR.x + (moveSpeed*(Time.deltaTime/.0166f))) < destPos.x)
				{
					curPosR.x += moveSpeed*(Time.deltaTime/.0166f);
				}
				
				else 
				{
					curPosR.x = destPos.x;
					isMoving = false;
				}
					transform.localPosition = curPosR;
					break;
			}
		}
		
		
		// Mode follows y every frame, not the move. The hop idle clip is started only on the
		// swim-to-hop change so it is not restarted each frame.
		if (transform.position.y >= SQUID_Y_THRESHOLD) {
			if (isOnSquid)
			{
				spriteAnim.Play("huckIdle");
			}
			// Huck mode
			isOnSquid = false;
			StopBubbles();
			sprite.spriteId = huckSpriteID;
		} else {
			// Squid mode
			isOnSquid = true;
			EmitBubbles();
			sprite.spriteId = squidSpriteID;
		}
	}
	
	/// <summary>
	/// In hop mode sideways moves play no sound.
	/// </summary>
	void playMoveSound(Direction dir)
	{
		if (isOnSquid)
		{
			audio.PlayOneShot(moveSound, .5f);
		}
		else if (dir == Direction.UP || dir == Direction.DOWN)
		{
			audio.PlayOneShot(jumpSound);
		}	
	}


	
	void MovePlayer(Direction direction) {
		// State 4 is the tutorial; the flag records that a move happened.
		if(gm.GAME_STATE == GameManager.HOW_TO)
		{
			howToMoved = true;
		}
		//Movement function.  Plays animations depending on the direction (up, down, left, right and forwards is used for squid mode)
		switch (direction) {
		case Direction.UP:
			float posU = transform.position.y + MOVE_OFFSET; //calculates the new position based on Move_Offset. 
			
			// An UP step that would pass the top is refused entirely, and Row is left unchanged.
			if (posU > MAX_POS_TOP) {
				// Dont let out of bounds
				return;
			}
			
			Row += 1;//the row variable keeps track of what row the player is currently in.  This is mostly used to help the player move correctly with the camera.
			
			destPos = new Vector3(transform.position.x,transform.position.y,transform.position.z);
			destPos.y += MOVE_OFFSET;
			isMoving = true;

		moveDirection = Direction.UP;
			
			spriteAnim.Stop();
			//Plays the animation based on whether the player is squid or not
			if (isOnSquid)
			{
				spriteAnim.Play("forward");
			}
			else
			{
				spriteAnim.Play("huckForward");
			}
		
		playMoveSound(direction);

			break;
		
		
		
		case Direction.DOWN:
			float posD = transform.position.y - MOVE_OFFSET;
			
			// DOWN is clamped rather than refused, so at the bottom it still plays the animation
			// and sound with a zero-length move.
			if (posD < MAX_POS_BOTTOM) {
				// Dont let out of bounds
				posD = MAX_POS_BOTTOM;
			}
			
			// Row never goes below zero.
			if (Row > 0) {
				Row -= 1;
			}
			
			destPos = new Vector3(transform.position.x,posD,transform.position.z);
			isMoving = true;

			moveDirection = Direction.DOWN;
			
			spriteAnim.Stop();
			
			//Plays the animation based on whether the player is squid or not

			
			if (isOnSquid)
			{
				spriteAnim.Play("back");
			}
			else
			{
				spriteAnim.Play("huckBack");
			}

			playMoveSound(direction);

			break;
		
		
		
		
		case Direction.LEFT:
			float posL;
			float offset;
			
			//Determines the movement distance depending on the whether the character is on a platform or not
			if (isOnPlatform) {
				posL = transform.position.x - MOVE_OFFSET_PLATFORM;
				offset = MOVE_OFFSET_PLATFORM;
			} else {
				posL = transform.position.x - MOVE_OFFSET;
				offset = MOVE_OFFSET;
			}

			//makes sure the player stays within the bounds of the level...
			if (posL < MAX_POS_LEFT) {
				// Shortens the step so the player lands exactly on the left limit instead of
				// refusing the move.
				offset = transform.position.x - MAX_POS_LEFT;
			}
			
			destPos = new Vector3 (transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
			
			/*
			Collision checks...
			-These determine whether the player can move out of the level...
			-Right now it's a little unpolished and determined by the name of the platform/log...
			-The perferred way is that platforms will have reference to their parent... 
			*/
			if (transform.parent != null) {
				// This branch is reached for any parent not named LogLane, and it reads a Log
				// component from that parent.
				if (transform.parent.gameObject.name == "LogLane") {
					//If the player is on a log; this means the plaltform has the name LogLane
					destPos.x -= offset;
					moveDirection = Direction.LEFT;
				}
				else if (transform.parent.gameObject.GetComponent<Log>().direction == -1 && transform.parent.gameObject.GetComponent<Log>().flipped)
				{
					//if the player is not on log and is on a platform
					destPos.x += offset;
					moveDirection = Direction.RIGHT;		//Changes the move direction to right (from left) because this platform moves -1 and is flipped (meaning it's going to the left)... 
					
				}
				else
				{
					destPos.x -= offset;
					moveDirection = Direction.LEFT;
				}
			}
			else 
			{
				destPos.x -= offset;
				moveDirection = Direction.LEFT;
			}
			
			isMoving = true;
			
			spriteAnim.Stop();
			if (isOnSquid)
			{
				spriteAnim.Play("left");
			}
			else
			{
				spriteAnim.Play("huckMove");
			}
			playMoveSound(direction);
			break;
		case Direction.RIGHT:
			float posR;

			//This is basically the same code as the left section... 
			if (isOnPlatform) {
				posR = transform.position.x + MOVE_OFFSET_PLATFORM;
				offset = MOVE_OFFSET_PLATFORM;
			} else {
				posR = transform.position.x + MOVE_OFFSET;
				offset = MOVE_OFFSET;
			}
			
			if (posR > MAX_POS_RIGHT) {
				// Dont let out of bounds
				offset = MAX_POS_RIGHT - transform.position.x;
			}
			destPos = new Vector3 (transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
			
			
			if (transform.parent != null) {
				if (transform.parent.gameObject.name == "LogLane") {
					//if on log
					destPos.x += offset;
					moveDirection = Direction.RIGHT;
				}
				else if (transform.parent.gameObject.GetComponent<Log>().direction == -1 && transform.parent.gameObject.GetComponent<Log>().flipped)
				{
					//if NOT on log and on reversed/flipped platform... 
					destPos.x -= offset;
					moveDirection = Direction.LEFT;
					
				}
				else
				{
					destPos.x += offset;
					moveDirection = Direction.RIGHT;
				}
			}
			else 
			{
				destPos.x += offset;
				moveDirection = Direction.RIGHT;
				
			}
			
			isMoving = true;
			
			spriteAnim.Stop();
			
			if (isOnSquid)
			{
				spriteAnim.Play("right");
			}
			else
			{
				spriteAnim.Play("huckMove");
			}

			playMoveSound(direction);

			break;
		}
	}
	
	/*Handles all input. 
	-this can send multiple input messages in one frame, so care should be taken when building the if statements... 
	--For example: If the player is not moving, this cannot have the player move in multiple directions at once...
	
	- can only take single taps right now so you can't hold forwards and press left or something along those lines...
	
	-Takes the first swipe position and records it if the beginning phase of the touch is started (ie no IEnums need to end for this function to use the variable)...
		::It then checks for a end touch phase or canceled touch phase... while the curser is still moving it will only check for one of these...
		:: once the curser is at rest it looks for a new touch/click (reset touch).
			:: if a single swipe, it will continue checking for a new touch/click...
			:: single swipe means that you can update where the desintation point will be so that the player can just swipe... 
			
		
		*/
	void HandleInput() {

		// Blocked states come first so touch phases seen now are dropped, not queued; a touch
		// ending during death is not recorded.
		if (isDead || isTeleporting || isResetting) { 
			// Ignore input. We're dying, resetting after death, or playing teleport animation
			return;
		}
		
		// A new move cannot start until UpdatePosition reaches destPos, which makes every move
		// exactly one step.
		if(isMoving) { 
			// Ignore all input. We're moving!
			return;
		}
		
		
			
		foreach(Touch touch in Input.touches){
			
			// Only the first finger counts; the start point of a swipe is recorded only on its
			// Began phase.
			if(touch.phase == TouchPhase.Began && touch.fingerId == 0){
				resetTouch = false; 
				//This allows the swipe speed detection to not reset and allows it to follow the path of the touch
				touchX = touch.position.x;
				touchY = touch.position.y;
				
				isTouch = true;
				singleSwipe = true; 
				if(gm.GAME_STATE == GameManager.HOW_TO){
					
					if(SwipeStatus == false)
					{
						Messenger.Broadcast("HowTo: Tap");
					}

				}
			}							
			
			if(touch.phase == TouchPhase.Ended){
				if(touch.fingerId == 0){
				resetTouch = true;
				singleSwipe = false; 

				}
			}
			if(touch.phase == TouchPhase.Canceled){
				if(touch.fingerId == 0){
				
				resetTouch = true;
				singleSwipe = false; 	
				
				}
			}
			
			if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
				//making sure it doesn't get touches that are started near it...
				if(touch.fingerId == 0)
				{
				//This says if you're not moving after you just relanded continue to refresh the swipe path while not moving the character...
					if(resetTouch){
						
						 touchX = touch.position.x;
						 touchY = touch.position.y;
						
						 resetTouch = false; 
						 singleSwipe = true; 
						 
					}
					//Singleswipe can change those so that the player is kept moving..
					//The time constraints make it so double tapping and swipe changing are limited...
					//The time constraints are different for this stuff...
					//0.17f is when the input time was implemented due to laggy touches...
					//0.11f is a halfstep faster (so less time).  the lag spikes are more visible when going faster than that...
					if(singleSwipe)
					{
						 // A move made during the current swipe sets singleSwipe false. Any more
						 // moves from that same held finger then fall to the slower 0.17 s repeat
						 // branch, still measured from the original origin.
						 if (Time.time > nextInputTime + 0.11f) {
						
							   	//Following variables determine whether the character has swiped where it should move...
							   	
								//If the horizontal distance of the swipe is at least the vertical distance...
								if (Mathf.Abs(touch.position.x - touchX) >= Mathf.Abs(touch.position.y - touchY)) {
									
									//Determines swipe direction and moves player...
									if (touch.position.x - touchX > swipeAmount) {
										
											if(SwipeStatus == true)
										{
										//right or left position movement
										MovePlayer(Direction.RIGHT);
										nextInputTime = Time.time;
										singleSwipe = false;
										}
										} 
									else if (touch.position.x - touchX < -1 * swipeAmount) {
										
										if(SwipeStatus == true)
										{
										//Same as the right...
										MovePlayer(Direction.LEFT);
										nextInputTime = Time.time;
										singleSwipe = false;
										}
									}
								} else {
									if (touch.position.y - touchY > swipeAmount) {
									
										if(SwipeStatus == true)
										{
										MovePlayer(Direction.UP);
										nextInputTime = Time.time;
										singleSwipe = false;
										}
									} 
								
									else if (touch.position.y - touchY < -1 * swipeAmount) {
										
										if(SwipeStatus == true)
										{
										MovePlayer(Direction.DOWN);
										nextInputTime = Time.time;
											singleSwipe = false;
									
										}
						
									}
								}
							}
						
					}else{ //The player can continue to swipe over new locations when using single swipe... This is why it gets a separate time from double tap or time out. 
					
					
				
							
							if (Time.time > nextInputTime + 0.17f) {
						
								//See notes above for what these simple ifs do
								if (Mathf.Abs(touch.position.x - touchX) >= Mathf.Abs(touch.position.y - touchY)) {
									if (touch.position.x - touchX > swipeAmount) 
									{
										
										if(SwipeStatus == true)
										{
										MovePlayer(Direction.RIGHT);
										nextInputTime = Time.time;
											singleSwipe = false;
										howToKeptMoving = true; 
									
										}
					
									} else if (touch.position.x - touchX < -1 * swipeAmount) {
										
										if(SwipeStatus == true)
										{
										MovePlayer(Direction.LEFT);
										nextInputTime = Time.time;
										singleSwipe = false;
										howToKeptMoving = true; 
									
										}
						
									}
								} else {
									if (touch.position.y - touchY > swipeAmount) {
										
										if(SwipeStatus == true)
										{
										 MovePlayer(Direction.UP);
										nextInputTime = Time.time;
										singleSwipe = false;
										howToKeptMoving = true; 
									
										}
					
									} else if (touch.position.y - touchY < -1 * swipeAmount) {
										
										if(SwipeStatus == true)
										{
										MovePlayer(Direction.DOWN);
										nextInputTime = Time.time;
											singleSwipe = false;
										howToKeptMoving = true; 
									
										}
						
									}
								}
							}		
					}
				}
			}
			
		}		
		//Legacy input controls from initial prototype build
		if (Input.GetKey("up") || Input.GetKey("w")) {
			if (Time.time > nextInputTime + 0.17f) {
				if(SwipeStatus == true)
				{
				MovePlayer(Direction.UP);
				nextInputTime = Time.time;
				howToKeptMoving = true; 
				}
			}
		} 
		if (Input.GetKey("down") || Input.GetKey("s")) {
			if (Time.time > nextInputTime + 0.17f) {
				if(SwipeStatus == true)
				{
				MovePlayer(Direction.DOWN);
				nextInputTime = Time.time;
				howToKeptMoving = true; 
				}
			}
		}
		if (Input.GetKey("left") || Input.GetKey("a")) {
			if (Time.time > nextInputTime + 0.17f) {
				if(SwipeStatus == true)
				{
				MovePlayer(Direction.LEFT);
				nextInputTime = Time.time;
				howToKeptMoving = true; 
				}
			}
		}
		if (Input.GetKey("right") || Input.GetKey("d")) {
			if (Time.time > nextInputTime + 0.17f) {

		if(SwipeStatus == true)
		{
		MovePlayer(Direction.RIGHT);
		nextInputTime = Time.time;
		howToKeptMoving = true; 
		}
			}
		}
		
		if(Input.GetKeyDown("space") && gm.GAME_STATE == GameManager.HOW_TO && SwipeStatus == false){
			Messenger.Broadcast("HowTo: Tap");
		}
	}
	
	/// <summary>
	/// Drift speed is logSpeed scaled by 0.3325/1000 per 60 fps frame: logSpeed 30 and direction 1
	/// moves about 0.01 right per frame in local space.
	/// </summary>
	void UpdateLogMovement()
	{
		float direction = logManager.direction;
		float logSpeed = logManager.logSpeed;
		float modSpeed = 0.3325f/1000f;
		
		Vector3 curPosL = new Vector3(transform.localPosition.x,transform.localPosition.y,transform.localPosition.z);
		
		curPosL.x += modSpeed*logSpeed*direction*(Time.deltaTime/.0166f);
		
		transform.localPosition = curPosL;
	}
	
	void Update() {
		if (gm.GAME_STATE == GameManager.GAME || gm.GAME_STATE == GameManager.HOW_TO) 
		{
			// While paused nothing runs, including the death and reset timers, but they are
			// measured in Time.time, so if that keeps running during the pause they expire at once
			// on resume.
			if (gm.isGamePaused()) {
				return;
			}
			if (!isDead) {
				if (isTeleporting) {
					// Overcompensating for jank animation hooks in 2dtk
					sprite.GetComponent<MeshRenderer>().enabled = false;
					spriteAnim.GetComponent<MeshRenderer>().enabled = true;
				} else if (isResetting) {
					// Respawn shows the player half transparent for RESET_DELAY seconds with no
					// input, then restarts the game timer.
					if (Time.time - resetTimer > RESET_DELAY) {
						// Enough
						spriteAnim.color = new Color(1f,1f,1f,1f);
						isResetting = false;
						gm.StartTimer();
						return;
					} else {
						spriteAnim.color = new Color(1f,1f,1f,0.5f);
						return;
					}
				} else {
					// Normal playing, handle input
					HandleInput();
					
					// Automatically move the player while they're on a log
					if (isOnLog) {
						UpdateLogMovement();
					}
					
					// Do the movement update
					UpdatePosition();
					
					// Kill player if he runs off the bounds
					CheckBounds();
				}
			} else {
				// Hidden here until the death clip's completion callback sets showSkull, except
				// for deaths that set it at once.
				if (showSkull) {
					// Overcompensating for jank animation hooks in 2dtk
					sprite.spriteId = deadSpriteID;
					sprite.GetComponent<MeshRenderer>().enabled = true;
					spriteAnim.GetComponent<MeshRenderer>().enabled = false;
				}
				if (Time.time - deathTimer > DEATH_DELAY) {
					ResetPlayer();
				}
			}
		}
	}
	
	void CheckBounds() {
		// Running off the edge respawns at once, skipping the death delay and skull.
		if (transform.position.x > BOUNDS_RIGHT || transform.position.x < BOUNDS_LEFT) {
			gm.playerDead();
			isDead = true;
			StopBubbles();
			
			ResetPlayer();
		}
	}


	public void KillPlayer() {
		// Guards against double deaths; each call would otherwise tell gm again.
		if (isDead || isResetting || isTeleporting) {
			// We don't want to initiate the death animation if the player's already dead
			return;
		}
		
		isDead = true;
		StopBubbles();
		showSkull = true;
		deathTimer = Time.time;	
		
		gm.playerDead();
	}
	
	/// <summary>
	/// Same death as KillPlayer but does not notify gm and is not blocked by teleporting.
	/// </summary>
	public void KillPlayerTimer() {
		if (isDead || isResetting) {
			// We don't want to initiate the death animation if the player's already dead
			return;
		}
		
		isDead = true;
		StopBubbles();
		showSkull = true;
		deathTimer = Time.time;	
	}
	
	IEnumerator playDelayedRespawnSound()
	{
		yield return new WaitForSeconds(.25f);
		audio.PlayOneShot(respawnSound,.3f);
	}
	
	
	/*
	This essentially determines the player is hit... 
	*/
	public void PlayerHitByObstacle() {
			
			if (!isDead) {
				if (isOnSquid)
				{
					spriteAnim.Stop();
					spriteAnim.Play("drown");
				}
				else
				{
					spriteAnim.Stop();
					showSkull = true;
				}
				
				audio.PlayOneShot(hitSound,.3f);
				isDead = true;
				StopBubbles();
				
				deathTimer = Time.time;	
				gm.playerDead();
			}
		}
	
	public void ResetPlayer() {
		// After game over the player stays where it died.
		if (gm.gameOver) {
			return;
		}
		Row = 0;
		isResetting = true; 
		resetTimer = Time.time;
		resetTouch = true; 		//This allows the game to read touch input again... otherwise the swipeAmount would not reset to the new position...
		transform.parent = null;
		// The tutorial delivery step respawns on the log lane in hop mode instead of the start
		// spot.
		if(HowToDeliverStep){
			
			Vector3 POS = START_POS;

			POS.y = -0.1498f; 
			transform.position = POS;
			isOnLog = true;
			isOnPlatform = true;
			isOnSquid = false;
			sprite.spriteId = huckSpriteID;

			spriteAnim.Play("huckIdle");

			transform.parent = GameObject.Find("LogLane").transform;
		} else {

		transform.position = START_POS;
		isOnLog = false;
		isOnPlatform = false;
		isOnSquid = true;
		sprite.spriteId = squidSpriteID;

		spriteAnim.Play("idle");

		Marvin.disable();
		transform.localScale = new Vector3(1f,1f,1f);
		}

		EmitBubbles();
		isMoving = false;
		isDead = false;
		isTeleporting = false;
		showSkull = false;
		// Repeated after the state change so a touch still held from before respawn cannot trigger
		// a move.
		resetTouch = true; 
		
		// Overcompensating for jank animation hooks in 2dtk
		sprite.GetComponent<MeshRenderer>().enabled = false;
		spriteAnim.GetComponent<MeshRenderer>().enabled = true;

		StartCoroutine(playDelayedRespawnSound());

	}
	
	void OnTriggerEnter(Collider collider) {
		if (isDead || isTeleporting || isResetting) {
			// Ignore any collisions... The player's dead, resetting or scoring + on their way out anyway
			return;
		}
	
		// Tags are matched in this order; a collider matches only its first branch.
		if (collider.tag == "Obstacle") {
				PlayerHitByObstacle();
		} 
		
		else if (collider.tag == "Platform") {
		//Since you fall off, it moves over the platform and registers the platform until you're no longer "touching" the platform...
		//The physics settings (specifically from attaching the mesh and the parent system...)
		
			isOnLog = false;
			Marvin.disable();
			isOnPlatform = true;
			// Landing ends any move in progress, and y snaps to the platform so the player stays
			// on its lane.
			isMoving = false;

			Vector3 pos = new Vector3(transform.position.x, collider.transform.position.y, transform.position.z);
			transform.position = pos;
			
			transform.parent = collider.transform;
			//To say you're on the platform, you get assigned it as a parent so that you can match it's movement with coordinates...
			//mostly just for rendering right now anyway...
		
			
			if(collider.gameObject.GetComponent<Log>().willSink == true)
			{
				collider.gameObject.GetComponent<Log>().SetSink();
			}
							
			transform.localScale = new Vector3(1f,1f,1f);
		
		}
		else if (collider.tag == "PlatformIce") {

			isOnLog = false;
			isOnPlatform = true;
			Marvin.disable();
			// On ice the move keeps going: destPos is pushed one more lane in the same vertical
			// direction, so the player slides past the ice.
			isMoving = true; 
			transform.parent = null;
			sm.PlayVOIce();
			Vector3 pos = new Vector3(transform.position.x, collider.transform.position.y, transform.position.z);
			transform.position = pos;
			
			transform.parent = collider.transform;
			
			if(moveDirection == Direction.DOWN)
			{

			destPos = new Vector3(destPos.x,destPos.y - MOVE_OFFSET,destPos.z);
			
			}
			else if(moveDirection == Direction.UP)
			{
				destPos = new Vector3(destPos.x,destPos.y + MOVE_OFFSET,destPos.z);
			}
			
			transform.localScale = new Vector3(1f,1f,1f); //overrides the parent scale...
			
		}
		else if (collider.tag == "Log") {
			isOnLog = true;
			Marvin.enable();
			isOnPlatform = true;
			// Unparent before resetting scale so the scale is not taken relative to the old
			// parent.
			transform.parent = null;
			transform.localScale = new Vector3(1f,1f,1f);
			transform.parent = collider.transform;
				

		}
		
		else if (collider.tag == "Life") {
				// Disabling the collider first stops the pickup from being counted again before it
				// is removed.
				collider.enabled = false;
				collider.transform.parent = null;
				// Remove the life pickup. No need to track it anymore, really
				collider.gameObject.GetComponent<ExtraLife>().GotLife();

				gm.AddLife();
				
			}
			
		else if(collider.tag == "Multiplier"){
			collider.enabled = false;
			collider.transform.parent = null;
			int dock = gm.AddMultiplier((int)(collider.GetComponent<Multiplier>().factor));
		
			collider.gameObject.GetComponent<Multiplier>().GotMultiplier(dock);
		}
		
		else if(collider.tag == "Molasses")
		{
			
			collider.enabled = false;
			collider.transform.parent = null;
			collider.gameObject.GetComponent<Molasses>().GotMolasses();
			gm.GotMolasses();
			
		}
		
		else if(collider.tag == "Dock"){
			
			
			// Keyed by collider name, so dock object names must match what the game manager
			// expects.
			gm.deliverItem(collider.name);
				
			spriteAnim.Stop();
			spriteAnim.Play("teleport");
			audio.PlayOneShot(teleportSound, .7f);
			// Respawn happens when the teleport clip completes, not here.
			isTeleporting = true;
			transform.parent = null;
			transform.localScale = new Vector3(1f,1f,1f);
			

		}
		
		
	}
	
	
	
	void OnTriggerExit(Collider collider) {
		
		if (isDead || isTeleporting || isResetting) {
			// Ignore any collisions... The player's dead, resetting or scoring + on their way out anyway
			return;
		}
	
		//something like this happens for the platform so that if the attached platform/log leaves you are still there to be in the water...
		
		//You can only exit a mesh... so anything that you can get on will leave a neccessary condition on exiting
		if (isOnPlatform) {
			// Only leaving the current parent counts; leaving a platform already replaced by a
			// newer one does nothing.
			if(transform.parent == collider.transform){
			isOnPlatform = false;
			transform.parent = null;
			if (isTeleporting) {
				return;
			}
			
			// Falling off in the hop zone kills. In the swim zone it just returns to water.
			if (transform.position.y >= SQUID_Y_THRESHOLD) {
					// Kill player
					isDead = true;
					StopBubbles();
					
					showSkull = true;
					deathTimer = Time.time;	
				
					gm.playerDead();
				

					if (!isOnSquid) {
						audio.PlayOneShot(drownSound);
					} 
			} else {
					isOnLog = false;
					Marvin.disable();
			}
			

		}
	}
	
	}
	
}
