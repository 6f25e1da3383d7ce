/*
 * Global network messaging contract over UNet. It registers and unregisters client and server
 * handlers per NetMessageType and sets up server rebroadcast to all clients or to the other
 * clients. It sends messages client-to-server, or from the server to all clients, the other
 * clients or one client, and it reports errors. It also requests the exercise configuration over
 * the network.
 */
using System;
using TellaDor.Services.Network.Messages;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

namespace TellaDor.Services
{
	public interface INetworkMessageService : IGlobalService, IExerciseDataEvent
	{

		#region Exercise Data By Network

		void RequestExerciseConfiguration(ExerciseDataReceived callback);

		#endregion
		/// <summary>
		/// Client registration returns a NetworkMessageID, which UnRegisterClientMessageHandler
		/// takes; server handlers are unregistered by message type instead.
		/// </summary>
		NetworkMessageID RegisterClientMessageHandler<T>(NetMessageType type, NetMessageDelegate<BaseNetMessage> callback) where T : BaseNetMessage, new();
		void RegisterServerMessageHandler(NetMessageType type, NetworkMessageDelegate callback);

		void UnregisterRemainingMessages();
		void UnRegisterClientMessageHandler(NetworkMessageID id);
		void UnRegisterServerMessageHandler (NetMessageType type);
		/// <summary>
		/// T must be a BaseNetMessage with a parameterless constructor, as the generic constraint
		/// requires.
		/// </summary>
		void RegisterServerBroadcastAll<T>(NetMessageType netMessageType) where T : BaseNetMessage, new();
		void RegisterServerBroadcastOthers<T>(NetMessageType netMessageType) where T : BaseNetMessage, new();

		void ClientSendMessageToServer(NetMessageType type);
		void ClientSendMessageToServer(NetMessageType type, BaseNetMessage message);
		event Action<NetError> onNetError;
		void ClientSendErrorMessage(NetError errorId);
		void ServerSendMessageToAll(NetMessageType type, BaseNetMessage message);
		void ServerSendMessageToOthers(NetMessageType type, BaseNetMessage message);
		void ServerSendMessageToClient(NetworkConnection client, NetMessageType type, BaseNetMessage message);
	}
}
