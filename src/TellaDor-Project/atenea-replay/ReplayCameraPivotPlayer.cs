/*
 * Replays the camera pivot. InitPlayer takes the first child, strips physics and other components
 * from the object, and tags the child with a ReplayCameraDescriptor. Play then sets that child's
 * world position and Euler angles from the recorded frame. No default data is read, matching the
 * recorder, which writes none.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using TellaDor.Services.Replay.DataTypes;
using Zenject;

namespace TellaDor.Services.Replay
{
    public class ReplayCameraPivotPlayer : ReplayBasePlayer<ReplayTransformData>
    {
        [Inject]
        private ISceneReplayService replayService;
        private ReplayTransformData current;
        private ReplayTransformData next;
        private GameObject child;
        public override void InitPlayer()
        {
            child = transform.GetChild(0).gameObject;
            RemovePhysics();
            child.AddComponent<ReplayCameraDescriptor>();
        }

        private void RemovePhysics()
        {
            List<Component> allDestroyableComponents = new List<Component>();
            // Joints, then rigidbodies, then the object's own components, then all children's
            // components (inactive ones included) are handed to ReplayUtils.DestroyComponents. The
            // lists it returns are passed to it once more at the end.
            allDestroyableComponents.AddRange(ReplayUtils.DestroyComponents(GetComponentsInChildren<ConfigurableJoint>().ToList<Component>()));
            allDestroyableComponents.AddRange(ReplayUtils.DestroyComponents(GetComponentsInChildren<Rigidbody>().ToList<Component>()));
            allDestroyableComponents.AddRange(ReplayUtils.DestroyComponents(GetComponents<Component>().ToList()));
            allDestroyableComponents.AddRange(ReplayUtils.DestroyComponents(GetComponentsInChildren<Component>(true).ToList()));
            ReplayUtils.DestroyComponents(allDestroyableComponents);
        }
        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void Play(int index)
        {
            var data = RecordData.Get(index);
            child.transform.position = data.Position;
            child.transform.eulerAngles = data.Rotation;
        }
    }
}
