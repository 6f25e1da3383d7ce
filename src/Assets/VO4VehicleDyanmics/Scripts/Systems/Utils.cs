using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Helpers to read and write the Vehicle Physics Pro data bus of a vehicle.
    /// Values on the bus are integers: ratios are stored multiplied by 10000, speeds (m/s) and rpm by 1000.
    /// </summary>
    public static class Utils
    {
        const float Gravity = 9.81f;

        /// <summary>
        /// Converts a value to the integer the data bus stores (value * factor).
        /// </summary>
        public static int Float2ODBII(float value, float factor = 10000f)
        {
            return (int)(value * factor);
        }

        public static float SpeedInMeterPerSecond(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.Speed) / 1000f;
        }

        public static bool IsGearboxShifting(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.GearboxShifting) != 0;
        }

        public static bool IsEngineWorking(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineWorking) != 0;
        }

        /// <summary>
        /// True when the ignition key is at the off (stop) position.
        /// </summary>
        public static bool IsOff(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Input, InputData.Key) < 0;
        }

        /// <summary>
        /// Instant fuel consumption of the engine in g/s.
        /// </summary>
        public static float GetEngineFuelRate(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineFuelRate) / 1000f;
        }

        /// <summary>
        /// Speed at the engine's max rpm in the longest gear.
        /// </summary>
        public static float MaxSpeedInKmPerHour(VPVehicleController vehicle)
        {
            float[] ratios = vehicle.gearbox.forwardGearRatios;
            if (ratios == null || ratios.Length == 0)
                return 0f;

            float topGearRatio = Mathf.Min(ratios) * vehicle.differential.gearRatio;
            if (topGearRatio <= 0f)
                return 0f;

            float wheelRadius = vehicle.wheelCount > 0 && vehicle.wheelState[0].wheelCol != null ? vehicle.wheelState[0].wheelCol.radius : 0.4f;
            float wheelRpm = vehicle.engine.maxRpm / topGearRatio;
            return wheelRpm * 2f * Mathf.PI / 60f * wheelRadius * 3.6f;
        }

        /// <summary>
        /// Distance to stop from the current speed braking at the tire friction peak: v^2 / (2 mu g).
        /// </summary>
        public static float TheoricalBrakingDistanceInMeters(VehicleBase vehicle)
        {
            float speed = Mathf.Abs(SpeedInMeterPerSecond(vehicle));
            VPVehicleController controller = vehicle as VPVehicleController;
            float friction = Mathf.Max(controller != null ? controller.tireFriction.settings.peak.y : 1f, 0.1f);
            return speed * speed / (2f * friction * Gravity);
        }
    }
}
