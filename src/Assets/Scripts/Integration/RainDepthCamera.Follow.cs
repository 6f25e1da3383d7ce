using UnityEngine;

public partial class RainDepthCamera
{
	/// <summary>
	/// Offset from the followed object (m_FollowObject) at which the rain camera stays.
	/// </summary>
	public Vector3 Offset;
}
