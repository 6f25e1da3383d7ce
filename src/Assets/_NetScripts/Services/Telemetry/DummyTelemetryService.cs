namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Telemetry for products without it (TelemetryInstaller.installTelemetry off): ready at once, never has a value.
	/// </summary>
	public class DummyTelemetryService : ITelemetryService
	{
		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public string ServiceName
		{
			get { return GetType().ToString(); }
		}

		public bool IsServiceReady { get; private set; }

		public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
		{
			IsServiceReady = true;
			if (OnServiceReady != null)
			{
				OnServiceReady(this);
			}
		}

		public void OnExerciseEndInScene()
		{
		}

		public void FinalizeInScene()
		{
			IsServiceReady = false;
		}

		public float GetValue(TelemetryId id)
		{
			return TelemetryData.NoValue;
		}

		public bool TryGetValue(TelemetryId id, out float value)
		{
			value = TelemetryData.NoValue;
			return false;
		}

		public bool ContainsId(TelemetryId id)
		{
			return false;
		}
	}
}
