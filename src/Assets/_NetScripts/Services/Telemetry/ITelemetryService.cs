namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Scene service that gives the vehicle's telemetry values: live on the simulator, received from it on the
	/// instructor station, or read from the telemetry file in a replay.
	/// </summary>
	public interface ITelemetryService : ISceneService
	{
		float GetValue(TelemetryId id);

		/// <summary>
		/// False (value -1) when there is no value for this id.
		/// </summary>
		bool TryGetValue(TelemetryId id, out float value);

		bool ContainsId(TelemetryId id);
	}
}
