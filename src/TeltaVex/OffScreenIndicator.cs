// The arrow that points the player to a target that may be off screen (top-down games).
using UnityEngine;

namespace TeltaVex
{
	public class OffScreenIndicator : MonoBehaviour
	{
		public static OffScreenIndicator instance;

		public GameObject target;
		public bool isShowing;

		void Awake()
		{
			if (instance == null) {
				instance = this;
			} else {
				Destroy(gameObject);
			}
		}

		public void SetTarget(GameObject newTarget)
		{
			target = newTarget;
			isShowing = target != null;
		}

		void Update()
		{
			// A destroyed target reads as null and stops the indicator.
			if (target == null) {
				isShowing = false;
				return;
			}

			// Turns about the vertical axis only, as an arrow on the ground plane.
			Vector3 direction = target.transform.position - transform.position;
			direction.y = 0f;
			if (direction != Vector3.zero) {
				transform.rotation = Quaternion.LookRotation(direction);
			}
		}
	}
}
