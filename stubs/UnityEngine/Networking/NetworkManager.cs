// Stand-in for UNET's NetworkManager: the component that starts and stops the server, the client or both (host)
// on the in-process transport, and turns the system messages into its virtual callbacks (OnServerConnect,
// OnClientConnect, OnServerReady, OnServerAddPlayer, ...), whose base versions do what UNET's do: a connecting
// client gets ready and asks for a player (autoCreatePlayer), the server makes it from playerPrefab, a client that
// loses its server stops. StartHost starts the server and connects the host's own client to it; that client is
// connected (OnServerConnect, then OnClientConnect) at the end of the frame.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public static string networkSceneName = string.Empty;

        public int networkPort = 7777;
        public bool serverBindToIP;
        public string serverBindAddress = string.Empty;
        public string networkAddress = "localhost";
        public bool dontDestroyOnLoad = true;
        public bool runInBackground = true;
        public string offlineScene = string.Empty;
        public string onlineScene = string.Empty;
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;
        public List<GameObject> spawnPrefabs = new List<GameObject>();
        public int maxConnections = 4;
        public NetworkClient client;
        public bool isNetworkActive;

        bool clientLoadedScene;

        public int numPlayers =>
            NetworkServer.connections.Where(c => c != null).Sum(c => c.playerControllers.Count(p => p.IsValid));

        void Awake()
        {
            InitializeSingleton();
        }

        void InitializeSingleton()
        {
            if (singleton != null && singleton != this)
            {
                Debug.LogWarning("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will not be used.");
                return;
            }

            singleton = this;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        #region Start and stop

        public bool StartServer()
        {
            InitializeSingleton();
            OnStartServer();
            if (runInBackground)
            {
                Application.runInBackground = true;
            }

            if (serverBindToIP && !string.IsNullOrEmpty(serverBindAddress))
            {
                if (!NetworkServer.Listen(serverBindAddress, networkPort))
                {
                    Debug.LogError("StartServer listen on " + serverBindAddress + " failed.");
                    return false;
                }
            }
            else if (!NetworkServer.Listen(networkPort))
            {
                Debug.LogError("StartServer listen failed.");
                return false;
            }

            RegisterServerMessages();
            isNetworkActive = true;
            string loadedSceneName = SceneManager.GetActiveScene().name;
            if (!string.IsNullOrEmpty(onlineScene) && onlineScene != loadedSceneName && onlineScene != offlineScene)
            {
                ServerChangeScene(onlineScene);
            }
            else
            {
                NetworkServer.SpawnObjects();
            }

            return true;
        }

        public NetworkClient StartClient()
        {
            InitializeSingleton();
            if (runInBackground)
            {
                Application.runInBackground = true;
            }

            isNetworkActive = true;
            client = new NetworkClient();
            RegisterClientMessages(client);
            if (string.IsNullOrEmpty(networkAddress))
            {
                Debug.LogError("Must set the Network Address field in the manager");
                return null;
            }

            client.Connect(networkAddress, networkPort);
            OnStartClient(client);
            return client;
        }

        public virtual NetworkClient StartHost()
        {
            OnStartHost();
            if (StartServer())
            {
                var localClient = ConnectLocalClient();
                OnStartClient(localClient);
                return localClient;
            }

            return null;
        }

        NetworkClient ConnectLocalClient()
        {
            networkAddress = "localhost";
            client = ClientScene.ConnectLocalServer();
            RegisterClientMessages(client);
            return client;
        }

        public void StopHost()
        {
            OnStopHost();
            StopServer();
            StopClient();
        }

        public void StopServer()
        {
            if (!NetworkServer.active)
            {
                return;
            }

            OnStopServer();
            NetworkServer.Shutdown();
            isNetworkActive = false;
            if (!string.IsNullOrEmpty(offlineScene))
            {
                ServerChangeScene(offlineScene);
            }
        }

        public void StopClient()
        {
            OnStopClient();
            ClientScene.DestroyAllClientObjects();
            if (client != null)
            {
                client.Disconnect();
                client.Shutdown();
                client = null;
            }

            isNetworkActive = false;
        }

        public bool IsClientConnected() => client != null && client.isConnected;

        public static void Shutdown()
        {
            if (singleton == null)
            {
                return;
            }

            singleton.StopHost();
            singleton = null;
        }

        #endregion

        #region System messages

        void RegisterServerMessages()
        {
            NetworkServer.RegisterHandler(MsgType.Connect, OnServerConnectInternal);
            NetworkServer.RegisterHandler(MsgType.Disconnect, OnServerDisconnectInternal);
            NetworkServer.RegisterHandler(MsgType.Ready, OnServerReadyMessageInternal);
            NetworkServer.RegisterHandler(MsgType.AddPlayer, OnServerAddPlayerMessageInternal);
            NetworkServer.RegisterHandler(MsgType.RemovePlayer, OnServerRemovePlayerMessageInternal);
            NetworkServer.RegisterHandler(MsgType.Error, OnServerErrorInternal);
        }

        void RegisterClientMessages(NetworkClient client)
        {
            client.RegisterHandler(MsgType.Connect, OnClientConnectInternal);
            client.RegisterHandler(MsgType.Disconnect, OnClientDisconnectInternal);
            client.RegisterHandler(MsgType.NotReady, OnClientNotReadyMessageInternal);
            client.RegisterHandler(MsgType.Error, OnClientErrorInternal);
            client.RegisterHandler(MsgType.Scene, OnClientSceneInternal);
            if (playerPrefab != null)
            {
                ClientScene.RegisterPrefab(playerPrefab);
            }

            foreach (var prefab in spawnPrefabs.Where(p => p != null))
            {
                ClientScene.RegisterPrefab(prefab);
            }
        }

        void OnServerConnectInternal(NetworkMessage netMsg)
        {
            if (!string.IsNullOrEmpty(networkSceneName) && networkSceneName != offlineScene)
            {
                netMsg.conn.Send(MsgType.Scene, new StringMessage(networkSceneName));
            }

            OnServerConnect(netMsg.conn);
        }

        void OnServerDisconnectInternal(NetworkMessage netMsg) => OnServerDisconnect(netMsg.conn);

        void OnServerReadyMessageInternal(NetworkMessage netMsg) => OnServerReady(netMsg.conn);

        void OnServerAddPlayerMessageInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<IntegerMessage>();
            OnServerAddPlayer(netMsg.conn, (short)msg.value);
        }

        void OnServerRemovePlayerMessageInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<IntegerMessage>();
            var player = netMsg.conn.playerControllers.FirstOrDefault(p => p.IsValid && p.playerControllerId == msg.value);
            if (player != null)
            {
                OnServerRemovePlayer(netMsg.conn, player);
                netMsg.conn.playerControllers.Remove(player);
            }
        }

        void OnServerErrorInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ErrorMessage>();
            OnServerError(netMsg.conn, msg.errorCode);
        }

        void OnClientConnectInternal(NetworkMessage netMsg)
        {
            if (string.IsNullOrEmpty(onlineScene) || onlineScene == offlineScene)
            {
                clientLoadedScene = false;
                OnClientConnect(netMsg.conn);
            }
        }

        void OnClientDisconnectInternal(NetworkMessage netMsg) => OnClientDisconnect(netMsg.conn);

        void OnClientNotReadyMessageInternal(NetworkMessage netMsg)
        {
            ClientScene.SetNotReady();
            OnClientNotReady(netMsg.conn);
        }

        void OnClientErrorInternal(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ErrorMessage>();
            OnClientError(netMsg.conn, msg.errorCode);
        }

        void OnClientSceneInternal(NetworkMessage netMsg)
        {
            string newSceneName = netMsg.reader.ReadString();
            if (client != null && !client.isLocalClient && SceneManager.GetActiveScene().name != newSceneName)
            {
                SceneManager.LoadScene(newSceneName);
            }

            networkSceneName = newSceneName;
            clientLoadedScene = true;
            OnClientSceneChanged(netMsg.conn);
        }

        #endregion

        #region Server callbacks

        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        public virtual void OnServerDisconnect(NetworkConnection conn)
        {
            NetworkServer.DestroyPlayersForConnection(conn);
        }

        public virtual void OnServerReady(NetworkConnection conn)
        {
            NetworkServer.SetClientReady(conn);
        }

        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }

            if (playerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }

            if (playerControllerId < conn.playerControllers.Count && conn.playerControllers[playerControllerId].IsValid &&
                conn.playerControllers[playerControllerId].gameObject != null)
            {
                Debug.LogError("There is already a player at that playerControllerId for this connections.");
                return;
            }

            var player = (GameObject)Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }

        public virtual void OnServerRemovePlayer(NetworkConnection conn, PlayerController player)
        {
            if (player.gameObject != null)
            {
                NetworkServer.Destroy(player.gameObject);
            }
        }

        public virtual void OnServerError(NetworkConnection conn, int errorCode)
        {
        }

        /// <summary>Loads the scene on the server (SceneManager.LoadScene) and tells the clients to load it.</summary>
        public virtual void ServerChangeScene(string newSceneName)
        {
            if (string.IsNullOrEmpty(newSceneName))
            {
                Debug.LogError("ServerChangeScene empty scene name");
                return;
            }

            NetworkServer.SetAllClientsNotReady();
            networkSceneName = newSceneName;
            SceneManager.LoadScene(newSceneName);
            NetworkServer.SendToAll(MsgType.Scene, new StringMessage(networkSceneName));
            OnServerSceneChanged(newSceneName);
        }

        public virtual void OnServerSceneChanged(string sceneName)
        {
            NetworkServer.SpawnObjects();
        }

        #endregion

        #region Client callbacks

        public virtual void OnClientConnect(NetworkConnection conn)
        {
            if (!clientLoadedScene)
            {
                ClientScene.Ready(conn);
                if (autoCreatePlayer)
                {
                    ClientScene.AddPlayer(0);
                }
            }
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }

        public virtual void OnClientError(NetworkConnection conn, int errorCode)
        {
        }

        public virtual void OnClientNotReady(NetworkConnection conn)
        {
        }

        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
            ClientScene.Ready(conn);
            if (autoCreatePlayer && ClientScene.localPlayers.Count(p => p.IsValid && p.gameObject != null) == 0)
            {
                ClientScene.AddPlayer(0);
            }
        }

        #endregion

        #region Start and stop callbacks

        public virtual void OnStartHost()
        {
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient(NetworkClient client)
        {
        }

        public virtual void OnStopServer()
        {
        }

        public virtual void OnStopClient()
        {
        }

        public virtual void OnStopHost()
        {
        }

        #endregion
    }
}
