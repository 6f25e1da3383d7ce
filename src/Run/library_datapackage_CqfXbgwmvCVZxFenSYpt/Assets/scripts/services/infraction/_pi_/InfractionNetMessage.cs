namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.INFRACTION_EVENT: an infraction the driver committed on the simulator, for the instructor station.
	/// </summary>
	public class InfractionNetMessage : BaseNetMessage
	{
		/// <summary>
		/// The infraction: InfractionId and Category as numbers, and the localization key of its text.
		/// </summary>
		public class InfractionData
		{
			public int infractionId;
			public int categoryId;
			public string locution;
		}

		public InfractionData Data = new InfractionData();

		public InfractionNetMessage()
		{
		}

		public InfractionNetMessage(int infractionId, int categoryId, string locution)
		{
			Data.infractionId = infractionId;
			Data.categoryId = categoryId;
			Data.locution = locution;
		}
	}
}
