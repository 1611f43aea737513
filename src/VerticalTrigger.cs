/*
 * While a Player-tagged body is inside the trigger, its rotation and vertical position are frozen.
 * On exit only the Y-position freeze is removed, so the rotation freeze remains.
 */
using UnityEngine;

public class VerticalTrigger : MonoBehaviour 
{
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player")) {
			
			collider.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | 
														RigidbodyConstraints.FreezePositionY;
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player")) {
			
			collider.gameObject.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
		}
	}
}
