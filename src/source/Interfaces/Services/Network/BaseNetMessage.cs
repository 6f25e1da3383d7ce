using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Base of the simulator's network messages: a UNET message whose public fields travel.
	/// </summary>
	public abstract class BaseNetMessage : MessageBase
	{
	}
}
