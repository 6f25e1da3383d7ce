using System;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Breaks down and repairs the parts of a vehicle (the instructor's failures) and tells its subscribers.
    /// </summary>
    public interface IBreakdownController
    {
        /// <summary>A breakdown became active.</summary>
        event Action<Breakdown> OnBrokendown;

        /// <summary>A breakdown was repaired.</summary>
        event Action<Breakdown> OnRepaired;

        /// <summary>A breakdown changed state, either way.</summary>
        event Action<Breakdown> OnToggled;

        event Action OnRepairedAll;

        void Init();

        /// <summary>Breaks down the part if it works, repairs it if it is broken.</summary>
        void Toogle(Id id);

        void RepairAll();
    }
}
