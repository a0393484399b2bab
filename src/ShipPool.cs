/*
 * Keeps queues of prebuilt ship GameObjects, one per ship type plus balloons, and a single giant,
 * so obstacles are reused rather than created during play. Awake builds the pools, and Start
 * rebuilds any queue that is still null. generateObstacle assembles each ship with its wakes,
 * bubbles and optional smoke and gives it the GameManager and CameraShake references. Callers take
 * ships with getNormalShip, getLargeShip, getUFO and GetPeregrinOne, and Ship.resetShip returns
 * them through AddBackToQueue using the ship's PoolIndex. Powerups are instantiated fresh on each
 * request and not pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipPool : MonoBehaviour {
	
	/// <summary>
	/// Prefabs for the eight normal ship types; generateObstacle maps indices 0 to 7 onto them in
	/// this order.
	/// </summary>
	public GameObject ship3Prefab;
	public GameObject ship4Prefab;
	public GameObject ship5Prefab;
	public GameObject ship6Prefab;
	public GameObject ship7Prefab;
	public GameObject ship8Prefab;
	public GameObject ship9Prefab;
	public GameObject ship10Prefab;
	public GameObject shipPiratePrefab;
	public GameObject riverBoatPrefab;
	public GameObject GiantPrefab;
	public GameObject BalloonPrefab;
	public GameObject ExtraLifePrefab;
	public GameObject MolassesPrefab;
	public GameObject Multiplier3Prefab;
	public GameObject Multiplier2Prefab;
	public GameObject Multiplier4Prefab;
	public GameObject waterFrontPrefab;
	public GameObject waterBackPrefab;
	public GameObject smokePrefab;
	public GameObject powerUpEffectPrefab;
	public GameObject bubblePrefab;
	public GameObject bubblePrefab2;
	
	private GameManager gm;
	
	private CameraShake cs;
	
	/// <summary>
	/// One queue per ship type, holding inactive ships ready to hand out; entries are cast back to
	/// GameObject on Dequeue.
	/// </summary>
	private Queue ship3;
	private Queue ship4;
	private Queue ship5;
	private Queue ship6;
	private Queue ship7;
	private Queue ship8;
	private Queue ship9;
	private Queue ship10;
	private Queue pirateShip;
	private Queue twainShip;
	private Queue UFOs;
	
	/// <summary>
	/// The one giant ship, created once and returned by GetPeregrinOne rather than queued.
	/// </summary>
	private GameObject PeregrineOne;

	// Use this for initialization
	void Awake () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		cs = GameObject.Find("Main Camera").GetComponent<CameraShake>();
		// Awake fills four each of ship3, ship5, ship7 and ship10, three each of ship4, ship6,
		// ship8 and ship9, two pirate and two twain ships, six balloons and one giant.
		int max = 3;
		
		ship3 = new Queue();
		ship4 = new Queue();
		ship5 = new Queue();
		ship6 = new Queue();
		ship7 = new Queue();
		ship8 = new Queue();
		ship9 = new Queue();
		ship10 = new Queue();
		twainShip = new Queue();
		pirateShip = new Queue();
		UFOs = new Queue();
		
		for(int i = 0; i < max+1; i++) {
			ship3.Enqueue(generateObstacle(0));
		}
		
		for(int j = 0; j < max; j++) {
			ship4.Enqueue(generateObstacle(1));
		}
		
		for(int k = 0; k < max+1; k++) {
			ship5.Enqueue(generateObstacle(2));
		}
		
		for(int n = 0; n < max; n++) {
			ship6.Enqueue(generateObstacle(3));
		}
		
		for(int o = 0; o < max+1; o++) {
			ship7.Enqueue(generateObstacle(4));
		}
		
		for(int p = 0; p < max; p++) {
			ship8.Enqueue(generateObstacle(5));
		}
		
		for(int q = 0; q < max; q++) {
			ship9.Enqueue(generateObstacle(6));
		}
		
		for(int r = 0; r < max+1; r++) {
			ship10.Enqueue(generateObstacle(7));
		}
		
		for(int s = 0; s < 2; s++) {
			pirateShip.Enqueue(generateObstacle(8));
		}
		
		for(int t = 0; t < 2; t++) {
			twainShip.Enqueue(generateObstacle(9));
		}
		
		PeregrineOne = CreateGiant();
		
		for(int u = 0; u < 6; u++) {
			UFOs.Enqueue(CreateUFO());
		}

	}
	
	void Start(){
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		cs = GameObject.Find("Main Camera").GetComponent<CameraShake>();
		int max = 3;
		
		// Each pool is rebuilt here only if it is still null, so pools already built in Awake are
		// left as they are.
		if (ship3 == null){
			ship3 = new Queue();
			for(int i = 0; i < max; i++) {
				ship3.Enqueue(generateObstacle(0));
			}
		}
		
		if (ship4 == null){
			ship4 = new Queue();
			for(int j = 0; j < max; j++) {
				ship4.Enqueue(generateObstacle(1));
			}
		}
		
		if (ship5 == null){
			ship5 = new Queue();
			for(int k = 0; k < max; k++) {
				ship5.Enqueue(generateObstacle(2));
			}
		}
		
		if (ship6 == null){
			ship6 = new Queue();
			for(int n = 0; n < max; n++) {
				ship6.Enqueue(generateObstacle(3));
			}
		}
		
		if (ship7 == null){
			ship7 = new Queue();
			for(int o = 0; o < max; o++) {
				ship7.Enqueue(generateObstacle(4));
			}
		}
		
		if (ship8 == null){
			ship8 = new Queue();
			for(int p = 0; p < max; p++) {
				ship8.Enqueue(generateObstacle(5));
			}
		}
		
		if (ship9 == null){
			ship9 = new Queue();
			for(int q = 0; q < max; q++) {
				ship9.Enqueue(generateObstacle(6));
			}
		}
		
		if (ship10 == null){
			ship10 = new Queue();
			for(int r = 0; r < max; r++) {
				ship10.Enqueue(generateObstacle(7));
			}
		}
		
		if (pirateShip == null){
			pirateShip = new Queue();
			for(int s = 0; s < 2; s++) {
				pirateShip.Enqueue(generateObstacle(8));
			}
		}
		
		if (twainShip == null){
			twainShip = new Queue();
			for(int t = 0; t < 2; t++) {
				twainShip.Enqueue(generateObstacle(9));
			}
		}
		
		if (PeregrineOne == null){
			PeregrineOne = CreateGiant ();
		}
		
		if (UFOs == null){
			UFOs = new Queue();
			for(int u = 0; u < 6; u++) {
				UFOs.Enqueue(CreateUFO());
			}
		}
	}
	
	public GameObject GetPeregrinOne(){
		return PeregrineOne;
	}
	
	private GameObject CreateUFO(){
		GameObject tmp;
		tmp = (GameObject)Instantiate(BalloonPrefab);
		tmp.GetComponent<Ship>().isBalloon = true;
		tmp.GetComponent<Ship>().cs = cs;
		tmp.GetComponent<Ship>().gm = gm;
		
		return tmp;
	}
	
	private GameObject CreateGiant(){
		GameObject tmp;
		tmp = (GameObject)Instantiate(GiantPrefab);
		tmp.GetComponent<Ship>().isGiant = true;
		tmp.GetComponent<Ship>().cs = cs;
		tmp.GetComponent<Ship>().gm = gm;
		
		return tmp;
	}
	
	/// <summary>
	/// Queue.Dequeue throws InvalidOperationException on an empty queue, and the balloon pool never
	/// grows here, so a balloon must be free before this is called.
	/// </summary>
	public GameObject getUFO(){
		return (GameObject)UFOs.Dequeue();
	}
	
	public GameObject getLargeShip(){
		GameObject tmp;
		
		// Picks a pirate ship 40% of the time and a twain ship otherwise; Dequeue throws if the
		// chosen queue is empty.
		float rand = Random.Range(0f,1f);
		
		if (rand < 0.4f){
			tmp = (GameObject)pirateShip.Dequeue();
		}else{
			tmp = (GameObject)twainShip.Dequeue();
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Same 40/60 split as getLargeShip, but yields null when the chosen queue is empty.
	/// </summary>
	private GameObject randomLargeShip(){
		GameObject tmp;
		float rand = Random.Range(0f,1f);
		
		if (rand < 0.4f){
			if (pirateShip.Count > 0){
				tmp = (GameObject)pirateShip.Dequeue();
			}else{
				tmp = null;
			}
		}else{
			if (twainShip.Count > 0){
				tmp = (GameObject)twainShip.Dequeue();
			}else{
				tmp = null;
			}
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Indices follow generateObstacle: 0 to 7 are ship3 to ship10, 8 is pirate, 9 is twain, and 11
	/// is the balloon queue; any other index leaves the object out of every queue.
	/// </summary>
	public void AddBackToQueue(int index, GameObject go){
		if (index == 0){
			ship3.Enqueue(go);
		}else if (index == 1){
			ship4.Enqueue(go);
		}else if (index == 2){
			ship5.Enqueue(go);
		}else if (index == 3){
			ship6.Enqueue(go);
		}else if (index == 4){
			ship7.Enqueue(go);
		}else if (index == 5){
			ship8.Enqueue(go);
		}else if (index == 6){
			ship9.Enqueue(go);
		}else if (index == 7){
			ship10.Enqueue(go);
		}else if (index == 8){
			pirateShip.Enqueue(go);
		}else if (index == 9){
			twainShip.Enqueue(go);
		}else if (index == 11){
			UFOs.Enqueue(go);
		}
	}
	
	public GameObject getNormalShip(){
		
		GameObject tmp;
		
		// Retries until randomNormShip yields a ship; null comes back only when the chosen type is
		// empty while some other type still holds ships.
		do{
			tmp = randomNormShip();
		}while(tmp == null);
		
		return tmp;
	}
	
	private GameObject randomNormShip(){
		float rand = Random.Range(0f,1f);
		
		GameObject tmp;
		// rand falls into one of eight equal bands of 1/8; for example rand 0.3 lies between 2/8
		// and 3/8 and selects ship5.
		float divisor = 8f;
		
		// When every normal pool is empty, one new ship of the type this rand will select is
		// created, so the dequeue below succeeds and the pool grows by one.
		if (ship3.Count == 0 && ship4.Count == 0 && ship5.Count == 0 && ship6.Count == 0 && ship7.Count == 0 && ship8.Count == 0 && ship9.Count == 0 && ship10.Count == 0){
			if (rand < 1f/divisor){
				ship3.Enqueue(generateObstacle(0));
			}else if (rand < 2f/divisor){
				ship4.Enqueue(generateObstacle(1));
			}else if (rand < 3f/divisor){
				ship5.Enqueue(generateObstacle(2));
			}else if (rand < 4f/divisor){
				ship6.Enqueue(generateObstacle(3));
			}else if (rand < 5f/divisor){
				ship7.Enqueue(generateObstacle(4));
			}else if (rand < 6f/divisor){
				ship8.Enqueue(generateObstacle(5));
			}else if (rand < 7f/divisor){
				ship9.Enqueue(generateObstacle(6));
			}else{
				ship10.Enqueue(generateObstacle(7));
			}
			
		}
		
		if (rand < 1f/divisor){
			if (ship3.Count > 0){
				tmp = (GameObject)ship3.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 2f/divisor){
			if (ship4.Count > 0){
				tmp = (GameObject)ship4.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 3f/divisor){
			if (ship5.Count > 0){
				tmp = (GameObject)ship5.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 4f/divisor){
			if (ship6.Count > 0){
				tmp = (GameObject)ship6.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 5f/divisor){
			if (ship7.Count > 0){
				tmp = (GameObject)ship7.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 6f/divisor){
			if (ship8.Count > 0){
				tmp = (GameObject)ship8.Dequeue();
			}else{
				tmp = null;
			}
		}else if (rand < 7f/divisor){
			if (ship9.Count > 0){
				tmp = (GameObject)ship9.Dequeue();
			}else{
				tmp = null;
			}
		}else{
			if (ship10.Count > 0){
				tmp = (GameObject)ship10.Dequeue();
			}else{
				tmp = null;
			}
		}
		
		return tmp;
		
	}

	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Index 0 to 7 builds a normal ship, 8 the pirate ship, and any other value the riverboat.
	/// </summary>
	private GameObject generateObstacle(int index){
		
		GameObject ship;
		
		bool isCasey = false;
		bool isTwain = false;
		
		if (index == 0){
			ship = (GameObject)Instantiate(ship3Prefab);
		}else if (index == 1){
			ship = (GameObject)Instantiate(ship4Prefab);
		}else if (index == 2){
			ship = (GameObject)Instantiate(ship5Prefab);
		}else if (index == 3){
			ship = (GameObject)Instantiate(ship6Prefab);
		}else if (index == 4){
			ship = (GameObject)Instantiate(ship7Prefab);
		}else if (index == 5){
			ship = (GameObject)Instantiate(ship8Prefab);
		}else if (index == 6){
			ship = (GameObject)Instantiate(ship9Prefab);
		}else if (index == 7){
			ship = (GameObject)Instantiate(ship10Prefab);
		}else if (index == 8){
			ship = (GameObject)Instantiate(shipPiratePrefab);
			ship.GetComponent<Ship>().isTwain = true;
			// Pirate and riverboat both get isTwain on their Ship component; only the pirate also
			// takes the isCasey layout changes below.
			isCasey = true;
			isTwain = true;
		}else{
			ship = (GameObject)Instantiate(riverBoatPrefab);
			ship.GetComponent<Ship>().isTwain = true;
			isTwain = true;
		}
		
		// Wake pieces are parented first and then given world positions, so their offsets from the
		// ship hold as it moves. The front wake sits at the ship's +x edge, pulled in by half its
		// own width and shifted by the ship's churnX.
		GameObject waterFront = (GameObject)Instantiate(waterFrontPrefab);
		waterFront.transform.parent = ship.transform;
		waterFront.transform.position = new Vector3(ship.transform.position.x+ship.renderer.bounds.size.x*0.5f-waterFront.renderer.bounds.size.x*0.5f+0.062f + ship.GetComponent<Ship>().churnX, ship.transform.position.y, 0.899f);
		if (isCasey){
			waterFront.transform.position = new Vector3(ship.transform.position.x+ship.renderer.bounds.size.x*0.5f-waterFront.renderer.bounds.size.x*0.5f-0.08f, ship.transform.position.y, 0.899f);
		}
		if (isTwain){
			waterFront.transform.localScale= new Vector3(2f, 2f, 1f);
		}
		
		GameObject waterBack = (GameObject)Instantiate(waterBackPrefab);
		waterBack.transform.parent = ship.transform;
		// The rear wake goes at the ship's -x edge, shifted by churnTailX; twain ships use
		// double-size wakes placed right on that edge.
		waterBack.transform.position = new Vector3(ship.transform.position.x-ship.renderer.bounds.size.x*0.5f+waterBack.renderer.bounds.size.x*0.5f-0.058f+ship.transform.position.y + ship.GetComponent<Ship>().churnTailX, ship.transform.position.y, 0.899f);
		if (isTwain){
			waterBack.transform.localScale = new Vector3(2f, 2f, 1f);
			waterBack.transform.position = new Vector3(ship.transform.position.x-ship.renderer.bounds.size.x*0.5f, ship.transform.position.y, 0.899f);
			if (isCasey){
				waterBack.transform.position = new Vector3(ship.transform.position.x-ship.renderer.bounds.size.x*0.5f + 0.03f, ship.transform.position.y, 0.899f);
			}
		}
		
		// Two pairs of bubble effects sit on the ship's top and bottom edges at half its height,
		// the second pair at a different depth; the pirate pulls all four in to 27% of its height.
		GameObject bubbleLeft = (GameObject)Instantiate(bubblePrefab);
		bubbleLeft.transform.parent = ship.transform;
		bubbleLeft.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + ship.renderer.bounds.size.y*0.5f, 0.888f);
		
		GameObject bubbleRight = (GameObject)Instantiate(bubblePrefab);
		bubbleRight.transform.parent = ship.transform;
		bubbleRight.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y - ship.renderer.bounds.size.y*0.5f, 0.888f);
		
		GameObject bubbleLeft2 = (GameObject)Instantiate(bubblePrefab2);
		bubbleLeft2.transform.parent = ship.transform;
		bubbleLeft2.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + ship.renderer.bounds.size.y*0.5f, 0.899f);
		
		GameObject bubbleRight2 = (GameObject)Instantiate(bubblePrefab2);
		bubbleRight2.transform.parent = ship.transform;
		bubbleRight2.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y - ship.renderer.bounds.size.y*0.5f, 0.899f);
		
		if (isCasey){
			bubbleLeft.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + ship.renderer.bounds.size.y*0.27f, 0.888f);
			bubbleRight.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y - ship.renderer.bounds.size.y*0.27f, 0.888f);
			
			bubbleLeft2.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + ship.renderer.bounds.size.y*0.27f, 0.899f);
			bubbleRight2.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y - ship.renderer.bounds.size.y*0.27f, 0.899f);
		}
		
		// Smoke is added only for prefabs with hasSmoke, offset by that Ship's smokePos and
		// smokePosY.
		if (ship.GetComponent<Ship>().hasSmoke){
			GameObject smoke = (GameObject)Instantiate(smokePrefab);
			smoke.transform.parent = ship.transform;
			smoke.transform.position = new Vector3(ship.transform.position.x + ship.GetComponent<Ship>().smokePos, ship.transform.position.y + ship.GetComponent<Ship>().smokePosY, 0.885f);
		}
		
		// Ship.Update reads gm for molasses and calls both gm and cs when the giant leaves, so
		// every ship built here gets both.
		ship.GetComponent<Ship>().cs = cs;
		ship.GetComponent<Ship>().gm = gm;
		
		return ship;
	}
	
	/// <summary>
	/// Each call makes a new powerup and a powerup effect at its x and y with z 0, parented so the
	/// two move together.
	/// </summary>
	public GameObject GetLife(){
		GameObject power = (GameObject)Instantiate(ExtraLifePrefab);
		GameObject effect = (GameObject)Instantiate(powerUpEffectPrefab);
		effect.transform.position = new Vector3(power.transform.position.x, power.transform.position.y, 0f);
		effect.transform.parent = power.transform;
		
		return power;
	}
	
	public GameObject GetMult2x(int val){
		GameObject power;
		// A val of 3 or 2 picks the matching multiplier prefab; any other value gets the 4x
		// prefab.
		if (val == 3){
			power = (GameObject)Instantiate(Multiplier3Prefab);
		}else if (val == 2){
			power = (GameObject)Instantiate(Multiplier2Prefab);
		}else{
			power = (GameObject)Instantiate(Multiplier4Prefab);
		}
		GameObject effect = (GameObject)Instantiate(powerUpEffectPrefab);
		effect.transform.position = new Vector3(power.transform.position.x, power.transform.position.y, 0f);
		effect.transform.parent = power.transform;
		
		return power;
	}
	
	public GameObject GetMolasses(){
		GameObject power = (GameObject)Instantiate(MolassesPrefab);
		GameObject effect = (GameObject)Instantiate(powerUpEffectPrefab);
		effect.transform.position = new Vector3(power.transform.position.x, power.transform.position.y, 0f);
		effect.transform.parent = power.transform;
		
		return power;
	}

}
