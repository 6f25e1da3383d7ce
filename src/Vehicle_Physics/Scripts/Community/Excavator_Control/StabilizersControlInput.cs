/*
 * Reads one stow key and one deploy key per side each fixed step and writes -1, 0 or +1, scaled by
 * movementRate, into the StabilizersControl inputs on the same GameObject.
 */
using UnityEngine;

namespace VehiclePhysics.Specialized
{
[RequireComponent(typeof(StabilizersControl))]
public class StabilizersControlInput : VehicleBehaviour
{
	[Range(0.01f, 2.0f)]
	public float movementRate = 1.0f;
	[Space(5)]

	public KeyCode leftStow = KeyCode.Keypad5;
	public KeyCode leftDeploy = KeyCode.Keypad2;

	public KeyCode rightStow = KeyCode.Keypad6;
	public KeyCode rightDeploy = KeyCode.Keypad3;

	StabilizersControl m_stabilizers;

	public override int GetUpdateOrder() { return -1; }

	public override void OnEnableVehicle()
	{
		m_stabilizers = GetComponent<StabilizersControl>();
	}

	public override void OnDisableVehicle()
	{
		// Zeroing on disable stops both legs.
		m_stabilizers.leftInput = 0.0f;
		m_stabilizers.rightInput = 0.0f;
	}

	public override void FixedUpdateVehicle()
	{
		float leftInput = 0.0f;
		// Stow keys move the position toward stowedPosition and deploy keys toward
		// deployedPosition; holding both cancels to 0.
		if (Input.GetKey(leftStow)) leftInput--;
		if (Input.GetKey(leftDeploy)) leftInput++;
		
		float rightInput = 0.0f;
		if (Input.GetKey(rightStow)) rightInput--;
		if (Input.GetKey(rightDeploy)) rightInput++;

		m_stabilizers.leftInput = leftInput * movementRate;
		m_stabilizers.rightInput = rightInput * movementRate;
	}
}

} // namespace VehiclePhysics.Specialized
