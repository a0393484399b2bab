using UnityEngine;

/// <summary>
/// Holds six particle emitters and a title object set in the inspector; this class itself does
/// nothing with them.
/// </summary>
public class Achievement : MonoBehaviour {
	public ParticleEmitter pe1;
	public ParticleEmitter pe2;
	public ParticleEmitter pe3;
	public ParticleEmitter pe4;
	public ParticleEmitter pe5;
	public ParticleEmitter pe6;
	public GameObject title;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
