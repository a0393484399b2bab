/*
 * Moves a pooled obstacle sideways along its row each frame while isActive, scaled by that row's
 * speed from ObstacleManager and slowed under molasses, and retires it once it passes the edge of
 * the play area. Activate turns on colliders, particles and sprites unless a powerup child is
 * attached. killed and resetShip then release row locks, take the object off ObstacleManager's row
 * list, destroy powerup children, park it and hand it back to ShipPool by PoolIndex. Balloon ships
 * also drop coins while on screen.
 */
using UnityEngine;

public class Ship : MonoBehaviour {
	
	public bool isDead;
	public int direction;
	public float baseSpeed;
	public float rowSpeed;
	public float yVal;
	public int row;
	public bool isGiant;
	public bool isBalloon;
	public bool isTwain;
	
	/// <summary>
	/// Set while this ship holds a lock in ObstacleManager; killed releases the matching lock and
	/// clears the flag.
	/// </summary>
	public bool topLock;
	public bool bottomLock;
	
	public float smokePos;
	public float smokePosY;
	
	public float churnX;
	public float churnTailX;
	
	public bool lastBalloon;
	
	public bool hasSmoke;
	
	private float coinTime;
	private float coinDelay;
	
	public GameManager gm;
	public CameraShake cs;
	
	public bool defaultParticleSetting;
	public bool LastShip;
	
	public bool showParent;
	
	private bool hasPowerup;
	
	private ShipPool sp;
	public bool isActive;
	/// <summary>
	/// Queue index that resetShip passes to ShipPool.AddBackToQueue; a negative value makes
	/// resetShip destroy the object instead.
	/// </summary>
	public int PoolIndex;
	private ObstacleManager om;
	private CoinManager cm;
	
	// Use this for initialization
	void Awake(){
		
	}
	void Start () {
		sp = GameObject.Find("ShipPool").GetComponent<ShipPool>();
		cm = GameObject.Find("CoinManager").GetComponent<CoinManager>();
		om = GameObject.Find("ObstacleManager").GetComponent<ObstacleManager>();
		
		// Overwrites any inspector value, so ships differ in speed only through their row speed.
		baseSpeed = 0.0005f;
		
		
		//Disable physics and effects
		if (!isActive && !defaultParticleSetting){
			if (gameObject.GetComponent<BoxCollider>() != null){
				gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			if (gameObject.GetComponent<MeshCollider>() != null){
				gameObject.GetComponent<MeshCollider>().enabled = false;
			}
			foreach (ParticleEmitter p in GetComponentsInChildren<ParticleEmitter>())
			{
				p.emit = false;
			}
			foreach (tk2dAnimatedSprite s in GetComponentsInChildren<tk2dAnimatedSprite>())
			{
				s.Stop();
			}
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.Stop();
			}
		}
		
		coinDelay = 3.5f;

	}
	
	public void Activate(){
		isActive = true;
		// A ship carrying a Molasses, ExtraLife or Multiplier child skips all of this and only
		// records hasPowerup, which later stops resetShip from rotating it.
		if (GetComponentInChildren<Molasses>() == null && GetComponentInChildren<ExtraLife>() == null && GetComponentInChildren<Multiplier>() == null){
			if (gameObject.GetComponent<BoxCollider>() != null){
				gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			if (gameObject.GetComponent<MeshCollider>() != null){
				gameObject.GetComponent<MeshCollider>().enabled = true;
			}
			foreach (ParticleEmitter p in GetComponentsInChildren<ParticleEmitter>())
			{
				p.emit = true;
			}
			foreach (tk2dAnimatedSprite s in GetComponentsInChildren<tk2dAnimatedSprite>())
			{
				s.Play();
			}
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
			{
				ps.Play();
			}
			// Audio starts only on the ship flagged as the last balloon, while resetShip stops
			// audio on every ship.
			if (lastBalloon == true){
				foreach (AudioSource a in GetComponentsInChildren<AudioSource>())
				{
					a.Play();
				}
			}
			ShowShip();
			hasPowerup = false;
		}else{
			hasPowerup = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isActive == true){
			Vector3 tmp = transform.position;
			
			// A row outside 1 to 5 keeps whatever rowSpeed it already had.
			if (row == 1){
				rowSpeed = ObstacleManager.row1Speed;
			}else if (row == 2){
				rowSpeed = ObstacleManager.row2Speed;
			}else if (row == 3){
				rowSpeed = ObstacleManager.row3Speed;
			}else if (row == 4){
				rowSpeed = ObstacleManager.row4Speed;
			}else if (row == 5){
				rowSpeed = ObstacleManager.row5Speed;
			}
			
			
			if (gm.GetGotMolasses() == true){
				// Time.deltaTime/0.0166f scales the step to a 60 fps frame: with rowSpeed 2,
				// direction 1 and a 0.0332 s frame the ship moves 0.0005*2*2 = 0.002; molasses
				// divides that by the molasses factor.
				tmp.x += baseSpeed*rowSpeed*direction*(Time.deltaTime/0.0166f) / (gm.GetMolassesFactor());
			}else{
				tmp.x += baseSpeed*rowSpeed*direction*(Time.deltaTime/0.0166f);
			}
			
			transform.position = tmp;
			
			// Normal ships retire past x = ±1.1 in their travel direction; the giant runs on to
			// ±1.7 and also ends giant mode and the camera shake.
			if (isGiant == false){
				if (direction == 1){
					if (tmp.x > (1.1)){
						killed();
					}
				}else{
					if (tmp.x < (-1.1)){
						killed();
					}
					
				}
			}else{
				if (direction == 1){
					if (tmp.x > (1.7)){
						gm.StopGiantMode();
						cs.StopShake();
						killed();
					}
				}else{
					if (tmp.x < (-1.7)){
						gm.StopGiantMode();
						cs.StopShake();
						killed();
					}
				}
			}
			
			if (isBalloon == true){
				BalloonCoins();
			}
		}
	}
	
	void killed(){
		// resetShip runs first, so the ship is off the row list before its locks are released.
		resetShip();
		if (topLock){
			om.RemoveTopLock();
			topLock = false;
		}
		if (bottomLock){
			om.RemoveBottomLock();
			bottomLock = false;
		}
		
		if (lastBalloon){
			gm.enabledBalloon = false;
			lastBalloon = false;
		}
	}
	
	void resetShip(){
		isActive = false;
		om.RemoveFromList(row, gameObject);
		if (GetComponentInChildren<Molasses>() != null){
			Destroy(GetComponentInChildren<Molasses>().gameObject);
		}
		
		if (GetComponentInChildren<ExtraLife>() != null){
			Destroy(GetComponentInChildren<ExtraLife>().gameObject);
		}
		
		if (GetComponentInChildren<Multiplier>() != null){
			Destroy(GetComponentInChildren<Multiplier>().gameObject);
		}
		
		//Disable physics and effects
		if (gameObject.GetComponent<BoxCollider>() != null){
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		if (gameObject.GetComponent<MeshCollider>() != null){
			gameObject.GetComponent<MeshCollider>().enabled = false;
		}
		foreach (ParticleEmitter p in GetComponentsInChildren<ParticleEmitter>())
		{
			p.emit = false;
		}
		foreach (tk2dAnimatedSprite s in GetComponentsInChildren<tk2dAnimatedSprite>())
		{
			s.Stop();
		}
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
		}
		foreach (AudioSource a in GetComponentsInChildren<AudioSource>())
		{
			a.Stop();
		}
		
		LastShip = false;
		
		Vector3 tmp = gameObject.transform.position;
		// Parks the idle ship at x = 2, beyond both exit bounds.
		tmp.x = 2f;
		tmp.y = 0f;
		gameObject.transform.position = tmp;
		
		
		// Turns the ship half a turn about z only for a left-moving normal ship or a right-moving
		// giant, and not at all for one that carried a powerup.
		if (hasPowerup == false){
			if (direction == -1 && isGiant == false){
				gameObject.transform.Rotate(0f,0f,180f);
			}else if (direction == 1 && isGiant == true){
				gameObject.transform.Rotate(0f,0f,180f);
			}
		}
		
		if (PoolIndex > -1){
			sp.AddBackToQueue(PoolIndex, gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	void BalloonCoins(){
		if (direction == -1){
			// Coins drop only while the balloon is between x = -1 and 1, at most once per
			// coinDelay; coinTime starts at 0, so the first eligible frame drops one at once.
			if (Time.time > coinTime){
				if (transform.position.x > -1f){
					if (transform.position.x < 1f){
						// Moving left, the coin lands just past the right edge: at x 0.2 with
						// width 0.4 it goes to 0.2 + 0.2 + 0.1 = 0.5, a little below the balloon.
						cm.BalloonCoins(transform.position.x + renderer.bounds.size.x*0.5f+0.1f, transform.position.y-0.05f);
						coinTime = Time.time + coinDelay;
					}
				}
			}
		}else{
			if (direction == 1){
				if (Time.time > coinTime){
					if (transform.position.x > -1f){
						if (transform.position.x < 1f){
							// Moving right, the coin goes the same distance past the left edge.
							cm.BalloonCoins(transform.position.x - renderer.bounds.size.x*0.5f-0.1f, transform.position.y-0.05f);
							coinTime = Time.time + coinDelay;
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// Turns off the collider and every renderer; only Activate turns colliders back on.
	/// </summary>
	public void HideShip(){
		collider.enabled = false;
		renderer.enabled = false;
		foreach (Transform child in transform){
			child.renderer.enabled = false;
		}
	}
	
	private void ShowShip(){
		// The parent's own renderer comes back only when showParent is set; child renderers always
		// do.
		if (showParent){
			renderer.enabled = true;
		}
		foreach (Transform child in transform){
			child.renderer.enabled = true;
		}
	}
}
