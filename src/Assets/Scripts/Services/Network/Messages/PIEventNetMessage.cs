namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.PI_EVENT: the input action that the instructor station (PI) presses on the simulator.
	/// </summary>
	public class PIEventNetMessage : BaseNetMessage
	{
		public int actionId;

		public PIEventNetMessage()
		{
		}

		public PIEventNetMessage(int actionId)
		{
			this.actionId = actionId;
		}
	}
}
