/*
 * Moves the transform straight to the given pose; the three-argument overload ignores makeInitial.
 */
using UnityEngine;

namespace TellaDor.Cargo {
	public class FakePhysicsOperationBehaviour : MonoBehaviour, ISimulationPhysicsOperations {
		public void Translate(Vector3 pos, Quaternion rot) {
			transform.position = pos;
			transform.rotation = rot;

		}
		public void Translate(Vector3 pos, Quaternion rot, bool makeInitial) {
			Translate(pos, rot);
		}

	}
}
