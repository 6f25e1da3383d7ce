using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// The serialized offsets of a pivot type: where the camera sits from the pivot, with a second set for VR headsets.
	/// </summary>
	public partial class PivotTypeIsUsed
	{
		[SerializeField]
		private Vector3 positionOffset;

		[SerializeField]
		private Vector3 rotationOffset;

		[SerializeField]
		private Vector3 positionOffsetVR;

		[SerializeField]
		private Vector3 rotationOffsetVR;
	}
}
