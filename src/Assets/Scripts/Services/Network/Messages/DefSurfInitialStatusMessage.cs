namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.DEFORMABLEMESH_INITIALSTATUS for deformable surfaces: one chunk of the float pixels of the
	/// deformation texture of surface <see cref="id"/>; the texture is complete once <see cref="pixelsLength"/> values arrived.
	/// </summary>
	public class DefSurfInitialStatusMessage : BaseNetMessage
	{
		public int id;
		public int pixelsLength;
		public int chunkLength;
		public float[] texture;

		public DefSurfInitialStatusMessage()
		{
		}

		public DefSurfInitialStatusMessage(int id, int pixelsLength, int chunkLength, float[] texture)
		{
			this.id = id;
			this.pixelsLength = pixelsLength;
			this.chunkLength = chunkLength;
			this.texture = texture;
		}
	}
}
