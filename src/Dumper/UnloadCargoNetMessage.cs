namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.UNLOAD_CARGO: cargo (in kg; negative when taken) unloaded into a remote unload zone, and its type,
	/// so every copy of the scenery adds it to its own containers.
	/// </summary>
	public class UnloadCargoNetMessage : BaseNetMessage
	{
		public float addedCargo;

		public CargoType cargoType;

		public UnloadCargoNetMessage()
		{
		}

		public UnloadCargoNetMessage(float addedCargo, CargoType cargoType)
		{
			this.addedCargo = addedCargo;
			this.cargoType = cargoType;
		}
	}
}
