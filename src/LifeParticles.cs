/*
 * Plays a life-gain burst: EmitLife fires all three star emitters at once, again after 0.3s and
 * after 0.4s, and plays the confetti sound. Start turns off automatic emission, so stars appear
 * only in these bursts.
 */
using UnityEngine;
using System.Collections;

public class LifeParticles : MonoBehaviour {
	
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	private SoundManager sm;

	// Use this for initialization
	void Start () {
	// The sound manager is looked up once here, so EmitLife needs Start to have run first.
	sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();	
	
	star1.particleEmitter.emit = false;
	star2.particleEmitter.emit = false;
	star3.particleEmitter.emit = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator Shot2()
	{
		yield return new WaitForSeconds(0.3f);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
	}
	
	IEnumerator Shot3()
	{
		yield return new WaitForSeconds(0.4f);
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
	}
	
	public void EmitLife()
	{
		star1.particleEmitter.Emit();
		star2.particleEmitter.Emit();
		star3.particleEmitter.Emit();
		
		StartCoroutine(Shot2());
		StartCoroutine(Shot3());
		
		sm.PlayEffectConfetti();
	}
}
