namespace TellaDor.Services
{
	/// <summary>
	/// A notification of the GUI service, published on the event hub for whoever listens to the HUD.
	/// </summary>
	public interface IGUIServiceMessage
	{
	}
}
