// Stand-in for UNET's NetworkServer: the server of this process. Listen opens a port on the in-process transport
// (LocalTransport) and a socket on it (SocketTransport) for the stations of other processes; each client that
// connects gets a server-side NetworkConnection (id 0 is the host's own local client). When the socket can't be
// opened (the port is another process's) the server still serves this process and says so. Messages from clients
// go to the handlers registered here; SendToAll/SendToClient send to the clients. Spawning gives networked objects
// (NetworkIdentity) their net id and server/client/authority state; a ready client of another process is sent
// each spawned object (ObjectSpawn, ObjectSpawnScene) and told when it goes (ObjectDestroy).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace UnityEngine.Networking
{
    public sealed class NetworkServer
    {
        static readonly Dictionary<short, NetworkMessageDelegate> messageHandlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly List<NetworkConnection> conns = new List<NetworkConnection>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> spawned = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static NetworkConnection localConnection;
        static uint nextNetId = 1;

        NetworkServer()
        {
        }

        public static bool active { get; private set; }

        public static int listenPort { get; private set; } = -1;

        public static string serverBindAddress { get; private set; }

        public static bool localClientActive => localConnection != null && localConnection.isConnected;

        /// <summary>The connections by connection id (null where a connection has gone).</summary>
        public static ReadOnlyCollection<NetworkConnection> connections => conns.AsReadOnly();

        public static Dictionary<short, NetworkMessageDelegate> handlers => messageHandlers;

        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects => spawned;

        public static bool Listen(int serverPort) => Listen(null, serverPort);

        public static bool Listen(string ipAddress, int serverPort)
        {
            if (active)
            {
                Debug.LogError("NetworkServer already listens on port " + listenPort);
                return false;
            }

            if (!LocalTransport.Listen(ipAddress, serverPort))
            {
                return false;
            }

            LocalTransport.Hook();
            if (!SocketTransport.Listen(ipAddress, serverPort, AcceptRemote, out var error))
            {
                Debug.LogWarning("NetworkServer: no station of another process can join on " + ipAddress + ":" + serverPort + " (" + error + ")");
            }

            active = true;
            listenPort = serverPort;
            serverBindAddress = ipAddress;
            if (conns.Count == 0)
            {
                conns.Add(null);
            }

            return true;
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            messageHandlers[msgType] = handler;
        }

        public static void UnregisterHandler(short msgType)
        {
            messageHandlers.Remove(msgType);
        }

        public static void ClearHandlers()
        {
            messageHandlers.Clear();
        }

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            bool result = true;
            foreach (var conn in conns.Where(c => c != null && c.isConnected).ToList())
            {
                result &= conn.Send(msgType, msg);
            }

            return result;
        }

        public static bool SendToReady(GameObject contextObj, short msgType, MessageBase msg)
        {
            bool result = true;
            foreach (var conn in conns.Where(c => c != null && c.isConnected && c.isReady).ToList())
            {
                result &= conn.Send(msgType, msg);
            }

            return result;
        }

        public static void SendToClient(int connectionId, short msgType, MessageBase msg)
        {
            if (connectionId >= 0 && connectionId < conns.Count && conns[connectionId] != null)
            {
                conns[connectionId].Send(msgType, msg);
                return;
            }

            Debug.LogError("Failed to send message to connection ID '" + connectionId + ", not found in connection list");
        }

        /// <summary>Not part of UNET: the transport hands the server the client end of a new connection.</summary>
        internal static NetworkConnection Accept(NetworkConnection clientEnd, bool local, string address)
        {
            var conn = new NetworkConnection
            {
                address = address,
                hostId = local ? -1 : 0,
                peer = clientEnd,
            };
            conn.SetHandlers(messageHandlers);
            conn.onClosed = OnConnectionClosed;
            clientEnd.peer = conn;
            if (local)
            {
                conn.connectionId = 0;
                if (conns.Count == 0)
                {
                    conns.Add(null);
                }

                conns[0] = conn;
                localConnection = conn;
            }
            else
            {
                if (conns.Count == 0)
                {
                    conns.Add(null);
                }

                conn.connectionId = conns.Count;
                conns.Add(conn);
            }

            return conn;
        }

        /// <summary>Not part of UNET: a station of another process has connected over a socket.</summary>
        static void AcceptRemote(SocketLink link)
        {
            if (!active)
            {
                link.Close();
                return;
            }

            if (conns.Count == 0)
            {
                conns.Add(null);
            }

            var conn = new NetworkConnection { address = link.RemoteAddress, hostId = 0, link = link, connectionId = conns.Count };
            conn.SetHandlers(messageHandlers);
            conn.onClosed = OnConnectionClosed;
            conns.Add(conn);
            link.Start((msgType, payload, channelId) => conn.Receive(msgType, payload, channelId), () => conn.Close(true));
            Connected(conn);
        }

        /// <summary>Not part of UNET: the connection is open: the server's Connect handler runs.</summary>
        internal static void Connected(NetworkConnection conn)
        {
            if (conn.closed || !conns.Contains(conn))
            {
                return;
            }

            conn.isConnected = true;
            conn.InvokeHandlerNoData(MsgType.Connect);
        }

        static void OnConnectionClosed(NetworkConnection conn, bool notify)
        {
            if (notify)
            {
                conn.InvokeHandlerNoData(MsgType.Disconnect);
            }

            int index = conns.IndexOf(conn);
            if (index >= 0)
            {
                conns[index] = null;
            }

            if (conn == localConnection)
            {
                localConnection = null;
            }
        }

        public static void SetClientReady(NetworkConnection conn)
        {
            conn.isReady = true;
            foreach (var identity in spawned.Values.Where(i => i != null).ToList())
            {
                if (conn == localConnection)
                {
                    identity.StartOnLocalClient();
                }
                else if (conn.link != null)
                {
                    SendSpawn(conn, identity);
                }
            }
        }

        static IEnumerable<NetworkConnection> ReadyRemoteConnections() =>
            conns.Where(c => c != null && c.link != null && c.isConnected && c.isReady).ToList();

        static void SendSpawn(NetworkConnection conn, NetworkIdentity identity)
        {
            if (identity.serverOnly)
            {
                return;
            }

            var sceneObject = !identity.sceneId.IsEmpty();
            conn.Send(sceneObject ? MsgType.ObjectSpawnScene : MsgType.ObjectSpawn, new ObjectSpawnMessage
            {
                netId = identity.netId,
                assetId = sceneObject ? new NetworkHash128() : identity.assetId,
                sceneId = identity.sceneId,
                position = identity.transform.position,
                rotation = identity.transform.rotation,
            });
        }

        public static void SetClientNotReady(NetworkConnection conn)
        {
            if (!conn.isReady)
            {
                return;
            }

            conn.isReady = false;
            conn.Send(MsgType.NotReady, new NetworkSystem.EmptyMessage());
        }

        public static void SetAllClientsNotReady()
        {
            foreach (var conn in conns.Where(c => c != null).ToList())
            {
                SetClientNotReady(conn);
            }
        }

        /// <summary>Enables and spawns the scene's networked objects (those with a scene id) that are not spawned yet.</summary>
        public static bool SpawnObjects()
        {
            if (!active)
            {
                return true;
            }

            var identities = Object.FindObjectsOfType<NetworkIdentity>(true)
                .Where(i => i.gameObject.hideFlags != HideFlags.NotEditable && i.gameObject.hideFlags != HideFlags.HideAndDontSave)
                .Where(i => !i.sceneId.IsEmpty())
                .ToList();
            foreach (var identity in identities)
            {
                identity.gameObject.SetActive(true);
            }

            foreach (var identity in identities)
            {
                if (identity == null || (identity.transform.parent != null && identity.transform.parent.GetComponentInParent<NetworkIdentity>() != null))
                {
                    continue;
                }

                Spawn(identity.gameObject);
                identity.ForceAuthority(true);
            }

            return true;
        }

        public static void Spawn(GameObject obj)
        {
            if (!active)
            {
                Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }

            var identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
                return;
            }

            if (!identity.netId.IsEmpty() && spawned.ContainsKey(identity.netId))
            {
                return;
            }

            var netId = new NetworkInstanceId(nextNetId++);
            spawned[netId] = identity;
            identity.StartOnServer(netId);
            if (localConnection != null && localConnection.isReady)
            {
                identity.StartOnLocalClient();
            }

            foreach (var conn in ReadyRemoteConnections())
            {
                SendSpawn(conn, identity);
            }
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            var identity = player == null ? null : player.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
                return false;
            }

            if (playerControllerId < 0)
            {
                Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " is negative");
                return false;
            }

            while (conn.playerControllers.Count <= playerControllerId)
            {
                conn.playerControllers.Add(new PlayerController());
            }

            if (conn.playerControllers[playerControllerId].IsValid && conn.playerControllers[playerControllerId].gameObject != null)
            {
                Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                return false;
            }

            conn.playerControllers[playerControllerId] = new PlayerController(player, playerControllerId);
            identity.SetOwner(conn, playerControllerId);
            Spawn(player);
            if (conn == localConnection)
            {
                identity.StartAsLocalPlayer();
                ClientScene.AddLocalPlayer(conn.playerControllers[playerControllerId]);
            }

            return true;
        }

        public static void DestroyPlayersForConnection(NetworkConnection conn)
        {
            if (conn == null || conn.playerControllers.Count == 0)
            {
                return;
            }

            foreach (var player in conn.playerControllers.ToList())
            {
                if (player.IsValid && player.gameObject != null)
                {
                    Destroy(player.gameObject);
                }
            }

            conn.playerControllers.Clear();
        }

        public static void Destroy(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }

            var identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null)
            {
                identity.Unspawn();
            }

            Object.Destroy(obj);
        }

        public static void UnSpawn(GameObject obj)
        {
            var identity = obj == null ? null : obj.GetComponent<NetworkIdentity>();
            if (identity != null)
            {
                identity.Unspawn();
            }
        }

        internal static void Forget(NetworkIdentity identity)
        {
            if (spawned.TryGetValue(identity.netId, out var known) && ReferenceEquals(known, identity))
            {
                spawned.Remove(identity.netId);
                foreach (var conn in ReadyRemoteConnections())
                {
                    conn.Send(MsgType.ObjectDestroy, new ObjectSpawnMessage { netId = identity.netId });
                }
            }
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId) =>
            spawned.TryGetValue(netId, out var identity) && identity != null ? identity.gameObject : null;

        public static void DisconnectAll()
        {
            foreach (var conn in conns.Where(c => c != null).ToList())
            {
                if (conn == localConnection)
                {
                    // The host's own client is stopped by its NetworkManager: it is not told (as in UNET).
                    var clientEnd = conn.peer;
                    conn.Close(false);
                    clientEnd?.Close(false);
                    continue;
                }

                conn.Disconnect();
            }
        }

        /// <summary>Closes every connection, stops listening and unspawns the networked objects (they stay in the scene).</summary>
        public static void Shutdown()
        {
            if (!active)
            {
                return;
            }

            DisconnectAll();
            foreach (var identity in spawned.Values.Where(i => i != null).ToList())
            {
                identity.Unspawn();
            }

            spawned.Clear();
            conns.Clear();
            localConnection = null;
            LocalTransport.StopListening(listenPort);
            SocketTransport.StopListening();
            listenPort = -1;
            serverBindAddress = null;
            active = false;
        }

        /// <summary>Shuts the server down and forgets its handlers.</summary>
        public static void Reset()
        {
            Shutdown();
            ClearHandlers();
        }
    }
}
