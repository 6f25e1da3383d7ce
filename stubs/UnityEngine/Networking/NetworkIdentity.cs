// Stand-in for UNET's NetworkIdentity: marks a GameObject as networked. It holds the object's net id (given when
// the server spawns it), its scene id (set for objects placed in a scene: ForceSceneId) or asset id (prefabs; made
// from the prefab's name when the editor has not set one), and its state in this process: server, client, local
// player, authority. It tells the object's NetworkBehaviours when that state starts.
namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public sealed class NetworkIdentity : MonoBehaviour
    {
        [SerializeField] NetworkSceneId m_SceneId;
        [SerializeField] NetworkHash128 m_AssetId;
        [SerializeField] bool m_ServerOnly;
        [SerializeField] bool m_LocalPlayerAuthority;

        NetworkInstanceId m_NetId;
        bool m_IsServer;
        bool m_IsClient;
        bool m_HasAuthority;
        bool m_IsLocalPlayer;
        NetworkConnection m_ConnectionToClient;
        short m_PlayerId = -1;

        public NetworkInstanceId netId => m_NetId;

        public NetworkSceneId sceneId => m_SceneId;

        public NetworkHash128 assetId
        {
            get
            {
                if (!m_AssetId.IsValid())
                {
                    m_AssetId = NetworkHash128.FromName(gameObject.name.Replace("(Clone)", string.Empty).Trim());
                }

                return m_AssetId;
            }
        }

        public bool serverOnly { get => m_ServerOnly; set => m_ServerOnly = value; }

        public bool localPlayerAuthority { get => m_LocalPlayerAuthority; set => m_LocalPlayerAuthority = value; }

        public bool isServer => m_IsServer && NetworkServer.active;

        public bool isClient => m_IsClient;

        public bool hasAuthority => m_HasAuthority;

        public bool isLocalPlayer => m_IsLocalPlayer;

        public short playerControllerId => m_PlayerId;

        public NetworkConnection connectionToClient => m_ConnectionToClient;

        public NetworkConnection connectionToServer => m_IsClient ? ClientScene.readyConnection : null;

        public NetworkConnection clientAuthorityOwner => m_ConnectionToClient;

        public void ForceSceneId(int newSceneId)
        {
            m_SceneId = new NetworkSceneId((uint)newSceneId);
        }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            if (!isServer)
            {
                Debug.LogError("AssignClientAuthority can only be call on the server for spawned objects.");
                return false;
            }

            m_ConnectionToClient = conn;
            if (conn != null && conn.connectionId == 0 && conn.hostId == -1)
            {
                SetAuthority(true);
            }

            return true;
        }

        internal void SetDynamicAssetId(NetworkHash128 newAssetId)
        {
            m_AssetId = newAssetId;
        }

        internal void ForceAuthority(bool authority) => SetAuthority(authority);

        internal void SetOwner(NetworkConnection conn, short playerControllerId)
        {
            m_ConnectionToClient = conn;
            m_PlayerId = playerControllerId;
        }

        NetworkBehaviour[] NetBehaviours() => GetComponents<NetworkBehaviour>();

        internal void StartOnServer(NetworkInstanceId id)
        {
            m_NetId = id;
            m_IsServer = true;
            m_HasAuthority = !m_LocalPlayerAuthority;
            foreach (var behaviour in NetBehaviours())
            {
                behaviour.OnStartServer();
            }
        }

        /// <summary>The host's own client sees the object: OnStartClient (and OnStartAuthority when it has authority).</summary>
        internal void StartOnLocalClient()
        {
            if (m_IsClient || m_ServerOnly)
            {
                return;
            }

            m_IsClient = true;
            foreach (var behaviour in NetBehaviours())
            {
                behaviour.OnStartClient();
            }

            if (m_HasAuthority)
            {
                foreach (var behaviour in NetBehaviours())
                {
                    behaviour.OnStartAuthority();
                }
            }
        }

        /// <summary>A client of another process's server sees the object the server spawned: OnStartClient.</summary>
        internal void StartOnRemoteClient(NetworkInstanceId id)
        {
            m_NetId = id;
            StartOnLocalClient();
        }

        internal void StartAsLocalPlayer()
        {
            StartOnLocalClient();
            m_IsLocalPlayer = true;
            SetAuthority(true);
            foreach (var behaviour in NetBehaviours())
            {
                behaviour.OnStartLocalPlayer();
            }
        }

        void SetAuthority(bool authority)
        {
            if (m_HasAuthority == authority)
            {
                return;
            }

            m_HasAuthority = authority;
            foreach (var behaviour in NetBehaviours())
            {
                if (authority)
                {
                    behaviour.OnStartAuthority();
                }
                else
                {
                    behaviour.OnStopAuthority();
                }
            }
        }

        /// <summary>The object leaves the network: OnNetworkDestroy, and its state is reset.</summary>
        internal void Unspawn()
        {
            if (m_NetId.IsEmpty())
            {
                return;
            }

            foreach (var behaviour in NetBehaviours())
            {
                behaviour.OnNetworkDestroy();
            }

            NetworkServer.Forget(this);
            m_NetId = new NetworkInstanceId(0);
            m_IsServer = false;
            m_IsClient = false;
            m_HasAuthority = false;
            m_IsLocalPlayer = false;
            m_ConnectionToClient = null;
            m_PlayerId = -1;
        }

        void OnDestroy()
        {
            if (!m_NetId.IsEmpty())
            {
                Unspawn();
            }
        }
    }
}
