// Stands in for 2D Toolkit's text mesh: a small working replacement written from the game's calls.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public string committedText = ""; // what the screen shows: the text as of the last Commit()

	public void Commit() {
		committedText = text;
	}
}
