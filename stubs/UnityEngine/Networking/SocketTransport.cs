// Stand-in for UNET's transport between processes (NetworkTransport's hosts and connections, not a public API):
// TCP. The server of this process also listens on its port (bound to its bind address, or to every address), so
// that stations in other processes connect to it; a client whose server is not in this process connects over TCP.
// Connecting and accepting happen on threads; their outcome is handed to the main thread (LocalTransport).
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    internal static class SocketTransport
    {
        /// <summary>How long a client tries to reach its server before the connection fails (UNET's connect attempts).</summary>
        const int ConnectTimeoutMs = 5000;

        static TcpListener listener;

        /// <summary>Listens for other processes' clients; each accepted one is given to onAccepted on the main thread.</summary>
        internal static bool Listen(string bindAddress, int port, Action<SocketLink> onAccepted, out string error)
        {
            error = null;
            try
            {
                var address = string.IsNullOrEmpty(bindAddress) ? IPAddress.Any : Resolve(bindAddress);
                var socket = new TcpListener(address, port);
                socket.Start();
                listener = socket;
                new Thread(() => Accept(socket, onAccepted)) { IsBackground = true, Name = "UNET listen " + port }.Start();
                return true;
            }
            catch (Exception e) when (e is SocketException || e is InvalidOperationException)
            {
                error = e.Message;
                return false;
            }
        }

        static void Accept(TcpListener socket, Action<SocketLink> onAccepted)
        {
            try
            {
                while (true)
                {
                    var link = new SocketLink(socket.AcceptTcpClient());
                    LocalTransport.PostFromThread(() => onAccepted(link));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // The server stopped listening.
            }
        }

        internal static void StopListening()
        {
            listener?.Stop();
            listener = null;
        }

        /// <summary>Connects to a server of another process: onConnected or onFailed runs on the main thread.</summary>
        internal static void Connect(string address, int port, Action<SocketLink> onConnected, Action<string> onFailed)
        {
            new Thread(() =>
            {
                var socket = new TcpClient();
                try
                {
                    if (!socket.ConnectAsync(Resolve(address), port).Wait(ConnectTimeoutMs))
                    {
                        throw new TimeoutException("no answer from " + address + ":" + port);
                    }

                    var link = new SocketLink(socket);
                    LocalTransport.PostFromThread(() => onConnected(link));
                }
                catch (Exception e)
                {
                    socket.Close();
                    var reason = (e is AggregateException a ? a.InnerException ?? e : e).Message;
                    LocalTransport.PostFromThread(() => onFailed(reason));
                }
            }) { IsBackground = true, Name = "UNET connect " + address + ":" + port }.Start();
        }

        static IPAddress Resolve(string address)
        {
            if (IPAddress.TryParse(address.Trim(), out var ip)) return ip;
            return Dns.GetHostAddresses(address.Trim()).First(a => a.AddressFamily == AddressFamily.InterNetwork);
        }
    }
}
