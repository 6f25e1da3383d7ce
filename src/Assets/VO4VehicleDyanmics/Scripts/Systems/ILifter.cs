namespace VehicleDynamics
{
    /// <summary>
    /// The mast and forks of a component-based forklift: speed commands (-1..1) for lift, tilt, side shift and forward
    /// shift, the separation of the forks, and where they are.
    /// </summary>
    public interface ILifter
    {
        float NormalizedLifterSpeedCmd { get; set; }

        float NormalizedTiltSpeedCmd { get; set; }

        float NormalizedSideSpeedCmd { get; set; }

        float NormalizedShiftSpeedCmd { get; set; }

        /// <summary>Height of the forks.</summary>
        float LiftValue { get; }

        float TiltValue { get; }

        float SideLiftValue { get; }

        /// <summary>Mass on the forks, kg.</summary>
        float MassLoaded { get; }

        bool IsLifting { get; }

        /// <summary>0 closes the forks together, 1 opens them as far as they go.</summary>
        void SetForkSeparation(float normalizedSeparation);
    }
}
