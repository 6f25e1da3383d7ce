using System;
using VehicleDynamics.Cargo;
using VehiclePhysics;

namespace VehicleFactory
{
    /// <summary>
    /// Vehicle options of the exercise, parsed from its parameters: gearbox, skin, load, driving aids and the
    /// embedded systems the trainee has on this vehicle.
    /// </summary>
    [Serializable]
    public class ParsedSettings
    {
        public Gearbox.Type gearboxType = Gearbox.Type.Manual;

        /// <summary>Id of the skin of the 3D model (VehicleMeshDescriptor.SetSkinById).</summary>
        public int skin;

        /// <summary>Load carried, from 0 (empty) to 1 (full).</summary>
        public float loadPercentage;
        public LoadPosition lateralLoadPosition;
        public LoadPosition verticalLoadPosition;
        public LoadPosition longitudinalLoadPosition;
        public ViscosityLevel viscosity;

        public bool abs;
        public bool asr;
        public bool esp;

        public bool cruiseControl;
        public bool speedLimiter;

        public bool blindSpotSensor;
        public bool parkingSensor;

        public bool inclinometer;
        public bool chains;
    }
}
