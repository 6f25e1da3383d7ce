namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A network message carrying a single flag (for example NetMessageType.SetSnowPlowFloatingMode).
	/// </summary>
	public class SingleBoolNetMessage : BaseNetMessage
	{
		public bool value;

		public SingleBoolNetMessage()
		{
		}

		public SingleBoolNetMessage(bool value)
		{
			this.value = value;
		}
	}
}
