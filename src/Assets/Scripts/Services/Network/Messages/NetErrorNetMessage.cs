namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.NET_ERROR: what a simulator could not apply.
	/// </summary>
	public class NetErrorNetMessage : BaseNetMessage
	{
		public NetError error;

		public NetErrorNetMessage()
		{
		}

		public NetErrorNetMessage(NetError error)
		{
			this.error = error;
		}
	}
}
