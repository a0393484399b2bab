using UnityEngine;
using System.Collections;

public class GameOverFrame : MonoBehaviour {
	private GameObject ui;
	// Use this for initialization
	void Start () {
		Hashtable args = new Hashtable();
		args.Add("y", -0.09518556);
		args.Add("time", 1);
		args.Add("delay", 0.2);
		iTween.MoveTo(gameObject, args);
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}


	
	public void show() {
	
	}
}
