/*
 * Builds the environment's scene objects through the Zenject container. It instantiates the events
 * prefab from the installer settings, parents it under the given transform and looks up its
 * DustCloudEnvironment child. When hasDeformableSurface is set, it also instantiates a
 * deformable-surface prefab under the events object. Initialize ends by setting IsReady and
 * raising OnReady, and Dispose destroys what was created.
 */
using System;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;


namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentComponents : IEnvironmentComponents, IDisposable
    {
        [Inject]
        private DiContainer _container; 
        [Inject]
        private EnvironmentInstaller.Settings settings;
        public event System.Action OnReady;
        
        private GameObject _envEventsInstance;
        private GameObject _deformableSurfaceEnvironmentInstance;

        private IDeformableSurfaceEnvironment _deformableSurfaceEnvironment;
        private DustCloudEnvironment _dustCloudEnvironment;
        public bool IsReady { get; private set; } = false;

        private GameObject _replayVehicle;

        /// <summary>
        /// Only takes effect if called before Initialize, because the vehicle is handed to the
        /// deformable surface only during Initialize.
        /// </summary>
        public void SetGraphicVehicle(GameObject vehicle)
        {
            _replayVehicle = vehicle;
        }

        public void Initialize(Transform transform)
        {
            //Create events
            EnvEvents = _container.InstantiatePrefab(settings._envEvents); ;

            if(ObjectUtil.IsNotNull(EnvEvents))
            {
                _dustCloudEnvironment = EnvEvents.GetComponentInChildren<DustCloudEnvironment>();
                EnvEvents.transform.SetParent(transform);
            }

            //Create deformable surface stuffs
            if (settings.hasDeformableSurface)
            {
                _deformableSurfaceEnvironmentInstance = _container.InstantiatePrefab(settings._deformableSurface); ;
                // Becomes a child of the events object, so it moves and is destroyed along with
                // it.
                _deformableSurfaceEnvironmentInstance.transform.SetParent(EnvEvents.transform);
                _deformableSurfaceEnvironment = _deformableSurfaceEnvironmentInstance.GetComponent<DeformableSurfaceEnvironment>();
                if(_replayVehicle)
                { 
                    _deformableSurfaceEnvironment.SetReplayVehicle(_replayVehicle);
                }
            }

            // Set before the event, so handlers that check IsReady see true.
            IsReady = true;
            if (ObjectUtil.IsNotNull(OnReady))
                OnReady();

        }

        public GameObject EnvEvents
        {
            get { return _envEventsInstance; }
            private set { _envEventsInstance = value; }
        }

        public DustCloudEnvironment DustCloudEnvironment
        {
            get { return _dustCloudEnvironment; }
        }

        public IDeformableSurfaceEnvironment DeformableSurfaceEnvironment
        {
            get { return _deformableSurfaceEnvironment; }
        }

        public void Dispose()
        {
            // Unity defers Object.Destroy until the end of the current frame.
            Object.Destroy(_envEventsInstance);
            if (_deformableSurfaceEnvironmentInstance)
            {
                Object.Destroy(_deformableSurfaceEnvironmentInstance);
            }
        }
    }
}
