/*
 * Runs the simulator's networking on Unity's UNET NetworkManager and exposes it as a global
 * service. GlobalInitialization reads mode, address and port from configuration, opens a UDP
 * listener, then reports ready or failed. Discovery broadcasts a fixed-width description of this
 * node, while a coroutine drops remembered sessions that stop refreshing. StartNetwork first
 * registers queued spawnable prefabs, loading them through the bundle service, and only then
 * starts as host or client; StopNetwork stops the node and frees memory. The overridden connection
 * callbacks log, keep the current Connection and forward to the service's events.
 */
using Sirenix.Serialization;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Globalization;
using TellaDor.Log;
using MEC;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using UnityEngine.SceneManagement;

namespace TellaDor.Services {
	public class SimNetworkManager : NetworkManager,INetworkService {
    IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
    readonly string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(INetworkService).ToString());
    /// <summary>
    /// UDP ports swap by role: a PI listens on 7779 and sends to 7778, while any other product
    /// listens on 7778 and sends to 7779.
    /// </summary>
    const int PIPortUdp = 7779;
    const int SimPortUdp = 7778;
    UDPClient udpClient;
    IBundleService bundleService;
    /// <summary>
    /// Prefabs queued by RegisterSpawnableObject until the next StartNetwork registers them.
    /// </summary>
    List<GameObject> gameObjectsToRegister = new List<GameObject>();
    /// <summary>
    /// Set by OnStopClient so StopNetwork does not stop a client twice; StartNetwork in client mode
    /// clears it.
    /// </summary>
    bool _clientHasBeenStoped;
    /// <summary>
    /// Host or client start routine held while bundle assets load; OnLoadedFromBundle runs it once
    /// and clears it.
    /// </summary>
    Func<NetworkClient> onRegisteredCallback;

    public event ConnectionAction OnServerAddedPlayer;

    #region Server overrides
    public override void OnServerConnect(NetworkConnection conn) {
      base.OnServerConnect(conn);
      // Connection holds the latest client to connect; with several clients, only the last one is
      // kept.
      Connection = conn;
      logger.Log(logTag, $"Client Connected -> Conx [{conn.address}]");
      if (ObjectUtil.IsNotNull(OnServerConnected))
        OnServerConnected(conn);


    }

    public override void OnServerDisconnect(NetworkConnection conn) {
      base.OnServerDisconnect(conn);
      // Server-side disconnects raise the same OnClientDisconnected event as client-side ones.
      if (ObjectUtil.IsNotNull(OnClientDisconnected))
        OnClientDisconnected(conn);
    }

    public override void OnServerReady(NetworkConnection conn) {
      base.OnServerReady(conn);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) {
      base.OnServerAddPlayer(conn, playerControllerId);

      logger.Log(logTag, $"OnServerAddPlayer [{playerControllerId}] in address [{conn.address}] ");
      if (ObjectUtil.IsNotNull(OnServerAddedPlayer)) {
        OnServerAddedPlayer(conn);
      }
    }

    public override void OnServerRemovePlayer(NetworkConnection conn, PlayerController player) {
      base.OnServerRemovePlayer(conn, player);
      logger.Log(logTag, $"OnServerRemovePlayer [{player.playerControllerId} code {player.gameObject.GetHashCode()}] in address [{conn.address}] ");
    }

    public override void ServerChangeScene(string newSceneName) {
      base.ServerChangeScene(newSceneName);
      Debug.Log("ServerChangeScene " + newSceneName);

    }

    public override void OnServerSceneChanged(string sceneName) {
      base.OnServerSceneChanged(sceneName);
      logger.Log(logTag, "OnServerSceneChanged " + sceneName);
    }

    public override void OnServerError(NetworkConnection conn, int errorCode) {
      base.OnServerError(conn, errorCode);
      _errorHandler.RaiseError((int)SimResource.Group.Network, (int)SimResource.NetworkErrorCode.NetworkError, string.Format("On Server Error {0} for connection {1}", errorCode, conn.address));
    }

    public void SpawnSceneObjects() {
      NetworkServer.SpawnObjects();
    }


    #endregion


    #region Host overrides
    public event Action OnHostStarted;

    public override void OnStartHost() {
      base.OnStartHost();
      logger.Log(logTag, "Host Started");
      if (ObjectUtil.IsNotNull(OnHostStarted))
        OnHostStarted();
    }



    public event Action OnHostStopped; 

    public override void OnStopHost() {
      base.OnStopHost();
      logger.Log(logTag, "Host Stopped");
      if (ObjectUtil.IsNotNull(OnHostStopped))
        OnHostStopped();

    }
    #endregion


    #region Client overrides

    public event Action<string, string> OnUdpMessageReceived;

    void InitUdpCommunication() {
      // Reads the product model from configuration, so GlobalInitialization runs SetNetworkInfo
      // and dependency injection must have supplied _configuration before this.
      int port = _configuration.ProductModel.IsPI ? PIPortUdp : SimPortUdp;
      udpClient = new UDPClient();
      udpClient.StartListener(port);
      udpClient.OnMessageReceived += Receive;

    }
    void CloseUdpCommunication() {
      // The handler is detached before closing, so no message is handled once the client is
      // closed; OnDestroy calls this only while udpClient is set.
      udpClient.OnMessageReceived -= Receive;
      udpClient.Close();
      udpClient = null;
    }
    public bool IsClientReady {
      get;
      set;
    }
    public event ConnectionAction OnClientConnected;
    public event ConnectionAction OnClientDisconnected;

    public event ConnectionAction OnServerConnected;
    public NetworkClient Client {
      get { return client; }
    }
    public NetworkConnection Connection {
      get;
      set;
    }

    public override void OnClientConnect(NetworkConnection conn) {
      base.OnClientConnect(conn);
      Connection = conn;
      logger.Log(logTag, $"Client Connected -> Conx [{conn.address}]");

      if (ObjectUtil.IsNotNull(OnClientConnected))
        OnClientConnected(conn);
    }

    public override void OnClientNotReady(NetworkConnection conn) {
      base.OnClientNotReady(conn);
      logger.Log(logTag, $"OnClientNotReady -> Conx [{conn.address}]");

    }

    public override void OnClientDisconnect(NetworkConnection conn) {
      base.OnClientDisconnect(conn);
      logger.Log(logTag,$"OnClientDisconnect [{conn.address}]" );
      // The LOAD_SIMULATOR handler is removed while Connection is still set; the null-conditional
      // skips it when no connection was recorded.
      Connection?.UnregisterHandler((short)CommandsEnum.LOAD_SIMULATOR);
      Connection = null;
      if (ObjectUtil.IsNotNull(OnClientDisconnected))
        OnClientDisconnected(conn);
      // After listeners hear of the drop, players for the connection are destroyed, and a
      // simulator FSM created by the factory receives the gDisconnected event.
      NetworkServer.DestroyPlayersForConnection(conn);
      _productFactory.CreateSimulatorFsm().GetComponent<PlayMakerFSM>().Fsm.Event("gDisconnected");

    }

    public override void OnClientError(NetworkConnection conn, int errorCode) {
      base.OnClientError(conn, errorCode);
      logger.Log(logTag, $"OnClientError -> Conx [{conn.address}] ErrorCode [{errorCode}]");
    }

    public override void OnClientSceneChanged(NetworkConnection conn) {
      base.OnClientSceneChanged(conn);
      logger.Log(logTag, $"OnClientSceneChanged [{conn.address}]");

    }

    public override void OnStartClient(NetworkClient client) {
      base.OnStartClient(client);
      if (client != null && client.connection != null) {
        logger.Log(logTag, $"Started Client [{client.connection.address}]");
      } else {
        logger.Log(logTag, "Started Client [Conex null]");
      }

    }

    public override void OnStopClient() {
      base.OnStopClient();
      logger.Log(logTag, "OnStopClient");
      _clientHasBeenStoped = true;
    }

    #endregion

    #region Client interface

    public bool IsConnected() {
      // True while a connection recorded by OnServerConnect or OnClientConnect has not been
      // cleared by OnClientDisconnect.
      return ObjectUtil.IsNotNull(Connection);
    }
    public void SetClientReady() {
      ClientScene.Ready(Client.connection);
    }

    /// <summary>
    /// Accepts only runtime network objects; a duplicate is not queued again but still returns
    /// true.
    /// </summary>
    public bool RegisterSpawnableObject(GameObject go) {
      if (!NetGameObjectUtils.IsRuntimeNetObject(go))
        return false;
      if (!gameObjectsToRegister.Contains(go))
        gameObjectsToRegister.Add(go);
      return true;
    }
    void RegisterGameObjects(Func<NetworkClient> onRegistered) {
      onRegisteredCallback = onRegistered;
      // Bundle ids are derived from each queued object's name.
      string[] ids = gameObjectsToRegister.Select(go => StringUtils.ToBundlePrefabString(go.name)).ToArray();
      bundleService.LoadAssets(ids, OnLoadedFromBundle); 
    }
    void OnLoadedFromBundle(object[] gos)
    {
      // Null results are skipped; each loaded asset is taken off the queue and registered with
      // ClientScene.
      foreach (UnityEngine.Object go in gos)
      {
        if (ObjectUtil.IsNull(go))
          continue;
        gameObjectsToRegister.Remove(go as GameObject);
        ClientScene.RegisterPrefab(go as GameObject);
      }

      // Queued objects not matched by a loaded asset are added to spawnPrefabs if absent and
      // registered directly.
      foreach (var go in gameObjectsToRegister)
      {
        if (!spawnPrefabs.Contains(go))
        {
          spawnPrefabs.Add(go);
          ClientScene.RegisterPrefab(go);
        }
      }




      // The queue is emptied before the start routine runs, and the callback is cleared afterwards
      // so it fires once per StartNetwork; the client it returns is ignored.
      gameObjectsToRegister.Clear();
      onRegisteredCallback();
      onRegisteredCallback = null;
    }

    #endregion

    #region INetworkService implementation


    public event SimulatorSessionReceived OnSimulationSessionReceived;

    public event SimulatorSessionDeleted OnSimulationSessionDeleted;


    public event ServiceReady OnServiceReady;

    public event ServiceInitializationFailed OnServiceFailed;

    public event ConnectionAction OnServerConnectedClient;


    /// <summary>
    /// Discovered sessions keyed by address followed by port, filled by AddSimulationSession and
    /// pruned by CheckActiveSessions.
    /// </summary>
    public Dictionary<string, SimulatorNetSession> Sessions {
      get;
      private set;
    }

    public string ServiceName {
      get {
        // Fixed name matching the interface's full type name, which the orchestrator logs.
        return "TellaDor.Services.INetworkService";
      }
    }

    bool _IsServiceReady;
    public bool IsServiceReady {
      get {
        return _IsServiceReady;
      }

      private set {
        _IsServiceReady = value;
      }
    }
    NETWORK_MODE _networkMode;

    public NETWORK_MODE NetworkMode {
      get {
        return _networkMode;
      }
    }


    IConfiguration _configuration;
    IErrorHandler _errorHandler;
    ICoroutineService coroutineService;

    ProductFsmFactory _productFactory;


    [Zenject.Inject]
    void ResolveDependencies(IConfiguration configuration,ICoroutineService coroutineService,ProductFsmFactory productFactory, IErrorHandler errorHandler,IBundleService bs) {
      _configuration = configuration;
      _productFactory = productFactory;
      this.coroutineService = coroutineService;
      this._errorHandler = errorHandler;
      this.bundleService = bs;
    }
    #region IGlobalService implementation

    void SetNetworkInfo() {

      // The configured mode is upper-cased and must name a NETWORK_MODE member; otherwise
      // Enum.Parse throws, and GlobalInitialization turns that into OnServiceFailed.
      string tempModeVal = _configuration.GetStrValue("Configuration_NetMode").ToUpper();
      _networkMode = (NETWORK_MODE)Enum.Parse(typeof(NETWORK_MODE), tempModeVal);

      networkAddress = ConfiguredAddress();
      int tempPort;
      // A port that does not parse as an integer falls back to 7777, so an empty value gives 7777
      // while "8000" gives 8000.
      if (int.TryParse(_configuration.GetStrValue("Configuration_NetPort"), out tempPort))
        networkPort = tempPort;
      else
        networkPort = 7777;
      logger.Log(logTag, $"NetworkManager set address to [{networkAddress}:{networkPort}]");
    }
    string ConfiguredAddress() {
      string address = _configuration.GetStrValue(ConfigurationParamKeys.CONFIG_KEY_NET_ADDRESS);
      // An empty or missing configured address falls back to this machine's local IP.
      return string.IsNullOrEmpty(address) ? NetUtils.GetLocalIPAddress() : address;
    }
    /// <summary>
    /// Any exception from configuration or UDP setup is reported through OnServiceFailed with its
    /// message; IsServiceReady is set before OnServiceReady fires, so listeners already see it
    /// true.
    /// </summary>
    public void GlobalInitialization() {
      try {
        SetNetworkInfo();
        InitUdpCommunication();
        IsServiceReady = true;
        if (OnServiceReady != null)
          OnServiceReady(this);
      } catch (Exception e) {
        if (OnServiceFailed != null)
          OnServiceFailed(this, (int)SimResource.Group.Network, (int)SimResource.NetworkErrorCode.NetworkError, e.Message);
      }


    }

    #endregion

    #region Discovery
    NetworkDiscovery networkDiscovery;
    bool discoveryStarted;

    public void StartDiscovery(string discoveryName, string discoveryStatus,string serialNumber) {

      // Discovery starts once; further calls are ignored until StopDiscovery clears the flag.
      if (discoveryStarted)
        return;
      networkAddress = ConfiguredAddress();

      // Fields are padded to 20, 5, 30, 20 and 120 characters and joined by colons, giving 199
      // characters when no value exceeds its width; PadRight never truncates, so a longer value
      // lengthens the message and shifts later fields.
      networkDiscovery.broadcastData = $"{networkAddress.PadRight(20, ' ')}:{networkPort.ToString().PadRight(5, ' ')}:{discoveryName.PadRight(30, ' ')}:{discoveryStatus.PadRight(20, ' ')}:{serialNumber.PadRight(120, ' ')}";
      var size = networkDiscovery.broadcastData.Length;
      logger.Log(logTag, $"Starting discovery with discovery message [{networkDiscovery.broadcastData}]");
      networkDiscovery.Initialize();
      // A client listens for broadcasts; any other mode broadcasts as server.
      if (_networkMode == NETWORK_MODE.CLIENT)
        networkDiscovery.StartAsClient();
      else
        networkDiscovery.StartAsServer();
      discoveryStarted = true;
      // Pruning runs on the coroutine service for as long as discovery stays started.
      coroutineService.StartCoroutine(this, CheckActiveSessions());
    }

    IEnumerator<float> CheckActiveSessions() {

      do {
        var sessions = Sessions.Values.ToList();
        List<SimulatorNetSession> dirtySessions = new List<SimulatorNetSession>();
        for (int i = 0; i < sessions.Count; i++) {
          //Si el tiempo actual supera el último paquete más el broadcast interval significa que ya no hemos recibido este paquete 
          float curTime = Time.time;
          // broadcastInterval is in milliseconds, so with a 1000 ms interval and a last packet at
          // 10.0 s the session becomes stale once Time.time passes 11.0 s.
          if (sessions[i].LastTimeStamp + networkDiscovery.broadcastInterval / 1000.0f < curTime)
            dirtySessions.Add(sessions[i]);
        }
        if (dirtySessions.Count > 0) {
          for (int i = 0; i < dirtySessions.Count; i++) {
            // Removal uses the same Address + Port key as AddSimulationSession; listeners are
            // given only the address.
            Sessions.Remove(dirtySessions[i].Address + dirtySessions[i].Port);
            if (OnSimulationSessionDeleted != null)
              OnSimulationSessionDeleted(dirtySessions[i].Address);
          }
        }
        // Sessions are checked every two seconds; after StopDiscovery the loop ends at its next
        // wake-up.
        yield return CoroutineUtils.WaitForSeconds(2f);
      }
      while (discoveryStarted);

    }
    public void StopDiscovery() {
      logger.Log(logTag, "Stop discovery");
      if (discoveryStarted) {
        discoveryStarted = false;
        // Sessions cleared here do not raise OnSimulationSessionDeleted.
        Sessions.Clear();
        networkDiscovery.StopBroadcast();
      }
    }
    #endregion

    public void AddSimulationSession(SimulatorNetSession netSession) {
      string sessionKeyId = netSession.Address + netSession.Port; //Cada session se añade como Ip + Puerto para evitar conflictos en la red si te puedes conectar a 2 simuladores con la misma IP
      if (!Sessions.ContainsKey(sessionKeyId))
        logger.Log(logTag, $"Added simulator session [{netSession}]");
      // Every packet refreshes the timestamp that CheckActiveSessions compares against, and the
      // event fires for repeats as well as for new sessions.
      netSession.LastTimeStamp = Time.time;
      Sessions[sessionKeyId] = netSession;
      if (ObjectUtil.IsNotNull(OnSimulationSessionReceived))
        OnSimulationSessionReceived(netSession, Sessions);
    }

    public void StartNetwork() {
      StartNetwork(_networkMode);
    }
    /// <summary>
    /// Host mode binds the server to the configured address; both modes defer the actual start
    /// until queued prefabs are registered.
    /// </summary>
    public void StartNetwork(NETWORK_MODE mode) {
      _networkMode = mode;
      if (_networkMode == NETWORK_MODE.HOST) {
        logger.Log(logTag, "StartNetwork -> Starting HOST node");
        //Automaticamente se asigna la ip a la que se puede acceder mediante el host
        serverBindToIP = true;
        serverBindAddress = networkAddress;
        RegisterGameObjects(StartHost);
      } else {
        logger.Log(logTag, $"StartNetwork -> Starting CLIENT node [{networkAddress}]");
        _clientHasBeenStoped = false;
        RegisterGameObjects(StartClient);
      }
    }




    /// <summary>
    /// A client is stopped only if OnStopClient has not already run; in every mode, the cleanup
    /// coroutine follows.
    /// </summary>
    public void StopNetwork() {
      if (_networkMode == NETWORK_MODE.HOST) {
        logger.Log(logTag, "StopNetwork -> Stop HOST node");
        StopHost();
      } else {
        logger.Log(logTag, "StopNetwork -> Stop CLIENT node");
        if (!_clientHasBeenStoped)
          StopClient();
      }
      StartCoroutine(CleanUp());
    }

    public void SetSimulationAddress(string host, string port) {
      // int.Parse throws on a non-numeric port, and since the port is set first, the address then
      // stays unchanged.
      networkPort = int.Parse(port);
      networkAddress = host;
    }

    public void SetSimulationScene(string scene) {
      onlineScene = scene;
    }
    #endregion

    #region Utility methods
    /// <summary>
    /// Expects "sender;payload" as built by SendUdpMessage; text without a semicolon is dropped.
    /// The event receives the payload first, then the sender, and a payload containing ';' is cut
    /// at its first semicolon.
    /// </summary>
    void Receive(string text) {
      if (text == null)
        return;
      var data = text.Split(';');
      if (data.Length < 2)
        return;
      if (ObjectUtil.IsNotNull(OnUdpMessageReceived))
        OnUdpMessageReceived(data[1], data[0]);
    }

    public void SendUdpMessage(string message, string ip) {
      int port = _configuration.ProductModel.IsPI ? SimPortUdp : PIPortUdp;
      // Prefixes the local IP so the receiver's Receive can report who sent the message.
      message = $"{NetUtils.GetLocalIPAddress()};{message}";
      udpClient.SendMessage(message, ip, port);
    }

    public bool IsClient() {
      return NetworkMode.Equals(NETWORK_MODE.CLIENT);
    }
    public bool IsHost() {
      return NetworkMode.Equals(NETWORK_MODE.HOST);
    }

    public GameObject GetRegisteredGameObject(NetworkHash128 id) {
      // Each spawnPrefabs entry is expected to carry a NetworkIdentity; the name overload compares
      // that component's GameObject name.
      return spawnPrefabs.FirstOrDefault(p => p.GetComponent<NetworkIdentity>().assetId.Equals(id));
    }

    public GameObject GetRegisteredGameObject(string name) {
      return spawnPrefabs.FirstOrDefault(p => p.GetComponent<NetworkIdentity>().name.Equals(name));
    }
    #endregion


    void Awake() {
      Sessions = new Dictionary<string, SimulatorNetSession>(3);
      networkDiscovery = GetComponent<NetworkDiscovery>();

      // NetworkManager's non-public Awake is invoked by reflection so its setup runs after this
      // one's; if the method is not found, that setup is skipped.
      var awake = typeof(NetworkManager).GetMethod("Awake", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
      if (awake != null)
        awake.Invoke(this, null);
    }

    void OnDestroy() {
      if (udpClient != null)
        CloseUdpCommunication();
      // UDP is closed first, then Shutdown tears down the networking.
      Shutdown();
    }

    /// <summary>
    /// Started by StopNetwork on Unity's own coroutine runner rather than on the coroutine service
    /// used for discovery.
    /// </summary>
    System.Collections.IEnumerator CleanUp() {
      yield return null;
      GC.Collect();
      yield return Resources.UnloadUnusedAssets();
      GC.Collect();
      yield return null;
    }
  }


}
