// Stand-in for NJG MiniMap's NJGMap: the map singleton the game asks to render the level's map.
using UnityEngine;

public class NJGMap : MonoBehaviour
{
	public static NJGMap instance;

	public NJGMiniMap miniMap = new NJGMiniMap();
	// How many times the map has been generated.
	public int generatedCount;

	void Awake()
	{
		instance = this;
	}

	public void GenerateMap()
	{
		generatedCount++;
		Debug.Log("NJGMap: map generated");
	}
}
