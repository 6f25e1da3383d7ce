/*
 * Adds a spreader gadget and its animation to the motor user vehicle for a reach stacker, linking
 * the dynamics' ISpreader to the model's ForkliftDescriptor.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using TellaDor.Services;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(MotorVehicle))]
    public class UserVehicleReachStacker : UserVehicleMotor
    {
        Spreader spreader;

        public ReachStackerAnimationHandler reachstackerAnimationHandler;

        protected override void InstantiateGadgets(Transform p)
        {
            spreader = motorVehicleFactory.InstantiateSpreader();
            // The base gadgets are not created here, and the spreader is parented one level above
            // the given transform, not to it.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p.parent, spreader.transform);
        }

        protected override void InitUserVehicleBehaviours()
        {
            base.InitUserVehicleBehaviours();
            ForkliftDescriptor forkliftDescriptor = Model3D.GetComponent<ForkliftDescriptor>();
            // This local shadows the spreader field; it is the dynamics interface, not the spawned
            // gadget.
            var spreader = Dynamics.GetInteriorComponent<ISpreader>();
            reachstackerAnimationHandler = new ReachStackerAnimationHandler(spreader, forkliftDescriptor);
            AddUserVehicleBehaviour(reachstackerAnimationHandler);
        }

        protected override void ApplyParsedSettings()
        {
            // Applies only the transmission, without the base parsed settings.
            SetTransmission();
        }
    }

}
