// Stand-in for UNET's NetworkBehaviour: a MonoBehaviour of a networked object; its state (server, client, local
// player, authority, net id) is that of the object's NetworkIdentity, and the identity calls its OnStart...
// methods when that state starts. [Command]/[ClientRpc] methods are plain calls here: this process is the host.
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

        public virtual int GetNetworkChannel() => 0;

        public virtual float GetNetworkSendInterval() => 0.1f;
    }
}
