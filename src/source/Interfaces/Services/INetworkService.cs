using System;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
	/// <summary>
	/// The simulator's network node (UNET): started as host or client as Configuration_NetMode says, the
	/// sessions that other simulators advertise on the LAN (discovery) and the state of the connection.
	/// </summary>
	public interface INetworkService : IGlobalService
	{
		event ConnectionAction OnClientConnected;

		event ConnectionAction OnClientDisconnected;

		event Action OnHostStarted;

		event Action OnHostStopped;

		event SimulatorSessionReceived OnSimulationSessionReceived;

		event SimulatorSessionDeleted OnSimulationSessionDeleted;

		/// <summary>
		/// The connection of the last peer that connected (null when there is none).
		/// </summary>
		NetworkConnection Connection { get; set; }

		bool IsConnected();

		void StartNetwork();

		void StopNetwork();

		void StartDiscovery(string discoveryName, string discoveryStatus, string serialNumber);

		void StopDiscovery();

		void AddSimulationSession(SimulatorNetSession netSession);

		void SetSimulationAddress(string host, string port);

		void SpawnSceneObjects();

		void SetClientReady();

		bool RegisterSpawnableObject(GameObject go);
	}
}
