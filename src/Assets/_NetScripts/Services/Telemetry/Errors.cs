namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Error groups of the telemetry services' failures (OnServiceFailed groupError).
	/// </summary>
	public enum Errors
	{
		SERVICE_ALREADY_EXITS_ERROR = 1
	}
}
