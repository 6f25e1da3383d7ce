using UnityEngine;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The wheels of the physics vehicle: their states (ground, forces, slip), lookup by axle and side,
    /// and an extra brake torque on all of them (parking).
    /// </summary>
    public class Wheels : IWheels, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        private VehicleBase vehicle;
        private VehicleBase.WheelState[] source;
        private IWheelState[] states = new IWheelState[0];

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            GetInternalObject();
        }

        /// <summary>Wraps the vehicle's wheel states again (the vehicle rebuilds them when it is re-enabled).</summary>
        public void GetInternalObject()
        {
            source = vehicle.wheelState;
            states = new IWheelState[source.Length];
            for (int i = 0; i < source.Length; i++) states[i] = new VehicleDynamicWheelState(source[i]);
        }

        public IWheelState[] WheelStates()
        {
            if (!ReferenceEquals(source, vehicle.wheelState)) GetInternalObject();
            return states;
        }

        public int GetWheelIndex(int axle, WheelPosition position = WheelPosition.Default)
        {
            return vehicle.GetWheelIndex(axle, position.Translate2VehicleBaseWheelPos());
        }

        /// <summary>Holds every wheel with at least this brake torque (N·m) in this physics step.</summary>
        public void ApplyBrakeTorqueToAllWheels(float brakeTorque)
        {
            foreach (var wheel in vehicle.wheelState)
            {
                wheel.brakeTorque = Mathf.Max(wheel.brakeTorque, brakeTorque);
            }
        }
    }
}
