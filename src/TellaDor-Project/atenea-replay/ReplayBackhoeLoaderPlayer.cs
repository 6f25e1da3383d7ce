/*
 * Replays a backhoe loader's 36 recorded parts. InitPlayer lists the descriptor's axes and the
 * bellcrank and cylinder pieces in a fixed order, which must match the order used by
 * ReplayBackhoeLoaderRecorder, since frames are stored by slot. LoadData reads the part count and
 * then every frame into RecordData. Reading the count also builds a parents-first visiting order
 * from the listed transforms, so InitPlayer has to run before LoadData. Play then writes each
 * slot's world position and Euler angles in that order.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Atenea.Data.Descriptors;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    public class ReplayBackhoeLoaderPlayer : ReplayBasePlayer<Replay.DataTypes.ReplayMultipleTransformData>
    {
        /// <summary>
        /// Nine axes fill slots 0 to 8. Three bellcranks with four pieces each and five cylinders
        /// with three pieces each then fill slots 9 to 35.
        /// </summary>
        private List<Transform> _backhoeLoaderComponents = new List<Transform>();

        private int _length;

        /// <summary>The parts' indexes, parents first: each part's world pose is set after its parent's.</summary>
        private int[] _parentsFirst;

        public override void InitPlayer()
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
        }
        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            // Setting a parent's world pose moves its children, so a child set before its parent
            // would be shifted off its recorded pose. Visiting parents first leaves every part
            // where the frame puts it.
            foreach (int i in _parentsFirst)
            {
                _backhoeLoaderComponents[i].position = data.Transforms[i].Position;
                _backhoeLoaderComponents[i].eulerAngles = data.Transforms[i].Rotation;
            }
        }

        public override void LoadDefaultData(BinaryReader reader)
        {
            _length = reader.ReadInt16();
            // Sorts slots by how many transforms GetComponentsInParent returns (the part itself
            // plus its ancestors), so shallower parts come first, and OrderBy keeps equal depths
            // in list order. For example, a slot of depth 4 is visited before one of depth 6, and
            // two slots of depth 5 keep their list order. This needs _backhoeLoaderComponents
            // already filled and _length no larger than its count.
            _parentsFirst = Enumerable.Range(0, _length).OrderBy(i => _backhoeLoaderComponents[i].GetComponentsInParent<Transform>(true).Length).ToArray();
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            // Index and frame pairs run until the index -1; each frame holds _length transforms.
            for (var i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                var datum = new Replay.DataTypes.ReplayMultipleTransformData(_length);
                datum.Read(reader);
                RecordData.Add(i, datum);
            }
            RecordData.FinishTimeline(lastIndex);
        }

        protected override void DoDestroy()
        {
            _backhoeLoaderComponents.Clear();
            _backhoeLoaderComponents = null;
        }
    }
}
