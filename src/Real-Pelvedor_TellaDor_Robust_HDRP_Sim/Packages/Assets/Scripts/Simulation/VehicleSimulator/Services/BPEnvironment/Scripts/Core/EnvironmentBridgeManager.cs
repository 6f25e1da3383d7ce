using System;
using Zenject;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Base for environment bridges. A subclass prepares itself in OnSceneryServiceReady and calls
    /// SendBridgeReady when done.
    /// </summary>
    public abstract class EnvironmentBridgeManager : IEnvironmentBridgeManager
    {
        protected readonly string logTag = "EnvironmentService";

        protected TellaDor.Services.SceneryService.ISceneryService _sceneryService;

        protected Transform _transformParent;

        [Inject]
        public EnvironmentBridgeManager(TellaDor.Services.SceneryService.ISceneryService sceneryService)
        {
            _sceneryService = sceneryService;

            // If the scenery service is already ready, the override runs inside this constructor,
            // before the derived constructor's body. It must not rely on fields that body sets.
            if (_sceneryService.IsServiceReady == true)
                OnSceneryServiceReady(null);
            else
                _sceneryService.OnServiceReady += OnSceneryServiceReady;
        }

        /// <summary>
        /// Flag to specify if the Bridge for the environment is prepared and is ready to work
        /// </summary>
        public bool IsBridgeReady { get; internal set; }

        public event System.Action OnBridgeReady;

        protected abstract void OnSceneryServiceReady(IService service);

        protected void SendBridgeReady()
        {
            // Set before raising, so handlers already see the bridge as ready.
            IsBridgeReady = true;

            if (OnBridgeReady != null)
                OnBridgeReady();
        }

        public virtual void SetInit(Transform transform)
        {
            _transformParent = transform;
        }

        protected Transform TransformParent
        {
            get { return _transformParent; }
        }

        public void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            // Daytime is applied before weather.
            Apply(environmentConfigurationOverride.CurrentDaytime);
            Apply(environmentConfigurationOverride.CurrentWeather, environmentConfigurationOverride.CurrentIntensity);
        }

        /// <summary>
        /// Apply daytime settings to the environment
        /// </summary>
        /// <param name="daytime">Daytime to apply</param>
        public virtual void Apply(EnvironmentParams.TDaytime daytime)
        {
        }

        /// <summary>
        /// Apply weather settings to the environment
        /// </summary>
        /// <param name="weather">Weather to apply</param>
        /// <param name="intensity">Intensity of weather</param>
        public virtual void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
        }

        public virtual void SetActive(bool isOn)
        {
        }
    }
}
