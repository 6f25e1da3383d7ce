using UnityEngine;

namespace VehicleDynamics
{
    public interface IBlade
    {
        float AffectedArea { get; }

        float AffectedHeight { get; }

        Vector3 LimitPosition { get; }

        float Range { get; }

        float RemovingRate { get; }

        float SnowRemovedAccumulated { get; }

        float ThrowingDistance { get; }

        float Turn { get; }

        float TurnFromMinimum { get; }

        float TurnInput { get; set; }

        float TurnPercentage { get; }
    }
}
