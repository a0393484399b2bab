/*
 * Keeps five horizontal rows of moving ships filled with evenly spaced obstacles and stages
 * special spawns on top of them. Start seeds rows 3 to 5 with three ships each. After that, every
 * Update checks each started row's newest ship (lastShipN) and, once it has moved far enough in
 * from its spawn edge, pulls another ship from the ShipPool and places it one gap behind. Rows 1,
 * 3 and 5 travel in the randomly chosen direction and rows 2 and 4 travel the opposite way. A
 * timer periodically locks row 4 or 5; once the locked row's list drains through RemoveFromList,
 * the other row spawns one large ship set between the two rows, and RemoveTopLock reopens them.
 * The setEasy to setHucked calls blend the shared speed factor over rampTime seconds and change
 * the spacing used for later spawns.
 */
using UnityEngine;
using System.Collections;

public class ObstacleManager : MonoBehaviour {
	/// <summary>
	/// Current per-row speeds, always rowNSpeedBase times speedFactor as written by setRowSpeeds.
	/// Being static, they are shared by every ObstacleManager and readable without a reference.
	/// Each spawned ship gets a copy of the value in its rowSpeed, so later changes here do not
	/// reach already placed ships through that field.
	/// </summary>
	public static float row1Speed, row2Speed, row3Speed, row4Speed, row5Speed;
	/// <summary>
	/// Random per-row base speeds drawn once in Start: rows 1 and 5 from 4 to maxSpeed, rows 2 to 4
	/// from 2 to maxSpeed.
	/// </summary>
	public static float row1SpeedBase, row2SpeedBase, row3SpeedBase, row4SpeedBase, row5SpeedBase;
	/// <summary>
	/// Public but overwritten in Start. rowTwainTop sits halfway between row1Y and row2Y (-0.649
	/// and -0.550 average to -0.5995), and rowTwainBottom sits halfway between row4Y and row5Y;
	/// large ships that straddle two rows are placed there.
	/// </summary>
	public float row1Y, row2Y, row3Y, row4Y, row5Y, rowTwainTop, rowTwainBottom;
	/// <summary>
	/// Within this class only AddDelay changes these, adding the same amount to all five.
	/// </summary>
	public float spawnAmountRow1, spawnAmountRow2, spawnAmountRow3, spawnAmountRow4, spawnAmountRow5;
	/// <summary>
	/// Travel direction of rows 1, 3 and 5, chosen as -1 or 1 in Start. Rows 2 and 4 get its
	/// negation, so neighbouring rows move opposite ways.
	/// </summary>
	public int direction;
	
	/// <summary>
	/// Upper bound of the random base speeds and the base speed used by CreateGiant.
	/// </summary>
	public float maxSpeed = 6f;
	/// <summary>
	/// Multiplier applied to every base speed; the ramp in Update moves it toward a difficulty
	/// target.
	/// </summary>
	private float speedFactor = 0.8f;
	/// <summary>
	/// Target spacing between ships in a row for the current difficulty; the setX methods set it at
	/// once, without ramping.
	/// </summary>
	private float PLATFORM_GAP;
	/// <summary>
	/// Speed factor targets for the five difficulty methods, rising from 0.8 to 3.
	/// </summary>
	private float EASY_SPEED = 0.8f;
	private float MEDIUM_SPEED = 1.5f;
	private float HARD_SPEED = 1.9f;
	private float HARDER_SPEED = 2.35f;
	private float HUCKED_SPEED = 3f;	
	/// <summary>
	/// Easy spacing; the other levels use 0.85, 0.7, 0.6 and 0.55, written directly in their
	/// methods.
	/// </summary>
	private float EASY_PLATFORM_GAP = 1.35f;
	/// <summary>
	/// Space reserved ahead of each row's next spawn, recomputed after every spawn as PLATFORM_GAP
	/// minus GapRange, so with easy spacing it falls between 1.10 and 1.35.
	/// </summary>
	private float row1Gap, row2Gap, row3Gap, row4Gap, row5Gap;
	private int bigWait;
	/// <summary>
	/// Newest ship in each row; the spawn check measures distance from its edge, and new ships are
	/// placed behind it.
	/// </summary>
	private Ship lastShip1, lastShip2, lastShip3, lastShip4, lastShip5;
	/// <summary>
	/// Ships of each row in spawn order. RemoveFromList drops from the front, and an empty list in
	/// the neighbouring row is what lets a large ship spawn.
	/// </summary>
	private ArrayList row1, row2, row3, row4, row5;
	/// <summary>
	/// Times at which the next top and bottom large ships come due, plus each half's random 50 to
	/// 65 second repeat delay.
	/// </summary>
	private float topShipTime, bottomShipTime, shipDelayTop, shipDelayBottom;
	/// <summary>
	/// Set when a large ship is due and cleared by whichever row actually spawns it.
	/// </summary>
	private bool bottomShip, topShip;
	/// <summary>
	/// A locked row stops spawning so that it can empty. Update sets row4Lock or row5Lock, and
	/// RemoveTopLock and RemoveBottomLock clear them.
	/// </summary>
	private bool row1Lock, row2Lock, row4Lock, row5Lock;
	
	/// <summary>
	/// Ramp state: speedFactor moves linearly from currentRamp to futureRamp over rampTime seconds,
	/// starting at rampStartTime.
	/// </summary>
	private float rampTime, rampStartTime, currentRamp, futureRamp;
	private bool isRamping;
	
	
	/// <summary>
	/// Recomputes the five shared speeds from the base speeds; it is called once in Start and on
	/// every frame of a ramp. Example: base 5 with factor 1.15 gives 5.75.
	/// </summary>
	private void setRowSpeeds(){		
		row1Speed = row1SpeedBase * speedFactor;
		row2Speed = row2SpeedBase * speedFactor;
		row3Speed = row3SpeedBase * speedFactor;
		row4Speed = row4SpeedBase * speedFactor;
		row5Speed = row5SpeedBase * speedFactor;
	}
	
	/// <summary>
	/// Starts a ramp toward 0.8 from whatever speedFactor is now and switches spawn spacing to easy
	/// right away. Because currentRamp takes the live factor, calling any level during a ramp
	/// continues from the midway value instead of jumping. The new spacing shows in each row only
	/// after that row's next spawn recomputes its rowNGap.
	/// </summary>
	public void setEasy(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = EASY_SPEED;
		isRamping = true;
		
		PLATFORM_GAP = EASY_PLATFORM_GAP;
	}
	
	/// <summary>
	/// Same as setEasy with target 1.5 and spacing 0.85.
	/// </summary>
	public void setMedium(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = MEDIUM_SPEED;
		isRamping = true;
		
		PLATFORM_GAP = 0.85f;
	}
	
	/// <summary>
	/// Same pattern with target 1.9 and spacing 0.7.
	/// </summary>
	public void setHard(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HARD_SPEED;
		isRamping = true;

		PLATFORM_GAP = 0.7f;
	}
	
	/// <summary>
	/// Same pattern with target 2.35 and spacing 0.6.
	/// </summary>
	public void setHarder(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HARDER_SPEED;
		isRamping = true;
		
		PLATFORM_GAP = 0.6f;
	}
	
	/// <summary>
	/// Same pattern with target 3 and spacing 0.55, the tightest of the five levels.
	/// </summary>
	public void setHucked(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HUCKED_SPEED;
		isRamping = true;

		PLATFORM_GAP = 0.55f;
	}
	
	/// <summary>
	/// Looked up by object name in Start; objects with those names must exist when Start runs, or
	/// the GetComponent calls fail.
	/// </summary>
	GameManager gm;
	CameraShake cs;
	ShipPool sp;
	/// <summary>
	/// Time from which each row may spawn, 1 to 2 seconds after Start.
	/// </summary>
	float ROW1_START_TIME, ROW2_START_TIME, ROW3_START_TIME, ROW4_START_TIME, ROW5_START_TIME;
	/// <summary>
	/// Start runs before the first Update, which matters because CreateRow3 reads lastShip3 with no
	/// null check and only the loops here set it.
	/// </summary>
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		cs = GameObject.Find("Main Camera").GetComponent<CameraShake>();
		sp = GameObject.Find("ShipPool").GetComponent<ShipPool>();
		
		// Each row waits its own random delay, so the rows need not all begin spawning on the same
		// frame.
		ROW1_START_TIME = Time.time + Random.Range(1, 2f);
		ROW2_START_TIME = Time.time + Random.Range(1, 2f);
		ROW3_START_TIME = Time.time + Random.Range(1, 2f);
		ROW4_START_TIME = Time.time + Random.Range(1, 2f);
		ROW5_START_TIME = Time.time + Random.Range(1, 2f);
		
		// to be safe
		row1 = new ArrayList();
		row2 = new ArrayList();
		row3 = new ArrayList();
		row4 = new ArrayList();
		row5 = new ArrayList();
		
		// Row heights climb from -0.649 for row 1 to -0.250 for row 5, about 0.1 apart.
		row1Y = -0.649f;
		row2Y = -0.550f;
		rowTwainTop = -0.5995f;
		row3Y =  -0.450f;
		row4Y = -0.350f;
		row5Y = -0.250f;
		rowTwainBottom = -0.3f;
		
		bottomShip = false;
		topShip = false;
		row1Lock = false;
		row2Lock = false;
		
		// The ramp starts idle with both ends at easy, so Update leaves speedFactor alone until a
		// setX call.
		speedFactor = EASY_SPEED;
		
		rampTime = 5.0f;
		rampStartTime = Time.time;
		isRamping = false;
		
		currentRamp = EASY_SPEED;
		futureRamp = EASY_SPEED;
		
		// Repeat delays, used once the first large ship of each half has come due.
		shipDelayTop = Random.Range(50.0f, 65.0f);
		shipDelayBottom = Random.Range(50.0f, 65.0f);
		
		// A coin flip makes one half's first large ship due after 15 to 25 seconds and the other's
		// after 35 to 45; the ranges do not overlap.
		if(Random.Range(0f,1f)<0.5f){
			topShipTime = Time.time + Random.Range(15f, 25f);
			bottomShipTime = Time.time + Random.Range(35f, 45f);
		}else{
			topShipTime = Time.time + Random.Range(35f, 45f);
			bottomShipTime = Time.time + Random.Range(15f, 25f);
		}
		
		if(Random.Range(0f,1f)<0.5f){
			direction = -1;
		}else{
			direction = 1;
		}
		
		// Outer rows 1 and 5 never go below 4; the inner rows can be as slow as 2.
		row1SpeedBase = Random.Range(4f, maxSpeed);
		row2SpeedBase = Random.Range(2f, maxSpeed);
		row3SpeedBase = Random.Range(2f, maxSpeed);
		row4SpeedBase = Random.Range(2f, maxSpeed);
		row5SpeedBase = Random.Range(4f, maxSpeed);
		
		
		setRowSpeeds();
		
		// Each row's first gap is the full 1.35, without the random trim that later gaps get.
		PLATFORM_GAP = EASY_PLATFORM_GAP;
		row1Gap = PLATFORM_GAP;
		row2Gap = PLATFORM_GAP;
		row3Gap = PLATFORM_GAP;
		row4Gap = PLATFORM_GAP;
		row5Gap = PLATFORM_GAP;
		
		// spawn 3 regulars per row, row 3, 4 and 5 on start
		Ship s;
		Vector3 pos;
		
		//Row 3
		for(int i=0; i<3; i++){
			s = generateObstacle(false);
			
			pos = s.transform.position;
			
			if(direction==1){
				pos.x = -1f + (i*PLATFORM_GAP);
				pos.y = row3Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row3Speed;
			}else{
				pos.x = 1f - (i*PLATFORM_GAP);
				pos.y = row3Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row3Speed;
				s.transform.Rotate(0f, 0f, 180f);
			}
			
			// The i==0 ship sits at the spawn edge (x = -1 for direction 1), the side where new
			// ships are added behind, so it becomes the reference for CreateRow3.
			if(i==0)
				lastShip3 = s;
			
			s.row = 3;
			row3.Add(s);
		}
		
		//Row 4
		for(int i=0; i<3; i++){
			
			s = generateObstacle(false);
			
			pos = s.transform.position;
			
			if(direction==1){
				pos.x = 1f - (i*PLATFORM_GAP);
				pos.y = row4Y;
				s.transform.position = pos;
				s.direction = direction*-1;
				s.rowSpeed = row4Speed;
				s.transform.Rotate(0f, 0f, 180f);
			}else{
				pos.x = -1f + (i*PLATFORM_GAP);
				pos.y = row4Y;
				s.transform.position = pos;
				s.direction = direction*-1;
				s.rowSpeed = row4Speed;
			}
			
			if(i==0)
				lastShip4 = s;
			
			s.row = 4;
			row4.Add(s);
		}
		
		//Row 5
		for(int i=0; i<3; i++){
			// Row 5 uses the same layout and direction as row 3.
			s = generateObstacle(false);
			
			pos = s.transform.position;
			
			if(direction==1){
				pos.x = -1f + (i*PLATFORM_GAP);
				pos.y = row5Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row5Speed;
			}else{
				pos.x = 1f - (i*PLATFORM_GAP);
				pos.y = row5Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row5Speed;
				s.transform.Rotate(0f, 0f, 180f);
			}
			
			
			if(i==0)
				lastShip5 = s;
			
			s.row = 5;
			row5.Add(s);
		}
	}
	
	/// <summary>
	/// The large-ship check runs before the spawning calls, so a row locked this frame spawns
	/// nothing this frame.
	/// </summary>
	void Update () {
		// time for BIG SHIP?
		
		
		if(Time.time > bottomShipTime && !row5Lock && !row4Lock){
			if(Random.Range(0f,1f)<0.5f){
				row4Lock = true;
				lastShip4.LastShip = true;
				row5Lock = false;
				lastShip5.LastShip = false;
			}else{
				row5Lock = true;
				lastShip5.LastShip = true;
				row4Lock = false;
				lastShip4.LastShip = false;
			}
			
			// Arms the large ship; CreateRow4 or CreateRow5 spawns it once the locked row's list
			// is empty. The next one comes due shipDelayBottom seconds after now.
			bottomShip = true;
			bottomShipTime = Time.time + shipDelayBottom;
		}
		
		
		// is difficulty being adjusted/ramped
		if(isRamping){
			// t runs from 0 to 1 over rampTime. Example: a ramp from 0.8 to 1.5, 2.5 s into a 5 s
			// ramp, gives t = 0.5 and speedFactor = 0.5 * 0.7 + 0.8 = 1.15. At t >= 1 the factor
			// snaps to the exact target and the ramp stops.
			float t = (Time.time - rampStartTime)/rampTime;
			if(t >= 1.0f){
				isRamping = false;
				speedFactor = futureRamp;
			}else{
				speedFactor = (t*(futureRamp - currentRamp)) + currentRamp;
			}
			setRowSpeeds();
		}
		
		// create rows if start timers are up
		if(Time.time > ROW3_START_TIME){
			CreateRow3();
		}
		
		if(Time.time > ROW4_START_TIME){
			CreateRow4();
		}
		
		if(Time.time > ROW5_START_TIME){
			CreateRow5();
		}
		
	}
	
	/// <summary>
	/// Takes a ship from the pool and activates it. With canTwain false it gets a normal ship and
	/// may turn it into a pickup carrier. GameManager needs are checked in the order life,
	/// molasses, multiplier, and only the first pending one is filled, so a ship carries at most
	/// one pickup. The pickup is parented to the ship at its position, and the ship is hidden
	/// through HideShip. With canTwain true it returns a large ship with no pickup.
	/// </summary>
	private Ship generateObstacle(bool canTwain){
		GameObject go;
		if(!canTwain){
			go = sp.getNormalShip();
			
			if(gm.NeedLife()){
				gm.FilledLife();
				GameObject life = sp.GetLife(); // set the life indicator
				go.GetComponent<Ship>().HideShip();
				life.transform.position = go.transform.position;
				life.transform.parent = go.transform;
			}else if(gm.NeedMolasses()){
				gm.FilledMolasses();
				GameObject molasses = sp.GetMolasses();
				go.GetComponent<Ship>().HideShip();
				molasses.transform.position = go.transform.position;
				molasses.transform.parent = go.transform;
			}else if(gm.NeedMultiplier()){
				gm.FilledMultiplier();
				
				// Odds for the multiplier argument: 3 with 50%, 2 with 35% (r from 0.5 up to
				// 0.85), 4 with 15%.
				float r = Random.Range(0f,1f);
				GameObject mult;
				if(r < 0.5){
					mult = sp.GetMult2x(3);
				}else if(r < 0.85){
					mult = sp.GetMult2x(2);
				}else{
					mult = sp.GetMult2x(4);
				}
				
				go.GetComponent<Ship>().HideShip();
				mult.transform.position = go.transform.position;
				mult.transform.parent = go.transform;
			}
		}else{
			go = sp.getLargeShip();
		}
		
		// Activate runs after any pickup is attached; the caller sets position, direction and
		// speed afterwards.
		go.GetComponent<Ship>().Activate();
		return go.GetComponent<Ship>();
	}
	
	/// <summary>
	/// Places one ship from GetPeregrinOne just off screen at x -1.5 for dir 1, or 1.5 otherwise,
	/// at a fixed height. It is not added to any row list or lastShip, and it gets row 6, which
	/// RemoveFromList ignores. Random.Range with equal bounds returns that bound, so its speed is
	/// maxSpeed times speedFactor: 6 * 0.8 = 4.8 at easy. This ship is rotated when dir is 1.
	/// </summary>
	public void CreateGiant(int dir){
		GameObject go = sp.GetPeregrinOne();
		Ship s = go.GetComponent<Ship>();
		
		Vector3 pos = s.transform.position;
		
		if(dir == 1){
			pos.x = -1.5f;
			pos.y = -0.2908216f;
			s.transform.position = pos;
			s.direction = dir;
			s.rowSpeed = Random.Range(maxSpeed, maxSpeed)*speedFactor;
			s.row = 6;
			s.transform.Rotate(0f, 0f, 180f);
		}else{
			pos.x = 1.5f;
			pos.y = -0.2908216f;
			s.transform.position = pos;
			s.direction = dir;
			s.rowSpeed = Random.Range(maxSpeed, maxSpeed)*speedFactor;
			s.row = 6;
		}
		
		s.Activate();
		
	}
	
	/// <summary>
	/// Spawns num UFOs in a line entering from one random side, all at speed 7 times speedFactor
	/// (13.3 at the hard factor of 1.9). Spacing XGAP grows with gm.difficulty from 0.8 at level 1
	/// to 2 at level 5; any other value keeps 0.8. A num of 0 or less spawns nothing.
	/// </summary>
	public void CreateBalloons(int num){
		int dir;
		if(Random.Range(0f,1f)<0.5f){
			dir = -1;
		}else{
			dir = 1;
		}
		
		int speed = 7;
		float rowSpeed = Random.Range(speed, speed)*speedFactor;
		
		float XGAP = 0.8f;
		if(gm.difficulty == 1){
			XGAP = 0.8f;
		}else if(gm.difficulty == 2){
			XGAP = 1.2f;
		}else if(gm.difficulty == 3){
			XGAP = 1.5f;
		}else if(gm.difficulty == 4){
			XGAP = 1.7f;
		}else if(gm.difficulty == 5){
			XGAP = 2f;
		}
		
		for(int i=0; i<num; i++){
			GameObject go = sp.getUFO();
			Ship s = go.GetComponent<Ship>();
			
			Vector3 pos = s.transform.position;
			// Random height from -0.563 to 0.249, which covers rows 2 to 5 and the space above
			// them.
			float yPos = Random.Range(-0.5632015f, 0.2487334f);
			
			if(dir == 1){
				// Each UFO starts i*XGAP further out than the first; with XGAP 1.2 the third is at
				// -1.5 - 2.4 = -3.9.
				pos.x = -1.5f - (i*XGAP);
				pos.y = yPos;
				s.gameObject.transform.position = pos;
				s.gameObject.GetComponent<Ship>().direction = dir;
				s.gameObject.GetComponent<Ship>().rowSpeed = rowSpeed;
				s.gameObject.GetComponent<Ship>().row = 6;
	
			}else{
				pos.x = 1.5f + (i*XGAP);
				pos.y = yPos;
				s.gameObject.transform.position = pos;
				s.gameObject.GetComponent<Ship>().direction = dir;
				s.gameObject.GetComponent<Ship>().rowSpeed = rowSpeed;
				s.gameObject.GetComponent<Ship>().transform.Rotate(0f, 0f, 180f);
				s.gameObject.GetComponent<Ship>().row = 6;
			}
			
			// Only the final UFO of the line is flagged, so it is the one marking the end of the
			// group.
			if(i == num-1){
				s.lastBalloon = true;
			}
			// The UFO gets direct references to the camera shake and the game manager.
			s.cs = cs;
			s.gm = gm;
			s.Activate();
		}
	}
	
	/// <summary>
	/// Random trim of 0 to 0.25 taken off PLATFORM_GAP for each row's next gap, so spacing varies
	/// slightly.
	/// </summary>
	float GapRange(){
		return Random.Range(0f, 0.25f);
	}
	
	/// <summary>
	/// Each row list acts as a queue: the entry at index 0, the oldest spawn, is dropped, so
	/// callers must report ships in the order they entered their row; go does not pick the entry.
	/// Rows outside 1 to 5, such as giants and balloons in row 6, change nothing, and an empty list
	/// makes ArrayList.RemoveAt throw. Emptying row 4 or row 5 here is what lets the other row
	/// spawn a large ship.
	/// </summary>
	public void RemoveFromList(int r, GameObject go){
		if(r==1){
			row1.RemoveAt(0);
		}else if(r==2){
			row2.RemoveAt(0);
		}else if(r==3){
			row3.RemoveAt(0);
		}else if(r==4){
			row4.RemoveAt(0);
		}else if(r==5){
			row5.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Spawns row 1's next ship while the row is unlocked. With a reference ship and a non-empty
	/// list, it spawns once that ship's trailing edge is within the row gap of the spawn edge. With
	/// no reference ship or an empty list, it places a ship exactly at the spawn edge.
	/// </summary>
	private void CreateRow1(){
		if(!row1Lock){
			if(lastShip1 != null){
				
				if(row1.Count > 0){ // row1 List should not be empty after creation is implemented
					
					if(direction == 1){
						// For direction 1, ships enter from x = -1 and new ones are placed to the
						// left. A spawn happens once the last ship's left edge is within row1Gap
						// of -1. Example: left edge -1.2 with gap 1.35 gives 0.15 > -1, so a ship
						// spawns.
						if((lastShip1.gameObject.transform.position.x)-(lastShip1.renderer.bounds.size.x*0.5f) + row1Gap> -1.0f){
								
							Ship s;
							// A pending top large ship is used only when row 2's newest ship is
							// not flagged LastShip. Taking it clears topShip, so only one row
							// spawns it, and the ship gets bottomLock.
							if(topShip && !lastShip2.LastShip){
								s = generateObstacle(topShip);
								topShip = false;
								s.bottomLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							// The new ship is placed so that the space between the last ship's
							// left edge and the new ship's right edge equals row1Gap. Both widths
							// come from renderer bounds, so large ships keep the gap too. Example:
							// last ship at -1 with width 0.4, gap 1.35, new width 0.4 gives -1 -
							// 0.2 - 1.35 - 0.2 = -2.75.
							pos.x = lastShip1.gameObject.transform.position.x - (lastShip1.renderer.bounds.size.x*0.5f) - row1Gap - (s.renderer.bounds.size.x*0.5f);
							// Large ships sit between rows 1 and 2 instead of on row 1.
							if(!s.isTwain)
								pos.y = row1Y;
							else
								pos.y = rowTwainTop;
							s.transform.position = pos;
							s.direction = direction;
							s.rowSpeed = row1Speed;
							s.row = 1;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							// The gap for the following spawn is drawn now, so it already uses any
							// new difficulty spacing.
							row1Gap = PLATFORM_GAP - GapRange();
							if(m != null || e != null || g != null){
							}
							
							// add to row list
							row1.Add(s);
							
							lastShip1 = s;
							
						}
					}else if(direction == -1){
						// For direction -1, ships enter from x = 1 and new ones are placed to the
						// right. A spawn happens once the last ship's centre plus its full bounds
						// width, less row1Gap, drops below 1.
						if((lastShip1.gameObject.transform.position.x)+(lastShip1.renderer.bounds.size.x) - row1Gap < 1f){
								
							Ship s;
							if(topShip && !lastShip2.LastShip){
								s = generateObstacle(topShip);
								topShip = false;
								s.bottomLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip1.gameObject.transform.position.x + (lastShip1.renderer.bounds.size.x*0.5f) + row1Gap + (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row1Y;
							else
								pos.y = rowTwainTop;
							s.transform.position = pos;
							s.direction = direction;
							s.rowSpeed = row1Speed;
							s.row = 1;
							
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row1Gap = PLATFORM_GAP - GapRange();
							// Leftward ships are turned 180 degrees unless a Molasses, ExtraLife
							// or Multiplier component is found on the ship or its children.
							if(m != null || e != null || g != null){
							}else{
								s.transform.Rotate(0f, 0f, 180f);
							}
							
							// add to row list
							s.row = 1;
							row1.Add(s);
							
							lastShip1 = s;
							
						}
					}
					
				}else{
					
					// Empty list with a reference ship: the row restarts at the spawn edge instead
					// of behind the old reference.
					if(direction == 1){
						
						Ship s;
						if(topShip && !lastShip2.LastShip){
							s = generateObstacle(topShip);
							topShip = false;
							s.bottomLock = true;
						}else{
							s = generateObstacle(false);
						}
						
						
						Vector3 pos = s.transform.position;
						
						pos.x = -1.0f;
						if(!s.isTwain)
							pos.y = row1Y;
						else
							pos.y = rowTwainTop;
						
						s.transform.position = pos;
						s.direction = direction;
						s.rowSpeed = row1Speed;
						s.row = 1;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row1Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}
						
						// add to row list
						row1.Add(s);
						lastShip1 = s;
						
					}else if(direction == -1){
						
						Ship s;
						if(topShip && !lastShip2.LastShip){
							s = generateObstacle(topShip);
							topShip = false;
							s.bottomLock = true;
						}else{
							s = generateObstacle(false);
						}
						
						
						Vector3 pos = s.transform.position;
						
						pos.x = 1.0f;
						if(!s.isTwain)
							pos.y = row1Y;
						else
							pos.y = rowTwainTop;
						
						s.transform.position = pos;
						s.direction = direction;
						s.rowSpeed = row1Speed;
						s.row = 1;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row1Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}else{
							s.transform.Rotate(0f, 0f, 180f);
						}
						
						// add to row list
						s.row = 1;
						row1.Add(s);
						lastShip1 = s;
					}
				}
			}else{ // there hasn't been a lastShip assigned for the row yet, so start it off
				// First ship of the row, placed at the spawn edge: x = -1 for direction 1, 1 for
				// direction -1.
				if(direction == 1){
					
					Ship s;
					if(topShip && !lastShip2.LastShip){
						s = generateObstacle(topShip);
						topShip = false;
						s.bottomLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = -1.0f;
					if(!s.isTwain)
						pos.y = row1Y;
					else
						pos.y = rowTwainTop;
					
					s.transform.position = pos;
					s.direction = direction;
					s.rowSpeed = row1Speed;
					s.row = 1;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row1Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}
					
					// add to row list
					row1.Add(s);
					lastShip1 = s;
					
				}else if(direction == -1){
					
					Ship s;
					if(topShip && !lastShip2.LastShip){
						s = generateObstacle(topShip);
						topShip = false;
						s.bottomLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = 1.0f;
					if(!s.isTwain)
						pos.y = row1Y;
					else
						pos.y = rowTwainTop;
					
					s.transform.position = pos;
					s.direction = direction;
					s.rowSpeed = row1Speed;
					s.row = 1;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row1Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}else{
						s.transform.Rotate(0f, 0f, 180f);
					}
					
					// add to row list
					s.row = 1;
					row1.Add(s);
					lastShip1 = s;
				}
				
			}
		}
		
	}
	/// <summary>
	/// Same scheme as CreateRow1, but row 2 ships move opposite to direction, so for direction 1
	/// they enter from x = 1.
	/// </summary>
	private void CreateRow2(){
		if(!row2Lock){
			if(lastShip2 != null){
				
				if(row2.Count > 0){ // row2 List should not be empty after creation is implemented
					
					if(direction == 1){
						// Ships moving left enter at 1, so a spawn happens once the last ship's
						// right edge is within row2Gap of x = 1.
						if((lastShip2.gameObject.transform.position.x)+(lastShip2.renderer.bounds.size.x*0.5f) - row2Gap< 1.0f){
								
							Ship s;
							// Row 2 takes the pending top large ship only once row 1's list is
							// empty.
							if(topShip && row1.Count == 0){
								s = generateObstacle(topShip);
								topShip = false;
								s.bottomLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip2.gameObject.transform.position.x + (lastShip2.renderer.bounds.size.x*0.5f) + row2Gap + (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row2Y;
							else
								pos.y = rowTwainTop;
							s.transform.position = pos;
							// The negated direction keeps row 2 moving against rows 1 and 3.
							s.direction = direction*-1;
							s.rowSpeed = row2Speed;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row2Gap = PLATFORM_GAP - GapRange();
							
							if(m != null || e != null || g != null){
							}else{
								s.transform.Rotate(0f, 0f, 180f);
							}
							
							// add to row list
							s.row = 2;
							row2.Add(s);
							
							lastShip2 = s;
						}
					}else if(direction == -1){
						if((lastShip2.gameObject.transform.position.x)-(lastShip2.renderer.bounds.size.x) + row2Gap > -1.0f){
								
							Ship s;
							if(topShip && row1.Count == 0){
								s = generateObstacle(topShip);
								topShip = false;
								s.bottomLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip2.gameObject.transform.position.x - (lastShip2.renderer.bounds.size.x*0.5f) - row2Gap - (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row2Y;
							else
								pos.y = rowTwainTop;
							s.transform.position = pos;
							s.direction = direction*-1;
							s.rowSpeed = row2Speed;
							s.row = 2;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row2Gap = PLATFORM_GAP - GapRange();
							
							if(m != null || e != null || g != null){
							}
							
							// add to row list
							row2.Add(s);
							
							lastShip2 = s;
							
						}
					}
					
				}else{
					
					if(direction == 1){
						
						Ship s;
						
						if(topShip && row1.Count == 0){
							s = generateObstacle(topShip);
							topShip = false;
							s.bottomLock = true;
						}else{
							s = generateObstacle(false);
						}

						
						Vector3 pos = s.transform.position;
						
						pos.x = 1.0f;
						if(!s.isTwain)
							pos.y = row2Y;
						else
							pos.y = rowTwainTop;
						
						s.transform.position = pos;
						s.direction = direction*-1;
						s.rowSpeed = row2Speed;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row2Gap = PLATFORM_GAP - GapRange();
						
						if(m != null || e != null || g != null){
						}else{
							s.transform.Rotate(0f, 0f, 180f);
						}
						
						// add to row list
						s.row = 2;
						row2.Add(s);
						lastShip2 = s;
						
					}else if(direction == -1){
						
						Ship s;
						
						if(topShip && row1.Count == 0){
							s = generateObstacle(topShip);
							topShip = false;
							s.bottomLock = true;
						}else{
							s = generateObstacle(false);
						}

						
						
						Vector3 pos = s.transform.position;
						
						pos.x = -1.0f;
						if(!s.isTwain)
							pos.y = row2Y;
						else
							pos.y = rowTwainTop;
						
						s.transform.position = pos;
						s.direction = direction*-1;
						s.rowSpeed = row2Speed;
						s.row = 2;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row2Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}
						
						// add to row list
						row2.Add(s);
						lastShip2 = s;
					}
				}
			}else{ // there hasn't been a lastShip assigned for the row yet, so start it off
				if(direction == 1){
					
					Ship s;
					
					if(topShip && row1.Count == 0){
						s = generateObstacle(topShip);
						topShip = false;
						s.bottomLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = 1.0f;
					if(!s.isTwain)
						pos.y = row2Y;
					else
						pos.y = rowTwainTop;
					
					s.transform.position = pos;
					s.direction = direction*-1;
					s.rowSpeed = row2Speed;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row2Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}else{
						s.transform.Rotate(0f, 0f, 180f);
					}
					
					// add to row list
					s.row = 2;
					row2.Add(s);
					lastShip2 = s;
					
				}else if(direction == -1){
					
					Ship s;

					if(topShip && row1.Count == 0){
						s = generateObstacle(topShip);
						topShip = false;
						s.bottomLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = -1.0f;
					if(!s.isTwain)
						pos.y = row2Y;
					else
						pos.y = rowTwainTop;
					
					s.transform.position = pos;
					s.direction = direction*-1;
					s.rowSpeed = row2Speed;
					s.row = 2;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row2Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}
					
					// add to row list
					row2.Add(s);
					lastShip2 = s;
				}
				
			}
		}
		
	}
	/// <summary>
	/// The middle row has no lock and no large ships. It relies on lastShip3 from Start, so it has
	/// no empty or null branches, and it uses the same edge test and placement as row 1.
	/// </summary>
	private void CreateRow3(){
		
		
		if(direction == 1){
			if((lastShip3.gameObject.transform.position.x)-(lastShip3.renderer.bounds.size.x*0.5f) + row3Gap> -1.0f){
				
				Ship s = generateObstacle(false);
				
				Vector3 pos = s.transform.position;
				
				pos.x = lastShip3.gameObject.transform.position.x - (lastShip3.renderer.bounds.size.x*0.5f) - row3Gap - (s.renderer.bounds.size.x*0.5f);
				
				pos.y = row3Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row3Speed;
				s.row = 3;
				
				row3Gap = PLATFORM_GAP - GapRange();
				Molasses m = s.GetComponentInChildren<Molasses>();
				ExtraLife e = s.GetComponentInChildren<ExtraLife>();
				Multiplier g = s.GetComponentInChildren<Multiplier>();
				
				if(m != null || e != null || g != null){
				}
				
				// add to row list
				row3.Add(s);
				
				lastShip3 = s;
				
			}
		}
		
		if(direction == -1){
			if((lastShip3.gameObject.transform.position.x)+(lastShip3.renderer.bounds.size.x) - row3Gap< 1f){
				
				Ship s = generateObstacle(false);
				
				Vector3 pos = s.transform.position;
				
				pos.x = lastShip3.gameObject.transform.position.x + (lastShip3.renderer.bounds.size.x*0.5f) + row3Gap + (s.renderer.bounds.size.x*0.5f);
				pos.y = row3Y;
				s.transform.position = pos;
				s.direction = direction;
				s.rowSpeed = row3Speed;
				
				Molasses m = s.GetComponentInChildren<Molasses>();
				ExtraLife e = s.GetComponentInChildren<ExtraLife>();
				Multiplier g = s.GetComponentInChildren<Multiplier>();
				
				row3Gap = PLATFORM_GAP - GapRange();
				if(m != null || e != null || g != null){
				}else{
					s.transform.Rotate(0f, 0f, 180f);
				}
				
				// add to row list
				s.row = 3;
				row3.Add(s);
				
				lastShip3 = s;
			}
		}
	}
	/// <summary>
	/// Row 4 moves against direction like row 2 and can carry the bottom large ship. With
	/// bottomShip set, it spawns one at rowTwainBottom with topLock once row 5's list is empty.
	/// Because Update locks either row 4 or row 5, the large ship comes from whichever row stayed
	/// open after the locked one drained.
	/// </summary>
	private void CreateRow4(){
		if(!row4Lock){
			if(lastShip4 != null){
				
				if(row4.Count > 0){ // row4 List should not be empty after creation is implemented
					
					if(direction == 1){
						if((lastShip4.gameObject.transform.position.x)+(lastShip4.renderer.bounds.size.x*0.5f) - row4Gap< 1.0f){
								
							Ship s;
							
							// row5.Count == 0 means the locked row 5 has drained through
							// RemoveFromList.
							if(bottomShip && row5.Count == 0){
								s = generateObstacle(bottomShip);
								bottomShip = false;
								s.topLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							
							Vector3 pos = s.transform.position;
							
							// The new ship goes to the right of the last one with row4Gap between
							// their facing edges. Large ships use rowTwainBottom, the midpoint of
							// rows 4 and 5.
							pos.x = lastShip4.gameObject.transform.position.x + (lastShip4.renderer.bounds.size.x*0.5f) + row4Gap + (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row4Y;
							else
								pos.y = rowTwainBottom;
							s.transform.position = pos;
							s.direction = direction*-1;
							s.rowSpeed = row4Speed;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row4Gap = PLATFORM_GAP - GapRange();
							if(m != null || e != null || g != null){
							}else{
								s.transform.Rotate(0f, 0f, 180f);
							}
							
							lastShip4 = s;
							
							// add to row list
							s.row = 4;
							row4.Add(s);
							
						}
					}else if(direction == -1){
						if((lastShip4.gameObject.transform.position.x)-(lastShip4.renderer.bounds.size.x) + row4Gap > -1.0f){
								
							Ship s;
							
							if(bottomShip && row5.Count == 0){
								s = generateObstacle(bottomShip);
								bottomShip = false;
								s.topLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip4.gameObject.transform.position.x - (lastShip4.renderer.bounds.size.x*0.5f) - row4Gap - (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row4Y;
							else
								pos.y = rowTwainBottom;
							s.transform.position = pos;
							s.direction = direction*-1;
							s.rowSpeed = row4Speed;
							s.row = 4;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row4Gap = PLATFORM_GAP - GapRange();
							if(m != null || e != null || g != null){
							}
							
							// add to row list
							lastShip4 = s;
							row4.Add(s);
							
						}
					}
					
				}else{
					
					if(direction == 1){
						
						Ship s;
						
						if(bottomShip && row5.Count == 0){
							s = generateObstacle(bottomShip);
							bottomShip = false;
							s.topLock = true;
						}else{
							s = generateObstacle(false);
						}

						
						Vector3 pos = s.transform.position;
						
						// Empty row: it restarts at x = 1, where leftward row 4 ships enter when
						// direction is 1.
						pos.x = 1.0f;
						if(!s.isTwain)
							pos.y = row4Y;
						else
							pos.y = rowTwainBottom;
						
						s.transform.position = pos;
						s.direction = direction*-1;
						s.rowSpeed = row4Speed;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row4Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}else{
							s.transform.Rotate(0f, 0f, 180f);
						}
						
						// add to row list
						s.row = 4;
						lastShip4 = s;
						row4.Add(s);
						
					}else if(direction == -1){
						
						Ship s;
						
						if(bottomShip && row5.Count == 0){
							s = generateObstacle(bottomShip);
							bottomShip = false;
							s.topLock = true;
						}else{
							s = generateObstacle(false);
						}
						
						
						Vector3 pos = s.transform.position;
						
						pos.x = -1.0f;
						if(!s.isTwain)
							pos.y = row4Y;
						else
							pos.y = rowTwainBottom;
						
						s.transform.position = pos;
						s.direction = direction*-1;
						s.rowSpeed = row4Speed;
						s.row = 4;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row4Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}
						
						// add to row list
						lastShip4 = s;
						row4.Add(s);
					}
				}
			}else{ // there hasn't been a lastShip assigned for the row yet, so start it off
				if(direction == 1){
					
					Ship s;
					
					// With no reference ship yet, the large-ship test here looks at lastShip5
					// instead of row 5's list: isActive for direction 1, null for direction -1.
					if(bottomShip && !lastShip5.isActive){
						s = generateObstacle(bottomShip);
						bottomShip = false;
						s.topLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = 1.0f;
					if(!s.isTwain)
						pos.y = row4Y;
					else
						pos.y = rowTwainBottom;
					
					s.transform.position = pos;
					s.direction = direction*-1;
					s.rowSpeed = row4Speed;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row4Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}else{
						s.transform.Rotate(0f, 0f, 180f);
					}
					
					// add to row list
					s.row = 4;
					row4.Add(s);
					lastShip4 = s;
					
				}else if(direction == -1){
					
					Ship s;
					
					if(bottomShip && lastShip5 == null){
						s = generateObstacle(bottomShip);
						bottomShip = false;
						s.topLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = -1.0f;
					if(!s.isTwain)
						pos.y = row4Y;
					else
						pos.y = rowTwainBottom;
					
					s.transform.position = pos;
					s.direction = direction*-1;
					s.rowSpeed = row4Speed;
					s.row = 4;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row4Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}
					
					// add to row list
					lastShip4 = s;
					row4.Add(s);
				}
				
			}
		}
	}
	/// <summary>
	/// Mirror of CreateRow4 for row 5, which moves with direction like rows 1 and 3. A pending
	/// bottom large ship is used once row 4's list is empty and is placed at the same
	/// rowTwainBottom height.
	/// </summary>
	private void CreateRow5(){
		if(!row5Lock){
			if(lastShip5 != null){
				
				if(row5.Count > 0){ // row5 List should not be empty after creation is implemented
					
					if(direction == 1){
						// Same left-entry edge test as rows 1 and 3.
						if((lastShip5.gameObject.transform.position.x)-(lastShip5.renderer.bounds.size.x*0.5f) + row5Gap> -1.0f){
								
							Ship s;
							if(bottomShip && row4.Count == 0){
								s = generateObstacle(bottomShip);
								bottomShip = false;
								s.topLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip5.gameObject.transform.position.x - (lastShip5.renderer.bounds.size.x*0.5f) - row5Gap - (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row5Y;
							else
								pos.y = rowTwainBottom;
							s.transform.position = pos;
							s.direction = direction;
							s.rowSpeed = row5Speed;
							s.row = 5;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row5Gap = PLATFORM_GAP - GapRange();
							if(m != null || e != null || g != null){
							}
							
							// add to row list
							lastShip5 = s;
							row5.Add(s);
							
						}
					}else if(direction == -1){
						// Right-entry test for direction -1, using the full bounds width as rows 1
						// and 3 do.
						if((lastShip5.gameObject.transform.position.x)+(lastShip5.renderer.bounds.size.x) - row5Gap < 1f){
								
							Ship s;
							if(bottomShip && row4.Count == 0){
								s = generateObstacle(bottomShip);
								bottomShip = false;
								s.topLock = true;
							}else{
								s = generateObstacle(false);
							}
							
							Vector3 pos = s.transform.position;
							
							pos.x = lastShip5.gameObject.transform.position.x + (lastShip5.renderer.bounds.size.x*0.5f) + row5Gap + (s.renderer.bounds.size.x*0.5f);
							if(!s.isTwain)
								pos.y = row5Y;
							else
								pos.y = rowTwainBottom;
							s.transform.position = pos;
							s.direction = direction;
							s.rowSpeed = row5Speed;
							
							Molasses m = s.GetComponentInChildren<Molasses>();
							ExtraLife e = s.GetComponentInChildren<ExtraLife>();
							Multiplier g = s.GetComponentInChildren<Multiplier>();
							
							row5Gap = PLATFORM_GAP - GapRange();
							if(m != null || e != null || g != null){
							}else{
								s.transform.Rotate(0f, 0f, 180f);
							}
							
							// add to row list
							s.row = 5;
							lastShip5 = s;
							row5.Add(s);
						}
					}
					
				}else{
					
					if(direction == 1){
						
						Ship s;
						if(bottomShip && row4.Count == 0){
							s = generateObstacle(bottomShip);
							bottomShip = false;
							s.topLock = true;
						}else{
							s = generateObstacle(false);
						}
						
						Vector3 pos = s.transform.position;
						
						// An empty row 5 restarts at x = -1 for direction 1, the same entry side
						// as rows 1 and 3.
						pos.x = -1.0f;
						if(!s.isTwain)
							pos.y = row5Y;
						else
							pos.y = rowTwainBottom;
						
						s.transform.position = pos;
						s.direction = direction;
						s.rowSpeed = row5Speed;
						s.row = 5;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row5Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}
						
						// add to row list
						lastShip5 = s;
						row5.Add(s);
						
					}else if(direction == -1){
						
						Ship s;
						
						if(bottomShip && row4.Count == 0){
							s = generateObstacle(bottomShip);
							bottomShip = false;
							s.topLock = true;
						}else{
							s = generateObstacle(false);
						}
						
						
						Vector3 pos = s.transform.position;
						
						pos.x = 1.0f;
						if(!s.isTwain)
							pos.y = row5Y;
						else
							pos.y = rowTwainBottom;
						
						s.transform.position = pos;
						s.direction = direction;
						s.rowSpeed = row5Speed;
						
						Molasses m = s.GetComponentInChildren<Molasses>();
						ExtraLife e = s.GetComponentInChildren<ExtraLife>();
						Multiplier g = s.GetComponentInChildren<Multiplier>();
						
						row5Gap = PLATFORM_GAP - GapRange();
						if(m != null || e != null || g != null){
						}else{
							s.transform.Rotate(0f, 0f, 180f);
						}
						
						// add to row list
						s.row = 5;
						row5.Add(s);
						lastShip5 = s;
					}
				}
			}else{ // there hasn't been a lastShip assigned for the row yet, so start it off
				if(direction == 1){
					
					Ship s;
					
					if(bottomShip && row4.Count == 0){
						s = generateObstacle(bottomShip);
						bottomShip = false;
						s.topLock = true;
					}else{
						s = generateObstacle(false);
					}

					
					Vector3 pos = s.transform.position;
					
					pos.x = -1.0f;
					if(!s.isTwain)
						pos.y = row5Y;
					else
						pos.y = rowTwainBottom;
					
					s.transform.position = pos;
					s.direction = direction;
					s.rowSpeed = row5Speed;
					s.row = 5;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row5Gap = PLATFORM_GAP - GapRange();
					
					if(m != null || e != null || g != null){
					}
					
					// add to row list
					lastShip5 = s;
					row5.Add(s);
					
				}else if(direction == -1){
					
					Ship s;
					
					if(bottomShip && row4.Count == 0){
						s = generateObstacle(bottomShip);
						bottomShip = false;
						s.topLock = true;
					}else{
						s = generateObstacle(false);
					}
					
					Vector3 pos = s.transform.position;
					
					pos.x = 1.0f;
					if(!s.isTwain)
						pos.y = row5Y;
					else
						pos.y = rowTwainBottom;
					
					s.transform.position = pos;
					s.direction = direction;
					s.rowSpeed = row5Speed;
					
					Molasses m = s.GetComponentInChildren<Molasses>();
					ExtraLife e = s.GetComponentInChildren<ExtraLife>();
					Multiplier g = s.GetComponentInChildren<Multiplier>();
					
					row5Gap = PLATFORM_GAP - GapRange();
					if(m != null || e != null || g != null){
					}else{
						s.transform.Rotate(0f, 0f, 180f);
					}
					
					// add to row list
					s.row = 5;
					row5.Add(s);
					
					lastShip5 = s;
				}
				
			}
		}
	}
	
	/// <summary>
	/// Reopens both bottom rows, 4 and 5. While either is locked, Update's large-ship timer cannot
	/// fire; once both are open, an overdue bottomShipTime fires on the next frame.
	/// </summary>
	public void RemoveTopLock(){
		row4Lock = false;
		row5Lock = false;
	}
	/// <summary>
	/// Clears the locks on rows 1 and 2.
	/// </summary>
	public void RemoveBottomLock(){
		row1Lock = false;
		row2Lock = false;
	}
	
	/// <summary>
	/// Adds amt to every row's spawnAmount field; a negative amt lowers them.
	/// </summary>
	public void AddDelay(int amt){
		spawnAmountRow5 += amt;
		spawnAmountRow1 += amt;
		spawnAmountRow2 += amt;
		spawnAmountRow3 += amt;
		spawnAmountRow4 += amt;
	}
}
