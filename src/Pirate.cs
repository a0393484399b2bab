using UnityEngine;
using System.Collections;

/// <summary>
/// The pirate waiting at a dock. He stands idle at his place, jumps impatiently while his dock has
/// under 5 seconds left, and after a delivery walks a short way back and returns to his place.
/// </summary>
public class Pirate : MonoBehaviour {
	
	private tk2dAnimatedSprite anim;
	private Vector3 place;
	private bool jumping;
	private bool walking;
	private int jumpFrame;
	
	// How far up he walks after a delivery and how long each way takes.
	private float walkDistance = 0.05f;
	private float walkTime = 0.4f;
	
	void Awake () {
		anim = GetComponent<tk2dAnimatedSprite>();
		place = transform.position;
	}
	
	public void StartPirates() {
		jumping = false;
		transform.position = place;
		anim.Play("idle");
	}
	
	// Called every frame of the dock's last 5 seconds, so only the first call starts the jump.
	public void StartJump() {
		jumpFrame = Time.frameCount;
		if(!jumping) {
			jumping = true;
			anim.Play("jump");
		}
	}
	
	// A frame without a StartJump call (the dock's time renewed, the game left) ends the jump.
	void Update () {
		if(jumping && Time.frameCount > jumpFrame + 1) {
			ResetJump();
		}
	}
	
	public void ResetJump() {
		jumping = false;
		if(!walking) {
			transform.position = place;
			anim.Play("idle");
		}
	}
	
	public void WalkBack() {
		jumping = false;
		walking = true;
		anim.Play("walk");
		WalkTo(place.y + walkDistance, "WalkHome");
	}
	
	// One leg of the walk, straight up or down at his place's x to y; then calls the named method.
	private void WalkTo(float y, string then) {
		Hashtable ht = new Hashtable();
		ht.Add("x", place.x);
		ht.Add("y", y);
		ht.Add("time", walkTime);
		ht.Add("easetype", iTween.EaseType.linear);
		ht.Add("oncomplete", then);
		iTween.MoveTo(gameObject, ht);
	}
	
	/*ITWEEN CALLBACKS*/
	private void WalkHome() {
		WalkTo(place.y, "Arrived");
	}
	
	// A jump started during the walk keeps playing.
	private void Arrived() {
		walking = false;
		if(!jumping) {
			anim.Play("idle");
		}
	}
}
