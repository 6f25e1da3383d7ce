using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Log;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
using Zenject;

namespace TellaDor.Services
{
	/// <summary>
	/// The simulator's own network messages (NetMessageType) over the UNET node that INetworkService starts:
	/// client handlers (several a type, each with its message class), server handlers and relays, sending both
	/// ways, the errors that simulators report to each other, and the exercise of the session, which the server
	/// gives to a client that asks for it (AskForExerciseIndex).
	/// </summary>
	public class NetworkMessageService : INetworkMessageService
	{
		private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();
		private readonly string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(INetworkMessageService).ToString());

		private class ClientHandler
		{
			public NetworkMessageID Id;
			public Func<NetworkMessage, BaseNetMessage> Read;
			public NetMessageDelegate<BaseNetMessage> Callback;
		}

		private readonly Dictionary<NetMessageType, List<ClientHandler>> clientHandlers = new Dictionary<NetMessageType, List<ClientHandler>>();
		private readonly HashSet<NetMessageType> serverHandlers = new HashSet<NetMessageType>();
		private int lastHandlerId;

		private IExerciseConfiguration receivedConfiguration;
		private Dictionary<string, string> receivedParams;
		private bool exerciseDataReceived;
		private bool exerciseAsked;
		private readonly List<ExerciseDataReceived> pendingRequests = new List<ExerciseDataReceived>();

		private INetworkService netService;
		private IContextService context;
		private SimClosingNetSessionSignal simClosing;
		private PILeavingNetSessionSignal piLeaving;
		private PIClosedNetSessionSignal piClosed;

		[Inject]
		private void ResolveDependencies(INetworkService netService, IContextService context, SimClosingNetSessionSignal simClosing,
			PILeavingNetSessionSignal piLeaving, PIClosedNetSessionSignal piClosed)
		{
			this.netService = netService;
			this.context = context;
			this.simClosing = simClosing;
			this.piLeaving = piLeaving;
			this.piClosed = piClosed;
			netService.OnClientConnected += OnClientConnected;
			netService.OnClientDisconnected += OnClientDisconnected;
			netService.OnHostStarted += RegisterOwnServerHandlers;
		}

		#region IGlobalService implementation

		public event ServiceReady OnServiceReady;

		public event ServiceInitializationFailed OnServiceFailed;

		public string ServiceName
		{
			get { return "TellaDor.Services.INetworkMessageService"; }
		}

		public bool IsServiceReady { get; private set; }

		public void GlobalInitialization()
		{
			try
			{
				RegisterOwnServerHandlers();
				AttachClientHandlers(CurrentClientConnection());
				IsServiceReady = true;
				if (OnServiceReady != null)
					OnServiceReady(this);
			}
			catch (Exception e)
			{
				if (OnServiceFailed != null)
					OnServiceFailed(this, (int)TellaDor.Exceptions.SimResource.Group.Network, (int)TellaDor.Exceptions.SimResource.NetworkErrorCode.NetworkError, e.Message);
			}
		}

		#endregion

		#region Exercise Data By Network

		public event ExerciseDataReceived OnExerciseDataReceived;

		/// <summary>
		/// Gives the callback the exercise that the server sent; asks the server for it when it has not come yet.
		/// </summary>
		public void RequestExerciseConfiguration(ExerciseDataReceived callback)
		{
			if (exerciseDataReceived)
			{
				var configuration = receivedConfiguration;
				var parameters = receivedParams;
				ClearExerciseData();
				callback(configuration, parameters);
				return;
			}

			pendingRequests.Add(callback);
			if (!exerciseAsked)
				ClientSendMessageToServer(NetMessageType.AskForExerciseIndex);
		}

		private void ClearExerciseData()
		{
			exerciseDataReceived = false;
			receivedConfiguration = null;
			receivedParams = null;
		}

		// Server: a client asks for the exercise of the session, which is the one in this simulator's context.
		private void OnExerciseAsked(NetworkMessage netMsg)
		{
			IExerciseConfiguration configuration = context.CurrentExerciseConfiguration;
			if (ObjectUtil.IsNull(configuration))
			{
				logger.LogError(logTag, $"Exercise asked by [{netMsg.conn.address}] but there is no exercise configuration in the context");
				return;
			}

			logger.Log(logTag, $"Sending the exercise [{(ObjectUtil.IsNotNull(configuration.ExerciseTemplate) ? configuration.ExerciseTemplate.Id : string.Empty)}] to [{netMsg.conn.address}]");
			netMsg.conn.Send((short)NetMessageType.ExerciseData, new ExerciseDataNetMessage(configuration, context.OriginalExerciseParameteres));
		}

		// Client: the exercise has come from the server.
		private void OnExerciseDataMessage(NetworkMessage netMsg)
		{
			var message = netMsg.ReadMessage<ExerciseDataNetMessage>();
			receivedConfiguration = message.GetConfiguration();
			receivedParams = message.GetParameters();
			exerciseDataReceived = true;
			exerciseAsked = false;
			logger.Log(logTag, $"Exercise received [{message.templateId}] with {receivedParams.Count} parameters");

			if (OnExerciseDataReceived != null)
				OnExerciseDataReceived(receivedConfiguration, receivedParams);

			if (pendingRequests.Count == 0)
				return;
			var callbacks = pendingRequests.ToList();
			pendingRequests.Clear();
			var configuration = receivedConfiguration;
			var parameters = receivedParams;
			ClearExerciseData();
			foreach (var callback in callbacks)
				callback(configuration, parameters);
		}

		#endregion

		#region Client

		public NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, NetMessageDelegate<BaseNetMessage> callback) where T : BaseNetMessage, new()
		{
			var handler = new ClientHandler
			{
				Id = new NetworkMessageID(type, ++lastHandlerId),
				Read = netMsg => netMsg.ReadMessage<T>(),
				Callback = callback,
			};
			List<ClientHandler> handlers;
			if (!clientHandlers.TryGetValue(type, out handlers))
			{
				handlers = new List<ClientHandler>();
				clientHandlers[type] = handlers;
			}

			handlers.Add(handler);
			var connection = CurrentClientConnection();
			if (ObjectUtil.IsNotNull(connection))
				connection.RegisterHandler((short)type, DispatchClientMessage);
			return handler.Id;
		}

		public void UnRegisterClientMessageHandler(NetworkMessageID id)
		{
			if (ObjectUtil.IsNull(id))
				return;
			List<ClientHandler> handlers;
			if (!clientHandlers.TryGetValue(id.Type, out handlers))
				return;
			handlers.RemoveAll(h => h.Id == id);
			if (handlers.Count > 0)
				return;
			clientHandlers.Remove(id.Type);
			var connection = CurrentClientConnection();
			if (ObjectUtil.IsNotNull(connection) && !IsOwnClientMessage(id.Type))
				connection.UnregisterHandler((short)id.Type);
		}

		public void ClientSendMessageToServer(NetMessageType type)
		{
			ClientSendMessageToServer(type, new EmptyNetMessage());
		}

		public void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message)
		{
			NetworkClient client = CurrentClient();
			if (ObjectUtil.IsNull(client) || !client.isConnected)
			{
				logger.LogError(logTag, $"Message [{type}] not sent: this simulator is not connected to a server");
				return;
			}

			if (type == NetMessageType.AskForExerciseIndex)
			{
				ClearExerciseData();
				exerciseAsked = true;
			}

			client.Send((short)type, message ?? new EmptyNetMessage());
		}

		public event Action<NetError> onNetError;

		public void ClientSendErrorMessage(NetError errorId)
		{
			logger.Log(logTag, $"Reporting the error [{errorId}] to the server");
			ClientSendMessageToServer(NetMessageType.NET_ERROR, new NetErrorNetMessage(errorId));
		}

		// Client: an error reported by another simulator.
		private void OnNetErrorMessage(NetworkMessage netMsg)
		{
			var message = netMsg.ReadMessage<NetErrorNetMessage>();
			logger.Log(logTag, $"Net error received [{message.error}]");
			if (onNetError != null)
				onNetError(message.error);
		}

		private void DispatchClientMessage(NetworkMessage netMsg)
		{
			var type = (NetMessageType)netMsg.msgType;
			List<ClientHandler> handlers;
			if (!clientHandlers.TryGetValue(type, out handlers))
				return;
			foreach (var handler in handlers.ToList())
			{
				try
				{
					netMsg.reader.SeekZero();
					handler.Callback(handler.Read(netMsg));
				}
				catch (Exception e)
				{
					logger.LogException(e);
				}
			}
		}

		private static bool IsOwnClientMessage(NetMessageType type)
		{
			return type == NetMessageType.ExerciseData || type == NetMessageType.NET_ERROR || type == NetMessageType.PILeavingNetSession;
		}

		// Client (instructor): the simulator leaves the net session: the exercise has to end.
		private void OnSimLeaving(NetworkMessage netMsg)
		{
			logger.Log(logTag, "The simulator is leaving the net session");
			simClosing.Fire();
		}

		private void OnClientConnected(NetworkConnection conn)
		{
			AttachClientHandlers(conn);
		}

		// The handlers go on the client's connection (they are the client's handlers).
		private void AttachClientHandlers(NetworkConnection connection)
		{
			if (ObjectUtil.IsNull(connection))
				return;
			connection.RegisterHandler((short)NetMessageType.ExerciseData, OnExerciseDataMessage);
			connection.RegisterHandler((short)NetMessageType.NET_ERROR, OnNetErrorMessage);
			connection.RegisterHandler((short)NetMessageType.PILeavingNetSession, OnSimLeaving);
			foreach (var type in clientHandlers.Keys)
				connection.RegisterHandler((short)type, DispatchClientMessage);
		}

		private static NetworkClient CurrentClient()
		{
			return ObjectUtil.IsNotNull(NetworkManager.singleton) ? NetworkManager.singleton.client : null;
		}

		private static NetworkConnection CurrentClientConnection()
		{
			NetworkClient client = CurrentClient();
			return ObjectUtil.IsNotNull(client) ? client.connection : null;
		}

		#endregion

		#region Server

		private void RegisterOwnServerHandlers()
		{
			NetworkServer.RegisterHandler((short)NetMessageType.AskForExerciseIndex, OnExerciseAsked);
			NetworkServer.RegisterHandler((short)NetMessageType.NET_ERROR, RelayToOthers<NetErrorNetMessage>(NetMessageType.NET_ERROR));
			NetworkServer.RegisterHandler((short)NetMessageType.PILeavingNetSession, RelayToOthers<EmptyNetMessage>(NetMessageType.PILeavingNetSession));
			NetworkServer.RegisterHandler((short)NetMessageType.InstructorLeavingNetSession, OnInstructorLeaving);
		}

		// Server: the instructor leaves the session: the simulator of this server is told, the others get the message.
		private void OnInstructorLeaving(NetworkMessage netMsg)
		{
			logger.Log(logTag, $"The instructor [{netMsg.conn.address}] is leaving the net session");
			RelayToOthers<EmptyNetMessage>(NetMessageType.InstructorLeavingNetSession)(netMsg);
			piLeaving.Fire();
		}

		// Server: a client's connection has closed: when it was the instructor's, its side of the session is closed.
		private void OnClientDisconnected(NetworkConnection conn)
		{
			if (NetworkServer.active)
				piClosed.Fire();
		}

		public void RegisterServerMessageHandler(NetMessageType type, NetworkMessageDelegate callback)
		{
			NetworkServer.RegisterHandler((short)type, callback);
			serverHandlers.Add(type);
		}

		public void UnRegisterServerMessageHandler(NetMessageType type)
		{
			NetworkServer.UnregisterHandler((short)type);
			serverHandlers.Remove(type);
		}

		/// <summary>
		/// The server sends what a client sends of this type to every client (the sender too).
		/// </summary>
		public void RegisterServerBroadcastAll<T>(NetMessageType netMessageType) where T : BaseNetMessage, new()
		{
			RegisterServerMessageHandler(netMessageType, netMsg => ServerSendMessageToAll(netMessageType, netMsg.ReadMessage<T>()));
		}

		/// <summary>
		/// The server sends what a client sends of this type to the other clients.
		/// </summary>
		public void RegisterServerBroadcastOthers<T>(NetMessageType netMessageType) where T : BaseNetMessage, new()
		{
			RegisterServerMessageHandler(netMessageType, RelayToOthers<T>(netMessageType));
		}

		private NetworkMessageDelegate RelayToOthers<T>(NetMessageType type) where T : BaseNetMessage, new()
		{
			return netMsg =>
			{
				T message = netMsg.ReadMessage<T>();
				foreach (var connection in ConnectedClients().Where(c => c != netMsg.conn))
					connection.Send((short)type, message);
			};
		}

		public void ServerSendMessageToAll(NetMessageType type, BaseNetMessage message)
		{
			if (!NetworkServer.active)
			{
				logger.LogWarning(logTag, $"Message [{type}] not sent to all: the server is not running");
				return;
			}

			NetworkServer.SendToAll((short)type, message ?? new EmptyNetMessage());
		}

		/// <summary>
		/// Sends to the clients other than this simulator's own one (the host's local client).
		/// </summary>
		public void ServerSendMessageToOthers(NetMessageType type, BaseNetMessage message)
		{
			if (!NetworkServer.active)
			{
				logger.LogWarning(logTag, $"Message [{type}] not sent to the others: the server is not running");
				return;
			}

			// The host's own client is the server's connection 0.
			foreach (var connection in ConnectedClients().Where(c => c.connectionId != 0))
				connection.Send((short)type, message ?? new EmptyNetMessage());
		}

		public void ServerSendMessageToClient(NetworkConnection client, NetMessageType type, BaseNetMessage message)
		{
			if (ObjectUtil.IsNull(client) || !client.isConnected)
			{
				logger.LogWarning(logTag, $"Message [{type}] not sent: the client is not connected");
				return;
			}

			client.Send((short)type, message ?? new EmptyNetMessage());
		}

		private static IEnumerable<NetworkConnection> ConnectedClients()
		{
			return NetworkServer.connections.Where(c => c != null && c.isConnected).ToList();
		}

		#endregion

		/// <summary>
		/// Unregisters the handlers that the exercise's services registered and did not unregister.
		/// </summary>
		public void UnregisterRemainingMessages()
		{
			var connection = CurrentClientConnection();
			foreach (var type in clientHandlers.Keys.ToList())
			{
				if (ObjectUtil.IsNotNull(connection) && !IsOwnClientMessage(type))
					connection.UnregisterHandler((short)type);
			}

			foreach (var type in serverHandlers.ToList())
				NetworkServer.UnregisterHandler((short)type);

			if (clientHandlers.Count > 0 || serverHandlers.Count > 0)
				logger.Log(logTag, $"Unregistered {clientHandlers.Values.Sum(h => h.Count)} client and {serverHandlers.Count} server message handlers");
			clientHandlers.Clear();
			serverHandlers.Clear();
		}
	}
}
