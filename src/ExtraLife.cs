/*
 * Animates an extra-life pickup. It spins on every physics step and pulses between scale 0.75 and
 * 1.1, because finished and finished2 each start the other through iTween's onComplete. GotLife
 * detaches it, tweens it to a fixed point and fires particles after 0.25 seconds. When the move
 * ends, finishedKill sets a flag that Update uses to destroy the object.
 */
using UnityEngine;
using System.Collections;

public class ExtraLife : MonoBehaviour {

	private bool isDead;

	// Use this for initialization
	void Start () {
	
		isDead = false;

		finished2();
	}

	void finishedKill()
	{
		isDead = true;
	}

	// Update is called once per frame
	void Update () {
	
		if(isDead)
		{
			Destroy(gameObject);
		}
	}

	void FixedUpdate () {

		transform.Rotate(new Vector3(0, 0, 2));
	
	}

	void finished()
	{
		Hashtable args = new Hashtable();
		args.Add("x", 1.1f);
		args.Add("y", 1.1f);

		args.Add("time", 1.2f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);

		args.Add("onComplete", "finished2");
		
		iTween.ScaleTo(gameObject, args);
	}

	void finished2()
	{
		Hashtable args = new Hashtable();
		args.Add("x", 0.75f);
		args.Add("y", 0.75f);
		
		args.Add("time", 1.2f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		
		args.Add("onComplete", "finished");
		
		iTween.ScaleTo(gameObject, args);
	}

	public void GotLife()
	{
		// Turning the collider off first stops further collisions while the pickup flies to its
		// target point.
		gameObject.collider.enabled = false;
		
		gameObject.transform.parent = null;
		
		Hashtable args = new Hashtable();
		args.Add("x", 0.01592962f);
		args.Add("y", 0.8033324f);
		
		args.Add("time", 0.3f);
		args.Add("easeType", iTween.EaseType.easeInSine);

		args.Add("onComplete", "finishedKill");
		
		iTween.MoveTo(gameObject, args);

		StartCoroutine(Confetti());
	}

	private IEnumerator Confetti(){

		yield return new WaitForSeconds(0.25f);
		
		GameObject.Find("Particles Extra Life").GetComponent<LifeParticles>().EmitLife();
	}
}
