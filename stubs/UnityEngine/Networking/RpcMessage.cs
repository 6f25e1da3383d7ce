// Stand-in for the message that UNET's weaver-generated code sends for a [ClientRpc] call: the object (net id), which
// of its NetworkBehaviours, the method, and its arguments as written by the serializer.
namespace UnityEngine.Networking
{
    internal class RpcMessage : MessageBase
    {
        public NetworkInstanceId netId;
        public int behaviourIndex;
        public string rpcName;
        public byte[] payload;
    }
}
