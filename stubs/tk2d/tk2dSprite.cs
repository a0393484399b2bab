// Stands in for 2D Toolkit's static sprite: a small working replacement written from the game's calls.
public class tk2dSprite : tk2dBaseSprite {
}
