using UnityEngine;

/// <summary>
/// Has no behaviour; any effect comes only from this component being in a scene.
/// </summary>
public class GameStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
