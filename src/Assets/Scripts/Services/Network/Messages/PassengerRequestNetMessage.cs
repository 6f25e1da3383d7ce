using TellaDor.Services.Passengers;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.PASSENGERS_BUS_STOP and PASSENGERS_UPLOAD: the simulator served or withdrew the passengers' request
	/// of that type, for the instructor's bus panel.
	/// </summary>
	public class PassengerRequestNetMessage : BaseNetMessage
	{
		public PassengerType passengerType;

		public PassengerRequestNetMessage()
		{
		}

		public PassengerRequestNetMessage(PassengerType passengerType)
		{
			this.passengerType = passengerType;
		}
	}
}
