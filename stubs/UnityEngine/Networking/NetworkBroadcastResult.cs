// Stand-in for UNET's NetworkBroadcastResult: one broadcast that a client discovery has heard.
namespace UnityEngine.Networking
{
    public struct NetworkBroadcastResult
    {
        public string serverAddress;
        public byte[] broadcastData;
    }
}
