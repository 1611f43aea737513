// Stand-in for Apex's SteeringComponent: a steering behaviour that proposes a movement vector for its unit.
using UnityEngine;

namespace Apex.Steering
{
	public abstract class SteeringComponent : MonoBehaviour
	{
		public Vector3 position
		{
			get { return transform.position; }
		}

		protected abstract Vector3 GetMovementVector(Vector3 currentVelocity);
	}
}
