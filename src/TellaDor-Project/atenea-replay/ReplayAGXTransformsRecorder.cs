/*
 * Records the poses of the transforms listed by an AGXMultipleTransformsDescriptor. Init gathers
 * them, and WriteDefaultData writes their count as a short. On each frame where any of them has
 * moved, DoRecord writes a snapshot of all of them after the frame index the base class writes.
 */
using Atenea.Data.Descriptors;
using Data.Descriptors.AGX;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayAGXTransformsRecorder : ReplayBaseRecorder
    {
        private List<Transform> _palletLoads = new List<Transform>();

        private Replay.DataTypes.ReplayMultipleTransformData _data;

        public override RecorderID ID { get { return RecorderID.AGXTRANSFORMS; } }

        protected override void WriteDefaultData()
        {
            Writer.Write((short)_palletLoads.Count);
        }
        protected override void Init()
        {
            var agxMultipleTransformsDescriptor = GetComponent<AGXMultipleTransformsDescriptor>();
            // A ReplayTransformRecorder on the same object is destroyed, so this object does not
            // carry both recorders.
            var transformRedaer = GetComponent<ReplayTransformRecorder>();

            if (ObjectUtil.IsNotNull(transformRedaer))
            {
                Destroy(transformRedaer);
            }

            for (var i = 0; i < agxMultipleTransformsDescriptor.Transforms.Count; i++)
            {
                _palletLoads.Add(agxMultipleTransformsDescriptor.Transforms[i]);
            }

            _data = new Replay.DataTypes.ReplayMultipleTransformData(_palletLoads);
        }
        protected override void DoRecord()
        {
            // A new snapshot is built on each call, so the written values are the transforms'
            // state at this frame.
            _data = new Replay.DataTypes.ReplayMultipleTransformData(_palletLoads);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return ReplayUtils.AnyHasMoved(_palletLoads);
        }

        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<AGXMultipleTransformsDescriptor>());
        }

        protected override void Dispose()
        {
            base.Dispose();
            if (_palletLoads != null)
            {
                _palletLoads.Clear();
                _palletLoads = null;
            }
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // Overrides the base defaults of 4 and 4. The 500 KB reservation becomes a
            // 500,000-byte initial stream capacity in InitWriter.
            Rate = 6;
            MemoryReservationInKiloBytes = 500;
        }
    }
}
