/*
 * Reads keyboard keys each fixed step and writes -1, 0 or +1 commands, scaled by movementRate,
 * into the ExcavatorLoaderControl inputs on the same GameObject. Ctrl redirects the rear bucket
 * keys to the front bucket.
 */
using UnityEngine;
using EdyCommonTools;

namespace VehiclePhysics.Specialized
{
[RequireComponent(typeof(ExcavatorLoaderControl))]
public class ExcavatorLoaderControlInput : VehicleBehaviour
{
	[Range(0.01f, 2.0f)]
	public float movementRate = 1.0f;
	[Space(5)]
	public KeyCode swingLeft = KeyCode.Comma;
	public KeyCode swingRight = KeyCode.Period;
	public KeyCode boomUp = KeyCode.PageDown;
	public KeyCode boomDown = KeyCode.PageUp;
	public KeyCode armUp = KeyCode.End;
	public KeyCode armDown = KeyCode.Home;
	[HelpBox("Use Ctrl + Rear Bucket for opening the Front Bucket", HelpBoxMessageType.None)]
	public KeyCode rearBucketUp = KeyCode.Delete;
	public KeyCode rearBucketDown = KeyCode.Insert;

	ExcavatorLoaderControl m_excavator;

	public override int GetUpdateOrder() { return -1; }

	public override void OnEnableVehicle()
	{
		// RequireComponent keeps the controller present, so the reference is fetched once per
		// enable.
		m_excavator = GetComponent<ExcavatorLoaderControl>();
	}

	public override void OnDisableVehicle()
	{
		// Inputs are reset on disable so no part keeps moving on the last keys held.
		m_excavator.swingInput = 0.0f;
		m_excavator.boomInput = 0.0f;
		m_excavator.armInput = 0.0f;
		m_excavator.rearBucketInput = 0.0f;
		m_excavator.frontBucketInput = 0.0f;
	}

	public override void FixedUpdateVehicle()
	{
		float swingInput = 0.0f;
		// Opposite keys held together cancel to 0.
		if (Input.GetKey(swingLeft)) swingInput--;
		if (Input.GetKey(swingRight)) swingInput++;
		
		float boomInput = 0.0f;
		if (Input.GetKey(boomUp)) boomInput++;
		if (Input.GetKey(boomDown)) boomInput--;
		
		float armInput = 0.0f;
		if (Input.GetKey(armUp)) armInput++;
		if (Input.GetKey(armDown)) armInput--;
		
		float rearBucketInput = 0.0f;
		float frontBucketInput = 0.0f;
		// With Ctrl held, the rear bucket keys drive the front bucket and the rear bucket input
		// stays 0, so the keyboard never moves both buckets at once.
		if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) // Ctrl?
		{
			// Opening front bucket

			if (Input.GetKey(rearBucketUp)) frontBucketInput++;
			if (Input.GetKey(rearBucketDown)) frontBucketInput--;
		}
		else
		{
			// Rear bucket

			if (Input.GetKey(rearBucketUp)) rearBucketInput++;
			if (Input.GetKey(rearBucketDown)) rearBucketInput--;
		}

		// Scaling by movementRate lets the commands reach ±2, and the controller's energy demand,
		// which is proportional to the absolute inputs, grows with them.
		m_excavator.swingInput = swingInput * movementRate;
		m_excavator.boomInput = boomInput * movementRate;
		m_excavator.armInput = armInput * movementRate;
		m_excavator.rearBucketInput = rearBucketInput * movementRate;
		m_excavator.frontBucketInput = frontBucketInput * movementRate;
	}
}

} // namespace VehiclePhysics.Specialized
