/*
 * Implements ITrafficService with no traffic behind it. It reports itself ready at all times and
 * raises OnServiceReady when InitializeInScene is called. Methods that spawn or clear throw
 * NotSupportedException, and so do subscriptions to the failure and clearing events. A few members
 * return neutral values instead: GetUserLaneSpeed gives 0 and GetConnectorBetweenLanes gives null.
 * The other events accept subscribers, but this class never raises them.
 */
using System;
using UnityEngine;
using Zenject;
using VehicleFactory;
using TellaDor.Services;
using TellaDor;

public class FakeTrafficService :  TellaDor.Services.ITrafficService
{
	public string ServiceName { get { return "FakeTrafficService"; } }
	/// <summary>
	/// This is true even before InitializeInScene runs, so a readiness check passes at once.
	/// </summary>
	public bool IsServiceReady { get { return true; } }

	public event TellaDor.Services.ServiceReady OnServiceReady;
	/// <summary>
	/// Attaching or removing a failure handler throws, so callers must not subscribe to this event
	/// on this type.
	/// </summary>
	public event TellaDor.Services.ServiceInitializationFailed OnServiceFailed { 
		add { throw new System.NotSupportedException ();}
		remove { throw new System.NotSupportedException ();}
	}
	public void InitializeInScene (IExerciseConfiguration exerciseConfiguration) {
		// With no subscribers the delegate is null, which is why it is checked before Invoke.
		if (OnServiceReady != null) {
			OnServiceReady.Invoke (this);
		}
	}

	/// <summary>
	/// This class keeps no per-scene state, so ending an exercise and finalizing do nothing.
	/// </summary>
	public void OnExerciseEndInScene() {}
	public void FinalizeInScene() {}

	/// <summary>
	/// These behave like OnServiceFailed: both adding and removing a handler throw.
	/// </summary>
	public event System.Action OnTrafficCleared { add { throw new System.NotSupportedException (); }remove { throw new System.NotSupportedException (); }}
	public event System.Action OnCrossingEntityCleared { add { throw new System.NotSupportedException (); } remove { throw new System.NotSupportedException (); }}

	/// <summary>
	/// These are plain auto-properties. Setting TrafficIntensity directly works and raises no
	/// event, while SetTrafficIntensity throws.
	/// </summary>
	public bool TrafficIntensityLocked { get; set; }
	public float TrafficIntensity { get; set; }
	public void SetTrafficIntensity(float intensity) { throw new System.NotSupportedException(); }
	public void ClearTraffic() { throw new System.NotSupportedException(); }
	public void ClearCrossingEntities() { throw new System.NotSupportedException(); }

    /// <summary>
    /// Returns 0 instead of throwing, so speed queries made during play still succeed.
    /// </summary>
    public float GetUserLaneSpeed() { return 0.0f; }
    /// <summary>
    /// This event and the ones below use default accessors, so subscribing succeeds, but nothing
    /// here ever invokes them.
    /// </summary>
    public event System.Action<TCrossingEntityType> OnCrossingEntitySpawned;
	public event System.Action OnSpawnAccident;
	public event System.Action OnSpawnBrokenCar;
	public event System.Action<TVehicleType> OnVehicledSpawned;
	public event System.Action<float> OnTrafficIntensityChanged;

	public event System.Action<TSLaneInfo> OnUserLaneChange;
	public event System.Action<TSLaneInfo, int> OnUserStopSpot;
	public event System.Action<TSLaneInfo, int> OnUserStopNextNodeEnter;
	public event System.Action<TSTrafficLight, int> OnUserTrafficLightEnter;
	public event System.Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
	public event System.Action<TSLaneInfo, int> OnReservedNodeStep;
	public event System.Action<TSLaneInfo, int> OnUserYieldSpot;
	public event System.Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;

	public event System.Action<TSPoints> PlacedInPriorityNode;
	public event System.Action<TSPoints> StopWatched;
	public event System.Action<TSPoints> StopCrossed;
	public event System.Action<TSPoints> StopFinished;
	public event System.Action<TSTrafficLight> TrafficLightWatched;
	public event System.Action<TSTrafficLight> TrafficLightCrossed;
	public event System.Action<TSTrafficLight> TrafficLightFinished;

	public event System.Action<LaneInfo> NewNodeReached;
	public event System.Action<VehicleAroundEventsArg> VehicleBehind;

	public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex) { throw new System.NotSupportedException(); }

	public event System.Action<LaneInfo> UpdatedLaneInfo;
	public void SpawnAccidentByDistance(float distance) { throw new System.NotSupportedException(); }
	public void SpawnBrokenCarByDistance(float distance) { throw new System.NotSupportedException(); }
	public void SpawnAccidentByDifficulty(TellaDor.Services.TDifficulty diff) { throw new System.NotSupportedException(); }
	public void SpawnBrokenCarByDifficulty(TellaDor.Services.TDifficulty diff) { throw new System.NotSupportedException(); }

	public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion ?rotation) { throw new System.NotSupportedException(); }
	public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 50.0f) { throw new System.NotSupportedException(); }
	public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50.0f) { throw new System.NotSupportedException(); }
	public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy) { throw new System.NotSupportedException(); }
	public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex) { throw new System.NotSupportedException(); }
	public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity ) { throw new System.NotSupportedException(); }
	/// <summary>
	/// The private setter is never called in this class, so TrafficSpawner stays null.
	/// </summary>
	public SMKTrafficSpawner TrafficSpawner { get; private set; }
	/// <summary>
	/// Stores whatever is assigned to it, and no member of this class reads it.
	/// </summary>
	public ITrafficVehicleFactoryService FactoryService { get; set; }
	public bool SpawnVehicleByTime(TellaDor.Services.TVehicleType vType = TVehicleType.car, float time = 5.0f) { throw new System.NotSupportedException(); }
	/// <summary>
	/// Returns null for any pair of lanes, so callers must handle having no connector.
	/// </summary>
	public TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane) {
		return null;
	}
    /// <summary>
    /// Unlike the neutral returns above, this throws.
    /// </summary>
    public LaneInfo CurrentLaneInfo (){ throw new System.NotSupportedException (); }
	public void SpawnTrainInLevelCrossing() { throw new System.NotSupportedException(); }
}
