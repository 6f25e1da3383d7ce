using System;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that fills the scenario with AI traffic (TrafficService), draws its lanes in the Training
    /// Manager (TrainingManagerEditorTrafficService) or does nothing (FakeTrafficService). It sets the traffic
    /// intensity, spawns instructor-requested events in front of or behind the user vehicle and reports where
    /// the user is on the traffic network.
    /// </summary>
    public interface ITrafficService : ISceneService
    {
        #region Traffic

        event Action OnTrafficCleared;
        event Action OnCrossingEntityCleared;
        event Action<float> OnTrafficIntensityChanged;

        /// <summary>When true, intensity changes are refused (the service sends a TRAFFIC error).</summary>
        bool TrafficIntensityLocked { get; set; }

        /// <summary>Share of the spawner's cars in the scene, 0..1 (0, 0.33, 0.66, 1 from the instructor).</summary>
        float TrafficIntensity { get; set; }

        SMKTrafficSpawner TrafficSpawner { get; }

        VehicleFactory.ITrafficVehicleFactoryService FactoryService { get; set; }

        void ClearTraffic();
        void ClearCrossingEntities();

        #endregion

        #region Spawn on request

        event Action<TCrossingEntityType> OnCrossingEntitySpawned;
        event Action OnSpawnAccident;
        event Action OnSpawnBrokenCar;
        event Action<TVehicleType> OnVehicledSpawned;

        void SpawnAccidentByDistance(float distance);
        void SpawnBrokenCarByDistance(float distance);
        void SpawnAccidentByDifficulty(TDifficulty diff);
        void SpawnBrokenCarByDifficulty(TDifficulty diff);
        void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f);
        void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50f);
        void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy);
        void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex);
        void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity);
        void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex);
        void SpawnTrainInLevelCrossing();

        /// <summary>Lane position at the given distance in front of (positive) or behind (negative) the user vehicle.</summary>
        void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation);

        #endregion

        #region User vehicle on the lanes

        event Action<TSLaneInfo> OnUserLaneChange;
        event Action<TSLaneInfo, int> OnUserStopSpot;
        event Action<TSLaneInfo, int> OnUserStopNextNodeEnter;
        event Action<TSTrafficLight, int> OnUserTrafficLightEnter;
        event Action<TSTrafficLight, int> OnUSerTrafficLightNextNodeEnter;
        event Action<TSLaneInfo, int> OnReservedNodeStep;
        event Action<TSLaneInfo, int> OnUserYieldSpot;
        event Action<TSLaneInfo, int> OnUserYieldNextNodeEnter;
        event Action<TSPoints> PlacedInPriorityNode;
        event Action<TSPoints> StopWatched;
        event Action<TSPoints> StopCrossed;
        event Action<TSPoints> StopFinished;
        event Action<TSTrafficLight> TrafficLightWatched;
        event Action<TSTrafficLight> TrafficLightCrossed;
        event Action<TSTrafficLight> TrafficLightFinished;
        event Action<LaneInfo> NewNodeReached;
        event Action<LaneInfo> UpdatedLaneInfo;
        event Action<VehicleAroundEventsArg> VehicleBehind;

        /// <summary>Maximum speed of the user's lane (Infinity off the network or on pedestrian lanes).</summary>
        float GetUserLaneSpeed();

        LaneInfo CurrentLaneInfo();

        TSLaneConnector GetConnectorBetweenLanes(TSLaneInfo originLane, TSLaneInfo endLane);

        #endregion
    }
}
