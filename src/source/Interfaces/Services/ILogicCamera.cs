/*
 * Logic camera contract wrapping a camera GameObject with its setting, its environment and global
 * Unity cameras, and its current behaviour. It changes behaviour, pivot or render mode, toggles
 * instanced cameras, free-camera input and behaviour updates, and applies breathalyzer and
 * tiredness levels.
 */
using UnityEngine;

namespace TellaDor.Services
{
	using AWSPIPO;
	
	public interface ILogicCamera
	{
		GameObject CameraGameObject { get; }
		
		LogicCameraSetting Setting { get; }
		
		Camera[] EnvironmentCameras { get; }
		
		Camera[] GlobalCameras { get; }
		
		AWSCamera.ICameraBehaviourData CurrentBehaviour { get; }
		
		bool EnableFreeCameraInputEvents { get; set; }
		
		bool EnableBehaviourUpdates { get; set; }

		void ChangeBehaviour(AWSCamera.ICameraBehaviourData behaviour);
		
		void ChangePivot(AWSCamera.Pivot pivot, AWSCamera.PIVOT_TYPE type);
		
		/// <summary>
		/// Unlike the other change methods, this one takes an action that receives an ILogicCamera.
		/// </summary>
		void ChangeRenderMode(LogicCameraSetting setting, System.Action<ILogicCamera> changeRenderModeCompleteAction);

		void EnableInstancedCameras(bool enable);

		void ApplyBreathalyerLevel(BreathalyzerLevel level);

		void ApplyTirednessLevel(TirednessLevel level);

		void ApplyNextBreathalyerLevel(bool nextLevel);

		void ApplyNextTirednessLevel(bool nextLevel);
	}
}
