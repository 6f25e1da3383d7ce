using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public delegate void NetMessageDelegate<in T>(T message) where T : MessageBase;
}
