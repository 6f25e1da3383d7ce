using System;

namespace VehicleDynamics
{
    /// <summary>
    /// Settings stored with the vehicle prefab: whether it carries cargo, whether its engine can stall, whether it
    /// has a gearbox and how its wheels are driven.
    /// </summary>
    [Serializable]
    public class SerializedSettings
    {
        public CargoSettings CargoSettings = new CargoSettings();
        public bool canStall;
        public bool hasGearbox = true;
        public PropulsionType propulsionType = PropulsionType.Axle;
    }
}
