using System;
using VehicleDynamics.Cargo;

namespace VehicleDynamics
{
    public interface ICargo
    {
        /// <summary>Raised whenever the load amount, its position or its viscosity changes.</summary>
        event Action OnLoadChanged;

        /// <summary>Weight of the load now carried, in kg.</summary>
        float LoadWeight { get; }

        LoadPosition LateralPosition { get; }

        LoadPosition VerticalPosition { get; }

        LoadPosition LongitudinalPosition { get; }

        ViscosityLevel Viscosity { get; }

        /// <summary>Load now carried, 0 (empty) .. 1 (full).</summary>
        float FillLevel();

        /// <summary>Mean load over the cargo spaces, in percent.</summary>
        float AverageLoadPercent();

        void SetLoad(float loadPercentage, LoadPosition lateralPosition, LoadPosition verticalPosition, LoadPosition longitudinalPosition);

        void SetLoadPercentage(float ratio);

        void IncreaseLoadPercentage(float delta);

        void SetLateralPosition(LoadPosition position);

        void SetVerticalPosition(LoadPosition position);

        void SetLongitudinalPosition(LoadPosition position);

        void SetViscosity(ViscosityLevel viscosity);
    }
}
