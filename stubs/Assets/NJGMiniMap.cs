// Stand-in for NJG MiniMap's mini map settings: whether the mini map turns with the player.
public class NJGMiniMap
{
	public bool rotateWithPlayer = true;
}
