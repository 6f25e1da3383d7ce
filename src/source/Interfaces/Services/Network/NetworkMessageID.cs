namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// The registration of one client message handler (INetworkMessageService.RegisterClientMessageHandler), used to
	/// unregister it.
	/// </summary>
	public class NetworkMessageID
	{
		public NetworkMessageID(NetMessageType type, int id)
		{
			Type = type;
			Id = id;
		}

		public NetMessageType Type { get; private set; }

		public int Id { get; private set; }

		public override string ToString()
		{
			return string.Format("{0}#{1}", Type, Id);
		}
	}
}
