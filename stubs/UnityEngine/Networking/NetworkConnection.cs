// Stand-in for UNET's NetworkConnection: one end of a connection between a client and a server, of this process
// (see LocalTransport) or of two processes (a socket: SocketLink). Send serializes the message and queues it for
// the other end (or writes it to the socket), whose handler for that message type gets it at the end of the frame. The handlers are those of the owner (the NetworkServer for its
// connections, the NetworkClient for its own); RegisterHandler on a connection adds to them, as in UNET.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkConnection : IDisposable
    {
        Dictionary<short, NetworkMessageDelegate> messageHandlers = new Dictionary<short, NetworkMessageDelegate>();
        readonly List<PlayerController> players = new List<PlayerController>();

        internal NetworkConnection peer;
        internal SocketLink link;
        internal Action<NetworkConnection, bool> onClosed;
        internal bool closed;

        public int hostId = -1;
        public int connectionId = -1;
        public bool isReady;
        public string address;
        public float lastMessageTime;
        public bool logNetworkMessages;

        public bool isConnected { get; internal set; }

        public NetworkError lastError { get; internal set; }

        public List<PlayerController> playerControllers => players;

        internal void SetHandlers(Dictionary<short, NetworkMessageDelegate> handlers)
        {
            messageHandlers = handlers;
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            messageHandlers[msgType] = handler;
        }

        public void UnregisterHandler(short msgType)
        {
            messageHandlers.Remove(msgType);
        }

        public bool CheckHandler(short msgType) => messageHandlers.ContainsKey(msgType);

        public bool InvokeHandlerNoData(short msgType) => InvokeHandler(msgType, null, 0);

        public bool InvokeHandler(short msgType, NetworkReader reader, int channelId)
        {
            if (!messageHandlers.TryGetValue(msgType, out var handler) || handler == null)
            {
                return false;
            }

            handler(new NetworkMessage { msgType = msgType, conn = this, reader = reader ?? new NetworkReader(), channelId = channelId });
            return true;
        }

        public bool InvokeHandler(NetworkMessage netMsg)
        {
            if (!messageHandlers.TryGetValue(netMsg.msgType, out var handler) || handler == null)
            {
                return false;
            }

            handler(netMsg);
            return true;
        }

        public virtual bool Send(short msgType, MessageBase msg) => SendByChannel(msgType, msg, 0);

        public virtual bool SendUnreliable(short msgType, MessageBase msg) => SendByChannel(msgType, msg, 1);

        public virtual bool SendByChannel(short msgType, MessageBase msg, int channelId)
        {
            if (!isConnected || (peer == null && link == null))
            {
                Debug.LogError("Send failed: the connection " + connectionId + " [" + address + "] is not connected (message " + msgType + ")");
                return false;
            }

            var writer = new NetworkWriter();
            msg?.Serialize(writer);
            var payload = writer.ToArray();
            if (link != null)
            {
                return link.Send(msgType, channelId, payload);
            }

            var target = peer;
            LocalTransport.Post(() => target.Receive(msgType, payload, channelId));
            return true;
        }

        internal void Receive(short msgType, byte[] payload, int channelId)
        {
            if (!isConnected)
            {
                return;
            }

            lastMessageTime = Time.time;
            if (!InvokeHandler(msgType, new NetworkReader(payload), channelId))
            {
                Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
            }
        }

        /// <summary>
        /// Closes the connection. The other end is told: its Disconnect handler runs at the end of the frame (in another
        /// process, once its socket sees the end). This end, which chose to close, is not (as in UNET).
        /// </summary>
        public void Disconnect()
        {
            var other = peer;
            Close(false);
            other?.Close(true);
        }

        internal void Close(bool notify)
        {
            if (closed)
            {
                return;
            }

            closed = true;
            isConnected = false;
            isReady = false;
            link?.Close();
            var hook = onClosed;
            if (notify)
            {
                LocalTransport.Post(() => hook?.Invoke(this, true));
            }
            else
            {
                hook?.Invoke(this, false);
            }
        }

        public void Dispose()
        {
        }

        public override string ToString() =>
            string.Format("hostId: {0} connectionId: {1} isReady: {2} address: {3}", hostId, connectionId, isReady, address);
    }
}
