/*
 * Client-side telemetry service: once set up in a scene, it registers with the global telemetry
 * service and starts a NetTelemetryManager in receive mode. That manager asks the server for
 * telemetry and keeps the latest value for each id. Every value query here is forwarded to that
 * manager, so InitializeInScene must run first, or netTelemetry is still null.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Telemetry service for the PI, which receives telemetry from the server.
	/// </summary>
	public class PITelemetryService : MonoService, ITelemetryService
	{
		#region Dependency Injection

		[Inject]
		INetworkMessageService netMessageService;

		[Inject]
		IGlobalTelemetryService _globalTelemetryService;

		[Inject]
		VehicleDynamics.IVehicleService _vehicleService;

		[Inject]
		TellaDor.QUAVIVEL.IEventHUB eventHUB;

		#endregion Dependency Injection

		#region Interface

		public override event ServiceReady OnServiceReady;
		public override event ServiceInitializationFailed OnServiceFailed;
		#endregion

		NetTelemetryManager netTelemetry;

		#region Service methods

		/// <summary>
		/// If CheckInstance reports an existing instance, this only raises OnServiceFailed and
		/// returns, before any subscription, network registration or ready flag.
		/// </summary>
		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
		{
			if (CheckInstance())
			{
				if (OnServiceFailed != null)
				{
					OnServiceFailed(this, (int)Errors.SERVICE_ALREADY_EXITS_ERROR, (int)Result.ERROR_TYPE_NORMAL, string.Format("Service {0} has been instanced twice", ServiceName));
				}
				return;
			}

			_globalTelemetryService.SubscribeTelemetryService(this);

			netTelemetry = new NetTelemetryManager();

			//PI is the client
			netTelemetry.InitReceiveMode(netMessageService);

			IsServiceReady = true;

			if (ObjectUtil.IsNotNull(OnServiceReady))
			{
				OnServiceReady(this);
			}

			eventHUB.Publish(_vehicleService);
		}

		#endregion Service methods


		/// <summary>
		/// An id with no received value gives 0 here, while TryGetValue returns false and sets
		/// value to -1.
		/// </summary>
		public float GetValue(TelemetryId id)
		{
			return netTelemetry.GetValue(id);
		}

		public bool TryGetValue(TelemetryId id, out float value)
		{
			return netTelemetry.TryGetValue(id, out value);
		}


		public void FinalizeInScene()
		{
			_globalTelemetryService.UnsubscribeTelemetryService();
		}

		/// <summary>
		/// Close unregisters the telemetry handler that InitReceiveMode registered; the global
		/// subscription is dropped separately by FinalizeInScene.
		/// </summary>
		public void OnExerciseEndInScene()
		{
			netTelemetry.Close();
			IsServiceReady = false;
		}

		public bool ContainsId(TelemetryId id)
		{
			return netTelemetry.ContainsId(id);
		}
	}
}
