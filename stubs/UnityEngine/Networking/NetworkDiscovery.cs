// Stand-in for UNET's NetworkDiscovery: LAN discovery by UDP broadcast. Here nothing is sent on the LAN: a
// discovery started as server "broadcasts" its broadcastData every broadcastInterval ms to the discoveries of this
// process started as clients, whose OnReceivedBroadcast(fromAddress, data) gets it (from this machine's address).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
    [DisallowMultipleComponent]
    public class NetworkDiscovery : MonoBehaviour
    {
        static readonly List<NetworkDiscovery> runningDiscoveries = new List<NetworkDiscovery>();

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

        public int hostId { get; private set; } = -1;
        public bool running => runningDiscoveries.Contains(this);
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
            if (runningDiscoveries.Contains(this))
            {
                Debug.LogError("NetworkDiscovery StartAsClient already started");
                return false;
            }

            hostId = 0;
            isClient = true;
            runningDiscoveries.Add(this);
            return true;
        }

        public bool StartAsServer()
        {
            if (runningDiscoveries.Contains(this))
            {
                Debug.LogError("NetworkDiscovery StartAsServer already started");
                return false;
            }

            hostId = 0;
            isServer = true;
            nextBroadcast = Time.time;
            runningDiscoveries.Add(this);
            return true;
        }

        public void StopBroadcast()
        {
            if (!runningDiscoveries.Remove(this))
            {
                Debug.LogError("NetworkDiscovery StopBroadcast not initialized");
                return;
            }

            hostId = -1;
            isServer = false;
            isClient = false;
            broadcastsReceived.Clear();
        }

        void Update()
        {
            if (!isServer || !runningDiscoveries.Contains(this) || Time.time < nextBroadcast)
            {
                return;
            }

            nextBroadcast = Time.time + broadcastInterval / 1000f;
            foreach (var listener in runningDiscoveries.Where(d => d.isClient && d != null && d.broadcastKey == broadcastKey).ToList())
            {
                var result = new NetworkBroadcastResult { serverAddress = "::ffff:" + LocalTransport.MachineAddress(), broadcastData = System.Text.Encoding.Unicode.GetBytes(broadcastData) };
                listener.broadcastsReceived[result.serverAddress] = result;
                listener.OnReceivedBroadcast(result.serverAddress, broadcastData);
            }
        }

        void OnDestroy()
        {
            runningDiscoveries.Remove(this);
        }

        public virtual void OnReceivedBroadcast(string fromAddress, string data)
        {
        }
    }
}
