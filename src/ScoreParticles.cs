/*
 * Plays a three-burst star effect at one of five docks. Each EmitDock method moves this object to
 * that dock's x position at the shared height yVal. It emits one burst right away, then starts
 * coroutines that emit again after 0.3 and 0.4 seconds.
 */
using UnityEngine;
using System.Collections;


public class ScoreParticles : MonoBehaviour {
	private float yVal = .4915013f;
	
	public GameObject star1;
	


	// Use this for initialization
	void Start () {
	// Turns off continuous emission so the star emitter shows only the manual Emit bursts.
	star1.particleEmitter.emit = false;		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	/// <summary>
	/// Shot2 and Shot3 start in the same call and run side by side, so both delays count from the
	/// first burst.
	/// </summary>
	IEnumerator Shot2()
	{
		yield return new WaitForSeconds (.3f);
		star1.particleEmitter.Emit();
	}
	
	IEnumerator Shot3()
	{
		yield return new WaitForSeconds (.4f);
		star1.particleEmitter.Emit();
	}
	
	public void EmitDock1()
	{
		transform.position = new Vector3(-0.6201821f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		StartCoroutine (Shot2());
		StartCoroutine (Shot3());
		
	}
	
	public void EmitDock2()
	{
		transform.position = new Vector3(-0.3053862f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		StartCoroutine (Shot2());
		StartCoroutine (Shot3());

	}
	
	public void EmitDock3()
	{
		transform.position = new Vector3(-0.01092835f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		StartCoroutine (Shot2());
		StartCoroutine (Shot3());
		
	}
	
	public void EmitDock4()
	{
		transform.position = new Vector3(0.2910796f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		StartCoroutine (Shot2());
		StartCoroutine (Shot3());

	}
	
	public void EmitDock5()
	{
		transform.position = new Vector3(0.58931255f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		StartCoroutine (Shot2());
		StartCoroutine (Shot3());


	}
	
}
