/*
 * Shows an instruction panel when the scene starts, unless the GameManager's getInstructions
 * returns 1. In that case the panel and its button are hidden and the object destroyed. Otherwise
 * the panel fades to full alpha with its children, scales up from zero and drops in from 0.1 above
 * its position. finished and finished2 pulse the button between scale 1.0 and 0.94, and each
 * starts the other on completion.
 */
using UnityEngine;
using System.Collections;

public class Instructions : MonoBehaviour {
	
	public GameObject button;
	public AudioClip buttonSound;
	public GameObject gm;

	// Use this for initialization
	void Start () {
		
		if(gm.GetComponent<GameManager>().getInstructions() == 1)
		{
			// Renderers are hidden first because Destroy takes effect only at the end of the
			// frame.
			this.gameObject.renderer.enabled = false;
			button.renderer.enabled = false;
			Destroy(this.gameObject);
		}
		else
		{
		Hashtable args = new Hashtable();
			Hashtable args2 = new Hashtable();
			
			args.Add("time", 0.4f);
			args.Add("delay", 0.2f);
			args.Add("alpha",1f);
			args.Add("includechildren", true);
			// Names the shader colour property whose alpha is faded.
			args.Add("namedcolorvalue",iTween.NamedValueColor._Color);
			
			iTween.FadeTo(this.gameObject,args);
			
		
			args2.Add("time", 0.8f);
			args2.Add("x", 0f);
			args2.Add("y", 0f);
			
			iTween.ScaleFrom(this.gameObject,args2);
			
			Hashtable args5 = new Hashtable();
			
			// MoveFrom starts the panel 0.1 higher and lets it drop into its placed position over
			// 0.8s.
			args5.Add("y", transform.position.y+0.1f);
			args5.Add("time", 0.8);
			
			iTween.MoveFrom(this.gameObject,args5);

			
			Hashtable args4 = new Hashtable();
			
			
			args4.Add("x", 0f);
			args4.Add("y", 0f);
			args4.Add("time", 0.5f);
			args4.Add("delay", 0.45f);
			args4.Add("oncomplete", "finished2");
		}
		
		
	}
	
	/// <summary>
	/// Destroys this object three seconds after the coroutine starts.
	/// </summary>
	IEnumerator Kill()
	{
		yield return new WaitForSeconds(3);
		Destroy(this.gameObject);
	}
	
	void finished()
	{
		
		Hashtable args = new Hashtable();
		args.Add("x", 1.0f);
		args.Add("y", 1.0f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		args.Add("oncomplete", "finished2");
		
		// Scales the button, not this panel, so the pulse runs on the button alone.
		iTween.ScaleTo(this.button,args);
		
	}
	
	void finished2()
	{
		
		Hashtable args = new Hashtable();
		args.Add("x", 0.94f);
		args.Add("y", 0.94f);
		
		args.Add("time", 1.8f);
		args.Add("easeType", iTween.EaseType.easeInOutSine);
		args.Add("oncomplete", "finished");
		
		iTween.ScaleTo(this.button,args);
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
