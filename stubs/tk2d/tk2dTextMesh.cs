// Stand-in for 2D Toolkit's text mesh: a small working replacement written from the game's calls.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	string _text = "";
	public string committedText = ""; // what the screen shows: the text as of the last Commit()

	public string text {
		get { return _text; }
		set { _text = value; }
	}

	public void Commit() {
		committedText = _text;
	}
}
