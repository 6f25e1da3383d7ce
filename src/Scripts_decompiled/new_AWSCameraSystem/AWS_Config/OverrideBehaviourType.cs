/*
 * Pairs a pivot type with the camera behaviours that replace its default, one for normal play and
 * one for VR.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	[Serializable]
	public class OverrideBehaviourType
	{
		public PIVOT_TYPE PivotType;

		public CAMERA_BEHAVIOUR OverrideCameraBehaviour;

		public CAMERA_BEHAVIOUR OverrideCameraBehaviourVR;

		public OverrideBehaviourType(PIVOT_TYPE pivotType)
		{
			PivotType = pivotType;
		}
	}
}
