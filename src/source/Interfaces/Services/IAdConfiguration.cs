namespace TellaDor.ContextData
{
	/// <summary>
	/// Settings handed to the advertisement service (IAdvertisement.Configure) before it shows any ad.
	/// </summary>
	public interface IAdConfiguration
	{
	}
}
