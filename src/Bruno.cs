/*
 * Walks the object back and forth without end: Start launches WalkRight, which tweens x to 0.075
 * over 7 seconds, and WalkLeft tweens x to -0.1 the same way. Each one flips the object 180
 * degrees, pauses 1 second and starts the other. While moving, the object's own renderer is hidden
 * and the tk2dAnimatedSprite found by GetComponentInChildren is shown; while standing, it is the
 * other way round.
 */
using UnityEngine;
using System.Collections;

public class Bruno : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(WalkRight());
	}


	/*IENUMERATORS FOR BACKGROUND*/
	IEnumerator WalkRight() {
	
		gameObject.renderer.enabled = false;
		gameObject.GetComponentInChildren<tk2dAnimatedSprite> ().renderer.enabled =  true;

		Hashtable ht = new Hashtable();
		ht.Add("x",0.075f);
		ht.Add("time",7.0f);
		ht.Add("easeType",iTween.EaseType.linear);
		iTween.MoveTo(gameObject,ht);
		
		// The wait matches the tween's 7 seconds, so the swap back to the still renderer happens
		// on arrival.
		yield return new WaitForSeconds(7.0f); 
		gameObject.renderer.enabled = true;
		gameObject.GetComponentInChildren<tk2dAnimatedSprite> ().renderer.enabled = false;
		transform.Rotate (0,0,-180);
		yield return new WaitForSeconds(1.0f);
		StartCoroutine (WalkLeft ());
	}
	
	IEnumerator WalkLeft() {
		
		gameObject.renderer.enabled = false;
		gameObject.GetComponentInChildren<tk2dAnimatedSprite> ().renderer.enabled =  true;

		Hashtable ht = new Hashtable();
		ht.Add("x",-0.1f);
		ht.Add("time",7.0f);
		ht.Add("easeType",iTween.EaseType.linear);
		iTween.MoveTo(gameObject,ht);
		
		yield return new WaitForSeconds(7.0f); 
		gameObject.renderer.enabled = true;
		gameObject.GetComponentInChildren<tk2dAnimatedSprite> ().renderer.enabled = false;
		transform.Rotate (0,0,-180);
		yield return new WaitForSeconds(1.0f);
		StartCoroutine (WalkRight ());
	}
	// Update is called once per frame
	void Update () {
	
	}
}
