using UnityEngine;

namespace TellaDor.Cargo {
	/// <summary>
	/// Operations on an object simulated by the physics: placing it somewhere else (teleport) without simulating the move.
	/// </summary>
	public interface ISimulationPhysicsOperations {
		/// <summary>
		/// Moves the object to pos with rotation rot.
		/// </summary>
		void Translate(Vector3 pos, Quaternion rot);

		/// <summary>
		/// Moves the object to pos with rotation rot; with makeInitial the new pose also becomes its initial pose.
		/// </summary>
		void Translate(Vector3 pos, Quaternion rot, bool makeInitial);
	}
}
