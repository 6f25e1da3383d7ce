using VehicleDynamics.Components;

namespace VehicleDynamics
{
    public interface IWheels
    {
        IWheelState[] WheelStates();

        int GetWheelIndex(int axle, WheelPosition position = WheelPosition.Default);

        void ApplyBrakeTorqueToAllWheels(float brakeTorque);
    }
}
