using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Put on a pivot to choose, per pivot type, the camera behaviour used there instead of the default one.
	/// </summary>
	public class OverrideBehaviour : MonoBehaviour
	{
		public List<OverrideBehaviourType> OverrideBehaviourTypes = new List<OverrideBehaviourType>();

		/// <summary>
		/// The override for a pivot type; when the list has none, one with the default behaviour of that type
		/// (SIM_DRIVER when driving, PARENT when external).
		/// </summary>
		public OverrideBehaviourType GetOverrideBehaviourType(PIVOT_TYPE pivotType)
		{
			for (int i = 0; i < OverrideBehaviourTypes.Count; i++)
			{
				if (OverrideBehaviourTypes[i] != null && OverrideBehaviourTypes[i].PivotType == pivotType)
				{
					return OverrideBehaviourTypes[i];
				}
			}

			OverrideBehaviourType defaultType = new OverrideBehaviourType(pivotType);
			defaultType.OverrideCameraBehaviour = pivotType == PIVOT_TYPE.DRIVING ? CAMERA_BEHAVIOUR.SIM_DRIVER : CAMERA_BEHAVIOUR.PARENT;
			defaultType.OverrideCameraBehaviourVR = CAMERA_BEHAVIOUR.VR;
			return defaultType;
		}
	}
}
