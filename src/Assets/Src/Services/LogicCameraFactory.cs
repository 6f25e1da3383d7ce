/*
 * Builds a logic camera by instantiating a template prefab inside a fresh Zenject sub-container,
 * so the per-camera bindings made here reach only that prefab's injected components and not the
 * parent container.
 */
using TellaDor.Services.VR;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class LogicCameraFactory : IFactory<LogicCameraSetting, CamParams, ILogicCamera>
    {
        private readonly DiContainer _container;
        private readonly GameObject _logicCameraTemplate;
        private readonly IGlobalVRService _vrService;

        public LogicCameraFactory(DiContainer container, GameObject logicCameraTemplate, IGlobalVRService vrService)
        {
            _container = container;
            _logicCameraTemplate = logicCameraTemplate;
            _vrService = vrService;
        }

        public ILogicCamera Create(LogicCameraSetting param, CamParams camParams)
        {
            DiContainer subContainer = _container.CreateSubContainer();

            if (param != null)
            {
                subContainer.BindInstance(param);
            }
            // Binds the VR flag as a bare bool, plus the optional setting and the CamParams under
            // the id "CamParams"; injection sites must request CamParams by that id.
            subContainer.BindInstance(_vrService.IsVR());
            subContainer.BindInstance(camParams).WithId("CamParams");
            GameObject cameraGO = subContainer.InstantiatePrefab(_logicCameraTemplate);
            // The object is named after the trimmed setting Id, or after the template when no
            // setting is given. The result is whatever ILogicCamera GetComponent finds on the
            // root, or null if there is none.
            cameraGO.name = "LogicCamera [" + (param != null ? param.Id.Trim() : _logicCameraTemplate.name) + "]";
            return cameraGO.GetComponent<ILogicCamera>();
        }
    }
}
