using UnityEngine;

/// <summary>
/// An empty behaviour. It has no Start or Update logic of its own.
/// </summary>
public class overlay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
