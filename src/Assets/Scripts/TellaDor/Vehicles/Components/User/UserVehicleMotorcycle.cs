/*
 * Builds a player-driven motorcycle from a MotorVehicleFactory and wires its animation behaviours.
 * Create copies the factory's settings and id through Setup, then runs the base creation, which
 * calls back into Instantiate and InitUserVehicleBehaviours. Instantiate assembles a hierarchy
 * with physics under the root, the fuel tank, model and perception under the physics, and the
 * camera pivot under the model, and leaves it inactive. The behaviours read interior components
 * from Dynamics and descriptors from Model3D, so the model must exist before they are built.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(Motorcycle))]
    public class UserVehicleMotorcycle : BaseUserVehicle
    {
        /// <summary>
        /// Set in Setup and read by every Instantiate helper below, so Setup has to run before
        /// Create.
        /// </summary>
        protected MotorVehicleFactory motorVehicleFactory;

        /// <summary>
        /// Held in a field only so Dispose can release it; the other behaviours are passed to
        /// AddUserVehicleBehaviour and not kept here.
        /// </summary>
        AnimationSuspensionHandler _animationSuspensionHandler;

        public override void Create(Transform t, VehicleFactory.VehicleFactory myFactory, BaseUserVehicle frontUserVehicle, VehicleFactory.VehicleFactory frontFactory)
        {
            // The cast throws InvalidCastException for any factory that is not a
            // MotorVehicleFactory; frontUserVehicle and frontFactory are not used by a motorcycle.
            Setup(t, (MotorVehicleFactory)myFactory);
            Create();
        }

        private void Setup(Transform p, MotorVehicleFactory motorVehicleFactory)
        {
            this.motorVehicleFactory = motorVehicleFactory;
            parent = p;
            parsedSettings = motorVehicleFactory.ParsedSettings;
            serializedSettings = motorVehicleFactory.SerializedSettings;
            Id = motorVehicleFactory.Id;
            SetVehicleFactory(motorVehicleFactory);
        }

        protected override void Instantiate()
        {
            InstantiateMotorcycle();
        }

        private void InstantiateMotorcycle()
        {
            // Order matters: the root and cached components come first, then physics, because the
            // fuel tank, model and perception are parented under vehiclePhysics.transform and the
            // camera pivot under model3D.
            SetRootAndCacheComponents(parent);
            InstantiatePhysics(transform);
            InstantiateFuelTank(vehiclePhysics.transform);
            InstantiateModel(vehiclePhysics.transform);
            InstantiateCameraPivot(model3D.transform);
            InstantiatePerception(vehiclePhysics.transform);
            // The vehicle stays inactive until it is positioned and activated later.
            SetActive(false);
        }

        private void InstantiateFuelTank(Transform p)
        {
            BaseFuelTank fuelTank = motorVehicleFactory.InstantiateFuelTank();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, fuelTank.transform);
        }

        protected override void InstantiateModel(Transform p)
        {
            model3D = motorVehicleFactory.InstantiateGraphics();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, model3D.transform);
            // Runs once model3D exists, since the descriptors it resolves live on the spawned
            // graphics.
            ResolveOtherDescriptors();
        }

        private void InstantiateCameraPivot(Transform p)
        {
            CameraPivotDescritor descriptor = motorVehicleFactory.InstantiateCameraPivot();
            // The DRIVING pivot's offset is read before reparenting because the reparent resets
            // local position.
            Services.AWSCamera.PivotTypeIsUsed pivot = descriptor.GetComponentInChildren<Services.AWSCamera.Pivot>().GetPivotTypeInfo(Services.AWSCamera.PIVOT_TYPE.DRIVING);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, descriptor.transform);
            // Applied after the reset so the offset is not wiped; e.g. an offset of (0, 1.2, -0.3)
            // ends as the pivot's position relative to the model.
            descriptor.transform.localPosition = pivot.PositionOffset;
        }

        private void InstantiatePerception(Transform p)
        {
            Perception.VehiclePerceptionController perception = motorVehicleFactory.InstantiatePerception();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, perception.transform);
            // Stored so SetEmbeddedSystems can switch sensors off later.
            perceptionController = perception;
        }

        protected override void InitUserVehicleBehaviours()
        {
            var bodyLeanDescriptor = Model3D.GetComponent<BodyLeanDescriptor>();
            var motorcycleLean = Dynamics.GetInteriorComponent<IMotorcycleLean>();
            var fallOff = Dynamics.GetInteriorComponent<IFallOff>();
            // Combines lean and fall-off state from dynamics with the model's body-lean
            // descriptor.
            var motorcycleMLeanHandler = new BodyLeanHandler(motorcycleLean, bodyLeanDescriptor, fallOff);
            AddUserVehicleBehaviour(motorcycleMLeanHandler);

            var handlebarDescriptor = Model3D.GetComponent<HandlebarDescriptor>();
            var handlebarHandler = new HandlebarHandler(Dynamics.GetInteriorComponent<IVehicleInput>(), handlebarDescriptor);
            AddUserVehicleBehaviour(handlebarHandler);

            var wheels = Dynamics.GetInteriorComponent<IWheels>();
            var motorcycleWheelDescriptor = Model3D.GetComponent<MotorbikeWheelDescriptor>();
            // The same wheels component is shared with the suspension handler below.
            var motorcycleWheelHandler = new MotorcycleWheelHandler(wheels, motorcycleWheelDescriptor);
            AddUserVehicleBehaviour(motorcycleWheelHandler);

            var animationSuspensionDescriptor = Model3D.GetComponent<AnimationSuspensionDescriptor>();
            // Uses the wheel descriptor and wheels from the handler above plus
            // breakdownController, so both handlers read the same wheel state.
            _animationSuspensionHandler = new AnimationSuspensionHandler(wheels, motorcycleWheelDescriptor,
                                                                   animationSuspensionDescriptor,
                                                                   breakdownController
                                                                );
            AddUserVehicleBehaviour(_animationSuspensionHandler);
        }

        private void SetEmbeddedSystems()
        {
            // Both sensors are turned off on the perception created in InstantiatePerception, so
            // this needs InstantiatePerception to have run.
            perceptionController.IsBlindSpotSensorEnabled = false;
            perceptionController.IsParkingSensorEnabled = false;
        }

        protected override void ApplyParsedSettings()
        {
            // The third flag is false here, while the pickup and the trailer pass true for all
            // three.
            SetAids(true, true, false);
            SetEmbeddedSystems();
        }

        public override void DisablePhysics()
        {
            base.DisablePhysics();
            vehiclePhysics.data.Set(0, 9, -1);
        }

        public override void Dispose()
        {
            // Assumes InitUserVehicleBehaviours ran; if it did not, the field is still null and
            // this line throws before base.Dispose is reached.
            _animationSuspensionHandler.Dispose();
            base.Dispose();
        }
    }
}
