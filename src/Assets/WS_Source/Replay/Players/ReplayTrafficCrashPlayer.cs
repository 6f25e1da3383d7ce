/*
 * Plays back recorded traffic crash vehicle poses by writing each recorded position and rotation
 * onto this object's children. InitPlayer collects the children, LoadData reads the vehicle count
 * and then index-tagged frames into RecordData until it meets -1, and Play applies the frame
 * stored for an index.
 */
using TellaDor.Services;
using TellaDor.Services.Replay;
using TellaDor.Services.Replay.DataTypes;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Zenject;

public class ReplayTrafficCrashPlayer : ReplayBasePlayer<ReplayMultipleTransformData>
{
    [Inject]
    private ISceneReplayService replayService;

    private List<Transform> vehicles = new List<Transform>();
    private int length;

    public override void InitPlayer()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            vehicles.Add(transform.GetChild(i));
        }
    }

    public override void LoadDefaultData(BinaryReader reader)
    {
        length = reader.ReadInt16();
    }

    public override void LoadData(BinaryReader reader, int lastIndex)
    {
        LoadDefaultData(reader);

        int index = reader.ReadInt32();
        // Each entry is an Int32 frame index followed by one transform block sized by length; an
        // index of -1 ends the list.
        while (index != -1)
        {
            var data = new ReplayMultipleTransformData(length);
            data.Read(reader);
            RecordData.Add(index, data);

            index = reader.ReadInt32();
        }

        RecordData.FinishTimeline(lastIndex);
    }

    protected override void DoDestroy()
    {
        vehicles.Clear();
        vehicles = null;
    }

    public override void Play(int index)
    {
        var data = RecordData.Get(index);

        for (int i = 0; i < length; i++)
        {
            vehicles[i].position = data.Transforms[i].Position;
            vehicles[i].eulerAngles = data.Transforms[i].Rotation;
        }
    }
}
