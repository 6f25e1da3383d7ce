using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using static Host.Parts;

namespace Host
{
    /// <summary>
    /// The excavator rigs, a test scenery (the TestScene of ExcavatorRigsTest): Vehicle Physics Pro's community rigs under
    /// their keyboard test controls, each a VPP vehicle on a gravel floor ahead of the trainee's spawn point: an excavator
    /// (sideshift, swing, boom, stick and bucket joints, and two stabilizers) and an excavator-loader (swing, boom, arm and
    /// rear bucket joints, and the front bucket). Their keys (Comma/Period, PageUp/Down, Home/End, Insert/Delete, Ctrl,
    /// keypad 2/3/5/6) work both rigs at once, as in VPP's sample scenes; the product's vehicles have their own controls.
    /// </summary>
    public static partial class WorldScene
    {
        private static void ExcavatorRigs()
        {
            var floor = new GameObject("RigsFloor").AddComponent<BoxCollider>();
            floor.size = new Vector3(200f, 0.2f, 200f);
            floor.center = new Vector3(0f, -0.5f, 0f);
            floor.sharedMaterial = new PhysicMaterial("Gravel");
            SceneryData(100f, floor.sharedMaterial);
            Sky();
            SpawnPoint("ExcavatorRigs", 1, new Vector3(0f, 0f, -20f), 0f);

            var excavator = Rig("VPPExcavator", new Vector3(-8f, 0f, 10f));
            var arm = excavator.AddComponent<ExcavatorControl>();
            arm.sideshiftJoint = RigJoint("Sideshift", excavator.transform, new Vector3(0f, 1.5f, 1f));
            arm.swingJoint = RigJoint("Swing", arm.sideshiftJoint.transform, Vector3.zero);
            arm.boomJoint = RigJoint("Boom", arm.swingJoint.transform, new Vector3(0f, 0.5f, 0.5f));
            arm.stickJoint = RigJoint("Stick", arm.boomJoint.transform, new Vector3(0f, 0f, 4f));
            arm.bucketJoint = RigJoint("Bucket", arm.stickJoint.transform, new Vector3(0f, 0f, 2.5f));
            excavator.AddComponent<ExcavatorControlInput>();
            var stabilizers = excavator.AddComponent<StabilizersControl>();
            stabilizers.leftStabilizer = new StabilizersControl.Stabilizer { joint = RigJoint("LeftStabilizer", excavator.transform, new Vector3(-1.5f, 0.5f, -1.5f)) };
            stabilizers.rightStabilizer = new StabilizersControl.Stabilizer { joint = RigJoint("RightStabilizer", excavator.transform, new Vector3(1.5f, 0.5f, -1.5f)) };
            excavator.AddComponent<StabilizersControlInput>();
            excavator.SetActive(true);

            var loader = Rig("VPPExcavatorLoader", new Vector3(8f, 0f, 10f));
            var backhoe = loader.AddComponent<ExcavatorLoaderControl>();
            backhoe.swingJoint = RigJoint("Swing", loader.transform, new Vector3(0f, 1.5f, -2f));
            backhoe.boomJoint = RigJoint("Boom", backhoe.swingJoint.transform, new Vector3(0f, 0f, -0.5f));
            backhoe.armJoint = RigJoint("Arm", backhoe.boomJoint.transform, new Vector3(0f, 0f, -2.5f));
            backhoe.rearBucketJoint = RigJoint("RearBucket", backhoe.armJoint.transform, new Vector3(0f, 0f, -2f));
            backhoe.frontBucketJoint = RigJoint("FrontBucket", loader.transform, new Vector3(0f, 1f, 3f));
            loader.AddComponent<ExcavatorLoaderControlInput>();
            loader.SetActive(true);
        }

        /// <summary>A VPP vehicle (its rigidbody and controller), inactive until its parts are in place.</summary>
        private static GameObject Rig(string name, Vector3 position)
        {
            var rig = new GameObject(name);
            rig.SetActive(false);
            rig.transform.position = position;
            rig.AddComponent<Rigidbody>().mass = 8000f;
            rig.AddComponent<VPVehicleController>();
            return rig;
        }

        private static VPVehicleJoint RigJoint(string name, Transform parent, Vector3 localPosition)
        {
            return Child(parent.gameObject, name, localPosition).gameObject.AddComponent<VPVehicleJoint>();
        }
    }
}
