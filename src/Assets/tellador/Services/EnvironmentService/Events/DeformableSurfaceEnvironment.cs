using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The deformable snow surfaces' component of the environment (root of the deformable surface prefab): it
    /// holds the snow thickness, raising OnEnvEvent when it changes, and is ready once started.
    /// </summary>
    public class DeformableSurfaceEnvironment : MonoBehaviour, IDeformableSurfaceEnvironment
    {
        [SerializeField]
        private ThicknessSnowMode _thicknessSnowDefault = ThicknessSnowMode.Snow0;

        [SerializeField]
        private Camera _additionalCamera;

        private GameObject _replayVehicle;

        public event EnvironmentEventDelegate.EnvEvent OnEnvEvent;

        public event System.Action OnDSReady;

        public bool IsEnabled
        {
            get { return _thicknessSnowDefault != ThicknessSnowMode.Snow0; }
        }

        public bool IsReady { get; private set; }

        public ThicknessSnowMode ThicknessSnowDefault
        {
            get { return _thicknessSnowDefault; }
            set
            {
                if (_thicknessSnowDefault == value)
                {
                    return;
                }

                _thicknessSnowDefault = value;
                Debug.Log($"EnvironmentService EVENT SnowThickness --> {value}");
                OnEnvEvent?.Invoke(this, IsEnabled);
            }
        }

        public Camera AdditionalCamera
        {
            get { return _additionalCamera; }
        }

        public GameObject ReplayVehicle
        {
            get { return _replayVehicle; }
        }

        public void SetReplayVehicle(GameObject vehicle)
        {
            _replayVehicle = vehicle;
        }

        private void Start()
        {
            IsReady = true;
            OnDSReady?.Invoke();
        }
    }
}
