namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A batch of compressed positions and rotations of the terrain's particles, with their time stamp.
	/// </summary>
	public class ParticlesDataNetMessage : BaseNetMessage
	{
		public ParticlesData Data;
	}
}
