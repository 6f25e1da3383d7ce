/*
 * Specialises the motor vehicle for construction machinery whose physics object carries wheel
 * loader, dumper, excavator or excavator loader controls. The controls found after physics is
 * spawned decide where cargo is parented, which buckets or containers the factory spawns and
 * where, and whether the camera pivot follows an excavator's swing axis. Settings apply a looser
 * stall rule, an optional transmission and no driver aids. EnablePhysics releases the rigidbody
 * only after a one-second coroutine, and it moves the wheel colliders to a dedicated layer when
 * that layer exists. Camera-related children are parented under the camera target instead of the
 * physics object.
 */
using System.Collections;
using System.Collections.Generic;
using Obi;
using TellaDor;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Cargo;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Vehicles {
    public class UserVehicleMachinery : UserVehicleMotor {
        [Inject] private ICoroutineService coroutineService;

        private WheelLoaderControl wheelLoaderControl;
        private WheelLoaderControl[] wheelLoaderArray;
        private DumperControl dumperControl;
        private ExcavatorControl excavatorControl;
        private ExcavatorLoaderControl excavatorLoaderControl;

        protected override void InstantiatePhysics(Transform p) {
            base.InstantiatePhysics(p);

            // These are cached here because InstantiateMotorVehicle runs this before
            // InstantiateCargo, InstantiateCameraPivot and InstantiateGadgets, which all read
            // these fields. The singular lookups check only the physics root; the array also
            // covers its children, inactive ones included.
            wheelLoaderControl = vehiclePhysics.GetComponent<WheelLoaderControl>();
            wheelLoaderArray = vehiclePhysics.GetComponentsInChildren<WheelLoaderControl>(true);
            dumperControl = vehiclePhysics.GetComponent<DumperControl>();
            excavatorControl = vehiclePhysics.GetComponent<ExcavatorControl>();
            excavatorLoaderControl = vehiclePhysics.GetComponent<ExcavatorLoaderControl>();
        }

        /// <summary>
        /// The p argument is replaced by a joint of the detected machine, and the motor override
        /// still applies its hasCargo check.
        /// </summary>
        protected override void InstantiateCargo(Transform p) {
            base.InstantiateCargo(CargoPivot());
        }

        /// <summary>
        /// Checks in a fixed order and returns the first match, so a machine with both a wheel
        /// loader and an excavator gets the loader bucket. Returns null when none is present.
        /// </summary>
        private Transform CargoPivot() {
            if (wheelLoaderControl != null) {
                return wheelLoaderControl.bucketJoint.transform;
            }

            if (dumperControl != null) {
                return dumperControl.dumpBodyJoint.transform;
            }

            if (excavatorControl != null) {
                return excavatorControl.bucketJoint.transform;
            }

            if (excavatorLoaderControl != null) {
                return excavatorLoaderControl.frontBucketJoint.transform;
            }

            return null;
        }

        /// <summary>
        /// The first matching type wins, which is why the backhoe test, needing both a wheel loader
        /// and an excavator, comes before the single-control tests. A bulldozer is reached only
        /// when the root has none of the other controls and exactly two wheel loader controls exist
        /// below it. The excavator loader case is reached only when nothing earlier matched.
        /// </summary>
        protected override void InstantiateGadgets(Transform p) {
            if (IsBackhoe()) {
                var frontShovelDigger = motorVehicleFactory.InstantiateFrontShovelDigger();
                wheelLoaderControl.bucketJoint.transform
                    .AddChildAndResetItsLocalPositionAndRotation(frontShovelDigger.transform);
                var backShovelDigger = motorVehicleFactory.InstantiateBackShovelDigger();
                excavatorControl.bucketJoint.transform
                    .AddChildAndResetItsLocalPositionAndRotation(backShovelDigger.transform);
                return;
            }

            if (IsWheelLoader()) {
                var frontContainer = motorVehicleFactory.InstantiateFrontContainer();
                wheelLoaderControl.bucketJoint.transform.
                    AddChildAndResetItsLocalPositionAndRotation(frontContainer.transform);
                return;
            }

            if (IsDumper()) {
                // The dump body is spawned with the factory's front container method.
                var dumpBody = motorVehicleFactory.InstantiateFrontContainer();
                dumperControl.dumpBodyJoint.transform.
                    AddChildAndResetItsLocalPositionAndRotation(dumpBody.transform);
                return;
            }

            if (IsExcavator()) {
                var shovelDigger = motorVehicleFactory.InstantiateFrontShovelDigger();
                excavatorControl.bucketJoint.transform
                    .AddChildAndResetItsLocalPositionAndRotation(shovelDigger.transform);
                return;
            }

            if (IsBulldozer()) {
                var frontShovelDigger = motorVehicleFactory.InstantiateFrontContainer();
                GetFrontBucketInWheelLoaderArray()
                    .AddChildAndResetItsLocalPositionAndRotation(frontShovelDigger.transform);
                var backShovelDigger = motorVehicleFactory.InstantiateBackContainer();
                GetBackBucketInWheelLoaderArray()
                    .AddChildAndResetItsLocalPositionAndRotation(backShovelDigger.transform);
                return;
            }

            if (IsExcavatorLoader()) {
                var shovelDigger = motorVehicleFactory.InstantiateFrontShovelDigger();
                excavatorLoaderControl.frontBucketJoint.transform
                    .AddChildAndResetItsLocalPositionAndRotation(shovelDigger.transform);
                return;
            }
        }

        private bool IsBackhoe() {
            return wheelLoaderControl != null && excavatorControl != null;
        }

        private bool IsDumper() {
            return dumperControl != null;
        }

        private bool IsExcavator() {
            return excavatorControl != null;
        }

        private bool IsExcavatorLoader() {
            return excavatorLoaderControl != null;
        }

        private bool IsWheelLoader() {
            return wheelLoaderControl != null;
        }

        private bool IsBulldozer() {
            // Counts every WheelLoaderControl under the physics object, inactive ones included.
            return wheelLoaderArray.Length == 2;
        }

        /// <summary>
        /// Compares each bucket's z in the physics object's local space and keeps the largest.
        /// Example: buckets at local z 3.1 and -2.4 give 3.1 as the front, while
        /// GetBackBucketInWheelLoaderArray keeps the smallest and returns -2.4. With equal z
        /// values, both methods return the first bucket in array order.
        /// </summary>
        private Transform GetFrontBucketInWheelLoaderArray() {
            Transform frontBucket = null;
            var zFrontPosition = float.NegativeInfinity;

            foreach (var wheelLoaderControle in wheelLoaderArray) {
                var currentBucket = wheelLoaderControle.bucketJoint.transform;
                var bucketLocalPosition = vehiclePhysics.transform.InverseTransformPoint(currentBucket.position);

                if (bucketLocalPosition.z > zFrontPosition) {
                    zFrontPosition = bucketLocalPosition.z;
                    frontBucket = currentBucket;
                }
            }

            return frontBucket;
        }

        private Transform GetBackBucketInWheelLoaderArray() {
            Transform backBucket = null;
            var zBackPosition = float.PositiveInfinity;

            foreach (var wheelLoaderControle in wheelLoaderArray) {
                var currentBucket = wheelLoaderControle.bucketJoint.transform;
                var bucketLocalPosition = vehiclePhysics.transform.InverseTransformPoint(currentBucket.position);

                if (bucketLocalPosition.z < zBackPosition) {
                    zBackPosition = bucketLocalPosition.z;
                    backBucket = currentBucket;
                }
            }

            return backBucket;
        }

        /// <summary>
        /// Runs after InstantiateModel, so Model3D exists. The swing axis replaces p only when the
        /// model has an ExcavatorDescriptor and the physics object has an ExcavatorControl.
        /// </summary>
        protected override void InstantiateCameraPivot(Transform p) {
            ExcavatorDescriptor excavatorDescriptor = Model3D.GetComponent<ExcavatorDescriptor>();

            if (excavatorDescriptor != null) {
                p = excavatorControl != null ? excavatorDescriptor.swingAxis : p;
            }
            
            base.InstantiateCameraPivot(p);
        }

        protected override void ApplySerializedSettings() {
            base.ApplySerializedSettings();
            
            // Example: an automatic gearbox with serialized canStall false cannot stall, while any
            // non-automatic gearbox always can, whatever the serialized flag. The motor
            // ApplyParsedSettings is overridden without a base call, so this is the only stall
            // rule for machinery.
            bool canStall = serializedSettings.canStall || parsedSettings.gearboxType != Gearbox.Type.Automatic;
            
            dynamics.GetInteriorComponent<IEngine>().CanStall = canStall;
        }

        protected override void ApplyParsedSettings() {
            if (serializedSettings.hasGearbox) {
                SetTransmission();
            }

            // All three flags are false, so this only fetches the aids component and changes
            // nothing on it.
            SetAids(false, false, false);
        }

        /// <summary>
        /// Unlike the base version, the rigidbody stays kinematic after the object is activated and
        /// contacts are enabled. DelayEnablingRigidbody clears that and sets PhysicsEnabled after
        /// one second.
        /// </summary>
        public override void EnablePhysics() {
            SetActive(true);
            vehiclePhysics.disableContactProcessing = false;
            dynamics.RefreshInternalDependencies();

            coroutineService.StartCoroutine(this, DelayEnablingRigidbody());

            ChangeWheelsLayer();
        }

        IEnumerator<float> DelayEnablingRigidbody() {
            yield return CoroutineUtils.WaitForSeconds(1);
            vehiclePhysics.cachedRigidbody.isKinematic = false;
            PhysicsEnabled = true;
        }

        /// <summary>
        /// The field is public, so a value stored on the object overrides this default.
        /// </summary>
        public string mqWheelLayer = "P_MaqSimWheel";

        void ChangeWheelsLayer() {
            var maqSimPhysicsLayer = LayerMask.NameToLayer(mqWheelLayer);
            // NameToLayer returns -1 for an undefined layer, and in that case the wheels keep
            // their current layer.
            if (maqSimPhysicsLayer < 0) {
                return;
            }

            foreach (VehicleBase.WheelState eachWheelState in vehiclePhysics.wheelState) {
                eachWheelState.wheelCol.gameObject.layer = maqSimPhysicsLayer;
            }
        }


        public override void AddChild(Transform t) {
            var localPosition = t.localPosition;
            var localRotation = t.localRotation;

            // Children holding a Pivot or a RearviewDescriptor follow the camera target. If there
            // is no camera target, they keep their current parent and only their local pose is
            // reapplied. Everything else goes under the physics object, as in the base version.
            if (t.GetComponentInChildren<Pivot>() != null || t.GetComponentInChildren<RearviewDescriptor>()) {
                if (vehicleIntegration.cameraTarget != null) {
                    t.parent = vehicleIntegration.cameraTarget.transform;
                }
            }
            else {
                t.parent = vehiclePhysics.transform;
            }

            t.localPosition = localPosition;
            t.localRotation = localRotation;
        }
    }
}
