// Stand-in for NGUI's UIWidget: the base of the drawn widgets, holding the colour the game sets.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}
