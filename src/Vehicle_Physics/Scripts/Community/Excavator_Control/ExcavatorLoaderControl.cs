/*
 * Drives an excavator-loader's swing, boom, arm, rear bucket and front bucket joints from
 * normalized inputs, optionally throttled by an energy provider. Each fixed step first computes
 * one power factor from the swing output and another that the four hydraulic parts share. It
 * scales the inputs by these factors, integrates normalized positions, and maps those positions
 * onto angle ranges as joint drive targets. The rear bucket's range itself slides with the arm
 * position. LateUpdate copies joint local rotations onto visual transforms, and a first-run flag
 * set on enable makes the first step place the joint transforms directly.
 */
using UnityEngine;

namespace VehiclePhysics.Specialized
{
public class ExcavatorLoaderControl : VehicleBehaviour
{
	[Header("Rig & Visuals")]
	public VPVehicleJoint swingJoint;
	public Transform swingTransform;
	public VPVehicleJoint boomJoint;
	public Transform boomTransform;
	public VPVehicleJoint armJoint;
	public Transform armTransform;
	public VPVehicleJoint rearBucketJoint;
	public Transform rearBucketTransform;
	public VPVehicleJoint frontBucketJoint;
	public Transform frontBucketTransform;

	[Header("Movement Limits")]

	public bool swingLimit = false;

	public float minSwingAngle = -90.0f;
	public float maxSwingAngle = 90.0f;
	[Space(5)]
	public float minBoomAngle = 0.0f;
	public float maxBoomAngle = 100.0f;
	public float minArmAngle = 0.0f;
	public float maxArmAngle = 100.0f;
	[Space(5)]
	public float lowMinRearBucketAngle = 0.0f;
	public float lowMaxRearBucketAngle = 150.0f;
	public float highMinRearBucketAngle = 0.0f;
	public float highMaxRearBucketAngle = 150.0f;
	[Space(5)]
	public float minFrontBucketAngle = 0.0f;
	public float maxFrontBucketAngle = 60.0f;

	[Header("Movement Rates")]

	public float swingRate = 0.1f;
	public float boomRate = 0.5f;
	public float armRate = 0.5f;
	public float rearBucketRate = 0.5f;
	public float frontBucketRate = 0.5f;

	[Header("Start Positions")]

	[Range(0.0f, 1.0f)]
	public float swingStartPosition = 0.0f;
	[Range(0.0f, 1.0f)]
	public float boomStartPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float armStartPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float rearBucketStartPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float frontBucketStartPosition = 0.0f;

	[Header("Energy consumption")]
	public bool useEnergyProvider = false;
	/// <summary>
	/// Energy demanded at full input; the demand is this value times the absolute input.
	/// </summary>
	public float maxSwingEnergy = 100e3f;
	public float maxHydrodynamicsEnergy = 100e3f;
	public int swingPriority = 1;
	public int hydrodynamicsPriority = 2;

	[Header("Inputs")]

	[Range(-1.0f, 1.0f)]
	public float swingInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float boomInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float armInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float rearBucketInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float frontBucketInput = 0.0f;

	[Header("Debug")]
	public bool showDebugLabels = false;

	// Private

	float m_swingPosition;
	float m_boomPosition;
	float m_armPosition;
	float m_rearBucketPosition;
	float m_frontBucketPosition;
	
	bool m_firstRun = false;

	/// <summary>
	/// Null whenever no provider is in use, which leaves the matching power factor at 1.
	/// </summary>
	EnergyProvider.Output m_swingEnergyOutput;
	EnergyProvider.Output m_hydrodynamicsEnergyOutput;
	
	// Public interface

	public float swingPosition { get { return m_swingPosition; } }
	public float boomPosition { get { return m_boomPosition; } }
	public float armPosition { get { return m_armPosition; } }
	public float rearBucketPosition { get { return m_rearBucketPosition; } }
	public float frontBucketPosition { get { return m_frontBucketPosition; } }

	// MonoBehaviour functions

	public override void OnEnableVehicle()
	{
		m_swingPosition = swingStartPosition;
		m_boomPosition = boomStartPosition;
		m_armPosition = armStartPosition;
		m_rearBucketPosition = rearBucketStartPosition;
		m_frontBucketPosition = frontBucketStartPosition;
		
		m_firstRun = true;

		// Outputs are registered only when the flag is on and the vehicle has an EnergyProvider;
		// if the flag is on but none is found, a warning is logged and motion is unrestricted.
		if (useEnergyProvider)
		{
			EnergyProvider energyProvider = vehicle.GetInternalObject(typeof(EnergyProvider)) as EnergyProvider;
			if (energyProvider != null)
			{
				m_swingEnergyOutput = new EnergyProvider.Output();
				m_hydrodynamicsEnergyOutput = new EnergyProvider.Output();
				energyProvider.RegisterOutput(swingPriority, m_swingEnergyOutput);
				energyProvider.RegisterOutput(hydrodynamicsPriority, m_hydrodynamicsEnergyOutput);
			}
			else
			{
				m_swingEnergyOutput = null;
				m_hydrodynamicsEnergyOutput = null;

				DebugLogWarning("This vehicle doesn't have an energy provider. Hydraulic systems will work without restrictions");
			}
		}
		else
		{
			m_swingEnergyOutput = null;
			m_hydrodynamicsEnergyOutput = null;
		}
	}

	public override void FixedUpdateVehicle()
	{
		// Update motors position

		float swingPower = 1.0f;
		if (m_swingEnergyOutput != null)
		{
			m_swingEnergyOutput.maximum = maxSwingEnergy;
			// Demand scales with the absolute swing input, so swinging either way costs the same:
			// input 0.5 with a 100e3 maximum demands 50e3.
			m_swingEnergyOutput.demanded = m_swingEnergyOutput.maximum * EdyCommonTools.MathUtility.FastAbs(swingInput);

			// Power is the delivered share of the demand, so 25e3 delivered of 50e3 gives 0.5 and
			// halves the effective input. Zero demand gives 0 rather than dividing by zero; the
			// input is then 0 anyway.
			swingPower = m_swingEnergyOutput.demanded > 0.0f ? m_swingEnergyOutput.delivered / m_swingEnergyOutput.demanded : 0.0f;
		}

		float effectiveSwingInput = swingInput * swingPower;

		if (swingLimit)
		m_swingPosition = Mathf.Clamp01(  m_swingPosition + effectiveSwingInput * swingRate * Time.deltaTime );
		else
		m_swingPosition += effectiveSwingInput * swingRate * Time.deltaTime;

		float hydrodynamicsPower = 1.0f;
		if (m_hydrodynamicsEnergyOutput != null)
		{
			m_hydrodynamicsEnergyOutput.maximum = maxHydrodynamicsEnergy;
			// The four hydraulic parts share one output, and its demand is the average of their
			// absolute inputs: boom and arm at full with both buckets idle give (1+1+0+0)/4, or
			// 50e3 with the defaults.
			m_hydrodynamicsEnergyOutput.demanded = m_hydrodynamicsEnergyOutput.maximum * (EdyCommonTools.MathUtility.FastAbs(boomInput) + EdyCommonTools.MathUtility.FastAbs(armInput) + EdyCommonTools.MathUtility.FastAbs(rearBucketInput) + EdyCommonTools.MathUtility.FastAbs(frontBucketInput)) / 4.0f;

			// This single factor slows all four hydraulic parts equally when delivery falls short.
			hydrodynamicsPower = m_hydrodynamicsEnergyOutput.demanded > 0.0f ? m_hydrodynamicsEnergyOutput.delivered / m_hydrodynamicsEnergyOutput.demanded : 0.0f;
		}

		float effectiveBoomInput = boomInput * hydrodynamicsPower;
		float effectiveArmInput = armInput * hydrodynamicsPower;
		float effectiveRearBucketInput = rearBucketInput * hydrodynamicsPower;
		float effectiveFrontBucketInput = frontBucketInput * hydrodynamicsPower;

		m_boomPosition = Mathf.Clamp01(  m_boomPosition + effectiveBoomInput * boomRate * Time.deltaTime  );
		m_armPosition = Mathf.Clamp01(  m_armPosition + effectiveArmInput * armRate * Time.deltaTime  );
		m_rearBucketPosition = Mathf.Clamp01(  m_rearBucketPosition + effectiveRearBucketInput * rearBucketRate * Time.deltaTime  );
		m_frontBucketPosition = Mathf.Clamp01(  m_frontBucketPosition + effectiveFrontBucketInput * frontBucketRate * Time.deltaTime  );

		// Update joints

		if (swingJoint != null)
		{
			// Limited swing maps 0..1 onto the angle range; unlimited swing makes one position
			// unit a full 360 degree turn.
			float angle = swingLimit ? Mathf.Lerp(minSwingAngle, maxSwingAngle, m_swingPosition) : 360.0f * m_swingPosition;

			swingJoint.targetRotation = Quaternion.AngleAxis(-angle, Vector3.up) * swingJoint.referenceRotation;

			// First step only: the transform is set straight to the start pose.
			if (m_firstRun)
			swingJoint.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
		}

		UpdateAttachmentJoint(boomJoint, minBoomAngle, maxBoomAngle, m_boomPosition);
		UpdateAttachmentJoint(armJoint, minArmAngle, maxArmAngle, m_armPosition);

		// The rear bucket range follows the arm, using the arm position already updated in this
		// step. With the arm at 0.5, a low minimum of 0 and a high minimum of 20 give a minimum of
		// 10, and the bucket position is then interpolated inside that moving range.
		if (rearBucketJoint != null)
		{
			float minAngle = Mathf.Lerp(lowMinRearBucketAngle, highMinRearBucketAngle, m_armPosition);
			float maxAngle = Mathf.Lerp(lowMaxRearBucketAngle, highMaxRearBucketAngle, m_armPosition);
			float angle = Mathf.Lerp(minAngle, maxAngle, m_rearBucketPosition);

			rearBucketJoint.targetRotation = Quaternion.AngleAxis(-angle, Vector3.right) * rearBucketJoint.referenceRotation;
			
			if (m_firstRun)
			rearBucketJoint.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.right);
		}

		UpdateAttachmentJoint(frontBucketJoint, minFrontBucketAngle, maxFrontBucketAngle, m_frontBucketPosition);

		// Cleared only after every joint has been handled, so all of them see the flag in the same
		// step.
		m_firstRun = false;
	}

	void LateUpdate()
	{
		// Update attachments

		UpdateAttachmentTransform(swingTransform, swingJoint);
		UpdateAttachmentTransform(boomTransform, boomJoint);
		UpdateAttachmentTransform(armTransform, armJoint);
		UpdateAttachmentTransform(rearBucketTransform, rearBucketJoint);
		UpdateAttachmentTransform(frontBucketTransform, frontBucketJoint);
	}
	
	/// <summary>
	/// Maps a normalized position onto an angle about local X and writes it as the drive target; a
	/// null joint is skipped.
	/// </summary>
	void UpdateAttachmentJoint(VPVehicleJoint joint, float minAngle, float maxAngle, float position)
	{
		if (joint != null)
		{
			float angle = Mathf.Lerp(minAngle, maxAngle, position);

			joint.targetRotation = Quaternion.AngleAxis(-angle, Vector3.right) * joint.referenceRotation;

			if (m_firstRun)
			joint.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.right);
		}
	}
	
	/// <summary>
	/// Copies local rotation only; a missing joint or visual is skipped.
	/// </summary>
	void UpdateAttachmentTransform(Transform trans, VPVehicleJoint joint)
	{
		if (joint != null)
		if (trans != null)
		trans.localRotation = joint.transform.localRotation;
	}
}

} // namespace VehiclePhysics.Specialized
