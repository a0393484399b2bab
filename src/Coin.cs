/*
 * Runs the life of one pooled coin. CoinManager resets and activates it; ActivateCoin grows it to
 * full size, and In then either collects it at once, if the player touched it while it was
 * growing, or starts a pulse that finished2 and finished pass back and forth. A player trigger
 * after that collects it and adds its Value through GameManager; otherwise Update shrinks it away
 * after lifeTime seconds. Both paths end in finishedKill, which resets the coin and queues it back
 * into CoinPool under its Value.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {
	
	public bool isDead;
	public bool isActive;
	
	public GameManager gm;
	public GameObject feedbackPrefab;
	public GameObject coinBlastPrefab;
	private GameObject feedback;
	private GameObject coinBlast;
	
	public tk2dAnimatedSprite anim; //The skeletal animation
	public AudioClip away;
	public int Value;
	
	private bool coinHit;
	public bool coinIn;
	public bool molassesCoin;
	private float startTime;
	private int lastPlayedTime;
	private int interval;
	private bool killing;
	private bool willGoAwaySoon;

	public bool isSub;

	private int lifeTime;
	
	private Player player;
	private CoinPool cp;
	// Use this for initialization
	void Start () {
		// Every coin listens to the same message, so one broadcast returns all the coins in play
		// to the pool.
		Messenger.AddListener<bool>( "Coin: Deactivate", OnDeactivate );	
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		player = GameObject.Find("Player").GetComponent<Player>();
		cp = GameObject.Find("CoinPool").GetComponent<CoinPool>();
		
		//Coin Declared
		if(feedback == null) {
			// The feedback and blast objects are made once per coin and kept as children, so
			// reusing the coin from the pool does not instantiate them again.
			feedback = (GameObject)Instantiate(feedbackPrefab);
			feedback.transform.position = new Vector3(transform.position.x, transform.position.y,0);
			feedback.transform.parent = transform;
		}
		if(coinBlast == null) {
			coinBlast = (GameObject)Instantiate(coinBlastPrefab);
			coinBlast.transform.position = new Vector3(transform.position.x, transform.position.y,coinBlast.transform.position.z);
			coinBlast.transform.parent = transform;
		}

		coinIn = false;
		coinHit = false;
		startTime = Time.time;
		interval = UnityEngine.Random.Range(5,10);
		killing = false;
		willGoAwaySoon = false;

		foreach ( tk2dAnimatedSprite anim in transform.GetComponentsInChildren<tk2dAnimatedSprite>()) {
			anim.Stop();
		
		}

		foreach ( ParticleSystem particle in transform.GetComponentsInChildren<ParticleSystem>()) {
			particle.Stop();
			
		}

		foreach ( ParticleEmitter particle in transform.GetComponentsInChildren<ParticleEmitter>()) {
			particle.emit = false;
		}
		// Starts at zero scale, hidden until ActivateCoin grows it.
		transform.localScale = new Vector3(0f, 0f, 1f);
	}

	public void ActivateCoin (int time) {
		coinHit = false;
		gameObject.collider.enabled = true;
		startTime = Time.time;
		// An int Range with upper bound 10 gives 5 to 9 seconds, the period of the shimmer check
		// in Update.
		interval = UnityEngine.Random.Range(5,10);
		coinIn = false;
		killing = false;
		lifeTime = time;
		willGoAwaySoon = false;
				
		Hashtable ht = new Hashtable();
		ht.Add("x",1.0f);
		ht.Add("y",1.0f);
		ht.Add ("time",0.3f);
		ht.Add("onComplete","In");
		iTween.ScaleTo(gameObject,ht);

		// Re-parents the feedback, since a collection detaches it to leave the score text where
		// the coin was picked up.
		feedback.transform.position = new Vector3(transform.position.x, transform.position.y,0);
		feedback.transform.parent = gameObject.transform;


		foreach ( tk2dAnimatedSprite anim in transform.GetComponentsInChildren<tk2dAnimatedSprite>()) {
			anim.Play();
			
		}
		
		foreach ( ParticleSystem particle in transform.GetComponentsInChildren<ParticleSystem>()) {
			particle.Stop();
			
		}
		isActive = true;

	}

	public void ResetCoin () {
		isActive = false;
		coinIn = false;
		coinHit = false;
		molassesCoin = false;
		// Parks the coin at x = 2.0 and zero scale. The flags cleared here include molassesCoin,
		// so callers set it after ResetCoin.
		transform.position = new Vector3(2.0f, transform.position.y, transform.position.z);
		isSub = false;
		foreach ( ParticleEmitter particle in transform.GetComponentsInChildren<ParticleEmitter>()) {
			particle.emit = false;
		}

		foreach ( tk2dAnimatedSprite anim in transform.GetComponentsInChildren<tk2dAnimatedSprite>()) {
			anim.Stop();
			
		}

		transform.localScale = new Vector3(0f, 0f, 1f);
	}

	/// <summary>
	/// Must reset before pooling so a reused coin does not keep its old flags or scale. A coin
	/// already in the pool is not queued again.
	/// </summary>
	private void DeactivateCoin () {
		if(!isActive)
			return;
		ResetCoin();
		cp.AddToPool( Value, gameObject );
	}

	private void OnDeactivate( bool tf ) {
		DeactivateCoin ();
	}

	private void In() {
		//Kill immediately if a coin has been in contact with a player collider
		if(coinHit) {
			gameObject.collider.enabled = false;
			
			foreach ( ParticleEmitter particle in transform.GetComponentsInChildren<ParticleEmitter>()) {
				particle.emit = true;
			}
			coinBlast.particleEmitter.Emit();
			feedback.GetComponent<CoinFeedback>().AnimateCoin();
			Hashtable ht = new Hashtable();
			ht.Add("x",0.4864476f);
			ht.Add("y",0.8026574f);
			ht.Add ("time",0.4f);
			ht.Add ("easeType",iTween.EaseType.easeInSine);
			ht.Add("onComplete","finishedKill");
			iTween.MoveTo(gameObject,ht);
			//Instant
			gm.GetComponent<GameManager>().addCoins(Value, isSub);
		}		
		
		coinIn = true;
		gameObject.collider.enabled = !coinHit;
		finished2 ();
	}
	public void SetLifetime(int amt){
		lifeTime =amt;		
	}

	private void finished () {
		if(!killing) {
			
			//Get Seconds to check how close coin time is nearing to lifetime
			float duration = 1.3f;
			float delay = UnityEngine.Random.Range(0f, 0.2f);
			// In the last 3.5 seconds of life, the pulse speeds up to 0.4 s halves with no random
			// delay.
			if(willGoAwaySoon) {
				duration = 0.4f;
				delay = 0f;
			}
		
			coinIn = true;
			Hashtable ht = new Hashtable();
			ht.Add("x",1.0f);
			ht.Add("y",1.0f);
			ht.Add ("time",duration);
			ht.Add ("delay",delay);
			ht.Add("name","CoinPulse");
			ht.Add ("easeType",iTween.EaseType.easeInOutSine);
			ht.Add("onComplete","finished2");
			iTween.ScaleTo(gameObject,ht);
		}
	}

	
	/// <summary>
	/// Shrinks to 0.8 and hands off to finished, which grows back to 1 and hands back here. The
	/// loop ends at the next completed half once killing is set.
	/// </summary>
	private void finished2 () {
		if(!killing) {
			
			//Get Seconds to check how close coin time is nearing to lifetime
			float duration = 1.3f;
			float delay = UnityEngine.Random.Range(0f, 0.2f);
			if(willGoAwaySoon) {
				duration = 0.4f;
				delay = 0f;
			}
		
			coinIn = true;
			Hashtable ht = new Hashtable();
			ht.Add("x",0.8f);
			ht.Add("y",0.8f);
			ht.Add ("time",duration);
			ht.Add("name","CoinPulse");
			ht.Add ("delay",delay);
			ht.Add ("easeType",iTween.EaseType.easeInOutSine);
			ht.Add("onComplete","finished");
			iTween.ScaleTo(gameObject,ht);
		}
	}

	private void finishedKill () {
				
		DeactivateCoin();
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive) {
			// Lifetime is measured from ActivateCoin's startTime. Example: lifeTime 12 marks the
			// coin as going away soon after 8.5 s and starts the 0.7 s shrink-away after 12 s;
			// killing keeps this branch from firing again.
			if(Time.time - startTime > lifeTime && !killing) {
				killing = true;
				gameObject.collider.enabled = false;
				gameObject.audio.PlayOneShot(away,0.7f);

				Hashtable ht = new Hashtable();
				ht.Add("x",0f);
				ht.Add("y",0f);
				ht.Add ("time",0.7f);
				ht.Add("onComplete","finishedKill");
				iTween.ScaleTo(gameObject, ht);
			} else if(Time.time - startTime > lifeTime - 3.5f) {
				willGoAwaySoon = true;
			}

			// Molasses coins also vanish when the player dies.
			if(molassesCoin && !killing && player != null) {
				if(player.isDead) {
					killing = true;

					gameObject.collider.enabled = false;
					gameObject.audio.PlayOneShot(away,0.7f);
					Hashtable ht = new Hashtable();
					ht.Add("x",0f);
					ht.Add("y",0f);
					ht.Add ("time",0.7f);
					ht.Add("onComplete","finishedKill");
					iTween.ScaleTo(gameObject, ht);
				}

			}else if(Mathf.FloorToInt(Time.time % interval) == 0 && anim.isPlaying() == false && lastPlayedTime != Mathf.FloorToInt(Time.time)) {
				if(Value == 1)
					anim.Play("shimmer");
				else if(Value == 2)
					anim.Play("shimmer2");
				else if(Value == 3)
					anim.Play("shimmer3");
				lastPlayedTime = Mathf.FloorToInt(Time.time);
			}


		}

	}

	
	public void OnTriggerEnter(Collider collider) {
		
		if(collider.tag == "Player") {
			if(coinIn) {

				gameObject.collider.enabled = false;
				// The score text shows Value times 100; for example, Value 2 gives "+ 200".
				// Detaching the feedback lets it animate in place while the coin flies off.
				feedback.GetComponent<tk2dTextMesh>().text = "+ " + (Value*100).ToString();
				feedback.GetComponent<tk2dTextMesh>().Commit();
				feedback.transform.parent = null;
				feedback.GetComponent<CoinFeedback>().AnimateCoin();

				foreach ( ParticleEmitter particle in transform.GetComponentsInChildren<ParticleEmitter>()) {
					particle.emit = true;
				}
				coinBlast.particleEmitter.Emit();
				// Flies to a fixed world point over 0.4 s, after which finishedKill returns the
				// coin to the pool.
				Hashtable ht = new Hashtable();
				ht.Add("x",0.4864476f);
				ht.Add("y",0.8026574f);
				ht.Add ("time",0.4f);
				ht.Add ("easeType",iTween.EaseType.easeInSine);
				ht.Add("onComplete","finishedKill");
				iTween.MoveTo(gameObject,ht);
				//Instant
				gm.GetComponent<GameManager>().addCoins(Value, isSub);
			
			} else {
				coinHit = true;
			}
		}
	}
}
