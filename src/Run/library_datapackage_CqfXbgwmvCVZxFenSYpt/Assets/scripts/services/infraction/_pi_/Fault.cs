namespace TellaDor.Services.Infraction
{
	/// <summary>
	/// Error groups of the infraction services' failures (OnServiceFailed groupError).
	/// </summary>
	public static class Fault
	{
		public const int ModuleAlreadyInitialized = 1;
	}
}
