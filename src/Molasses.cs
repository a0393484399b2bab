/*
 * A pickup that pulses between scale 0.75 and 1.1. Each 1.2 s ScaleTo names the other as its
 * onComplete, so the loop runs until GotMolasses flies it to a fixed spot, and then it destroys
 * itself.
 */
using UnityEngine;
using System.Collections;

public class Molasses : MonoBehaviour {

	private bool isDead;
	
	void Start () {
		isDead = false;
		
		finished2();
	}
	
	/// <summary>
	/// iTween calls this when the move finishes; Update does the Destroy on the following frame.
	/// </summary>
	void finishedKill() {
		
		isDead = true;
	}
	
	void Update () {
		if(isDead) {
			Destroy(gameObject);
		}
	}
	
	void FixedUpdate() {
		
	}
	
	private void finished() {
		Hashtable ht = new Hashtable();
		ht.Add("x",1.1f);
		ht.Add("y",1.1f);
		ht.Add("time",1.2f);
		ht.Add("easeType",iTween.EaseType.easeInOutSine);
		ht.Add("onComplete","finished2");
		
		iTween.ScaleTo(gameObject,ht);
	}
	
	private void finished2() {
		Hashtable ht = new Hashtable();
		ht.Add("x",0.75f);
		ht.Add("y",0.75f);
		ht.Add("time",1.2f);
		ht.Add("easeType",iTween.EaseType.easeInOutSine);
		ht.Add("onComplete","finished");
		
		iTween.ScaleTo(gameObject,ht);
	}
	
	public void GotMolasses() {
		// Turned off first so the pickup stops taking part in collisions during the 0.3 s flight.
		gameObject.collider.enabled = false;
		Hashtable ht = new Hashtable();
		ht.Add("x",-0.4774500f);
		ht.Add("y",0.8033324f);
		ht.Add("time",0.3f);
		ht.Add("easeType",iTween.EaseType.easeInSine);
		ht.Add("onComplete","finishedKill");
		
		iTween.MoveTo(gameObject,ht);
			
	}
}
