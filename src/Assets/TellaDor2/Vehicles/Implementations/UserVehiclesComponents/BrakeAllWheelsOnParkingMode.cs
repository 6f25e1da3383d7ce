/*
 * Finds a gearbox for the vehicle and, in every physics step where the gearbox's automatic mode
 * maps to Park, applies brakeTorque to all wheels.
 */
using TellaDor.Vehicles;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    ///     This script brakes all the wheels in any state (ground or air) when the `GearboxLever` is parked.
    /// </summary>

    public class BrakeAllWheelsOnParkingMode : IUserVehicleBehaviourDeprecated
    {
        public float brakeTorque = 5000f;

        private IGearbox gearbox;
        private IWheels wheels;

        public BrakeAllWheelsOnParkingMode(IVehicle vehicle, BaseUserVehicle motorVehicle = null)
        {
            // The gearbox is looked up in this order: from vehicle when no motor vehicle is given,
            // otherwise from the motor vehicle's dynamics. If that yields none, it comes from the
            // front vehicle of a trailer, and that last step requires motorVehicle to be a
            // UserVehicleTrailer.
            if (ObjectUtil.IsNull(motorVehicle))
            {
                gearbox = vehicle.GetInteriorComponent<IGearbox>();
            }
            else
            {
                gearbox = motorVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            }

            if (ObjectUtil.IsNull(gearbox))
            {
                UserVehicleTrailer motorVehicleTrailer = (UserVehicleTrailer)motorVehicle;
                gearbox = motorVehicleTrailer.GetFrontVehicle().Dynamics.GetInteriorComponent<IGearbox>();
            }

            // Wheels always come from vehicle, even when the gearbox came from another vehicle.
            wheels = vehicle.GetInteriorComponent<IWheels>();
        }

        public void OnFixedUpdate()
        {
            if (GearboxEnumUtils.ToVPAutomaticGear(gearbox.GetAutomaticMode()) == VehiclePhysics.Gearbox.AutomaticGear.P)
            {
                wheels.ApplyBrakeTorqueToAllWheels(brakeTorque);
            }
        }

        public void OnUpdate()
        {
        }
    }
}
