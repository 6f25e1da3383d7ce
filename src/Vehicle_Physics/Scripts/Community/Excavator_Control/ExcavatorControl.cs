/*
 * Drives an excavator's sideshift slide and its swing, boom, stick and bucket joints from
 * normalized input values. Each fixed step integrates the inputs into 0..1 positions, maps those
 * positions onto the configured distance or angle ranges, and writes the results as joint drive
 * targets. LateUpdate then copies the resulting joint transforms onto separate visual transforms.
 * The inputs are plain public fields, so ExcavatorControlInput or any other script sets them
 * before this step reads them. A first-run flag set on enable makes the first step also place the
 * joint transforms directly.
 */
using UnityEngine;
using EdyCommonTools;

namespace VehiclePhysics.Specialized
{
public class ExcavatorControl : VehicleBehaviour
{
	public VPVehicleJoint sideshiftJoint;
	public Transform sideshiftTransform;
	public VPVehicleJoint swingJoint;
	public Transform swingTransform;
	public VPVehicleJoint boomJoint;
	public Transform boomTransform;
	public VPVehicleJoint stickJoint;
	public Transform stickTransform;
	public VPVehicleJoint bucketJoint;
	public Transform bucketTransform;

	public bool swingLimit = false;
	
	[Space(5)]
	
	public float minSideshiftDistance = -0.5f;
	public float maxSideshiftDistance = 0.5f;
	public float minSwingAngle = -90.0f;
	public float maxSwingAngle = 90.0f;
	public float minBoomAngle = 0.0f;
	public float maxBoomAngle = 100.0f;
	public float minStickAngle = 0.0f;
	public float maxStickAngle = 100.0f;
	public float minBucketAngle = 0.0f;
	public float maxBucketAngle = 150.0f;

	[Space(5)]

	public float sideshiftRate = 0.1f;
	public float swingRate = 0.1f;
	public float boomRate = 0.5f;
	public float stickRate = 0.5f;
	public float bucketRate = 0.5f;
	
	[Space(5)]
	
	[Range(0.0f, 1.0f)]
	public float startSideshiftPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float startSwingPosition = 0.0f;
	[Range(0.0f, 1.0f)]
	public float startBoomPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float startStickPosition = 0.5f;
	[Range(0.0f, 1.0f)]
	public float startBucketPosition = 0.5f;
	
	[Space(5)]

	[Range(-1.0f, 1.0f)]
	public float sideshiftInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float swingInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float boomInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float stickInput = 0.0f;
	[Range(-1.0f, 1.0f)]
	public float bucketInput = 0.0f;

	[Space(5)]

	public bool showDebugLabels = false;

	// Private
	
	float m_sideshiftPosition;
	float m_swingPosition;
	float m_boomPosition;
	float m_stickPosition;
	float m_bucketPosition;

	/// <summary>
	/// True only from OnEnableVehicle until the end of the next FixedUpdateVehicle, so the direct
	/// placement happens once per enable.
	/// </summary>
	bool m_firstRun = false;
	
	// Public interface

	public float sideshiftPosition { get { return m_sideshiftPosition; } }
	public float swingPosition { get { return m_swingPosition; } }
	public float boomPosition { get { return m_boomPosition; } }
	public float stickPosition { get { return m_stickPosition; } }
	public float bucketPosition { get { return m_bucketPosition; } }

	// MonoBehaviour functions

	public override void OnEnableVehicle()
	{
		// Positions restart from the start values on every enable; they are fractions of each
		// part's range, not distances or angles.
		m_sideshiftPosition = startSideshiftPosition;
		m_swingPosition = startSwingPosition;
		m_boomPosition = startBoomPosition;
		m_stickPosition = startStickPosition;
		m_bucketPosition = startBucketPosition;
		
		m_firstRun = true;
	}

	public override void FixedUpdateVehicle()
	{
		// Update motors position

		m_sideshiftPosition = Mathf.Clamp01(  m_sideshiftPosition + sideshiftInput * sideshiftRate * Time.deltaTime  );

		if (swingLimit)
		m_swingPosition = Mathf.Clamp01(  m_swingPosition + swingInput * swingRate * Time.deltaTime	);
		else
		m_swingPosition += swingInput * swingRate * Time.deltaTime;

		m_boomPosition = Mathf.Clamp01(  m_boomPosition + boomInput * boomRate * Time.deltaTime  );
		m_stickPosition = Mathf.Clamp01(  m_stickPosition + stickInput * stickRate * Time.deltaTime  );
		m_bucketPosition = Mathf.Clamp01(  m_bucketPosition + bucketInput * bucketRate * Time.deltaTime  );

		// Update joints

		if (sideshiftJoint != null)
		{
			float position = Mathf.Lerp(minSideshiftDistance, maxSideshiftDistance, m_sideshiftPosition);

			Vector3 targetPos = sideshiftJoint.targetPosition;
			// Only x is replaced; the y and z targets already on the joint are kept.
			targetPos.x = position;
			sideshiftJoint.targetPosition = targetPos;

			// First step only: the slide is placed at its start offset from the reference position
			// instead of being driven there.
			if (m_firstRun)
			sideshiftJoint.transform.localPosition = sideshiftJoint.referencePosition + new Vector3(position, 0.0f, 0.0f);
		}

		if (swingJoint != null)
		{
			// Limited swing maps 0..1 onto the angle range, so 0.5 with -90..90 gives 0; unlimited
			// swing makes one position unit a full turn, so 0.25 gives 90 degrees.
			float angle = swingLimit ? Mathf.Lerp(minSwingAngle, maxSwingAngle, m_swingPosition) : 360.0f * m_swingPosition;

			swingJoint.targetRotation = Quaternion.AngleAxis(-angle, Vector3.up) * swingJoint.referenceRotation;

			if (m_firstRun)
			swingJoint.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.up);
		}

		UpdateAttachmentJoint(boomJoint, minBoomAngle, maxBoomAngle, m_boomPosition);
		UpdateAttachmentJoint(stickJoint, minStickAngle, maxStickAngle, m_stickPosition);
		UpdateAttachmentJoint(bucketJoint, minBucketAngle, maxBucketAngle, m_bucketPosition);

		m_firstRun = false;
	}

	void LateUpdate()
	{
		// The sideshift visual follows the joint's world position, while the rotary visuals below
		// copy local rotation.
		if (sideshiftJoint != null)
		if (sideshiftTransform != null)
		sideshiftTransform.position = sideshiftJoint.transform.position;

		// Update attachments

		UpdateAttachmentTransform(swingTransform, swingJoint);
		UpdateAttachmentTransform(boomTransform, boomJoint);
		UpdateAttachmentTransform(stickTransform, stickJoint);
		UpdateAttachmentTransform(bucketTransform, bucketJoint);
	}
	
	/// <summary>
	/// Maps a normalized position onto an angle about the joint's local X axis; position 0.5 with
	/// 0..100 gives a 50 degree target. A null joint is skipped.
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
	/// Copies local rotation only; the visual keeps its own position, and a missing joint or visual
	/// is skipped.
	/// </summary>
	void UpdateAttachmentTransform(Transform trans, VPVehicleJoint joint)
	{
		if (joint != null)
		if (trans != null)
		trans.localRotation = joint.transform.localRotation;
	}
}

} // namespace VehiclePhysics.Specialized
