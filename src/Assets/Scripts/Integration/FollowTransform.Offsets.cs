using UnityEngine;

public partial class FollowTransform
{
	// Added to the followed object's position (local or world, as Local says).
	public Vector3 Offset = Vector3.zero;

	// Euler angles, degrees, applied after the rotation of the rotation object.
	public Vector3 OffsetRotation = Vector3.zero;
}
