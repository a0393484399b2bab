/*
 * A pickup that pulses between scale 0.75 and 1.1, the two 1.2 s ScaleTo calls triggering each
 * other through onComplete. When collected, GotMultiplier flies it to one of five dock slots, and
 * it destroys itself the frame after arriving. The slot x values match MultiplierParticles'
 * EmitDock positions.
 */
using UnityEngine;
using System.Collections;

public class Multiplier : MonoBehaviour {

	private bool isDead;
	public float factor;
	
	void Start () {
		isDead = false;
		
		finished2();
	}
	
	/// <summary>
	/// Called by iTween when the dock move ends; Update then destroys the object.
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
	
	/// <summary>
	/// Docks 1 to 4 pick their own x. Any other value, including 0 or negatives, falls through to
	/// the fifth slot at 0.58931255.
	/// </summary>
	public void GotMultiplier(int dock) {
		gameObject.collider.enabled = false;
		// Detached so a moving parent cannot carry it off course during the 0.3 s world-space
		// move.
		gameObject.transform.parent  = null;
		float x;
		if(dock == 1) {
			x = -0.6201821f;
		} else if (dock == 2) {
			x = -0.3053862f;
		} else if (dock == 3) {
			x = -0.01092835f;
		} else if (dock == 4) {
			x = 0.2910796f;
		} else {
			x = 0.58931255f;
		}
		Hashtable ht = new Hashtable();
		ht.Add("x",x);
		ht.Add("y",0.8033324f);
		ht.Add("time",0.3f);
		ht.Add("easeType",iTween.EaseType.easeInSine);
		ht.Add("onComplete","finishedKill");
		
		iTween.MoveTo(gameObject,ht);
			
	}
}
