/*
 * Moves left and right stabilizer legs along their joints' local Y axis between a stowed height
 * and a deployed height, from normalized inputs. Each fixed step integrates both positions within
 * 0..1, maps them to heights and writes those heights as the joints' Y drive targets. LateUpdate
 * copies the resulting joint positions onto the visual transforms, in world or local coordinates.
 * A first-run flag set on enable makes the first step place the joints directly.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace VehiclePhysics.Specialized
{
public class StabilizersControl : VehicleBehaviour
{
	[System.Serializable]
	public class Stabilizer
	{
		public VPVehicleJoint joint;
		public Transform transform;
	}

	public Stabilizer leftStabilizer;
	public Stabilizer rightStabilizer;

	public bool visualsInWorldCoordinates = false;

	[Space(5)]

	[FormerlySerializedAs("verticalStowedPosition")]
	public float stowedPosition = 0.0f;
	[FormerlySerializedAs("verticalDeployedPosition")]
	public float deployedPosition = 0.5f;

	[Space(5)]

	[Range(0.0f, 2.0f)]
	public float rate = 0.1f;
	[Range(0.0f, 1.0f)]
	public float startPosition = 0.0f;

	[Space(5)]

	[Range(-1.0f, 1.0f)]
	public float leftInput = 0.0f;
	public float rightInput = 0.0f;

	float m_leftPosition;
	float m_rightPosition;
	bool m_firstRun = false;

	public float leftPosition { get { return m_leftPosition; } }
	public float rightPosition { get { return m_rightPosition; } }

	public override void OnEnableVehicle()
	{
		m_leftPosition = startPosition;
		m_rightPosition = startPosition;
		m_firstRun = true;
	}

	public override void FixedUpdateVehicle()
	{
		// Update motors position

		m_leftPosition = Mathf.Clamp01(  m_leftPosition + leftInput * rate * Time.deltaTime  );
		m_rightPosition = Mathf.Clamp01(  m_rightPosition + rightInput * rate * Time.deltaTime  );

		// Update joints

		UpdateJoint(leftStabilizer.joint, stowedPosition, deployedPosition, m_leftPosition);
		UpdateJoint(rightStabilizer.joint, stowedPosition, deployedPosition, m_rightPosition);

		m_firstRun = false;
	}

	void LateUpdate()
	{
		UpdateTransform(leftStabilizer.transform, leftStabilizer.joint);
		UpdateTransform(rightStabilizer.transform, rightStabilizer.joint);
	}
	
	void UpdateJoint(VPVehicleJoint joint, float minPosition, float maxPosition, float position)
	{
		if (joint != null)
		{
			// With the defaults 0 and 0.5, position 0.5 gives a Y target of 0.25; only Y is
			// replaced, and the x and z targets are kept.
			float linearPosition = Mathf.Lerp(minPosition, maxPosition, position);

			Vector3 targetPos = joint.targetPosition;
			targetPos.y = linearPosition;
			joint.targetPosition = targetPos;

			// First step only: the leg is placed at the reference position plus the start offset.
			if (m_firstRun)
			joint.transform.localPosition = joint.referencePosition + new Vector3(0.0f, linearPosition, 0.0f);
		}
	}
	
	void UpdateTransform(Transform trans, VPVehicleJoint joint)
	{
		if (joint != null)
		if (trans != null)
		{
			// World mode puts the visual on the joint whatever its parent is; local mode copies
			// the local position instead.
			if (visualsInWorldCoordinates)
			trans.position = joint.transform.position;
			else
			trans.localPosition = joint.transform.localPosition;
		}
	}
}

} // namespace VehiclePhysics.Specialized
