// Stand-in for UNET's NetworkDiscovery: discovery by UDP broadcast, kept to this machine. A discovery started as
// server broadcasts its broadcastData every broadcastInterval ms to the broadcastPort of the loopback network
// (127.255.255.255), which every station of this machine hears and nothing outside it; a discovery started as client
// listens on that port (shared) and, for each broadcast with its key and version, gets OnReceivedBroadcast(fromAddress,
// data) on the main thread at the end of a frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public class NetworkDiscovery : MonoBehaviour
    {
        const int HeaderSize = 12;

        /// <summary>The broadcast address of the loopback network: every process of this machine hears it.</summary>
        static readonly IPAddress MachineBroadcast = new IPAddress(new byte[] { 127, 255, 255, 255 });

        public int broadcastPort = 47777;
        public int broadcastKey = 2222;
        public int broadcastVersion = 1;
        public int broadcastSubVersion = 1;
        public int broadcastInterval = 1000;
        public bool useNetworkManager;
        public string broadcastData = "HELLO";
        public bool showGUI = true;
        public int offsetX;
        public int offsetY;

        float nextBroadcast;
        UdpClient socket;

        public int hostId { get; private set; } = -1;
        public bool running => socket != null;
        public bool isServer { get; private set; }
        public bool isClient { get; private set; }

        public Dictionary<string, NetworkBroadcastResult> broadcastsReceived { get; } = new Dictionary<string, NetworkBroadcastResult>();

        public bool Initialize()
        {
            if (broadcastData.Length >= 1024)
            {
                Debug.LogError("NetworkDiscovery Initialize - data too large. max is 1024");
                return false;
            }

            return true;
        }

        public bool StartAsClient()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsClient already started");
                return false;
            }

            try
            {
                var listener = new UdpClient { ExclusiveAddressUse = false };
                listener.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Client.Bind(new IPEndPoint(IPAddress.Any, broadcastPort));
                socket = listener;
            }
            catch (SocketException e)
            {
                Debug.LogError("NetworkDiscovery StartAsClient - failed to listen on port " + broadcastPort + ": " + e.Message);
                return false;
            }

            hostId = 0;
            isClient = true;
            LocalTransport.Hook();
            var listening = socket;
            new Thread(() => Listen(listening)) { IsBackground = true, Name = "NetworkDiscovery " + broadcastPort }.Start();
            return true;
        }

        public bool StartAsServer()
        {
            if (running)
            {
                Debug.LogError("NetworkDiscovery StartAsServer already started");
                return false;
            }

            socket = new UdpClient { EnableBroadcast = true };
            hostId = 0;
            isServer = true;
            nextBroadcast = Time.time;
            return true;
        }

        public void StopBroadcast()
        {
            if (!running)
            {
                Debug.LogError("NetworkDiscovery StopBroadcast not initialized");
                return;
            }

            socket.Close();
            socket = null;
            hostId = -1;
            isServer = false;
            isClient = false;
            broadcastsReceived.Clear();
        }

        void Update()
        {
            if (!isServer || socket == null || Time.time < nextBroadcast)
            {
                return;
            }

            nextBroadcast = Time.time + broadcastInterval / 1000f;
            var data = Encoding.Unicode.GetBytes(broadcastData);
            var datagram = new byte[HeaderSize + data.Length];
            BitConverter.GetBytes(broadcastKey).CopyTo(datagram, 0);
            BitConverter.GetBytes(broadcastVersion).CopyTo(datagram, 4);
            BitConverter.GetBytes(broadcastSubVersion).CopyTo(datagram, 8);
            data.CopyTo(datagram, HeaderSize);
            try
            {
                socket.Send(datagram, datagram.Length, new IPEndPoint(MachineBroadcast, broadcastPort));
            }
            catch (SocketException e)
            {
                Debug.LogWarning("NetworkDiscovery broadcast failed: " + e.Message);
            }
        }

        void Listen(UdpClient listener)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                while (true)
                {
                    var datagram = listener.Receive(ref from);
                    if (datagram.Length < HeaderSize || BitConverter.ToInt32(datagram, 0) != broadcastKey ||
                        BitConverter.ToInt32(datagram, 4) != broadcastVersion || BitConverter.ToInt32(datagram, 8) != broadcastSubVersion)
                    {
                        continue;
                    }

                    var result = new NetworkBroadcastResult
                    {
                        serverAddress = "::ffff:" + from.Address.MapToIPv4(),
                        broadcastData = new byte[datagram.Length - HeaderSize],
                    };
                    Array.Copy(datagram, HeaderSize, result.broadcastData, 0, result.broadcastData.Length);
                    LocalTransport.PostFromThread(() => Received(listener, result));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                // StopBroadcast closed the socket.
            }
        }

        void Received(UdpClient listener, NetworkBroadcastResult result)
        {
            if (this == null || socket != listener)
            {
                return;
            }

            broadcastsReceived[result.serverAddress] = result;
            OnReceivedBroadcast(result.serverAddress, Encoding.Unicode.GetString(result.broadcastData));
        }

        void OnDestroy()
        {
            socket?.Close();
            socket = null;
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }
}
