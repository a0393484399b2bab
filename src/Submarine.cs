/*
 * Moves one submarine platform through a timed cycle of warning, diving, staying submerged and
 * resurfacing, tracked by the integer state together with iTween scale pulses and tk2d clip
 * completions. Update starts the warning and the dive on timers measured from spawnTime. The
 * animation-complete callback marks the submerged and resurfaced moments. The iTween onComplete
 * chain up, down, up2, reset sets state back to 0 so the dive can fire. A golden submarine dives
 * sooner, stays under longer, and pays out pooled coins to a riding player.
 */
using UnityEngine;
using System.Collections;

public class Submarine : MonoBehaviour {
	
	public tk2dAnimatedSprite anim;
	public bool isGolden;
	public GameObject CoinPrefab;
	
	private bool isDiving = false;
	private float spawnTime;
	private float surfaceTime;
	private float diveDelay;
	private float surfaceDelay;
	/// <summary>
	/// State values: 3 waiting on the surface, 4 warning pulse running, 0 ready to dive, 1 diving,
	/// 2 submerged and waiting to resurface.
	/// </summary>
	private int state;
	private float coinTime = 0;
	
	private CoinPool cp;
	
	// Use this for initialization
	void Start () {
		cp = GameObject.Find("CoinPool").GetComponent<CoinPool>();
		state = 3;
		anim.animationCompleteDelegate = this.AnimCompleteDelegate;
		spawnTime = Time.time;
		// -1 means not submerged; Update's resurface branch only runs while surfaceTime holds a
		// real timestamp.
		surfaceTime = -1;
		
		renderer.enabled = false;
		
		if(isGolden){
			diveDelay = Random.Range(2.5f, 3.5f);
			surfaceDelay = Random.Range(1.5f, 2.5f);
		}
		else{
			diveDelay = Random.Range(3.5f, 4.5f);
			surfaceDelay = Random.Range(0.5f, 1.5f);
		}
	}
	
	void AnimCompleteDelegate(tk2dAnimatedSprite anim, int clipId){
		// Only clip ids 4 and 5 count as a finished dive: any Player on the submarine or its
		// children is killed, and the resurface timer starts.
		if(clipId == 4 || clipId == 5){
			Player p = GetComponentInChildren<Player>();
			if(p != null){
				p.KillPlayer();
			}
			surfaceTime = Time.time;
			
			tag = "Submerged";
			state = 2;
		}
		else if(clipId == 1 || clipId == 2){
			spawnTime = Time.time;
			state = 3;
		}
	}
	
	void up(){
		Hashtable htZoom = new Hashtable();
		htZoom.Add("x", 1.0f);
		htZoom.Add("y", 1.0f);
		htZoom.Add("onComplete", "down");
		htZoom.Add("time", 0.3f);
		htZoom.Add("easeType", iTween.EaseType.easeInOutSine);
		iTween.ScaleTo(gameObject, htZoom);
		state = 0;
	}
	
	void up2(){
		Hashtable htZoom = new Hashtable();
		htZoom.Add("x", 1.0f);
		htZoom.Add("y", 1.0f);
		htZoom.Add("onComplete", "reset");
		htZoom.Add("time", 0.3f);
		htZoom.Add("easeType", iTween.EaseType.easeInOutSine);
		iTween.ScaleTo(gameObject, htZoom);
	}
	
	void reset(){
		state = 0;
	}
	
	void down(){
		Hashtable htZoom = new Hashtable();
		htZoom.Add("x", 0.95f);
		htZoom.Add("y", 0.95f);
		htZoom.Add("onComplete", "up2");
		htZoom.Add("time", 0.3f);
		htZoom.Add("easeType", iTween.EaseType.easeInOutSine);
		iTween.ScaleTo(gameObject, htZoom);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.time > spawnTime + diveDelay && state == 0){
			GetComponent<MeshRenderer>().enabled = false;
			if(!isGolden){
				anim.Play("submarine2");
			}
			else{
				anim.Play("GoldDive2");
			}
			Hashtable htScale = new Hashtable();
			htScale.Add("x", 0.87f);
			htScale.Add("y", 0.87f);
			htScale.Add("time", 0.3f);
			htScale.Add("easeType", iTween.EaseType.easeInOutSine);
			iTween.ScaleTo(gameObject, htScale);
			state = 1;
		}
		else if(surfaceTime > -1){
			if(Time.time > surfaceTime + surfaceDelay && state == 2){
				surfaceTime = -1;
				tag = "Platform";
				
				if(!isGolden){
					anim.Play("surface");
				}
				else{
					anim.Play("GoldSurface");
				}
				Hashtable h = new Hashtable();
				h.Add("x", 1.0f);
				h.Add("y", 1.0f);
				h.Add("time", 0.3f);
				h.Add("easeType", iTween.EaseType.easeInOutSine);
				iTween.ScaleTo(gameObject, h);
			}
		}
		else if(state == 3 && Mathf.Abs(Time.time - (spawnTime + diveDelay)) < 1.5f){
			if(!isGolden){
				anim.Play("submarine1");
			}
			else{
				anim.Play("GoldDive1");
			}
			state = 4;
			
			Hashtable htZoom = new Hashtable();
			htZoom.Add("x", 0.9f);
			htZoom.Add("y", 0.9f);
			htZoom.Add("onComplete", "up");
			htZoom.Add("time", 0.3f);
			htZoom.Add("easeType", iTween.EaseType.easeInOutSine);
			iTween.ScaleTo(gameObject, htZoom);
		}
		
		if(tag == "Platform" && isGolden){
			Player p = GetComponentInChildren<Player>();
			// While a golden submarine is tagged Platform, it gives a coin at the rider's position
			// at most every 0.4 s.
			if(p != null && Time.time > coinTime){
				GameObject c = cp.getCoin(3);
				c.GetComponent<Coin>().isSub = true;
				c.GetComponent<Coin>().SetLifetime(5);
				c.GetComponent<Coin>().ActivateCoin(5);
				c.transform.position = new Vector3(p.transform.position.x, p.transform.position.y, p.transform.position.z);
				coinTime = Time.time + 0.4f;
			}
		}
	}
}
