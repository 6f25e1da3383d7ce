// Stand-in for one UNET connection to a station in another process (part of NetworkTransport, not a public API):
// a TCP socket. Each message goes as one frame: its payload's length, its type and channel, then the payload. A
// reader thread takes the frames off the socket and hands them to the main thread (LocalTransport.PostFromThread),
// which delivers them at the end of the frame; when the other end goes, the main thread is told once.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UnityEngine.Networking
{
    internal sealed class SocketLink
    {
        const int HeaderSize = 7;

        readonly TcpClient socket;
        readonly NetworkStream stream;
        volatile bool closed;

        internal SocketLink(TcpClient socket)
        {
            this.socket = socket;
            socket.NoDelay = true;
            stream = socket.GetStream();
            var remote = socket.Client.RemoteEndPoint as IPEndPoint;
            RemoteAddress = remote == null ? string.Empty : remote.Address.MapToIPv4().ToString();
        }

        /// <summary>The other end's address.</summary>
        internal string RemoteAddress { get; }

        /// <summary>Starts reading: each message goes to onMessage, the end of the connection to onClosed, on the main thread.</summary>
        internal void Start(Action<short, byte[], int> onMessage, Action onClosed)
        {
            new Thread(() => Read(onMessage, onClosed)) { IsBackground = true, Name = "UNET " + RemoteAddress }.Start();
        }

        void Read(Action<short, byte[], int> onMessage, Action onClosed)
        {
            var header = new byte[HeaderSize];
            try
            {
                while (!closed && ReadFully(header))
                {
                    int length = BitConverter.ToInt32(header, 0);
                    short msgType = BitConverter.ToInt16(header, 4);
                    int channelId = header[6];
                    var payload = new byte[length];
                    if (!ReadFully(payload)) break;
                    LocalTransport.PostFromThread(() => onMessage(msgType, payload, channelId));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }

            LocalTransport.PostFromThread(onClosed);
        }

        bool ReadFully(byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n <= 0) return false;
                read += n;
            }

            return true;
        }

        internal bool Send(short msgType, int channelId, byte[] payload)
        {
            if (closed) return false;
            var frame = new byte[HeaderSize + payload.Length];
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 0);
            BitConverter.GetBytes(msgType).CopyTo(frame, 4);
            frame[6] = (byte)channelId;
            payload.CopyTo(frame, HeaderSize);
            try
            {
                stream.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Debug.LogError("Send failed to [" + RemoteAddress + "]: " + e.Message);
                return false;
            }
        }

        internal void Close()
        {
            if (closed) return;
            closed = true;
            socket.Close();
        }
    }
}
