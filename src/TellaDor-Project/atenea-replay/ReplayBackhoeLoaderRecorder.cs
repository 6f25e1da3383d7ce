/*
 * Records the pose of a backhoe loader's 36 parts. Init collects the descriptor's axes and the
 * pieces of its bellcranks and cylinders into one list, and WriteDefaultData writes the list's
 * count as a short. On each frame where any part has moved, DoRecord writes a snapshot of every
 * part after the frame index the base class writes. The list order must match
 * ReplayBackhoeLoaderPlayer.InitPlayer, since the player applies slot i of a frame to its ith
 * part.
 */
using Atenea.Data.Descriptors;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayBackhoeLoaderRecorder : ReplayBaseRecorder
    {
        /// <summary>
        /// Filled once in Init and released in Dispose; DoRecord and HasToRecord both read it.
        /// </summary>
        private List<Transform> _backhoeLoaderComponents = new List<Transform>();

        private Replay.DataTypes.ReplayMultipleTransformData _data;

        private Replay.DataTypes.ReplayMultipleTransformData _lastCompared;

        public override RecorderID ID { get { return RecorderID.BACKHOE_TRANSFORMS; } }

        /// <summary>
        /// Only objects carrying a BackhoeLoaderDescriptor get this recorder. When this returns
        /// false, AddRecorder destroys the component before Init runs.
        /// </summary>
        public override bool ShouldAddRecorder()
        {
            return ObjectUtil.IsNotNull(GetComponent<BackhoeLoaderDescriptor>());
        }
        protected override void WriteDefaultData()
        {
            // Written as a short after the recorder ID. With the 36 listed parts this is 36, which
            // the player reads back with ReadInt16.
            Writer.Write((short)_backhoeLoaderComponents.Count);
        }
        protected override void Init()
        {
            var descriptor = GetComponent<BackhoeLoaderDescriptor>();

            _backhoeLoaderComponents.Add(descriptor.ExcavatorBoomAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBucketAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorSideshiftAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorStickAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorSwingAxis);
            _backhoeLoaderComponents.Add(descriptor.LeftStabilizerAxis);
            _backhoeLoaderComponents.Add(descriptor.RightStabilizerAxis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomAxis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBucketAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBellcrank.axis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBellcrank.front);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBellcrank.bucketAxis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBellcrank.bucketLink);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBucketCylinder.axis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBucketCylinder.link);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorBucketCylinder.piston);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorStickCylinder.axis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorStickCylinder.link);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorStickCylinder.piston);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorSwingCylinder.axis);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorSwingCylinder.link);
            _backhoeLoaderComponents.Add(descriptor.ExcavatorSwingCylinder.piston);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomBellcrank.axis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomBellcrank.bucketAxis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomBellcrank.bucketLink);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomBellcrank.front);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomCylinder.axis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomCylinder.link);
            _backhoeLoaderComponents.Add(descriptor.LoaderBoomCylinder.piston);
            _backhoeLoaderComponents.Add(descriptor.LoaderBucketCylinder.axis);
            _backhoeLoaderComponents.Add(descriptor.LoaderBucketCylinder.link);
            _backhoeLoaderComponents.Add(descriptor.LoaderBucketCylinder.piston);
            _backhoeLoaderComponents.Add(descriptor.LoaderShovelBellcrank.axis);
            _backhoeLoaderComponents.Add(descriptor.LoaderShovelBellcrank.bucketAxis);
            _backhoeLoaderComponents.Add(descriptor.LoaderShovelBellcrank.bucketLink);
            _backhoeLoaderComponents.Add(descriptor.LoaderShovelBellcrank.front);

            _data = new Replay.DataTypes.ReplayMultipleTransformData(_backhoeLoaderComponents);
            _lastCompared = new Replay.DataTypes.ReplayMultipleTransformData(_backhoeLoaderComponents);
        }

        protected override void DoRecord()
        {
            // Each snapshot is built from the transforms' current state. One frame writes all 36
            // parts, even when only one of them has moved.
            _data = new Replay.DataTypes.ReplayMultipleTransformData(_backhoeLoaderComponents);
            _data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            // Any single moved part triggers a full snapshot. If none has moved, Record writes
            // nothing for the frame, not even its index.
            return ReplayUtils.AnyHasMoved(_backhoeLoaderComponents);
        }

        protected override void Dispose()
        {
            // Guarded for null because the list is dropped after being cleared; the base Dispose
            // runs afterwards.
            if (_backhoeLoaderComponents != null)
            {
                _backhoeLoaderComponents.Clear();
                _backhoeLoaderComponents = null;
            }
            base.Dispose();
        }

        public override void DefaultConfiguration()
        {
            base.DefaultConfiguration();
            // Raises the base defaults; 500 KB reserves a 500,000-byte stream up front.
            Rate = 6;
            MemoryReservationInKiloBytes = 500; 
        }
    }
}
