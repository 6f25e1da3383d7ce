using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The snow plow of a snow removal vehicle: two blades that turn, lifted together by a hydraulic arm (or floating
    /// on the ground), and the salt spreader.
    /// </summary>
    public interface ISnowPlow
    {
        /// <summary>Kind of plow (how its blades are arranged).</summary>
        SnowPlowType Type { get; }

        IBlade LeftBlade { get; }

        IBlade RightBlade { get; }

        ISaltSpreader SaltSpreader { get; }

        /// <summary>Lift of the blades, metres.</summary>
        float Lift { get; }

        /// <summary>Lift speed, metres per second.</summary>
        float LiftSpeed { get; }

        /// <summary>Lift, 0 (down) .. 1 (up).</summary>
        float LiftPercentage { get; }

        /// <summary>Lift travel, metres.</summary>
        float Range { get; }

        /// <summary>Lift above its lowest position, metres.</summary>
        float LiftFromMinimum { get; }

        /// <summary>The blades follow the ground instead of being held by the arm.</summary>
        bool IsInFloatingMode { get; }

        /// <summary>The blade mode (floating or held) changed.</summary>
        event Action OnChangeBladeMode;

        void SetLiftInput(float input);

        void SetTurnInput(float leftInput, float rightInput);

        /// <summary>Thickness of the snow on the road, metres.</summary>
        void SetSnowHeight(float height);

        /// <summary>A failure of the hydraulics: the arm cannot lift the blades.</summary>
        void SetHydraulicFailure(bool failure);

        void SetFloatingMode(bool floating);
    }
}
