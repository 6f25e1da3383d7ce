using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MovementEffects;
using TellaDor.Log;

namespace TellaDor.Services
{
	/// <summary>
	/// Text messages over UDP between a simulator and its instructor station: listens on a port (a background
	/// thread receives each datagram as UTF-8 text; OnMessageReceived is raised with it on the main thread, in the
	/// next frame) and sends to an address and port.
	/// </summary>
	public class UDPClient
	{
		private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();
		private readonly string logTag = typeof(UDPClient).Name;

		private UdpClient listener;
		private Thread listenThread;
		private volatile bool listening;
		private readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();

		public event Action<string> OnMessageReceived;

		public int Port { get; private set; }

		public void StartListener(int port)
		{
			if (listening)
				Close();
			Port = port;
			var socket = new UdpClient();
			socket.ExclusiveAddressUse = false;
			socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			socket.Client.Bind(new IPEndPoint(IPAddress.Any, port));
			listener = socket;
			listening = true;
			listenThread = new Thread(Listen) { IsBackground = true, Name = "UDPClient:" + port };
			listenThread.Start();
			Timing.Instance.RunCoroutineOnInstance(Dispatch(socket), Segment.Update);
			logger.Log(logTag, $"Listening UDP messages on port [{port}]");
		}

		// Main thread: raises OnMessageReceived with what the listening thread has received, each frame.
		private IEnumerator<float> Dispatch(UdpClient socket)
		{
			while (listener == socket)
			{
				string text;
				while (received.TryDequeue(out text))
				{
					if (OnMessageReceived != null)
						OnMessageReceived(text);
				}

				yield return 0f;
			}
		}

		private void Listen()
		{
			var from = new IPEndPoint(IPAddress.Any, 0);
			while (listening)
			{
				try
				{
					byte[] data = listener.Receive(ref from);
					received.Enqueue(Encoding.UTF8.GetString(data));
				}
				catch (SocketException)
				{
					if (!listening)
						return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (Exception e)
				{
					logger.LogException(e);
				}
			}
		}

		public void SendMessage(string message, string ip, int port)
		{
			byte[] data = Encoding.UTF8.GetBytes(message ?? string.Empty);
			using (var sender = new UdpClient())
			{
				sender.Send(data, data.Length, ip, port);
			}
		}

		public void Close()
		{
			listening = false;
			if (listener != null)
			{
				listener.Close();
				listener = null;
			}

			listenThread = null;
		}
	}
}
