/*
 * Callback type for the camera service's pivot-change event; it passes the camera, the pivot and
 * the pivot type.
 */
using UnityEngine;

namespace TellaDor.Services {
	public delegate void CameraPivotChanged(ILogicCamera camera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type);

}
