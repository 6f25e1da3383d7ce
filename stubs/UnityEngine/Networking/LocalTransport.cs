// Stand-in for UNET's transport layer (UnityEngine.Networking.NetworkTransport, not a public API here): an
// in-process transport. Servers "listen" on a port inside this process; a client connecting to a local address
// (localhost, a loopback address or an address of this machine) and that port gets a pair of NetworkConnections
// joined to each other. What one end sends is queued and handed to the other end's handlers at the end of the
// frame (Engine.FrameEnded), so messages go through the frame loop as on a real network. Stations in other
// processes are reached over sockets (SocketTransport); what their threads receive is handed to the main thread
// here (PostFromThread) and delivered at the end of the frame too.
using UnityEngine.StandIn;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace UnityEngine.Networking
{
    internal static class LocalTransport
    {
        static readonly List<Action> pending = new List<Action>();
        static readonly ConcurrentQueue<Action> fromThreads = new ConcurrentQueue<Action>();
        static readonly Dictionary<int, string> listeners = new Dictionary<int, string>();
        static bool hooked;

        /// <summary>Delivers at the end of each frame from now on (called on the main thread).</summary>
        internal static void Hook()
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameEnded += Pump;
            }
        }

        /// <summary>Queues a delivery: it runs at the end of the current frame.</summary>
        internal static void Post(Action delivery)
        {
            Hook();
            pending.Add(delivery);
        }

        /// <summary>Queues a delivery from a socket's thread: it runs on the main thread at the end of a frame.</summary>
        internal static void PostFromThread(Action delivery) => fromThreads.Enqueue(delivery);

        /// <summary>Runs the deliveries queued so far; those queued while they run wait for the next frame.</summary>
        internal static void Pump()
        {
            var batch = new List<Action>();
            while (fromThreads.TryDequeue(out var received)) batch.Add(received);
            batch.AddRange(pending);
            pending.Clear();
            foreach (var delivery in batch)
            {
                try
                {
                    delivery();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static bool Listen(string bindAddress, int port)
        {
            if (port < 0 || port > 65535) return false;
            if (listeners.ContainsKey(port)) return false;
            listeners[port] = bindAddress;
            return true;
        }

        internal static void StopListening(int port) => listeners.Remove(port);

        /// <summary>Tells whether an in-process server listens on that address and port.</summary>
        internal static bool Accepts(string address, int port)
        {
            if (!listeners.TryGetValue(port, out var bindAddress)) return false;
            if (!IsLocalAddress(address)) return false;
            if (string.IsNullOrEmpty(bindAddress)) return true;
            return SameHost(address, bindAddress);
        }

        static bool SameHost(string address, string bindAddress)
        {
            if (string.Equals(address, bindAddress, StringComparison.OrdinalIgnoreCase)) return true;
            if (IPAddress.TryParse(bindAddress, out var bound) && (bound.Equals(IPAddress.Any) || bound.Equals(IPAddress.IPv6Any))) return true;
            // A server bound to this machine's address is reached through localhost as well.
            return IsLoopback(address) && IsLocalAddress(bindAddress);
        }

        static bool IsLoopback(string address) =>
            string.Equals(address, "localhost", StringComparison.OrdinalIgnoreCase) ||
            (IPAddress.TryParse(address, out var ip) && IPAddress.IsLoopback(ip));

        /// <summary>localhost, a loopback address, or an address of one of this machine's network interfaces.</summary>
        internal static bool IsLocalAddress(string address)
        {
            if (string.IsNullOrEmpty(address)) return false;
            address = address.Trim();
            if (IsLoopback(address)) return true;
            if (!IPAddress.TryParse(address, out var ip)) return false;
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Any(u => u.Address.Equals(ip));
            }
            catch (NetworkInformationException)
            {
                return false;
            }
        }

        /// <summary>Clears the queue and the listening ports.</summary>
        internal static void Reset()
        {
            pending.Clear();
            listeners.Clear();
        }
    }
}
