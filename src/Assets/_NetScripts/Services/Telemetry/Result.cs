namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Severity of a telemetry service failure, as its OnServiceFailed error code.
	/// </summary>
	public enum Result
	{
		ERROR_TYPE_NORMAL = 1
	}
}
