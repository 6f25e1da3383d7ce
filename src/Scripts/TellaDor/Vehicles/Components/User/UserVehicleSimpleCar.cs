/*
 * Motor user vehicle whose parsed settings only set the transmission.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(MotorVehicle))]
    public class UserVehicleSimpleCar : UserVehicleMotor
    {
        protected override void ApplyParsedSettings()
        {
            SetTransmission();
        }
    }

}
