/*
 * Callback type that receives a UNet NetworkConnection.
 */
using UnityEngine.Networking;

namespace TellaDor.Services
{
	public delegate void ConnectionAction(NetworkConnection conn);
}
