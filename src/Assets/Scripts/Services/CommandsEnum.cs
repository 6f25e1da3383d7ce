namespace TellaDor.Services
{
	/// <summary>
	/// Commands that the instructor station sends to a simulator over its connection (UNET message types).
	/// </summary>
	public enum CommandsEnum : short
	{
		LOAD_SIMULATOR = 1000,
	}
}
