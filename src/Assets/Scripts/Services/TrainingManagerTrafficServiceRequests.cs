using System;
using TellaDor.Services;
using UnityEngine;

/// <summary>
/// The Training Manager draws the traffic network but runs no traffic and has no user vehicle: the traffic
/// requests of ITrafficService are refused here with a warning.
/// </summary>
public partial class TrainingManagerTrafficService
{
    /// <summary>Offset of the drawn lanes above the road, so they show over it.</summary>
    public Vector3 IconsOffset = new Vector3(0f, 0.3f, 0f);

    public void ClearTraffic()
    {
        Refuse("ClearTraffic");
    }

    public void ClearCrossingEntities()
    {
        Refuse("ClearCrossingEntities");
    }

    public void SpawnAccidentByDistance(float distance)
    {
        Refuse("SpawnAccidentByDistance");
    }

    public void SpawnBrokenCarByDistance(float distance)
    {
        Refuse("SpawnBrokenCarByDistance");
    }

    public void SpawnAccidentByDifficulty(TDifficulty diff)
    {
        Refuse("SpawnAccidentByDifficulty");
    }

    public void SpawnBrokenCarByDifficulty(TDifficulty diff)
    {
        Refuse("SpawnBrokenCarByDifficulty");
    }

    public void SpawnVehicleByDistance(TVehicleType vType = TVehicleType.car, float distance = 10f)
    {
        Refuse("SpawnVehicleByDistance");
    }

    public void SpawnCrossingEntityByDistance(TCrossingEntityType cType = TCrossingEntityType.pedestrian, float distance = 50f)
    {
        Refuse("SpawnCrossingEntityByDistance");
    }

    public void SpawnCrossingEntityByDifficulty(TCrossingEntityType cType = TCrossingEntityType.pedestrian, TDifficulty diff = TDifficulty.Easy)
    {
        Refuse("SpawnCrossingEntityByDifficulty");
    }

    public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex)
    {
        Refuse("SpawnTrafficEntity");
    }

    public void SpawnTrafficEntity(TSLaneInfo.VehicleType trafficentityType, int laneindex, out TSTrafficAI entity)
    {
        entity = null;
        Refuse("SpawnTrafficEntity");
    }

    public void SpawnTrafficEntity(TSTrafficAI vehicleAi, int laneindex)
    {
        Refuse("SpawnTrafficEntity");
    }

    public void SpawnTrainInLevelCrossing()
    {
        Refuse("SpawnTrainInLevelCrossing");
    }

    public void GetPositionRelativeToUserVehicle(float distance, out Vector3? position, out Quaternion? rotation)
    {
        position = null;
        rotation = null;
    }

    /// <summary>There is no user vehicle: it is on no lane (Id -1).</summary>
    public LaneInfo CurrentLaneInfo()
    {
        return new LaneInfo { Id = -1 };
    }

    private void Refuse(string request)
    {
        logger.LogWarning(ServiceName, String.Format("{0} is not available in the Training Manager (no traffic runs there)", request));
    }
}
