/*
 * Builds a trailer hitched behind a front user vehicle. Setup stores both factories and the front
 * vehicle's VPVehicleController. Instantiate first adds the rear joint to the front vehicle, then
 * builds the trailer's own physics, cargo, front joint and model, and finally links the two bodies
 * with JointUtils. The bellows and hitch descriptors are matched to the front vehicle's joint, and
 * SetNestedVehicle registers the trailer on the front Vehicle. Enabling and disabling physics
 * connect and disconnect the joint around the base calls.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using TellaDor.Services;
using VehiclePhysics;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(Trailer))]
    public class UserVehicleTrailer : BaseUserVehicle
    {
        /// <summary>
        /// Only used to spawn the rear joint on the front vehicle.
        /// </summary>
        private VehicleFactory.VehicleFactory frontVehicleFactory;
        private TrailerFactory trailerFactory;
        private BrakeAllWheelsOnParkingMode brakeAllWheelsOnParkingMode;
        private BaseUserVehicle frontVehicle;
        private VPVehicleController frontVehicleController;
        private Trailer trailer;

        /// <summary>
        /// Created at the end of Instantiate and used by the positioning, physics and Dispose
        /// methods below.
        /// </summary>
        private JointUtils joint;

        public override void Create(Transform t, VehicleFactory.VehicleFactory myFactory, BaseUserVehicle frontUserVehicle, VehicleFactory.VehicleFactory frontFactory)
        {
            // The cast throws InvalidCastException for a non-trailer factory; frontUserVehicle
            // must not be null because Setup queries it.
            Setup(t, (TrailerFactory)myFactory, frontUserVehicle, frontFactory);
            Create();
        }

        private void Setup(Transform p, TrailerFactory trailerFactory, BaseUserVehicle userFrontVehicle, VehicleFactory.VehicleFactory frontVehicleFactory)
        {
            this.frontVehicleFactory = frontVehicleFactory;
            this.trailerFactory = trailerFactory;
            Id = trailerFactory.Id;
            parent = p;
            frontVehicle = userFrontVehicle;
            // Cached here because Instantiate, the hitch solvers and the inertia setup all attach
            // to the front vehicle's physics.
            frontVehicleController = userFrontVehicle.GetComponentInVehicle<VPVehicleController>();
            parsedSettings = trailerFactory.ParsedSettings;
            serializedSettings = trailerFactory.SerializedSettings;
            SetVehicleFactory(trailerFactory);
        }

        protected override void Instantiate()
        {
            // The front vehicle's rear joint must exist before the trailer's hitch and bellows are
            // solved against it.
            InstantiateBehindJointInFrontVehicle(frontVehicleController.transform);
            InstantiateTrailer();
            // Runs last, once both physics bodies exist.
            joint = JointUtils.Create(frontVehicleController, vehiclePhysics);
        }

        private void InstantiateBehindJointInFrontVehicle(Transform parent)
        {
            JointDescriptor descriptor = frontVehicleFactory.InstantiateBehindJoint();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(parent, descriptor.transform);
        }

        private void InstantiateTrailer()
        {
            SetRootAndCacheComponents(parent);
            InstantiatePhysics(transform);
            InstantiateCargo(vehiclePhysics.transform);
            InstantiateTrailerJoint(vehiclePhysics.transform);
            InstantiateModel(vehiclePhysics.transform);
            SetActive(false);
        }

        protected override void SetRootAndCacheComponents(Transform p)
        {
            base.SetRootAndCacheComponents(p);
            // The Trailer component is guaranteed by RequireComponent and is later handed to the
            // front vehicle in SetNestedVehicle.
            trailer = GetComponent<Trailer>();
        }

        protected override void InstantiateCargo(Transform p)
        {
            // Cargo is spawned only when the serialized settings enable it; ApplyParsedSettings
            // checks the same flag before SetLoad.
            if (serializedSettings.CargoSettings.hasCargo)
                base.InstantiateCargo(p);
        }

        private void InstantiateTrailerJoint(Transform parent)
        {
            JointDescriptor descriptor = trailerFactory.InstantiateFrontJoint();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(parent, descriptor.transform);
            // Bellows and hitch are optional on the joint prefab; each solver does nothing if its
            // descriptor is missing.
            SolveBellows(descriptor.transform);
            SolveHitch(descriptor.transform);
        }

        private void SolveHitch(Transform jointParent)
        {
            BackHitchDescriptor backHitchDescriptor = jointParent.GetComponent<BackHitchDescriptor>();
            if (backHitchDescriptor.IsNotNull())
            {
                // Matches this trailer's hitch to the hitch descriptor on the front vehicle's rear
                // joint.
                HitchDescriptor frontJointDescriptor = JointUtils.GetBehindJointDescritor(frontVehicleController).GetComponent<HitchDescriptor>();
                backHitchDescriptor.Solve(frontJointDescriptor);
            }
        }

        private void SolveBellows(Transform jointParent)
        {
            BackBellowsDescriptor backBellowsDescriptor = jointParent.GetComponent<BackBellowsDescriptor>();
            if (backBellowsDescriptor.IsNotNull())
            {
                BellowsDescriptor frontJointDescriptor = JointUtils.GetBehindJointDescritor(frontVehicleController).GetComponent<BellowsDescriptor>();
                backBellowsDescriptor.Solve(frontJointDescriptor);
            }
        }

        protected override void InitUserVehicleBehaviours()
        {
            ResolvePropulsion();
            ResolveOtherDescriptors();

            var frontVechicleGearbox = frontVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            // The inertia, triangle joint and parking-brake helpers are only set up when the front
            // vehicle has an automatic gearbox; otherwise no trailer behaviour is added.
            if (frontVechicleGearbox.IsNotNull() && frontVechicleGearbox.IsAutomatic())
            {
                MatchInertiaHandler.Setup(vehiclePhysics, frontVehicleController);
                TriangleJointHandler.Setup(vehiclePhysics, model3D);
                brakeAllWheelsOnParkingMode = new BrakeAllWheelsOnParkingMode(dynamics, frontVehicle);
                AddUserVehicleBehaviour(brakeAllWheelsOnParkingMode);
            }
        }

        public override void SetPosition(Vector3 position, Quaternion rotation)
        {
            // The trailer is activated and its joint repositioned before dynamics moves the body.
            SetActive(true);
            joint.Reposition();
            dynamics.Reposition(position, rotation);
        }

        protected override void ApplyParsedSettings()
        {
            // Places the trailer at the origin with no rotation, activating it and repositioning
            // the joint.
            SetPosition(Vector3.zero, Quaternion.identity);
            SetSkin();
            SetNestedVehicle();

            if(serializedSettings.CargoSettings.hasCargo)
                SetLoad();

            // All three aids are enabled, as on the pickup.
            SetAids(true, true, true);
        }

        private void SetNestedVehicle()
        {
            frontVehicle.GetComponentInVehicle<Vehicle>().SetVehicleBehind(trailer);
        }

        public override void EnablePhysics()
        {
            // Connect before the base enables physics, and disconnect after it disables physics,
            // so the joint is only active while physics runs.
            joint.Connect();
            base.EnablePhysics();
        }

        public override void DisablePhysics()
        {
            base.DisablePhysics();
            joint.Disconnect();
        }

        public BaseUserVehicle GetFrontVehicle()
        {
            return frontVehicle;
        }

        public override void Dispose()
        {
            // Releases the joint created in Instantiate.
            joint.Dispose();
        }
    }
}
