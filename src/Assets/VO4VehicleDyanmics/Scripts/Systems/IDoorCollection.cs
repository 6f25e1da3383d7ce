using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The doors of a vehicle: the main (front) door and the secondary ones (rear doors of a bus, cargo doors of a
    /// trailer). A door may be blocked (it cannot close while something is in the way, or open while moving).
    /// </summary>
    public interface IDoorCollection
    {
        /// <summary>A door (its index in DoorsState) opened or closed.</summary>
        event Action<int, Door> OnDoorToggled;

        /// <summary>A door (its index in DoorsState) was asked to close and could not.</summary>
        event Action<int, Door> OnCloseFailed;

        /// <summary>Open (true) or closed, one entry a door; the main door first.</summary>
        bool[] DoorsState { get; }

        /// <summary>How many doors there are.</summary>
        int Count { get; }

        bool IsMainDoorBlocked { get; }

        bool IsSecondaryDoorBlocked { get; }

        bool IsMainDoorOpen();

        bool IsSecondaryDoorsOpen();

        bool AreAllDoorsOpen();

        void ToogleMainDoor();

        void ToogleSecondaryDoors();

        void ToogleAll();

        void CloseAll();
    }
}
