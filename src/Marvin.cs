/*
 * Keeps this sprite's x matched to the Player object's x every frame while its renderer is on.
 * disable and enable hide or show it and stop or play its tk2d animation.
 */
using UnityEngine;

public class Marvin : MonoBehaviour {
	
	private Player p;
	private Vector3 pos;
	
	void Start () {
		p = GameObject.Find("Player").GetComponent<Player>();
	}
	
	void Update () {
	
		
		if(renderer.enabled) {
			pos = transform.position;
			
			pos.x = (p.transform.position.x) ;
			
			transform.position  = pos;
		}
		
	}
	
	public void disable() {
		renderer.enabled = false;
		GetComponent<tk2dAnimatedSprite>().Stop();
	}
	public void enable() {
		renderer.enabled = true;
		GetComponent<tk2dAnimatedSprite>().Play();
	}

	
}
