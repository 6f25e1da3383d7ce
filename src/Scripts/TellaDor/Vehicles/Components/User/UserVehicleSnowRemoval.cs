/*
 * Equips the motor user vehicle with a snow plow and a salt spreader, then links the plow's
 * dynamics to both.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(MotorVehicle))]
    public class UserVehicleSnowRemoval : UserVehicleMotor
    {
        SaltSpreaderHandler _saltSpreader;
        [Inject]
        private INetworkMessageService netMessageService;

        protected override void InstantiateGadgets(Transform p)
        {
            SnowPlow snowPlow = motorVehicleFactory.InstantiateSnowPlow();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(p, snowPlow.transform);

            _saltSpreader = motorVehicleFactory.InstantiateSaltSpreader();
            // The salt spreader hangs from the model, so Model3D must already exist when gadgets
            // are instantiated.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(Model3D.transform, _saltSpreader.transform);
        }

        protected override void InitUserVehicleBehaviours()
        {
            base.InitUserVehicleBehaviours();
            SnowPlowDescriptor snowPlowDescriptor = Model3D.GetComponent<SnowPlowDescriptor>();
            ISnowPlow snowPlow = Dynamics.GetInteriorComponent<ISnowPlow>();
            AddSnowPlowAnimation(snowPlow, snowPlowDescriptor);

            // The spreader is driven by the same snow plow interface as the animation.
            _saltSpreader.Init(snowPlow);
            vehiclePhysics.cachedRigidbody.inertiaTensor = vehiclePhysics.cachedRigidbody.inertiaTensor;
        }

        private void AddSnowPlowAnimation(ISnowPlow snowPlow, SnowPlowDescriptor snowPlowDescriptor)
        {
            // The network message service is passed to the animation handler.
            SnowPlowAnimationHandler snowPlowHandler = new SnowPlowAnimationHandler(snowPlow, snowPlowDescriptor, netMessageService);
            AddUserVehicleBehaviour(snowPlowHandler);
        }
    }

}
