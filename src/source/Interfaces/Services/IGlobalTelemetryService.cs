/*
 * Global telemetry facade that a scene ITelemetryService subscribes to and unsubscribes from.
 * Events signal scene service readiness and graph pause or play. Values are read by TelemetryId
 * directly or through TryGetValue, and vehicle info is exposed.
 */
using TellaDor.Services.Telemetry;
using System;

namespace TellaDor.Services
{
	public interface IGlobalTelemetryService : IGlobalService
	{
        event Action OnSceneTelemetryServiceReady;
        event Action OnSceneTelemetryServiceNoReady;
		event Action OnPauseGraph;
		event Action OnPlayGraph;
        float GetValue(TelemetryId id);
		bool TryGetValue(TelemetryId id, out float value);
		TellaDor.HUD.HUDVehicleData VehicleInfo { get; }
		bool TelemetryPaused();
		bool AmSubscribedToService();
		void SubscribeTelemetryService(ITelemetryService telemetryService);
		void UnsubscribeTelemetryService();
	}
}
