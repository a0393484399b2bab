/*
 * Fires star bursts over one of five dock slots. Each EmitDockN moves this object to that slot's x
 * at the shared yVal and fires all three emitters at once. Two coroutines started in the same call
 * fire them again at 0.3 s and 0.4 s, giving three bursts in total. Start turns off continuous
 * emission, so stars appear only from these manual Emit calls. Only EmitDock1 also plays the
 * confetti sound. The slot x values are the same as the targets in Multiplier.GotMultiplier.
 */
using UnityEngine;
using System.Collections;

public class MultiplierParticles : MonoBehaviour {

	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	private SoundManager sm;
	
	/// <summary>
	/// Shared height for all five slots; only x changes between docks.
	/// </summary>
	private float yVal = 0.5727798f;
	
	void Start () {
		sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		star1.particleEmitter.emit = false;
		star2.particleEmitter.emit = false;
		star3.particleEmitter.emit = false;
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Runs alongside Shot3 rather than before it, since both are started together; each delay
	/// counts from the EmitDock call.
	/// </summary>
	IEnumerator Shot2() {
		
		yield return new WaitForSeconds(0.3f);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		
	}
	
	IEnumerator Shot3() {
		
		yield return new WaitForSeconds(0.4f);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		
	}
	
	public void EmitDock1() {
		// Keeps the current z so the object's depth stays the same while x and y jump to the slot.
		transform.position = new Vector3(-0.6201821f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
		
		sm.PlayEffectConfetti();
	}
	
	public void EmitDock2() {
		transform.position = new Vector3(-0.3053862f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
	}
	
	public void EmitDock3() {
		transform.position = new Vector3(-0.01092835f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
	}
	
	public void EmitDock4() {
		transform.position = new Vector3(0.2910796f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
	}
	
	public void EmitDock5() {
		transform.position = new Vector3(0.58931255f,yVal,transform.position.z);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
	}
}
