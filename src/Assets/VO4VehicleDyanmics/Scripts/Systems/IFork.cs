using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The fork carriage of a forklift driven by Vehicle Physics Pro: lift, tilt, side and forward shift inputs
    /// (-1..1), what it is doing and where it is.
    /// </summary>
    public interface IFork
    {
        /// <summary>Lift position, 0 (down) .. 1 (top).</summary>
        float Lift { get; }

        /// <summary>Tilt angle of the mast, degrees.</summary>
        float Tilt { get; }

        bool IsLifting { get; }

        bool IsTitling { get; }

        bool IsSideShifting { get; }

        bool IsForwardShifting { get; }

        /// <summary>The transform of the moving forks.</summary>
        Transform GetFork();

        /// <summary>The transform of the forks' visual model.</summary>
        Transform GetVisual();

        bool IsMoving();

        /// <summary>The way the forks move now (meaningful while IsMoving()).</summary>
        Movement GetMovement();

        void SetLiftInput(float input);

        void SetTiltInput(float input);

        void SetSideShifter(float input);

        void SetForwardShifter(float input);
    }
}
