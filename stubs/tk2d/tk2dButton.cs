// Stands in for 2D Toolkit's button: a small working replacement written from the game's calls (the host clicks it by sending messageName to targetObject).
using UnityEngine;

public class tk2dButton : MonoBehaviour {
	public GameObject targetObject;
	public string messageName;
	public string buttonUpSprite;
	public string buttonDownSprite;
	public string buttonPressedSprite;
}
