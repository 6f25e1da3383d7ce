/*
 * Passes only when this GameObject carries the four listed components, checked in order. The first
 * missing one sets the message and fails at once, and no null-field check runs.
 */
using TellaDor.Vehicles;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.Sensor;

public class MotorVehicleRootValidator : BaseVehicleDescriptor
{
    public override bool ValidateDescriptor()
    {
        if (!HasComponent<UserVehicleMotor>())
            return false;

        if (!HasComponent<MotorVehicle>())
            return false;

        if (!HasComponent<SensorController>())
            return false;

        if (!HasComponent<BaseBreakdownController>())
            return false;

        return true;
    }

    private bool HasComponent<T>() where T : UnityEngine.Component
    {
        // Unity's == on components treats a missing or destroyed component as null.
        if (GetComponent<T>() == null)
        {
            ValidateMsg = typeof(T).Name + " not found";
            return false;
        }

        return true;
    }
}
