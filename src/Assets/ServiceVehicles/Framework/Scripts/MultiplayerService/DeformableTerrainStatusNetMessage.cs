namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// The compressed modified samples of a deformable terrain (terrain id, then sample index and height pairs).
	/// </summary>
	public class DeformableTerrainStatusNetMessage : BaseNetMessage
	{
		public DeformableTerrainStatusData Data;
	}
}
