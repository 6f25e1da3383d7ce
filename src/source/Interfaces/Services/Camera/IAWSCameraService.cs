/*
 * Scene camera service contract. It exposes the main camera transform, its logic camera and the
 * current pivot, and returns the next pivot of a type. It changes behaviour either by an enum or
 * by behaviour data, together with a target and pivot. It raises pivot-change and camera-created
 * events, toggles cameras (optionally by layer) and forwards breathalyzer and tiredness levels.
 */
using UnityEngine;

namespace TellaDor.Services
{
	public interface IAWSCameraService: ISceneService
	{
		Transform MainCamera { get; }

		ILogicCamera MainLogicCamera { get; }


		GameObject CurrentPivot { get; }

		AWSCamera.Pivot NextPivot(AWSCamera.PIVOT_TYPE pType);


		void ChangeBehaviour(CAMERA_BEHAVIOUR behaviour, GameObject target, AWSCamera.Pivot pivot);

		void ChangeBehaviour(AWSCamera.ICameraBehaviourData behaviourData, GameObject target, AWSCamera.Pivot pivot);


		event CameraPivotChanged OnCameraPivotChanged;
		event LogicCameraCreated OnCameraCreated;


		void EnableCameras(bool enable);
		void EnableCamerasWithLayer(bool enable, string layer);

		void OnBreathalyerLevel(BreathalyzerLevel level);

		void OnTirednessLevel(TirednessLevel level);

		void OnNextBreathalyerLevel(bool nextLevel);

		void OnNextTirednessLevel(bool nextLevel);
	}
}
