// Stand-in for UNET's NetworkClient. Connect reaches a server of this process through the in-process transport
// when the address is local (localhost, loopback or this machine) and that server listens on the port; any other
// server (another station, in another process) through a socket (SocketTransport). When no server answers, the
// Error handler gets a Timeout at the end of a frame. The Connect handler runs once the connection is open (end
// of a frame); messages from the server go to the handlers registered here. A client of a server in another
// process also builds the networked objects that the server spawns for it (ClientScene).
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        static readonly List<NetworkClient> clients = new List<NetworkClient>();
        static bool isActive;

        readonly Dictionary<short, NetworkMessageDelegate> messageHandlers = new Dictionary<short, NetworkMessageDelegate>();
        NetworkConnection clientConnection;
        bool shutDown;

        public NetworkClient()
        {
            clients.Add(this);
            isActive = true;
        }

        public static List<NetworkClient> allClients => clients;

        public static bool active => isActive;

        public string serverIp { get; private set; } = string.Empty;

        public int serverPort { get; private set; }

        public NetworkConnection connection => clientConnection;

        public Dictionary<short, NetworkMessageDelegate> handlers => messageHandlers;

        public bool isConnected => clientConnection != null && clientConnection.isConnected;

        /// <summary>Not part of UNET's public API: true for the host's own client (UNET's LocalClient).</summary>
        internal bool isLocalClient { get; private set; }

        public void Connect(string serverIp, int serverPort)
        {
            this.serverIp = serverIp;
            this.serverPort = serverPort;
            var conn = NewConnection(serverIp);
            if (NetworkServer.active && LocalTransport.Accepts(serverIp, serverPort))
            {
                var serverEnd = NetworkServer.Accept(conn, false, serverIp);
                OpenLater(conn, serverEnd);
                return;
            }

            LocalTransport.Hook();
            ClientScene.RegisterSystemHandlers(this);
            SocketTransport.Connect(serverIp, serverPort, link =>
            {
                if (shutDown || conn.closed || conn != clientConnection)
                {
                    link.Close();
                    return;
                }

                conn.link = link;
                link.Start((msgType, payload, channelId) => conn.Receive(msgType, payload, channelId), () => conn.Close(true));
                conn.isConnected = true;
                conn.InvokeHandlerNoData(MsgType.Connect);
            }, reason =>
            {
                if (shutDown || conn != clientConnection) return;
                Debug.LogWarning("NetworkClient could not reach " + serverIp + ":" + serverPort + ": " + reason);
                conn.lastError = NetworkError.Timeout;
                conn.closed = true;
                var writer = new NetworkWriter();
                new NetworkSystem.ErrorMessage { errorCode = (int)NetworkError.Timeout }.Serialize(writer);
                conn.InvokeHandler(MsgType.Error, new NetworkReader(writer), 0);
            });
        }

        /// <summary>Not part of UNET's public API: connects this client to the server of the host (ClientScene.ConnectLocalServer).</summary>
        internal void ConnectLocalServer()
        {
            isLocalClient = true;
            serverIp = "localServer";
            serverPort = NetworkServer.listenPort;
            var conn = NewConnection("localServer");
            var serverEnd = NetworkServer.Accept(conn, true, "localClient");
            OpenLater(conn, serverEnd);
        }

        NetworkConnection NewConnection(string address)
        {
            var conn = new NetworkConnection { address = address, hostId = 0, connectionId = 1 };
            conn.SetHandlers(messageHandlers);
            conn.onClosed = OnConnectionClosed;
            clientConnection = conn;
            return conn;
        }

        void OpenLater(NetworkConnection conn, NetworkConnection serverEnd)
        {
            LocalTransport.Post(() => NetworkServer.Connected(serverEnd));
            LocalTransport.Post(() =>
            {
                if (shutDown || conn.closed || conn != clientConnection) return;
                conn.isConnected = true;
                conn.InvokeHandlerNoData(MsgType.Connect);
            });
        }

        void OnConnectionClosed(NetworkConnection conn, bool notify)
        {
            ClientScene.HandleClientDisconnect(conn);
            if (notify && !shutDown && conn == clientConnection)
            {
                conn.InvokeHandlerNoData(MsgType.Disconnect);
            }
        }

        public bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected)
            {
                Debug.LogError("NetworkClient Send when not connected to a server");
                return false;
            }

            return clientConnection.Send(msgType, msg);
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            messageHandlers[msgType] = handler;
        }

        public void UnregisterHandler(short msgType)
        {
            messageHandlers.Remove(msgType);
        }

        public void Disconnect()
        {
            if (clientConnection != null)
            {
                ClientScene.HandleClientDisconnect(clientConnection);
                clientConnection.Disconnect();
            }
        }

        public void Shutdown()
        {
            shutDown = true;
            clients.Remove(this);
            if (clients.Count == 0)
            {
                isActive = false;
            }
        }

        public static void ShutdownAll()
        {
            foreach (var client in clients.ToArray())
            {
                client.Disconnect();
                client.Shutdown();
            }

            isActive = false;
        }
    }
}
