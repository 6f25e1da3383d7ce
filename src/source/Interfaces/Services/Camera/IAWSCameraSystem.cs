/*
 * Contract that applies a pivot, a behaviour and a LogicCameraSetting to a camera, which may be
 * given as an ILogicCamera or as a GameObject. The behaviour is either an enum with a target or
 * behaviour data. It also changes behaviour, pivot or render mode on an existing logic camera, and
 * creates a logic camera from a setting and CamParams.
 */
using UnityEngine;

namespace TellaDor.Services
{
	public interface IAWSCameraSystem
	{
		void ApplyUsing(ILogicCamera camera, AWSCamera.Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting);

		void ApplyUsing(ILogicCamera camera, AWSCamera.Pivot pivot, AWSCamera.ICameraBehaviourData behaviour, LogicCameraSetting setting);

		void ApplyUsing(GameObject camera, AWSCamera.Pivot pivot, AWSCamera.ICameraBehaviourData behaviour, LogicCameraSetting setting);

		void ChangeBehaviour(ILogicCamera camera, AWSCamera.ICameraBehaviourData behaviour);

		void ChangePivot(ILogicCamera camera, AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type);

		void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting);

		ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams);
	}
}
