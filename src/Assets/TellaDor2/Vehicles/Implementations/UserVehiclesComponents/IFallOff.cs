using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The rider of a motorbike falling off it (a crash, or on request) and getting up again.
    /// </summary>
    public interface IFallOff
    {
        /// <summary>The rider is on the ground.</summary>
        bool IsFallOff { get; }

        event Action OnFallOff;

        void FallOff();

        void GetUp();
    }
}
