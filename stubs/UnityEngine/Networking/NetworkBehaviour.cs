// Stand-in for UNET's NetworkBehaviour: a MonoBehaviour of a networked object; its state (server, client, local
// player, authority, net id) is that of the object's NetworkIdentity, and the identity calls its OnStart...
// methods when that state starts. [Command] methods are plain calls here; a [ClientRpc] method, which the weaver
// (weaver/) makes call SendRPCInternal first, goes from the server to the ready clients of other processes too.
using System.Linq;
using System.Reflection;

namespace UnityEngine.Networking
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        NetworkIdentity identity;

        public NetworkIdentity netIdentity
        {
            get
            {
                if (identity == null)
                {
                    identity = GetComponent<NetworkIdentity>();
                }

                return identity;
            }
        }

        public bool localPlayerAuthority => netIdentity != null && netIdentity.localPlayerAuthority;

        public bool isServer => netIdentity != null && netIdentity.isServer;

        public bool isClient => netIdentity != null && netIdentity.isClient;

        public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;

        public bool isServerOnly => isServer && !isClient;

        public bool isClientOnly => isClient && !isServer;

        public bool hasAuthority => netIdentity != null && netIdentity.hasAuthority;

        public NetworkInstanceId netId => netIdentity != null ? netIdentity.netId : new NetworkInstanceId(0);

        public NetworkConnection connectionToServer => netIdentity != null ? netIdentity.connectionToServer : null;

        public NetworkConnection connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;

        public short playerControllerId => netIdentity != null ? netIdentity.playerControllerId : (short)-1;

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }

        public virtual void OnStartAuthority()
        {
        }

        public virtual void OnStopAuthority()
        {
        }

        public virtual void OnNetworkDestroy()
        {
        }

        /// <summary>The server sends the call of a [ClientRpc] method to the clients of other processes (ClientScene runs it there).</summary>
        protected void SendRPCInternal(string rpcName, object[] args)
        {
            if (!isServer)
            {
                return;
            }

            var writer = new NetworkWriter();
            var parameters = GetType().GetMethod(rpcName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetParameters();
            for (int i = 0; i < parameters.Length; i++)
            {
                FieldSerializer.WriteValue(writer, parameters[i].ParameterType, args[i]);
            }

            var msg = new RpcMessage { netId = netId, behaviourIndex = System.Array.IndexOf(GetComponents<NetworkBehaviour>(), this), rpcName = rpcName, payload = writer.ToArray() };
            foreach (var conn in NetworkServer.connections)
            {
                if (conn != null && conn.link != null && conn.isConnected && conn.isReady)
                {
                    conn.Send(MsgType.Rpc, msg);
                }
            }
        }

        /// <summary>A client runs the [ClientRpc] call that the server sent.</summary>
        internal void InvokeRpc(string rpcName, byte[] payload)
        {
            var method = GetType().GetMethod(rpcName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var reader = new NetworkReader(payload);
            method.Invoke(this, method.GetParameters().Select(p => FieldSerializer.ReadValue(reader, p.ParameterType)).ToArray());
        }

        public virtual int GetNetworkChannel() => 0;

        public virtual float GetNetworkSendInterval() => 0.1f;
    }
}
