/*
 * Reads keyboard keys each fixed step and writes -1, 0 or +1 commands, scaled by movementRate,
 * into the ExcavatorControl inputs on the same GameObject.
 */
using UnityEngine;
using EdyCommonTools;

namespace VehiclePhysics.Specialized
{
[RequireComponent(typeof(ExcavatorControl))]
public class ExcavatorControlInput : VehicleBehaviour
{
	[Range(0.01f, 2.0f)]
	public float movementRate = 1.0f;
	[Space(5)]
	public KeyCode swingLeft = KeyCode.Comma;
	public KeyCode swingRight = KeyCode.Period;
	[HelpBox("Use Ctrl + Swing for Sideshift", HelpBoxMessageType.None)]
	public KeyCode boomUp = KeyCode.PageDown;
	public KeyCode boomDown = KeyCode.PageUp;
	public KeyCode stickUp = KeyCode.End;
	public KeyCode stickDown = KeyCode.Home;
	public KeyCode bucketUp = KeyCode.Delete;
	public KeyCode bucketDown = KeyCode.Insert;

	ExcavatorControl m_excavator;

	public override int GetUpdateOrder() { return -1; }

	public override void OnEnableVehicle()
	{
		// RequireComponent keeps an ExcavatorControl on this GameObject, so the reference is
		// fetched once per enable.
		m_excavator = GetComponent<ExcavatorControl>();
	}

	public override void OnDisableVehicle()
	{
		// Zeroing the inputs on disable stops every part instead of leaving it moving on the last
		// keys held.
		m_excavator.sideshiftInput = 0.0f;
		m_excavator.swingInput = 0.0f;
		m_excavator.boomInput = 0.0f;
		m_excavator.stickInput = 0.0f;
		m_excavator.bucketInput = 0.0f;
	}

	public override void FixedUpdateVehicle()
	{
		float sideshiftInput = 0.0f;
		float swingInput = 0.0f;
		// Holding either Ctrl key turns the swing keys into sideshift keys, so this component
		// never moves swing and sideshift together. Holding both keys of a pair cancels to 0.
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) // Ctrl?
		{
			if (Input.GetKey(swingLeft)) sideshiftInput--;
			if (Input.GetKey(swingRight)) sideshiftInput++;
		}
		else
		{
			if (Input.GetKey(swingLeft)) swingInput--;
			if (Input.GetKey(swingRight)) swingInput++;
		}
		
		float boomInput = 0.0f;
		if (Input.GetKey(boomUp)) boomInput++;
		if (Input.GetKey(boomDown)) boomInput--;
		
		float stickInput = 0.0f;
		if (Input.GetKey(stickUp)) stickInput++;
		if (Input.GetKey(stickDown)) stickInput--;
		
		float bucketInput = 0.0f;
		if (Input.GetKey(bucketUp)) bucketInput++;
		if (Input.GetKey(bucketDown)) bucketInput--;

		// Scaling by movementRate lets the commands reach ±2 at the highest rate.
		m_excavator.sideshiftInput = sideshiftInput * movementRate;
		m_excavator.swingInput = swingInput * movementRate;
		m_excavator.boomInput = boomInput * movementRate;
		m_excavator.stickInput = stickInput * movementRate;
		m_excavator.bucketInput = bucketInput * movementRate;
	}
}

} // namespace VehiclePhysics.Specialized
