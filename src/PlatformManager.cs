/*
 * Keeps rows of moving platforms filled and paced. Start picks one random travel direction, rolls
 * a base speed per row and lays out three platforms in each of rows 3, 4 and 5. Every frame,
 * Update eases a shared speed factor toward the target set by the latest difficulty setter and
 * calls the row spawners for rows 3 to 5. Each spawner remembers the last platform it placed and,
 * once that one has moved far enough from the edge it entered at, places a new one behind it with
 * a gap. generatePlatform picks a prefab with weights that depend on the GameManager's difficulty,
 * and may attach a pickup that the GameManager asks for.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Needs a GameObject named "GameManager" with a GameManager component in the scene, because Start
/// looks it up by that name.
/// </summary>
public class PlatformManager: MonoBehaviour {
	/// <summary>
	/// Prefab references assigned in the Unity Inspector; generatePlatform instantiates the
	/// platform ones, and each must carry a Log component and a renderer, since callers read both.
	/// </summary>
	public GameObject platformPrefab;
	public GameObject platform2Prefab;
	public GameObject platform3Prefab;
	public GameObject platform4Prefab;
	public GameObject platform5Prefab;
	public GameObject platform6Prefab;
	public GameObject platform7Prefab;
	public GameObject platform8Prefab;
	public GameObject platform9Prefab;
	public GameObject platform10Prefab;
	public GameObject platform11Prefab;
	public GameObject platform12Prefab;
	public GameObject lionPrefab;
	public GameObject bearPrefab;
	public GameObject hippoPrefab;
	public GameObject boxPrefab;
	public GameObject mediumWoodPrefab;
	public GameObject largeWood1Prefab;
	public GameObject largeWood2Prefab;
	public GameObject largeIcePrefab;
	public GameObject powerUpEffectPrefab;
	public GameObject jellyFishPrefab;
	public GameObject bubblePrefab;
	
	/// <summary>
	/// Set in Start; generatePlatform and GapRange read its difficulty, so neither may run before
	/// Start.
	/// </summary>
	private GameManager gm;

	/// <summary>
	/// Pickup prefabs that generatePlatform parents onto a new platform when the GameManager
	/// reports the matching need.
	/// </summary>
	public GameObject ExtraLifePrefab;
	public GameObject MolassesPrefab;
	public GameObject Multiplier2Prefab;
	public GameObject Multiplier3Prefab;
	public GameObject Multiplier4Prefab;
	
	/// <summary>
	/// Current row speeds, always base speed times speedFactor and rewritten by setRowSpeeds; being
	/// static, they are shared by every instance of this class. A float is copied by value into a
	/// platform's rowSpeed when it is placed, so later changes here do not alter that field on
	/// platforms already out.
	/// </summary>
	public static float row1Speed;
	public static float row2Speed;
	public static float row3Speed;
	public static float row4Speed;
	public static float row5Speed;
	/// <summary>
	/// Rolled once in Start and never rescaled; only speedFactor changes how fast rows get.
	/// </summary>
	public static float row1SpeedBase;
	public static float row2SpeedBase;
	public static float row3SpeedBase;
	public static float row4SpeedBase;
	public static float row5SpeedBase;
	/// <summary>
	/// Upper bound of the base-speed roll; Random.Range with floats can return either end of its
	/// range.
	/// </summary>
	public float maxSpeed = 6f;
	/// <summary>
	/// Always -1 or 1 after Start. Rows 1, 3 and 5 travel this way and rows 2 and 4 the opposite
	/// way, so neighbouring rows move against each other.
	/// </summary>
	public int direction;
	/// <summary>
	/// Vertical positions of the rows, overwritten in Start, so Inspector values for them have no
	/// effect.
	/// </summary>
	public float row1Y;
	public float row2Y;
	public float row3Y;
	public float row4Y;
	public float row5Y;
	
	/// <summary>
	/// AddDelay adds the same amount to each of these counters.
	/// </summary>
	public float spawnAmountRow1 = 0;
	public float spawnAmountRow2 = 0;
	public float spawnAmountRow3 = 0;
	public float spawnAmountRow4 = 0;
	public float spawnAmountRow5 = 0;

	/// <summary>
	/// Linear ramp state: speedFactor goes from currentRamp at rampStartTime to futureRamp over
	/// rampTime seconds, while isRamping is true.
	/// </summary>
	private float rampTime;
	private float rampStartTime;
	private float currentRamp;
	private float futureRamp;
	private bool isRamping = false;
	
	/// <summary>
	/// Target speed factors, one per difficulty, used as futureRamp by the setters.
	/// </summary>
	private float EASY_SPEED = 1.1f;
	private float MEDIUM_SPEED = 1.3f;
	private float HARD_SPEED = 1.7f;
	private float HARDER_SPEED = 2.4f;
	private float HUCKED_SPEED = 3.2f;

	/// <summary>
	/// platformGap is the minimum spacing between platforms in a row for the current difficulty;
	/// speedFactor multiplies every base speed.
	/// </summary>
	private float platformGap;
	private float speedFactor;

	private float EASY_PLATFORM_GAP = 0.05f;

	/// <summary>
	/// Last platform placed in each row; the next one in that row is positioned against its
	/// upstream edge, and a null entry makes the spawner start the row at the screen edge.
	/// </summary>
	Log lastShip1;
	Log lastShip2;
	Log lastShip3;
	Log lastShip4;
	Log lastShip5;
	/// <summary>
	/// Spacing to use before the next platform in each row; re-rolled as platformGap plus GapRange
	/// right after each placement.
	/// </summary>
	float row1Gap;
	float row2Gap;
	float row3Gap;
	float row4Gap;
	float row5Gap;

	/// <summary>
	/// Called each frame while ramping and once in Start; with base 5 and factor 1.3 a row moves at
	/// 6.5.
	/// </summary>
	void setRowSpeeds(){
		row1Speed = row1SpeedBase * speedFactor;
		row2Speed = row2SpeedBase * speedFactor;
		row3Speed = row3SpeedBase * speedFactor;
		row4Speed = row4SpeedBase * speedFactor;
		row5Speed = row5SpeedBase * speedFactor;
	}
	
	/// <summary>
	/// Starts a new ramp from the current speedFactor, so switching difficulty mid-ramp carries on
	/// from the present speed rather than jumping. The new platformGap only shows once each row
	/// rolls its next gap.
	/// </summary>
	public void setEasy(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = EASY_SPEED;
		isRamping = true;
		platformGap = EASY_PLATFORM_GAP;
	}
	
	/// <summary>
	/// Same as setEasy with a higher target and a wider gap. From 1.1 toward 1.3 over 5 seconds,
	/// 2.5 seconds in gives 0.5 * 0.2 + 1.1 = 1.2.
	/// </summary>
	public void setMedium(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = MEDIUM_SPEED;
		isRamping = true;
		platformGap = 0.08f;
	}
	
	/// <summary>
	/// Ramps toward 1.7 with a minimum gap of 0.16.
	/// </summary>
	public void setHard(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HARD_SPEED;
		platformGap = 0.16f;
		isRamping = true;
	}
	
	/// <summary>
	/// Ramps toward 2.4 with a minimum gap of 0.24.
	/// </summary>
	public void setHarder(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HARDER_SPEED;
		platformGap = 0.24f;
		isRamping = true;
	}

	/// <summary>
	/// Ramps toward 3.2 with a minimum gap of 0.27.
	/// </summary>
	public void setHucked(){
		rampStartTime = Time.time;
		currentRamp = speedFactor;
		futureRamp = HUCKED_SPEED;
		platformGap = 0.27f;
		isRamping = true;
	}

	/// <summary>
	/// Sets up rows, ramp and direction, then places the opening platforms; gm must be found before
	/// the first generatePlatform call.
	/// </summary>
	void Start(){
		row1Y = 0.35f;
		row2Y = 0.25f;
		row3Y = 0.15f;
		row4Y = 0.05f;
		row5Y = -0.05f;

		// GameObject.Find returns null when no object has that name, and GetComponent on null then
		// throws, stopping Start.
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		platformGap = EASY_PLATFORM_GAP;
		// Every row begins with the easy gap; random extra spacing only comes with the first
		// re-roll after a placement.
		row1Gap = platformGap;
		row2Gap = platformGap;
		row3Gap = platformGap;
		row4Gap = platformGap;
		row5Gap = platformGap;

		// Both ends of this first ramp are EASY_SPEED, so the factor stays at 1.1 for 5 seconds,
		// after which isRamping turns off.
		rampTime = 5.0f;
		rampStartTime = Time.time;
		isRamping = true;
		currentRamp = EASY_SPEED;
		futureRamp = EASY_SPEED;

		// Even chance of either travel direction for the whole session.
		if(UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f){
			direction = -1;
		} else {
			direction = 1;
		}

		// Rows 1 and 5 roll from 4 to 6, the others from 2 to 6; at the 1.1 easy factor a row-3
		// base of 2 moves at 2.2.
		row1SpeedBase = UnityEngine.Random.Range(4f, maxSpeed);
		row2SpeedBase = UnityEngine.Random.Range(2f, maxSpeed);
		row3SpeedBase = UnityEngine.Random.Range(2f, maxSpeed);
		row4SpeedBase = UnityEngine.Random.Range(2f, maxSpeed);
		row5SpeedBase = UnityEngine.Random.Range(4f, maxSpeed);
		
		// The opening platforms are handed these speeds at the easy factor.
		speedFactor = EASY_SPEED;
		setRowSpeeds();
		
		// Row 3 gets platforms at -0.5, 0 and 0.5. The first one placed is on the upstream side
		// (left when moving right, right when moving left), so it is kept as lastShip3 and the
		// next spawn is measured from it.
		Log log = generatePlatform();
		Vector3 position = log.transform.position;
		
		position = log.transform.position;
		if(direction == 1){
			position.x = -0.5f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			log.row = 3;
		} else {
			position.x = 0.5f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			// Platforms marked flipped are turned 180 degrees about z whenever their own travel
			// direction is -1; the same rule holds in every placement below.
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 3;
		}
		lastShip3 = log;
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			log.row = 3;
		} else {
			position.x = 0f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 3;
		}
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0.5f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			log.row = 3;
		} else {
			position.x = -0.5f;
			position.y = row3Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row3Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 3;
		}

		// Row 4 travels against direction, so its upstream side is the opposite one: it starts at
		// 0.5 when direction is 1, and that platform becomes lastShip4.
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0.5f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 4;
		} else {
			position.x = -0.5f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			log.row = 4;
		}
		lastShip4 = log;
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 4;
		} else {
			position.x = 0f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			log.row = 4;
		}
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = -0.5f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 4;
		} else {
			position.x = 0.5f;
			position.y = row4Y;
			log.transform.position = position;
			log.direction = direction*(-1);
			log.rowSpeed = row4Speed;
			log.row = 4;
		}

		// Row 5 mirrors row 3's layout and direction; the first, upstream platform becomes
		// lastShip5.
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = -0.5f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			log.row = 5;
		} else {
			position.x = 0.5f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 5;
		}
		lastShip5 = log;
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			log.row = 5;
		} else {
			position.x = 0f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
			log.row = 5;
		}
		
		log = generatePlatform();
		position = log.transform.position;
		if(direction == 1){
			position.x = 0.5f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			log.row = 5;
		} else {
			position.x = -0.5f;
			position.y = row5Y;
			log.transform.position = position;
			log.direction = direction;
			log.rowSpeed = row5Speed;
			log.row = 5;
			if(log.flipped){
				log.transform.Rotate(0f, 0f, 180f);
			}
		}

	}

	/// <summary>
	/// Makes one platform at the prefab's own position and returns its Log; the caller must set
	/// position, direction, rowSpeed and row. One roll is checked against running totals of the
	/// band widths, in order: three-way platform, platform7, platform10 or large ice, the
	/// seven-slice set, platform5, platform6, and the five-slice wood set for whatever remains. On
	/// HARD the cutoffs are 0.17, 0.21, 0.25 and 0.30, leaving 0.70 for the last set.
	/// </summary>
	Log generatePlatform(){
		float random = UnityEngine.Random.Range(0.0f, 1.0f);
		float addExtraLifeP = 0.0f;
		float addMultiplier4P = 0.0f;
		float addMultiplier2P = 0.0f;
		float addMolassesP = 0.0f;
		float addJellyfishP = 0.0f;
		float iceP = 0.65f;
		float specialP = 0.0f;
		bool blocksPowerups = false;

		// A difficulty that is none of MEDIUM, HARD, HARDER or HUCKED keeps the defaults here:
		// 0.65 for the first band and 0.35 for the last set.
		if(gm.difficulty == gm.MEDIUM){
			iceP = 0.2f;
			addExtraLifeP = 0.03f;
			addJellyfishP = 0.025f;
		} else if(gm.difficulty == gm.HARD){
			iceP = 0.17f;
			addExtraLifeP = 0.04f;
			addJellyfishP = 0.04f;
			specialP = 0.05f;
		} else if(gm.difficulty == gm.HARDER){
			iceP = 0.14f;
			addExtraLifeP = 0.06f;
			addJellyfishP = 0.04f;
			addMolassesP = 0.09f;
			addMultiplier2P = 0.01f;
			specialP = 0.19f;
		} else if(gm.difficulty == gm.HUCKED){
			iceP = 0.1f;
			addExtraLifeP = 0.1f;
			addJellyfishP = 0.1f;
			addMolassesP = 0.12f;
			specialP = 0.22f;
			addMultiplier2P = 0.035f;
		}
		
		GameObject newObject;
		if(random < iceP){
			// Thirds of the sub-roll: below 0.33, below 0.66, and the rest, about 0.34.
			float randIce = UnityEngine.Random.Range(0.0f, 1.0f);
			if(randIce < 0.33f){
				newObject = (GameObject)Instantiate(platformPrefab);
			} else if(randIce < 0.66f){
				newObject = (GameObject)Instantiate(platform8Prefab);
			} else {
				newObject = (GameObject)Instantiate(platform11Prefab);
			}
		} else if(random < iceP + addJellyfishP){
			newObject = (GameObject)Instantiate(platform7Prefab);
		} else if(random < iceP + addJellyfishP + addExtraLifeP){
			// Above 0.5 picks platform10Prefab, otherwise largeIcePrefab; either way
			// blocksPowerups keeps pickups off this platform.
			float randPrefab = UnityEngine.Random.Range(0.0f, 1.0f);
			if(randPrefab > 0.5f){
				newObject = (GameObject)Instantiate(platform10Prefab);
			} else {
				newObject = (GameObject)Instantiate(largeIcePrefab);
			}
			blocksPowerups = true;
		} else if(random < iceP + addJellyfishP + addExtraLifeP + specialP){
			float randPrefab = UnityEngine.Random.Range(0.0f, 1.0f);
			float sliceCount = 7f;
			// With sliceCount at 7, each slice of the roll is one seventh wide, so a prefab listed
			// twice gets two sevenths of this branch.
			if(randPrefab < 1/sliceCount){
				newObject = (GameObject)Instantiate(platform4Prefab);
			} else if(randPrefab < 2/sliceCount){
				newObject = (GameObject)Instantiate(platform4Prefab);
			} else if(randPrefab < 3/sliceCount){
				newObject = (GameObject)Instantiate(boxPrefab);
			} else if(randPrefab < 4/sliceCount){
				newObject = (GameObject)Instantiate(bearPrefab);
				// flipped tells the placement code to rotate this platform 180 degrees when it
				// travels in direction -1.
				newObject.GetComponent<Log>().flipped = true;
			} else if(randPrefab < 5/sliceCount){
				newObject = (GameObject)Instantiate(bearPrefab);
				newObject.GetComponent<Log>().flipped = true;
			} else if(randPrefab < 6/sliceCount){
				newObject = (GameObject)Instantiate(hippoPrefab);
				newObject.GetComponent<Log>().flipped = true;
			} else {
				newObject = (GameObject)Instantiate(jellyFishPrefab);
				newObject.GetComponent<Log>().flipped = true;
			}
		} else if(random < iceP + addJellyfishP + addExtraLifeP + specialP + addMolassesP){
			newObject = (GameObject)Instantiate(platform5Prefab);
			newObject.GetComponent<Log>().flipped = true;
		} else if(random < iceP + addJellyfishP + addExtraLifeP + specialP + addMolassesP + addMultiplier2P){
			newObject = (GameObject)Instantiate(platform6Prefab);
			newObject.GetComponent<Log>().flipped = true;
		} else {
			float randPrefab = UnityEngine.Random.Range(0.0f, 1.0f);
			// sliceCount is a float, so 1/sliceCount is 0.2, not integer division to 0; each of
			// the five prefabs gets a fifth.
			float sliceCount = 5f;
			if(randPrefab < 1/sliceCount){
				newObject = (GameObject)Instantiate(platform2Prefab);
			} else if(randPrefab < 2/sliceCount){
				newObject = (GameObject)Instantiate(platform9Prefab);
			} else if(randPrefab < 3/sliceCount){
				newObject = (GameObject)Instantiate(platform3Prefab);
			} else if(randPrefab < 4/sliceCount){
				newObject = (GameObject)Instantiate(largeWood1Prefab);
			} else {
				newObject = (GameObject)Instantiate(largeWood2Prefab);
			}
		}
		// The platform gets the same GameManager reference this class uses.
		newObject.GetComponent<Log>().gm = gm;

		// Only the first true check among NeedLife, NeedMolasses and NeedMultiplier is acted on,
		// so a platform carries one pickup at most.
		if(gm.NeedLife() && !blocksPowerups){
			// The GameManager is told the request is filled as soon as the pickup exists.
			gm.FilledLife();
			GameObject lifePickup = (GameObject)GameObject.Instantiate(ExtraLifePrefab);
			Vector3 pos = newObject.transform.position;
			// The pickup gets a z 0.1 lower than its platform, and parenting makes it ride along
			// as the platform moves.
			pos.z -= 0.1f;
			lifePickup.transform.position = pos;
			lifePickup.transform.parent = newObject.transform;

			GameObject fx = (GameObject)GameObject.Instantiate(powerUpEffectPrefab);
			// The effect keeps the pickup's x and y but sits at z 0, and is parented to the pickup
			// so it follows it.
			fx.transform.position = new Vector3(lifePickup.transform.position.x, lifePickup.transform.position.y, 0f);
			fx.transform.parent = lifePickup.transform;
		} else if(gm.NeedMolasses() && !blocksPowerups){
		} else if(gm.NeedMultiplier() && !blocksPowerups){
			gm.FilledMultiplier();

			GameObject multiplierPickup;
			// Split of the roll: below 0.5 gives Multiplier3 (50%), below 0.85 Multiplier2 (35%),
			// the rest Multiplier4 (15%).
			float rand = UnityEngine.Random.Range(0.0f, 1.0f);
			if(rand < 0.5){
				multiplierPickup = (GameObject)GameObject.Instantiate(Multiplier3Prefab);
			} else if(rand < 0.85){
				multiplierPickup = (GameObject)GameObject.Instantiate(Multiplier2Prefab);
			} else {
				multiplierPickup = (GameObject)GameObject.Instantiate(Multiplier4Prefab);
			}
			Vector3 pos = newObject.transform.position;
			pos.z -= 0.1f;
			multiplierPickup.transform.position = pos;
			multiplierPickup.transform.parent = newObject.transform;

			GameObject fx = (GameObject)GameObject.Instantiate(powerUpEffectPrefab);
			fx.transform.position = new Vector3(multiplierPickup.transform.position.x, multiplierPickup.transform.position.y, 0f);
			fx.transform.parent = multiplierPickup.transform;
		}

		// The Log is returned after the pickup is attached, so the callers' GetComponentInChildren
		// lookups can find that pickup.
		return newObject.GetComponent<Log>();
	}

	/// <summary>
	/// While ramping, speedFactor follows a straight line; at progress 1 or more it snaps to
	/// futureRamp and ramping stops. From 1.3 toward 1.7, 4 seconds into a 5-second ramp gives 0.8
	/// * 0.4 + 1.3 = 1.62.
	/// </summary>
	void Update () {
		if (isRamping) {
			float progress = (Time.time - rampStartTime) / rampTime;
			if (progress >= 1.0f) {
				isRamping = false;
				speedFactor = futureRamp;
			} else {
				speedFactor = progress * (futureRamp - currentRamp) + currentRamp;
			}
			setRowSpeeds();
		}
		
		// Each spawner places at most one platform per call, so a row adds at most one platform
		// per frame.
		CreateRow3 (); CreateRow4 (); CreateRow5 ();
	}
	
	/// <summary>
	/// Random extra spacing added on top of platformGap. HARDER, HUCKED and any other value share
	/// the widest range, so on HARD a gap runs from 0.16 to 0.34.
	/// </summary>
	private float GapRange(){
		float rando;
		if(gm.difficulty == gm.EASY){
			rando = UnityEngine.Random.Range(0f, 0.1f);
		} else if(gm.difficulty == gm.MEDIUM){
			rando = UnityEngine.Random.Range(0f, 0.12f);
		} else if(gm.difficulty == gm.HARD){
			rando = UnityEngine.Random.Range(0f, 0.18f);
		} else {
			rando = UnityEngine.Random.Range(0f, 0.25f);
		}
		return rando;
	}

	/// <summary>
	/// Row 1 travels with direction. Moving right, a new platform goes to the left once the last
	/// one's left edge minus the gap is past -1. Its centre is that edge minus the gap minus half
	/// its own width, so the two edges are exactly the gap apart. With the last at -0.6, width 0.4
	/// and gap 0.1, the edge test gives -0.9 and passes, and a platform 0.3 wide goes to -0.8 - 0.1
	/// - 0.15 = -1.05.
	/// </summary>
	void CreateRow1(){
		if(lastShip1 != null){
			if(direction == 1){
				if((lastShip1.gameObject.transform.position.x) - (lastShip1.renderer.bounds.size.x*0.5f) - row1Gap > -1f){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip1.gameObject.transform.position.x - (lastShip1.renderer.bounds.size.x*0.5f) - row1Gap - (log.renderer.bounds.size.x*0.5f);
					position.y = row1Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					log.row = 1;
					lastShip1 = log;
					
					row1Gap = platformGap + GapRange();
				}
			}
			if(direction == -1){
				// Moving left, the new platform goes to the right of the last one, mirroring the
				// placement above.
				if(lastShip1.gameObject.transform.position.x + lastShip1.renderer.bounds.size.x < 1f - row1Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip1.gameObject.transform.position.x + (lastShip1.renderer.bounds.size.x*0.5f) + row1Gap + (log.renderer.bounds.size.x*0.5f);
					position.y = row1Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					if(log.flipped){
						log.transform.Rotate(0f, 0f, 180f);
					}
					
					// After a 180-degree turn, each pickup's local rotation is set to the inverse
					// of the platform's world rotation; the product of the two is identity, so for
					// a platform with no parent the pickup keeps a world rotation of zero and
					// stays upright.
					Molasses m = log.GetComponentInChildren<Molasses>();
					ExtraLife x = log.GetComponentInChildren<ExtraLife>();
					Multiplier n = log.GetComponentInChildren<Multiplier>();
					if(m != null){
						m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(x != null){
						x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(n != null){
						n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
		
					log.row = 1;
					lastShip1 = log;
					
					row1Gap = platformGap + GapRange();
				}
			}
			
		} else {
			
			// With no previous platform, the row starts at the screen edge the platforms enter
			// from: -1 when moving right, 1 when moving left.
			if(direction == 1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = -1;
				position.y = row1Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				log.row = 1;
				lastShip1 = log;
				
				row1Gap = platformGap + GapRange();
			}
			if(direction == -1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = 1;
				position.y = row1Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				if(log.flipped){
					log.transform.Rotate(0, 0, 180);
				}
				
				Molasses m = log.GetComponentInChildren<Molasses>();
				ExtraLife x = log.GetComponentInChildren<ExtraLife>();
				Multiplier n = log.GetComponentInChildren<Multiplier>();
				if(m != null){
					m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(x != null){
					x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(n != null){
					n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				
				log.row = 1;
				lastShip1 = log;
				
				row1Gap = platformGap + GapRange();
			}
			
		}
	}
	
	/// <summary>
	/// Row 2 travels against direction, so moving left (direction 1) it grows to the right of the
	/// last platform, and it grows to the left otherwise. Placement puts the edges exactly row2Gap
	/// apart.
	/// </summary>
	void CreateRow2(){
		if(lastShip2 != null){
			if(direction == 1){
				if(lastShip2.gameObject.transform.position.x + (lastShip2.renderer.bounds.size.x*0.5f) < 1f - row2Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip2.gameObject.transform.position.x + (lastShip2.renderer.bounds.size.x*0.5f) + row2Gap + (log.renderer.bounds.size.x*0.5f);
					position.y = row2Y;
					log.transform.position = position;
					log.direction = direction * (-1);
					log.rowSpeed = row4Speed;
					if(log.flipped){
						log.transform.Rotate(0f, 0f, 180f);
					}
					
					Molasses m = log.GetComponentInChildren<Molasses>();
					ExtraLife x = log.GetComponentInChildren<ExtraLife>();
					Multiplier n = log.GetComponentInChildren<Multiplier>();
					if(m != null){
						m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(x != null){
						x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(n != null){
						n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					
					log.row = 2;
					lastShip2 = log;
					
					row2Gap = platformGap + GapRange();
				}
			}
			if(direction == -1){
				if(lastShip2.gameObject.transform.position.x - lastShip2.renderer.bounds.size.x > -1f + row2Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip2.gameObject.transform.position.x - (lastShip2.renderer.bounds.size.x*0.5f) - row2Gap - (log.renderer.bounds.size.x*0.5f);
					position.y = row2Y;
					log.transform.position = position;
					log.direction = direction * (-1);
					log.rowSpeed = row4Speed;
					log.row = 2;
					lastShip2 = log;
					
					row2Gap = platformGap + GapRange();
				}
			}
			
		} else {
			
			// The first row-2 platform starts at x 1 when it travels left and at -1 when it
			// travels right.
			if(direction == 1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = 1;
				position.y = row2Y;
				log.transform.position = position;
				log.direction = direction * (-1);
				log.rowSpeed = row4Speed;
				if(log.flipped){
					log.transform.Rotate(0, 0, 180);
				}

				Molasses m = log.GetComponentInChildren<Molasses>();
				ExtraLife x = log.GetComponentInChildren<ExtraLife>();
				Multiplier n = log.GetComponentInChildren<Multiplier>();
				if(m != null){
					m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(x != null){
					x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(n != null){
					n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				
				log.row = 2;
				lastShip2 = log;
				
				row2Gap = platformGap + GapRange();
			}
			if(direction == -1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = -1;
				position.y = row2Y;
				log.transform.position = position;
				log.direction = direction * (-1);
				log.rowSpeed = row4Speed;
				log.row = 2;
				lastShip2 = log;
				
				row2Gap = platformGap + GapRange();
			}
			
		}
	}
	
	/// <summary>
	/// Same placement scheme as row 1, using row3Y and lastShip3, which Start has already set, so
	/// the edge branch below only runs once lastShip3 is gone.
	/// </summary>
	void CreateRow3(){
		if(lastShip3 != null){
			if(direction == 1){
				// Moving right, a new platform is added once the last one's left edge has moved
				// past -1 + row3Gap.
				if(lastShip3.gameObject.transform.position.x - (lastShip3.renderer.bounds.size.x*0.5f) > -1f + row3Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip3.gameObject.transform.position.x - (lastShip3.renderer.bounds.size.x*0.5f) - row3Gap - (log.renderer.bounds.size.x*0.5f);
					position.y = row3Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					log.row = 5;
					lastShip3 = log;
					
					row3Gap = platformGap + GapRange();
				}
			}
			if(direction == -1){
				// Moving left, the test is against 1 - row3Gap on the right side.
				if(lastShip3.gameObject.transform.position.x + lastShip3.renderer.bounds.size.x < 1f - row3Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip3.gameObject.transform.position.x + (lastShip3.renderer.bounds.size.x*0.5f) + row3Gap + (log.renderer.bounds.size.x*0.5f);
					position.y = row3Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					if(log.flipped){
						log.transform.Rotate(0f, 0f, 180f);
					}
					
					Molasses m = log.GetComponentInChildren<Molasses>();
					ExtraLife x = log.GetComponentInChildren<ExtraLife>();
					Multiplier n = log.GetComponentInChildren<Multiplier>();
					if(m != null){
						m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(x != null){
						x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(n != null){
						n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					
					log.row = 5;
					lastShip3 = log;
					
					row3Gap = platformGap + GapRange();
				}
			}
			
		} else {
			
			if(direction == 1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = -1;
				position.y = row3Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				log.row = 5;
				lastShip3 = log;
				
				row3Gap = platformGap + GapRange();
			}
			if(direction == -1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = 1;
				position.y = row3Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				if(log.flipped){
					log.transform.Rotate(0, 0, 180);
				}
				
				Molasses m = log.GetComponentInChildren<Molasses>();
				ExtraLife x = log.GetComponentInChildren<ExtraLife>();
				Multiplier n = log.GetComponentInChildren<Multiplier>();
				if(m != null){
					m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(x != null){
					x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(n != null){
					n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				
				log.row = 5;
				lastShip3 = log;
				
				
				row3Gap = platformGap + GapRange();
			}
			
		}
	}

	/// <summary>
	/// Row 4 travels against direction, like row 2. It starts from lastShip4 set in Start, and new
	/// platforms are placed against the last one's edge exactly row4Gap apart.
	/// </summary>
	void CreateRow4(){
		if(lastShip4 != null){
			if(direction == 1){
				// With direction 1 the row moves left, so new platforms appear on the right once
				// the last one has cleared 1 - row4Gap.
				if(lastShip4.gameObject.transform.position.x + (lastShip4.renderer.bounds.size.x*0.5f) < 1f - row4Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip4.gameObject.transform.position.x + (lastShip4.renderer.bounds.size.x*0.5f) + row4Gap + (log.renderer.bounds.size.x*0.5f);
					position.y = row4Y;
					log.transform.position = position;
					log.direction = direction*(-1);
					log.rowSpeed = row4Speed;
					if(log.flipped){
						log.transform.Rotate(0f, 0f, 180f);
					}
					
					Molasses m = log.GetComponentInChildren<Molasses>();
					ExtraLife x = log.GetComponentInChildren<ExtraLife>();
					Multiplier n = log.GetComponentInChildren<Multiplier>();
					if(m != null){
						m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(x != null){
						x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(n != null){
						n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					
					log.row = 4;
					lastShip4 = log;
					
					row4Gap = platformGap + GapRange();
				}
			}
			if(direction == -1){
				// With direction -1 the row moves right and grows leftward from the last platform.
				if(lastShip4.gameObject.transform.position.x - lastShip4.renderer.bounds.size.x > -1f + row4Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip4.gameObject.transform.position.x - (lastShip4.renderer.bounds.size.x*0.5f) - row4Gap - (log.renderer.bounds.size.x*0.5f);
					position.y = row4Y;
					log.transform.position = position;
					log.direction = direction*(-1);
					log.rowSpeed = row4Speed;
					log.row = 4;
					lastShip4 = log;
					
					row4Gap = platformGap + GapRange();
				}
			}
			
		} else {
			
			// This edge start is only reached when lastShip4 is null; it puts the first platform
			// at whichever side the row moves away from.
			if(direction == 1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = 1;
				position.y = row4Y;
				log.transform.position = position;
				log.direction = direction*(-1);
				log.rowSpeed = row4Speed;
				if(log.flipped){
					log.transform.Rotate(0, 0, 180);
				}

				Molasses m = log.GetComponentInChildren<Molasses>();
				ExtraLife x = log.GetComponentInChildren<ExtraLife>();
				Multiplier n = log.GetComponentInChildren<Multiplier>();
				if(m != null){
					m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(x != null){
					x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(n != null){
					n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				
				log.row = 4;
				lastShip4 = log;
				
				row4Gap = platformGap + GapRange();
			}
			if(direction == -1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = -1;
				position.y = row4Y;
				log.transform.position = position;
				log.direction = direction*(-1);
				log.rowSpeed = row4Speed;
				log.row = 4;
				lastShip4 = log;
				
				row4Gap = platformGap + GapRange();
			}
			
		}
	}
	
	/// <summary>
	/// Row 5 travels with direction, like row 3, starting from lastShip5 placed in Start.
	/// </summary>
	void CreateRow5(){
		if(lastShip5 != null){
			if(direction == 1){
				// Moving right, a new platform is placed once the last one's left edge is past -1
				// + row5Gap; with the last at -0.5, width 0.4 and gap 0.2, -0.7 > -0.8 passes.
				if(lastShip5.gameObject.transform.position.x - (lastShip5.renderer.bounds.size.x*0.5f) > -1f + row5Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip5.gameObject.transform.position.x - (lastShip5.renderer.bounds.size.x*0.5f) - row5Gap - (log.renderer.bounds.size.x*0.5f);
					position.y = row5Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					log.row = 5;
					lastShip5 = log;
					
					row5Gap = platformGap + GapRange();
				}
			}
			if(direction == -1){
				if(lastShip5.gameObject.transform.position.x + lastShip5.renderer.bounds.size.x < 1f - row5Gap){
					Log log = generatePlatform();
					Vector3 position = log.transform.position;
					position.x = lastShip5.gameObject.transform.position.x + (lastShip5.renderer.bounds.size.x*0.5f) + row5Gap + (log.renderer.bounds.size.x*0.5f);
					position.y = row5Y;
					log.transform.position = position;
					log.direction = direction;
					log.rowSpeed = row5Speed;
					if(log.flipped){
						log.transform.Rotate(0f, 0f, 180f);
					}
					
					Molasses m = log.GetComponentInChildren<Molasses>();
					ExtraLife x = log.GetComponentInChildren<ExtraLife>();
					Multiplier n = log.GetComponentInChildren<Multiplier>();
					if(m != null){
						m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(x != null){
						x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					if(n != null){
						n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
					}
					
					log.row = 5;
					lastShip5 = log;
					
					row5Gap = platformGap + GapRange();
				}
			}
			
		} else {
			
			// Used only when lastShip5 is null: the row restarts at x -1 or 1 depending on
			// direction.
			if(direction == 1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = -1;
				position.y = row5Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				log.row = 5;
				lastShip5 = log;
				
				row5Gap = platformGap + GapRange();
			}
			if(direction == -1){
				Log log = generatePlatform();
				Vector3 position = log.transform.position;
				position.x = 1;
				position.y = row5Y;
				log.transform.position = position;
				log.direction = direction;
				log.rowSpeed = row5Speed;
				if(log.flipped){
					log.transform.Rotate(0, 0, 180);
				}
				
				Molasses m = log.GetComponentInChildren<Molasses>();
				ExtraLife x = log.GetComponentInChildren<ExtraLife>();
				Multiplier n = log.GetComponentInChildren<Multiplier>();
				if(m != null){
					m.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(x != null){
					x.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				if(n != null){
					n.transform.localRotation = Quaternion.Inverse(log.transform.rotation);
				}
				
				log.row = 5;
				lastShip5 = log;
				
				row5Gap = platformGap + GapRange();
			}
			
		}
	}

	/// <summary>
	/// Adds amt to all five counters; a negative amt lowers them.
	/// </summary>
	public void AddDelay(int amt){
		spawnAmountRow5 += amt;
		spawnAmountRow1 += amt;
		spawnAmountRow2 += amt;
		spawnAmountRow3 += amt;
		spawnAmountRow4 += amt;
	}
}
