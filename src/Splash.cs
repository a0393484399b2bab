using UnityEngine;

public class Splash : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Update runs every frame, so the load is requested once more than one second has passed
		// since this level loaded.
		if (Time.timeSinceLevelLoad > 1) {
			Application.LoadLevel("Game");
		}
	}
}
