/*
 * Validates a camera pivot: a joint that is set must lock X and Z motion, lock angular Y and limit
 * angular X and Z, and the pivot must sit at its parent's origin unrotated. ValidateMsg records
 * the failure before base validation runs.
 */
using UnityEngine;

public class CameraPivotDescritor : BaseVehicleDescriptor
{
	[NotNull]
	public ConfigurableJoint joint;


	public override bool ValidateDescriptor()
	{

		if(joint!=null && !CheckJoint())
		{
			
			return false;
		}

		if (!CheckTransform())
		{
			return false;
		}

		return base.ValidateDescriptor();
	}

	bool CheckJoint()
	{
		return CheckLocked();
	}

	bool CheckLocked()
	{

		bool lockMotions = joint.xMotion == ConfigurableJointMotion.Locked && joint.zMotion == ConfigurableJointMotion.Locked; 
		bool lockAngularMotions = joint.angularXMotion == ConfigurableJointMotion.Limited && joint.angularYMotion == ConfigurableJointMotion.Locked && joint.angularZMotion == ConfigurableJointMotion.Limited;

	


		if (!lockMotions)
		{
			ValidateMsg = "Motion Lock Error. Please check";
		}

		if (!lockAngularMotions)
		{
			// Written after the motion message, so when both checks fail the rotation message is
			// the one reported.
			ValidateMsg = "Rotation Lock Error. Please check";
		}

		return lockMotions && lockAngularMotions;
	}

	bool CheckTransform()
	{
		if (transform.localPosition != Vector3.zero)
		{
			ValidateMsg = "Position must be (0, 0, 0)";
			return false;
		}

		if (transform.localRotation != Quaternion.identity)
		{
			ValidateMsg = "Rotation must be (0, 0, 0)";
			return false;
		}

		return true;
	}
}
