using System;
using TellaDor.HUD;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// Global (scene-independent) access to the telemetry: the scene's telemetry service (simulation, PI or
    /// replay) subscribes itself here while its scene lives, and the HUD panels read the values through this
    /// service whatever the scene. Also keeps the HUD data of the vehicle whose telemetry is shown.
    /// </summary>
    public class GlobalTelemetryService : AbstractService, IGlobalTelemetryService
    {
        private const float NoValue = -1f;

        private ITelemetryService _telemetryService;
        private bool _paused;

        public GlobalTelemetryService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public event Action OnSceneTelemetryServiceReady;
        public event Action OnSceneTelemetryServiceNoReady;
        public event Action OnPauseGraph;
        public event Action OnPlayGraph;

        /// <summary>
        /// HUD data (panel, multiplier, steering wheel...) of the vehicle whose telemetry is shown; set by the telemetry panel.
        /// </summary>
        public HUDVehicleData VehicleInfo { get; set; }

        public void GlobalInitialization()
        {
            if (CheckInstance())
            {
                if (OnServiceFailed != null)
                {
                    OnServiceFailed(this, (int)Errors.SERVICE_ALREADY_EXITS_ERROR, (int)Result.ERROR_TYPE_NORMAL, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                }
                return;
            }
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public float GetValue(TelemetryId id)
        {
            return ObjectUtil.IsNotNull(_telemetryService) ? _telemetryService.GetValue(id) : NoValue;
        }

        public bool TryGetValue(TelemetryId id, out float value)
        {
            if (ObjectUtil.IsNull(_telemetryService))
            {
                value = NoValue;
                return false;
            }
            return _telemetryService.TryGetValue(id, out value);
        }

        /// <summary>
        /// Whether the telemetry graphs are paused; nothing in the simulator pauses them, so they run while a scene telemetry service is subscribed.
        /// </summary>
        public bool TelemetryPaused()
        {
            return _paused;
        }

        public bool AmSubscribedToService()
        {
            return ObjectUtil.IsNotNull(_telemetryService);
        }

        public void SubscribeTelemetryService(ITelemetryService telemetryService)
        {
            _telemetryService = telemetryService;
            if (OnSceneTelemetryServiceReady != null)
            {
                OnSceneTelemetryServiceReady();
            }
        }

        public void UnsubscribeTelemetryService()
        {
            _telemetryService = null;
            if (OnSceneTelemetryServiceNoReady != null)
            {
                OnSceneTelemetryServiceNoReady();
            }
        }
    }
}
