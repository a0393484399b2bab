// Stands in for 2D Toolkit's base sprite: a small working replacement written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	// The sprite collection's names; a sprite's id is its index here.
	public List<string> spriteNames = new List<string>();
	public int spriteId { get; set; }
	public Color color = Color.white;

	public int GetSpriteIdByName(string name) {
		return spriteNames.IndexOf(name);
	}
}
