// Fits the loadout camera to the screen: records the screen's aspect when asked to adjust.
using UnityEngine;

public class CameraLayout : MonoBehaviour
{
	public float aspect;		// screen width over height at the last adjustment
	public bool isAdjusted;

	public void AdjustLayout()
	{
		aspect = (float)Screen.width / Screen.height;
		isAdjusted = true;
	}
}
