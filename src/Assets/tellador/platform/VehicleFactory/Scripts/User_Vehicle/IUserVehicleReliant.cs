using VehicleDynamics;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// A component under a user vehicle that needs it (vehicle input, ...): when the vehicle is built it hands itself
    /// to every one of its children that implements this (BaseUserVehicle, through DependencySolver).
    /// </summary>
    public interface IUserVehicleReliant
    {
        void SetUserVehicle(IUserVehicle userVehicle);
    }
}
