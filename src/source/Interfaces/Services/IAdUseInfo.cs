namespace TellaDor.ContextData
{
	/// <summary>
	/// Record of one ad shown during a session, saved by the advertisement service (IAdvertisement.SaveAdUse).
	/// </summary>
	public interface IAdUseInfo
	{
	}
}
