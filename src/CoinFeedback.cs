/*
 * Pops a floating score label. AnimateCoin raises it by 0.1 while growing it from zero to full
 * size in 0.5 s, and AnimateDock only grows it, over 0.8 s. Both end in ResetFeedback, which hides
 * the label again at zero scale.
 */
using UnityEngine;
using System.Collections;

public class CoinFeedback : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		transform.localScale = new Vector3(0f, 0f, 1f);
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void kill () {
		
	}

	public void AnimateCoin() {
		
		Hashtable move = new Hashtable();
		move.Add ("y", transform.position.y + 0.1f);
		move.Add ("time", 0.5f);
		iTween.MoveTo (gameObject, move);

		Hashtable ht = new Hashtable();
		ht.Add ("time", 0.5f);
		ht.Add ("delay", 0);
		ht.Add ("x", 1.0f);
		ht.Add ("onComplete", "ResetFeedback");
		ht.Add ("y", 1.0f);
		iTween.ScaleTo (gameObject, ht);

	}

	public void ResetFeedback ()
	{
		transform.localScale = new Vector3(0f, 0f, 1f);
		Vector3 temp_pos = transform.position;
		// Lowers the label by the 0.1 that AnimateCoin added, so the next rise starts from the
		// same height.
		temp_pos.y = transform.position.y - 0.1f;
		transform.position = temp_pos;
	}

	public void AnimateDock(){
		Hashtable ht = new Hashtable();
		ht.Add ("time",0.8f);
		ht.Add ("delay",0.0);
		ht.Add ("x",1.0f);
		ht.Add ("onComplete","ResetFeedback");
		ht.Add ("y",1.0f);
		iTween.ScaleTo (gameObject, ht);
	}
	
}
