namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A message that carries nothing but its type.
	/// </summary>
	public class EmptyNetMessage : BaseNetMessage
	{
	}
}
