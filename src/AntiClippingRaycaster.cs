/*
 * Each frame after Update, sets cameraOffset's local z to the last value given to SetPosition and
 * keeps its local x and y, so z stays 0 until SetPosition is called.
 */
using UnityEngine;

public class AntiClippingRaycaster : MonoBehaviour {

	public GameObject cameraOffset;

	LayerMask layerMask;
	Vector3 newPosZ;
	float localZOffset;

	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {

		cameraOffset.transform.localPosition = new Vector3(cameraOffset.transform.localPosition.x, cameraOffset.transform.localPosition.y, localZOffset);
	}

	public void SetPosition(float newLocalZOffset)
	{
		localZOffset = newLocalZOffset;
	}
}
