using System;

namespace VehicleDynamics
{
    /// <summary>Cargo part of the prefab settings: whether the vehicle is built with a cargo piece.</summary>
    [Serializable]
    public class CargoSettings
    {
        public bool hasCargo;
    }
}
