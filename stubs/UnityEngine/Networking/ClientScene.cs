// Stand-in for UNET's ClientScene: the client side's scene state: the ready connection, the local players, the
// registered spawnable prefabs (by asset id) and the networked objects known to this process. A client of a server
// in another process builds the objects that server spawns: a registered prefab's copy (ObjectSpawn) or the scene's
// own object with that scene id (ObjectSpawnScene), moves them where their NetworkTransform says (UpdateVars), and
// destroys them when told (ObjectDestroy), and runs the [ClientRpc] calls made on them (Rpc).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    public class ClientScene
    {
        static readonly List<PlayerController> players = new List<PlayerController>();
        static readonly Dictionary<NetworkHash128, GameObject> registeredPrefabs = new Dictionary<NetworkHash128, GameObject>();
        static readonly Dictionary<NetworkInstanceId, NetworkIdentity> remoteObjects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
        static NetworkConnection readyConn;
        static bool isReady;

        public static List<PlayerController> localPlayers => players;

        public static bool ready => isReady;

        public static NetworkConnection readyConnection => readyConn;

        public static Dictionary<NetworkHash128, GameObject> prefabs => registeredPrefabs;

        public static Dictionary<NetworkInstanceId, NetworkIdentity> objects => NetworkServer.active ? NetworkServer.objects : remoteObjects;

        /// <summary>Tells the server that this client has loaded the scene and is ready for the networked objects.</summary>
        public static bool Ready(NetworkConnection conn)
        {
            if (isReady)
            {
                Debug.LogWarning("A connection has already been set as ready. There can only be one.");
                return false;
            }

            if (conn == null)
            {
                Debug.LogError("Ready() called with invalid connection object: conn=null");
                return false;
            }

            conn.Send(MsgType.Ready, new NetworkSystem.EmptyMessage());
            isReady = true;
            readyConn = conn;
            readyConn.isReady = true;
            return true;
        }

        public static bool AddPlayer(short playerControllerId) => AddPlayer(null, playerControllerId);

        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
        {
            if (playerControllerId < 0)
            {
                Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is negative");
                return false;
            }

            if (readyConn != null)
            {
                isReady = true;
                ClientScene.readyConn = readyConn;
            }

            if (!isReady || ClientScene.readyConn == null)
            {
                Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
                return false;
            }

            if (players.Any(p => p.IsValid && p.playerControllerId == playerControllerId && p.gameObject != null))
            {
                Debug.LogWarning("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
                return false;
            }

            return ClientScene.readyConn.Send(MsgType.AddPlayer, new NetworkSystem.IntegerMessage(playerControllerId));
        }

        public static bool RemovePlayer(short playerControllerId)
        {
            var player = players.FirstOrDefault(p => p.IsValid && p.playerControllerId == playerControllerId);
            if (player == null || readyConn == null)
            {
                Debug.LogError("Failed to find player ID " + playerControllerId);
                return false;
            }

            players.Remove(player);
            return readyConn.Send(MsgType.RemovePlayer, new NetworkSystem.IntegerMessage(playerControllerId));
        }

        internal static void AddLocalPlayer(PlayerController player)
        {
            players.RemoveAll(p => p.playerControllerId == player.playerControllerId);
            players.Add(player);
        }

        public static void RegisterPrefab(GameObject prefab)
        {
            var identity = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError("Could not register '" + (prefab == null ? "null" : prefab.name) + "' since it contains no NetworkIdentity component");
                return;
            }

            registeredPrefabs[identity.assetId] = prefab;
        }

        public static void RegisterPrefab(GameObject prefab, NetworkHash128 newAssetId)
        {
            var identity = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
            if (identity != null)
            {
                identity.SetDynamicAssetId(newAssetId);
            }

            RegisterPrefab(prefab);
        }

        public static void UnregisterPrefab(GameObject prefab)
        {
            var identity = prefab == null ? null : prefab.GetComponent<NetworkIdentity>();
            if (identity != null)
            {
                registeredPrefabs.Remove(identity.assetId);
            }
        }

        public static void ClearSpawners()
        {
            registeredPrefabs.Clear();
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            if (NetworkServer.active)
            {
                return NetworkServer.FindLocalObject(netId);
            }

            return remoteObjects.TryGetValue(netId, out var identity) && identity != null ? identity.gameObject : null;
        }

        /// <summary>Not part of UNET's public API: a client of another process's server handles the spawn messages.</summary>
        internal static void RegisterSystemHandlers(NetworkClient client)
        {
            client.RegisterHandler(MsgType.ObjectSpawn, OnObjectSpawn);
            client.RegisterHandler(MsgType.ObjectSpawnScene, OnObjectSpawnScene);
            client.RegisterHandler(MsgType.ObjectDestroy, OnObjectDestroy);
            client.RegisterHandler(MsgType.UpdateVars, OnUpdateVars);
            client.RegisterHandler(MsgType.Rpc, OnRpc);
        }

        static void OnObjectSpawn(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            if (!registeredPrefabs.TryGetValue(msg.assetId, out var prefab) || prefab == null)
            {
                Debug.LogError("Failed to spawn server object, did you forget to add it to the NetworkManager? assetId=" + msg.assetId + " netId=" + msg.netId);
                return;
            }

            var instance = (GameObject)Object.Instantiate(prefab, msg.position, msg.rotation);
            StartRemote(instance.GetComponent<NetworkIdentity>(), msg.netId);
        }

        static void OnObjectSpawnScene(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            var identity = Object.FindObjectsOfType<NetworkIdentity>(true).FirstOrDefault(i => i.sceneId == msg.sceneId && i.netId.IsEmpty());
            if (identity == null)
            {
                Debug.LogError("Spawn scene object not found for " + msg.sceneId);
                return;
            }

            identity.gameObject.SetActive(true);
            identity.transform.position = msg.position;
            identity.transform.rotation = msg.rotation;
            StartRemote(identity, msg.netId);
        }

        static void StartRemote(NetworkIdentity identity, NetworkInstanceId netId)
        {
            remoteObjects[netId] = identity;
            identity.StartOnRemoteClient(netId);
        }

        /// <summary>The pose that a networked object's NetworkTransform sent.</summary>
        static void OnUpdateVars(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            if (remoteObjects.TryGetValue(msg.netId, out var identity) && identity != null && identity.GetComponent<NetworkTransform>() != null)
            {
                identity.transform.position = msg.position;
                identity.transform.rotation = msg.rotation;
            }
        }

        /// <summary>A [ClientRpc] call that the server made on one of its networked objects.</summary>
        static void OnRpc(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<RpcMessage>();
            if (remoteObjects.TryGetValue(msg.netId, out var identity) && identity != null)
            {
                identity.GetComponents<NetworkBehaviour>()[msg.behaviourIndex].InvokeRpc(msg.rpcName, msg.payload);
            }
        }

        static void OnObjectDestroy(NetworkMessage netMsg)
        {
            var msg = netMsg.ReadMessage<ObjectSpawnMessage>();
            if (!remoteObjects.TryGetValue(msg.netId, out var identity))
            {
                return;
            }

            remoteObjects.Remove(msg.netId);
            if (identity == null)
            {
                return;
            }

            var sceneObject = !identity.sceneId.IsEmpty();
            identity.Unspawn();
            if (sceneObject)
            {
                identity.gameObject.SetActive(false);
            }
            else
            {
                Object.Destroy(identity.gameObject);
            }
        }

        /// <summary>Connects a client to the server of this host (the host's own client).</summary>
        public static NetworkClient ConnectLocalServer()
        {
            var client = new NetworkClient();
            client.ConnectLocalServer();
            return client;
        }

        public static void DestroyAllClientObjects()
        {
            players.Clear();
            foreach (var identity in remoteObjects.Values.Where(i => i != null).ToList())
            {
                identity.Unspawn();
                if (identity.sceneId.IsEmpty())
                {
                    Object.Destroy(identity.gameObject);
                }
            }

            remoteObjects.Clear();
        }

        /// <summary>Not part of UNET's public API: the ready connection has gone.</summary>
        internal static void HandleClientDisconnect(NetworkConnection conn)
        {
            if (readyConn == conn && isReady)
            {
                isReady = false;
                readyConn = null;
                players.Clear();
            }
        }

        /// <summary>Not part of UNET's public API: the server told this client it is no longer ready (NotReady).</summary>
        internal static void SetNotReady()
        {
            isReady = false;
        }
    }
}
