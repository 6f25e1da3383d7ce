using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The doors of a vehicle: an optional main door (first in DoorsState) and the secondary doors, toggled together.
    /// A closed door cannot be opened while the vehicle moves faster than a walking pace (it is blocked), and the
    /// secondary doors cannot be closed while the vehicle's ramp is moving (the close fails).
    /// </summary>
    [Serializable]
    public class DoorCollection : IDoorCollection, IVehicleReliant
    {
        public bool hasMainDoor = true;
        public int secondaryDoorCount = 1;
        [Tooltip("Above this speed (km/h) closed doors cannot be opened.")]
        public float maxSpeedToOpenInKmH = 5f;

        private VehicleBase vehicle;
        private IRampControl ramp;
        private bool[] doorsState = new bool[0];

        public event Action<int, Door> OnDoorToggled;
        public event Action<int, Door> OnCloseFailed;

        public bool[] DoorsState => doorsState;

        public int Count => doorsState.Length;

        public bool IsMainDoorBlocked => hasMainDoor && !doorsState[0] && IsMoving();

        public bool IsSecondaryDoorBlocked => secondaryDoorCount > 0 && (IsSecondaryDoorsOpen() ? IsRampMoving() : IsMoving());

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            ramp = v.GetInteriorComponent<IRampControl>();
            doorsState = new bool[(hasMainDoor ? 1 : 0) + Mathf.Max(0, secondaryDoorCount)];
        }

        public bool IsMainDoorOpen()
        {
            return hasMainDoor && doorsState[0];
        }

        public bool IsSecondaryDoorsOpen()
        {
            for (int i = FirstSecondary(); i < doorsState.Length; i++)
                if (doorsState[i]) return true;
            return false;
        }

        public bool AreAllDoorsOpen()
        {
            if (doorsState.Length == 0) return false;
            foreach (bool open in doorsState)
                if (!open) return false;
            return true;
        }

        public void ToogleMainDoor()
        {
            if (!hasMainDoor) return;
            if (doorsState[0]) SetDoor(0, false, false);
            else if (!IsMainDoorBlocked) SetDoor(0, true, false);
        }

        public void ToogleSecondaryDoors()
        {
            bool open = !IsSecondaryDoorsOpen();
            if (IsSecondaryDoorBlocked && open) return;

            bool blockedClosing = !open && IsSecondaryDoorBlocked;
            for (int i = FirstSecondary(); i < doorsState.Length; i++)
                SetDoor(i, open, blockedClosing);
        }

        public void ToogleAll()
        {
            bool open = !AreAllDoorsOpen();
            if (hasMainDoor && doorsState[0] != open) ToogleMainDoor();
            if (IsSecondaryDoorsOpen() != open) ToogleSecondaryDoors();
        }

        public void CloseAll()
        {
            for (int i = 0; i < doorsState.Length; i++)
                SetDoor(i, false, false);
        }

        private void SetDoor(int index, bool open, bool blocked)
        {
            if (doorsState[index] == open) return;
            if (blocked)
            {
                OnCloseFailed?.Invoke(index, new Door(doorsState[index]));
                return;
            }
            doorsState[index] = open;
            OnDoorToggled?.Invoke(index, new Door(open));
        }

        private int FirstSecondary()
        {
            return hasMainDoor ? 1 : 0;
        }

        private bool IsMoving()
        {
            return vehicle != null && Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) * 3.6f > maxSpeedToOpenInKmH;
        }

        private bool IsRampMoving()
        {
            return ramp != null && ramp.IsMoving;
        }
    }
}
