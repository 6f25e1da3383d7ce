/*
 * Replays a forklift's recorded parts. InitPlayer builds a fixed list of part transforms from the
 * descriptor on the same object. LoadData reads the part count and every recorded frame into
 * RecordData. Play copies one frame's world positions and Euler angles onto that list. InitPlayer
 * must run before Play, since Play indexes the list by the same slot order the frame data uses.
 */
using System.IO;
using System.Collections.Generic;
using TellaDor.Services.Replay.DataTypes;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayAGXForkliftPlayer : ReplayBasePlayer<Replay.DataTypes.ReplayMultipleTransformData>
    {
        /// <summary>
        /// Slot order is seven named parts, Back first, then every wheel. With four wheels, slots 0
        /// to 6 are the named parts and slots 7 to 10 are the wheels.
        /// </summary>
        private List<Transform> _forkliftComponents = new List<Transform>();
        private int _length;

        public override void InitPlayer()
        {
            var descriptor = GetComponent<VehicleDynamics.Descriptors.Algoryx.AGXFrontForkPartsDescriptor>();

            _forkliftComponents.Add(descriptor.Back.transform);
            _forkliftComponents.Add(descriptor.Chasis.transform);
            _forkliftComponents.Add(descriptor.ExtColumn.transform);
            _forkliftComponents.Add(descriptor.IntColumn.transform);
            _forkliftComponents.Add(descriptor.LeftForkNail.transform);
            _forkliftComponents.Add(descriptor.MidColumn.transform);
            _forkliftComponents.Add(descriptor.RightForkNail.transform);

            for (var i = 0; i < descriptor.Wheels.Count; i++)
            {
                _forkliftComponents.Add(descriptor.Wheels[i]);
            }
        }
        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            for (int i = 0; i < _length; i++)
            {
                _forkliftComponents[i].position = data.Transforms[i].Position;
                _forkliftComponents[i].eulerAngles = data.Transforms[i].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            _forkliftComponents.Clear();
            _forkliftComponents = null;
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Frames are read as an index followed by its data until an index of -1. Each datum is
            // sized by the part count read first, and RecordData keeps it under that index.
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
