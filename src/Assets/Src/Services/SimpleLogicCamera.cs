/*
 * Implements ILogicCamera with every operation as an empty method, so behaviour, pivot,
 * render-mode, instancing, breathalyzer and tiredness calls all return without effect. The camera
 * properties have private setters that nothing in the class assigns, so they stay null; the two
 * boolean flags are plain settable values. ChangeRenderMode never invokes its completion callback.
 */
using System;
using UnityEngine;
using Zenject;
using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    public class SimpleLogicCamera : MonoBehaviour, ILogicCamera
    {
        public GameObject CameraGameObject { get; private set; }
        public LogicCameraSetting Setting { get; private set; }
        public Camera[] EnvironmentCameras { get; private set; }
        public Camera[] EffectsCameras { get; private set; }
        public Camera[] GlobalCameras { get; private set; }
        public Camera[] VehicleCameras { get; private set; }
        public ICameraBehaviourData CurrentBehaviour { get; private set; }
        public bool EnableFreeCameraInputEvents { get; set; }
        public bool EnableBehaviourUpdates { get; set; }

        IInputService _inputService;

        /// <summary>
        /// Zenject calls this method when it injects the component, and the method only stores the
        /// input service.
        /// </summary>
        [Inject]
        void Construct(IInputService inputService)
        {
            _inputService = inputService;
        }

        public void ChangeBehaviour(ICameraBehaviourData behaviour) { }

        public void ChangePivot(Pivot pivot, PIVOT_TYPE type) { }

        public void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction) { }

        public void EnableInstancedCameras(bool enable) { }

        public void ApplyBreathalyerLevel(BreathalyzerLevel level) { }

        public void ApplyTirednessLevel(TirednessLevel level) { }

        public void ApplyNextBreathalyerLevel(bool nextLevel) { }

        public void ApplyNextTirednessLevel(bool nextLevel) { }
    }
}
