using System.Collections.Generic;
using TellaDor.Exceptions;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Places and drives the logic cameras for the camera services: creates them through the logic camera factory,
    /// hangs them from a pivot (the pivot type's offsets), hands them a behaviour and switches their render mode.
    /// </summary>
    public class AWSCameraSystem : IAWSCameraSystem
    {
        private readonly IFactory<LogicCameraSetting, CamParams, ILogicCamera> _cameraFactory;
        private readonly Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> _behaviourByType =
            new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>();

        public AWSCameraSystem(IFactory<LogicCameraSetting, CamParams, ILogicCamera> cameraFactory,
            [InjectOptional] AbstractCameraBehaviourData[] cameraBehaviourData)
        {
            _cameraFactory = cameraFactory;
            if (cameraBehaviourData != null)
            {
                for (int i = 0; i < cameraBehaviourData.Length; i++)
                {
                    if (cameraBehaviourData[i] != null)
                    {
                        _behaviourByType[cameraBehaviourData[i].Behaviour] = cameraBehaviourData[i];
                    }
                }
            }
        }

        /// <summary>
        /// Makes the camera and lays out its cameras for the setting, now that they are active (while the factory
        /// injected it, its prefab was not).
        /// </summary>
        public ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams)
        {
            ILogicCamera camera = _cameraFactory.Create(setting, camParams);
            camera.ChangeRenderMode(setting, null);
            return camera;
        }

        public void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData behaviour)
        {
            camera.ChangeBehaviour(behaviour);
        }

        public void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            if (pivot == null)
            {
                return;
            }

            camera.CameraGameObject.transform.SetParent(pivot.transform, false);
            camera.ChangePivot(pivot, type);
        }

        public void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting)
        {
            if (setting == null)
            {
                return;
            }

            camera.ChangeRenderMode(setting, null);
        }

        public void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting)
        {
            AbstractCameraBehaviourData behaviourData;
            if (!_behaviourByType.TryGetValue(cameraBehaviour, out behaviourData))
            {
                throw new SMKException(27, 0x6, string.Format("Behaviour of type [{0}] not found", cameraBehaviour));
            }

            behaviourData.Target = cameraBehaviourTarget;
            behaviourData.Pivot = pivot;
            ApplyUsing(camera, pivot, behaviourData, setting);
        }

        public void ApplyUsing(ILogicCamera camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
        {
            ChangeRenderMode(camera, setting);
            ChangeBehaviour(camera, behaviour);
            ChangePivot(camera, pivot, PivotTypeOf(pivot));
        }

        public void ApplyUsing(GameObject camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
        {
            ILogicCamera logicCamera = camera.GetComponent<ILogicCamera>();
            if (logicCamera == null)
            {
                throw new SMKException(27, 0x6, string.Format("[{0}] has no logic camera", camera.name));
            }

            ApplyUsing(logicCamera, pivot, behaviour, setting);
        }

        /// <summary>
        /// The first active type of a pivot (driving before external).
        /// </summary>
        private static PIVOT_TYPE PivotTypeOf(Pivot pivot)
        {
            if (pivot != null)
            {
                for (int i = 0; i < pivot.Pivots.Count; i++)
                {
                    if (pivot.Pivots[i].IsActive)
                    {
                        return pivot.Pivots[i].pivotType;
                    }
                }
            }

            return PIVOT_TYPE.DRIVING;
        }
    }
}
