namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// One tile of a deformable mesh zone (its zone, index and vertex heights), from the simulator to the instructor.
	/// </summary>
	public class DeformableMeshesStatusNetMessage : BaseNetMessage
	{
		public DeformableMeshStatusData Data;
	}
}
