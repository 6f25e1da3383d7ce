/*
 * For one pivot type, names a replacement camera behaviour, its target and two logic camera
 * settings; the pivot type is DRIVING until the constructor sets it.
 */
using System;

namespace TellaDor.Services.AWSCamera
{
	[Serializable]
	public class OverridePivotInPIType : object
	{
		public CAMERA_BEHAVIOUR OverrideCameraBehaviour;

		public BEHAVIOUR_TARGET BehaviourTarget;

		public LogicCameraSetting OverridePICameraSetting;

		public LogicCameraSetting OverridePOCameraSetting;

		public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;

		public OverridePivotInPIType(PIVOT_TYPE pivotType)
		{
			this.pivotType = pivotType;
		}
	}
}
