// Stand-in for Apex's SteeringComponent: a steering behaviour that proposes a movement vector for its unit.
using UnityEngine;

namespace Apex.Steering
{
	public abstract class SteeringComponent : MonoBehaviour
	{
		/// <summary>The unit's top speed, units a second.</summary>
		public float maxSpeed = 3f;

		private Vector3 _velocity;

		public Vector3 position
		{
			get { return transform.position; }
		}

		protected abstract Vector3 GetMovementVector(Vector3 currentVelocity);

		// The steerable unit's loop: each frame an enabled steering component moves its unit by its vector, capped at maxSpeed.
		private void Update()
		{
			Vector3 movement = GetMovementVector(_velocity);
			_velocity = movement.magnitude > maxSpeed ? movement.normalized * maxSpeed : movement;
			transform.position += _velocity * Time.deltaTime;
		}
	}
}
