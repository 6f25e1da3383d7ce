/*
 * Records the poses of this object's child vehicles for the traffic crash replay. The stream
 * starts with the vehicle count as a short, and the first frame stores every vehicle at the
 * scenery's unused-assets position. Later frames store current poses only when a vehicle reports
 * it has moved. Dispose closes the timeline with one more frame that parks every vehicle again.
 */
using ExerciseLogic;
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ReplayTrafficCrashRecorder : ReplayBaseRecorder
{
    private List<Transform> vehicles = new List<Transform>();
    private ReplayMultipleTransformData data;

    private bool secondFrame;
    public override RecorderID ID => RecorderID.TRAFFIC_CRASH;

    [Inject]
    IGlobalSceneryService _globalScenery;

    protected override void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            vehicles.Add(transform.GetChild(i));
        }

        data = new ReplayMultipleTransformData(_globalScenery.SceneryData.unusedAssetsPosition, Vector3.zero, vehicles.Count);
    }

    protected override void WriteDefaultData()
    {
        Writer.Write((short)vehicles.Count);
    }

    protected override void DoRecord()
    {
        if (FirstFrame)
        {
            data.Write(Writer);
            // Forces the following frame to be recorded as well, so the real starting poses come
            // right after the parked ones.
            secondFrame = true;
            return;
        }

        secondFrame = false;
        data = new ReplayMultipleTransformData(vehicles);
        data.Write(Writer);
    }

    protected override bool HasToRecord()
    {
        if (FirstFrame || secondFrame)
        {
            return true;
        }

        foreach (var vehicle in vehicles)
        {
            if (vehicle.HasMoved())
            {
                return true;
            }
        }

        return false;
    }

    protected override void Dispose()
    {
        // Index one rate step past the last recorded frame, so the parked frame comes after the
        // final recorded pose.
        Writer.Write((int)(lastIndex + Rate));
        data = new ReplayMultipleTransformData(_globalScenery.SceneryData.unusedAssetsPosition, Vector3.zero, vehicles.Count);
        data.Write(Writer);
    }

    public override void DefaultConfiguration()
    {
        base.DefaultConfiguration();
        MemoryReservationInKiloBytes = 1500;
    }


    public override bool ShouldAddRecorder()
    {
        return gameObject.name.Contains("TrafficCrash");
    }
}
