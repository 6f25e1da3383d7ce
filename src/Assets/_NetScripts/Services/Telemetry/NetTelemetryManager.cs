using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services.Telemetry
{
	/// <summary>
	/// Runs in one of two modes. Receive mode keeps the latest value per telemetry id from the
	/// server. Send mode streams telemetryData on request.
	/// </summary>
	public class NetTelemetryManager
	{
		#region Private Fields

		private INetworkService netService;

		private INetworkMessageService netMessageService;

		private ICoroutineService coroutineService;

		private IEnumerable<TelemetryData> telemetryData;

		/// <summary>
		/// Keyed by TelemetryId.Id. Each message overwrites only the ids it carries, and entries
		/// are never removed here. An id keeps its last value until a later message overwrites it.
		/// </summary>
		Dictionary<int, float> lastReceivedValue = new Dictionary<int, float>();

		/// <summary>
		/// Only InitReceiveMode assigns this. Close uses it to tell the two modes apart, so send
		/// mode must leave it unset.
		/// </summary>
		private NetworkMessageID requestMessageID;
		private NetworkMessageID receiveMessageID;
		private NetworkMessageID piLeavingMessageID;

		#endregion Private Fields

		#region Public Methods

		/// <summary>
		/// Init the receive mode - PI receives telemetry from the server
		/// </summary>
		/// <param name="netMessageService">Need to init the network message service</param>
		public void InitReceiveMode(INetworkMessageService netMessageService)
		{
			// The handler is registered before the request is sent, so a reply that arrives at
			// once is not dropped.
			this.netMessageService = netMessageService;

			// register, and save the index so when delete the registry is easy to remove
			receiveMessageID = netMessageService.RegisterClientMessageHandler<TelemetryNetMessage>(NetMessageType.TELEMETRY, OnTelemetryReceived);

			//Send pi request of receive telemetry from server - PI request the server
			netMessageService.ClientSendMessageToServer(NetMessageType.TELEMETRY_REQUEST);
		}

		/// <summary>
		/// Init the send mode - telemetry is sent when requested
		/// </summary>
		/// <param name="netService">Need to init the network serive</param>
		/// <param name="netMessageService">Need to init the network message service</param>
		/// <param name="coroutineService">Need to init the coroutine service</param>
		/// <param name="telemetryData">List of telemetry data to send</param>
		public void InitSendMode(INetworkService netService, INetworkMessageService netMessageService, ICoroutineService coroutineService, IEnumerable<TelemetryData> telemetryData)
		{
			//Get me the telemetryData
			this.netService = netService;
			// Kept as given and enumerated again on every send pass, so a deferred query is
			// re-evaluated each time.
			this.telemetryData = telemetryData;
			this.netMessageService = netMessageService;
			this.coroutineService = coroutineService;

			//Listen when some client  - PI - dissconnected, to avoid there is not hearbeat and data
			netService.OnClientDisconnected += OnClientDisconnected;

			//Register what to do server - Broadcast telemetry to others servers(SM, Preview, ...), not for PI
			netMessageService.RegisterServerBroadcastOthers<TelemetryNetMessage>(NetMessageType.TELEMETRY);

			//Register what to do server when PI request telemetry - Broadcast request telemtery to Simulator Input
			netMessageService.RegisterServerBroadcastOthers<EmptyNetMessage>(NetMessageType.TELEMETRY_REQUEST);

			//Register what to do PI when receive request telemetry from others server(the SM)
			requestMessageID = netMessageService.RegisterClientMessageHandler<EmptyNetMessage>(NetMessageType.TELEMETRY_REQUEST, OnTelemetryRequested);

			//Register what to do PI when receive leaving session 
			piLeavingMessageID = netMessageService.RegisterClientMessageHandler<EmptyNetMessage>(NetMessageType.PI_LEAVING_SESSION, StopTelemetry);
		}
		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Fires for any client. One disconnect stops every send loop this manager runs, not just
		/// the loop of the client that asked.
		/// </summary>
		private void OnClientDisconnected(NetworkConnection conn)
		{
			// StopTelemetry ignores its message argument, so null is passed.
			StopTelemetry(null);
		}

		private void StopTelemetry(BaseNetMessage message)
		{
			// Stops all loops started by OnTelemetryRequested. The registrations stay, so a new
			// request starts sending again.
			coroutineService.StopAllCoroutines(this);
		}

		public void Close()
		{
			// Receive mode registered only this one client handler. Send mode registered
			// everything undone in the else branch.
			if (ObjectUtil.IsNotNull(receiveMessageID))
			{
				if (ObjectUtil.IsNotNull(netMessageService))
				{
					netMessageService.UnRegisterClientMessageHandler(receiveMessageID);
				}
			}
			else
			{
				// With no message service, neither Init ran and nothing was registered.
				if (ObjectUtil.IsNull(netMessageService))
					return;

				netMessageService.UnRegisterServerMessageHandler(NetMessageType.TELEMETRY);

				netMessageService.UnRegisterServerMessageHandler(NetMessageType.TELEMETRY_REQUEST);

				netMessageService.UnRegisterClientMessageHandler(requestMessageID);

				netMessageService.UnRegisterClientMessageHandler(piLeavingMessageID);

				if (ObjectUtil.IsNotNull(coroutineService))
				{
					coroutineService.StopAllCoroutines(this);
				}

				if (ObjectUtil.IsNotNull(netService))
				{
					netService.OnClientDisconnected -= OnClientDisconnected;
				}
			}
		}

		#endregion Private methods

		#region Send telemetry to PI methods

		/// <summary>
		/// Listen telemetry request from PI
		/// </summary>
		/// <param name="message"></param>
		private void OnTelemetryRequested(BaseNetMessage message)
		{
			// Each request starts another loop, and earlier loops keep running alongside it until
			// StopTelemetry or Close stops them all.
			coroutineService.StartCoroutine(this, SendTelemetry());
		}

		/// <summary>
		/// Send telemetry data
		/// </summary>
		/// <returns></returns>
		private IEnumerator<float> SendTelemetry()
		{
			//Wait
			float waitTime = CoroutineUtils.WaitForSeconds(0.30f);

			//Send telemetry net message 
			TelemetryNetMessage telemetryNetMsg = new TelemetryNetMessage();

			// Never ends by itself; only stopping the coroutine ends it. One message object is
			// reused for every pass.
			while (true)
			{
				foreach (var telemetry in telemetryData)
				{
					//Add the telemetry message to the net message with ID and value
					telemetryNetMsg.AddData(TelemetryId.GetTelemetryByHeader(telemetry.ToHeaderString()).Id, telemetry.ToValueFloat());
				}

				//Send telemetry data to the server
				netMessageService.ClientSendMessageToServer(NetMessageType.TELEMETRY_STATES, telemetryNetMsg);

				//Wait before sending again
				yield return waitTime;
			}
		}

		#endregion Send telemetry to PI methods

		#region Receive telemetry from sever methods

		/// <summary>
		/// PI listen the telemetry message
		/// </summary>
		/// <param name="netMsg"></param>
		private void OnTelemetryReceived(BaseNetMessage netMsg)
		{
			// Registered only for TelemetryNetMessage, so the cast is expected to succeed.
			var telemetryNetMsg = netMsg as TelemetryNetMessage;
			ReadData(telemetryNetMsg);
		}

		private void ReadData(TelemetryNetMessage netMessage)
		{
			var data = netMessage.GetData();
			foreach (var telemetryId in data.Keys)
			{
				lastReceivedValue[TelemetryId.GetTelemetryById(telemetryId).Id] = data[telemetryId];
			}
		}

		#endregion Receive telemetry from sever methods

		#region Public API

		public float GetValue(TelemetryId id)
		{
			// Returns 0 for an id never received, which looks the same as a received 0. Use
			// ContainsId or TryGetValue to tell them apart.
			if (!lastReceivedValue.ContainsKey(id.Id))
				return 0;

			return lastReceivedValue[id.Id];
		}

		public bool ContainsId(TelemetryId id)
		{
			return lastReceivedValue.ContainsKey(id.Id);
		}

		public bool TryGetValue(TelemetryId id, out float value)
		{
			if (lastReceivedValue.TryGetValue(id.Id, out value))
				return true;

			// A miss yields -1, unlike GetValue, which yields 0.
			value = -1;
			return false;
		}
		#endregion
	}

}
