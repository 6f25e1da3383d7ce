/*
 * Forklift variant of the motor vehicle. It adds a fork gadget and registers an animation handler
 * driven by the dynamics fork component and the model's forklift descriptor. From the parsed
 * settings it applies only the transmission.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Cargo;
using VehicleFactory;
using VehiclePhysics;

namespace TellaDor.Vehicles {
    [RequireComponent(typeof(MotorVehicle))]
    public class UserVehicleForklift : UserVehicleMotor {
        private Fork fork;

        public ForkliftAnimationHandler forkliftAnimationHandler;

        protected override void InstantiateGadgets(Transform p) {
            fork = motorVehicleFactory.InstantiateFork();
            // In UserVehicleMotor, p is the physics transform, so the fork is attached one level
            // above it.
            p.parent.AddChildAndResetItsLocalPositionAndRotation(fork.transform);
        }

        protected override void InitUserVehicleBehaviours() {
            base.InitUserVehicleBehaviours();

            var descriptor = Model3D.GetComponent<ForkliftDescriptor>();
            var component = Dynamics.GetInteriorComponent<IFork>();
            forkliftAnimationHandler = new ForkliftAnimationHandler(component, descriptor);
            AddUserVehicleBehaviour(forkliftAnimationHandler);
        }

        /// <summary>
        /// This replaces the motor version, so skin, stall rule, load, aids and embedded systems
        /// are not applied here.
        /// </summary>
        protected override void ApplyParsedSettings() {
            SetTransmission();
        }
    }
}
