/*
 * Replays recorded poses for the transforms listed by an AGXMultipleTransformsDescriptor.
 * InitPlayer copies the descriptor's list, and LoadData reads the count written by
 * ReplayAGXTransformsRecorder and then each frame. Play writes one frame's positions and Euler
 * angles back onto the list in the same order.
 */
using System.IO;
using System.Collections.Generic;
using Data.Descriptors.AGX;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayAGXTransformsPlayer : ReplayBasePlayer<Replay.DataTypes.ReplayMultipleTransformData>
    {
        private List<Transform> _palletLoads = new List<Transform>();
        private int _length;

        public override void InitPlayer()
        {
            var descriptor = GetComponent<AGXMultipleTransformsDescriptor>();

            for (var i = 0; i < descriptor.Transforms.Count; i++)
            {
                _palletLoads.Add(descriptor.Transforms[i]);
            }
        }
        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            // Loops over the count read from the stream, not the list size, so slot i of the frame
            // goes to the ith descriptor transform.
            for (int i = 0; i < _length; i++)
            {
                _palletLoads[i].position = data.Transforms[i].Position;
                _palletLoads[i].eulerAngles = data.Transforms[i].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            _palletLoads.Clear();
            _palletLoads = null;
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Reads index and frame pairs until the index -1; the index is the key RecordData
            // stores the frame under.
            for (var i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                var datum = new Replay.DataTypes.ReplayMultipleTransformData(_length);
                datum.Read(reader);
                RecordData.Add(i, datum);
            }
            RecordData.FinishTimeline(lastIndex);
        }
    }
}
