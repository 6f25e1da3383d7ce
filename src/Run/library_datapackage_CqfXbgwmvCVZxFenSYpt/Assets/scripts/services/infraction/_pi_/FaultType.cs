namespace TellaDor.Services.Infraction
{
	/// <summary>
	/// Severity of an infraction service failure (OnServiceFailed errorCode).
	/// </summary>
	public static class FaultType
	{
		public const int Error = 1;
	}
}
