using UnityEngine;

namespace VehicleDynamics {

	public class ManeuverController : MonoBehaviour, IVehicleReliant, IManeuver {
		[Range(-1, 1)]
		public float input;
		[SerializeField]
		private float slope = -5f;
		[SerializeField]
		private float maxForce = 10f;
		/// <summary>
		/// 5 km/h expressed in m/s: 5 / 3.6 ≈ 1.39.
		/// </summary>
		[SerializeField]
		private float maxSpeed = 5 * 1 / 3.6f;

		private VehiclePhysics.VehicleBase vehicle;
		private IKickstand kickstand;

		public float Input {
			get { return input; }
		}

		public float RawForce {
			get; private set;
		}
		public Vector3 ResultForce {
			get; private set;
		}

		public void FixedUpdate() {
			// While the kickstand is mounted no force is applied, and the reported forces read
			// zero instead of keeping the last frame's values.
			if (kickstand.IsMounted) {
				RawForce = 0;
				ResultForce = Vector3.zero;
				return;
			}

			float speed = vehicle.speed;
			RawForce = GetForce (speed);
			// Input in [-1, 1] picks the direction; the force acts along the vehicle's local
			// forward axis.
			ResultForce = RawForce * input * Vector3.forward;
			vehicle.cachedRigidbody.AddRelativeForce (ResultForce);
		}

		/// <summary>
		/// Gets the maneuver force for the given speed.
		/// 
		/// There's a linear function that makes the force decrease with the speed, reaching zero
		/// at max speed. The force is capped at max force.
		/// </summary>
		/// <returns>The force.</returns>
		/// <param name="speed">Speed.</param>
		public float GetForce (float speed) {
			float m = slope;
			// b puts the zero crossing at maxSpeed, so f = slope * (speed - maxSpeed). With slope
			// -5 and maxSpeed ≈ 1.39, speed 0 gives ≈ 6.94 and maxSpeed gives 0. Above maxSpeed
			// the result turns negative, because only the upper side is capped.
			float b = -slope * maxSpeed;

			float rawForce = m * speed + b;
			rawForce = Mathf.Min (maxForce, rawForce);
			return rawForce;
		}

		public void SetInput(float input) {
			this.input = input;
		} 

		public void SetVehicle(Vehicle v) {
			vehicle = v.VehicleBase;
			kickstand = v.GetInteriorComponent<IKickstand> ();
		}
	}
}
