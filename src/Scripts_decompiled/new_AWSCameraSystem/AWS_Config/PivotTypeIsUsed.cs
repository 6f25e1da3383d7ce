/*
 * Marks whether a pivot type is in use and supplies its position and rotation offsets. The VR
 * offsets are returned only when OverrideVr is set and an OpenVR or Vive headset is present.
 */
using System;
using UnityEngine;
using UnityEngine.XR;

namespace TellaDor.Services.AWSCamera
{
	[Serializable]
	public partial class PivotTypeIsUsed
	{
		public bool IsActive;

		public bool OverrideVr;

		public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;

		public Vector3 PositionOffset
		{
			get
			{
				if (!ShouldOverride())
				{
					return positionOffset;
				}
				return positionOffsetVR;
			}
		}

		public Vector3 RotationOffset
		{
			get
			{
				if (!ShouldOverride())
				{
					return rotationOffset;
				}
				return rotationOffsetVR;
			}
		}

		private bool ShouldOverride()
		{
			// The model name is lowercased, so "OpenVR" or "VIVE" in any case qualifies; any other
			// headset keeps the normal offsets.
			return OverrideVr && XRDevice.isPresent && (XRDevice.model.ToLower().Contains("openvr") || XRDevice.model.ToLower().Contains("vive"));
		}

		public PivotTypeIsUsed(PIVOT_TYPE pType, bool active)
		{
			pivotType = pType;
			IsActive = active;
		}

		public override string ToString()
		{
			// Prints the non-VR offset fields even when the properties would return the VR ones.
			return string.Format("[PivotTypeIsUsed: pivotType={0}, IsActive={1}, PositionOffset={2}, RotationOffset={3}]", pivotType, IsActive, positionOffset, rotationOffset);
		}
	}
}
