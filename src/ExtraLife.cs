using UnityEngine;
using System.Collections;

public class ExtraLife : MonoBehaviour {

	private bool isDead;

	// Use this for initialization
	void Start () {
	
		isDead = false;

		// Starts the pulse. finished2 and finished chain through iTween onComplete, scaling
		// between 0.75 and 1.1 over 1.2 s each way, with no end.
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
			// The flight tween's onComplete sets isDead, and the object is destroyed on the next
			// Update.
			Destroy(gameObject);
		}
	}

	void FixedUpdate () {

		// Turns 2 degrees per physics step, so the spin follows the fixed timestep rather than
		// frame rate.
		transform.Rotate(new Vector3(0, 0, 2));
	
	}

	void finished()
	{
		Hashtable cookieOption = new Hashtable();
		cookieOption.Add("x", 1.1f);
		cookieOption.Add("y", 1.1f);

		cookieOption.Add("time", 1.2f);
		cookieOption.Add("easeType", iTween.EaseType.easeInOutSine);

		cookieOption.Add("onComplete", "finished2");
		
		iTween.ScaleTo(gameObject, cookieOption);
	}

	void finished2()
	{
		Hashtable cookieOption = new Hashtable();
		cookieOption.Add("x", 0.75f);
		cookieOption.Add("y", 0.75f);
		
		cookieOption.Add("time", 1.2f);
		cookieOption.Add("easeType", iTween.EaseType.easeInOutSine);
		
		cookieOption.Add("onComplete", "finished");
		
		iTween.ScaleTo(gameObject, cookieOption);
	}

	public void GotLife()
	{
		// The disabled collider cannot trigger a second pickup. Unparenting keeps the parent's
		// movement out of the flight to the counter.
		gameObject.collider.enabled = false;
		
		gameObject.transform.parent = null;
		
		Hashtable cookieOption = new Hashtable();
		cookieOption.Add("x", 0.01592962f);
		cookieOption.Add("y", 0.8033324f);
		
		cookieOption.Add("time", 0.3f);
		cookieOption.Add("easeType", iTween.EaseType.easeInSine);

		cookieOption.Add("onComplete", "finishedKill");
		
		iTween.MoveTo(gameObject, cookieOption);

		StartCoroutine(Confetti());
	}

	private IEnumerator Confetti(){

		// Particles fire at 0.25 s, just before the 0.3 s flight ends.
		yield return new WaitForSeconds(0.25f);
		
		GameObject.Find("Particles Extra Life").GetComponent<LifeParticles>().EmitLife();
	}
}
