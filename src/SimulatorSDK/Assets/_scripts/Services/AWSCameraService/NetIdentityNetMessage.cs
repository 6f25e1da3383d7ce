using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.VEHICLE_CAMERA_PIVOTS: the network id of a networked object (a vehicle's camera pivots), so the
	/// receiver finds its local copy of that object.
	/// </summary>
	public class NetIdentityNetMessage : BaseNetMessage
	{
		public NetworkInstanceId instanceId;

		public NetIdentityNetMessage()
		{
		}

		public NetIdentityNetMessage(NetworkInstanceId instanceId)
		{
			this.instanceId = instanceId;
		}
	}
}
