/// <summary>
/// Message types grouped by who receives them; each value is the NetMessageType it is sent as.
/// </summary>
public static class NetworkTypes
{
	/// <summary>
	/// Messages a client sends to the server.
	/// </summary>
	public enum Server : short
	{
		DEFORMABLEMESH_INITIALSTATUS = NetMessageType.DEFORMABLEMESH_INITIALSTATUS,
		DEFORMABLEMESH_TILEMODIFIED = NetMessageType.DEFORMABLEMESH_TILEMODIFIED,
		PARTICLES_DATA_RESPONSE = NetMessageType.PARTICLES_DATA_RESPONSE,
	}
}
