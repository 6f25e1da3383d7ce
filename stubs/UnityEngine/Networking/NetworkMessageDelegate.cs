// Stand-in for UNET's NetworkMessageDelegate: the handler of one message type, registered on a server, a client or
// a connection.
namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);
}
