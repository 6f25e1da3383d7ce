/*
 * Wraps the vehicle's gearbox behind integer data slots: gear state is read from channel 1 (gear
 * at 12, automatic mode at 13, a shifting flag at 14) and requests are written to channel 0
 * (manual gear at 5, automatic mode at 6, shift step at 7). SetVehiclePhysics must run before any
 * other call, because it stores the vehicle, fetches the Gearbox internal object and caches the
 * forward and reverse gear counts. While isBlocked is set, manual and automatic requests are
 * dropped. ShiftAutomaticMode steps through the configured automaticModes list instead of the raw
 * enum values.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using VPSimulator.Vehicle.API;
using VPSimulator.Vehicle;
using VPETHelp;

namespace VehicleDynamics
{
    [System.Serializable]
    public class GearboxController : IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant
    {	
        /// <summary>
        /// The default order is P, R, N, D, and ShiftAutomaticMode moves by index through this
        /// list. A current mode that is not in the list makes a shift do nothing.
        /// </summary>
        [SerializeField]
        private Gearbox.AutomaticGear[] automaticModes = {
            Gearbox.AutomaticGear.P,
            Gearbox.AutomaticGear.R,
            Gearbox.AutomaticGear.N,
            Gearbox.AutomaticGear.D
        };

        private VehicleBase vehicle;
        public bool isBlocked = false;
        private Gearbox gearbox;

        public bool IsBlocked { get { return isBlocked; } }
        public int ForwardGearCount { get; private set; }
        public int ReverseGearCount { get; private set; }

        public void SetBlocked(bool b)
        {
            isBlocked = b;
        }

        public bool SetManualGear(int gear)
        {
            // Starts out as "not blocked", so a blocked gearbox returns false without writing
            // anything.
            bool isGearSetted = !isBlocked;

            if (isGearSetted)
            {
                int gearActual = GetData(1, 12);
                bool areGearsChanging = GetData(1, 14) == 1;
                bool diffGears = gearActual != gear;

                // The request is written only if the gear differs or a shift is under way. For
                // example, asking for 3 while already in 3 and not shifting returns false and
                // writes nothing.
                isGearSetted = diffGears || areGearsChanging;

                if (isGearSetted)
                {
                    SetData(
                        0,
                        5,
                        gear                        
                    );
                }
            }

            return isGearSetted;
        }

        public void ShiftManualGear(int shift)
        {
            if (isBlocked)
                return;

            // Clamped so that any request becomes a single step, e.g. 3 becomes 1 and -5 becomes
            // -1.
            shift = Mathf.Clamp(shift, -1, 1);
            SetData(
                0,
                7,
                shift
            );
        }

        public void SetAutomaticMode(int mode)
        {
            if (isBlocked)
                return;

            SetData(
                0,
                6,
                mode
            );
        }

        /// <summary>
        /// Has no blocked check of its own; SetAutomaticMode does that check. Example: with P, R,
        /// N, D and current N (index 2), a shift of +5 clamps to index 3 and requests D.
        /// </summary>
        public void ShiftAutomaticMode(int shift)
        {
            int nGears = automaticModes.Length;

            Gearbox.AutomaticGear currentMode = (Gearbox.AutomaticGear)GetData(
                1,
                13
            );

            for (int i = 0; i < nGears; i++)
            {
                if (automaticModes[i] == currentMode)
                {
                    int gear = i + shift;
                    gear = Mathf.Clamp(gear, 0, nGears - 1);
                    SetAutomaticMode((int)automaticModes[gear]);
                    break;
                }
            }
        }

        public bool IsManual()
        {
            return this.Type() == GearboxType.Manual;
        }

        public bool IsAutomatic()
        {
            return !IsManual();
        }

        public int Gear()
        {
            return GetData(
                1,
                12
            );
        }

        public bool IsShifting()
        {
            return Utils.IsGearboxShifting(vehicle);
        }

        public GearboxType Type()
        {
            // Reads from the Gearbox fetched in GetInternalObject, so it fails until
            // SetVehiclePhysics has run.
            return GearboxEnumUtils.ToGearboxType(gearbox.settings.type);
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return GearboxEnumUtils.ToAutomaticGear((Gearbox.AutomaticGear)GetData(
                    1,
                    13
                )
            );
        }

        
        private int GetData(int channel, int id)
        {
            return vehicle.data.Get(channel, id);
        }

        private void SetData(int channel, int id, int value)
        {
            vehicle.data.Set(channel, id, value);
        }

        /// <summary>
        /// The vehicle has to be stored before GetInternalObject, which looks the Gearbox up on it,
        /// and the gear counts read from that Gearbox.
        /// </summary>
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetInternalObject();

            ForwardGearCount = gearbox.settings.forwardGearRatios.Length;
            ReverseGearCount = gearbox.settings.reverseGearRatios.Length;
        }

        public void GetInternalObject()
        {
            gearbox = (Gearbox)vehicle.GetInternalObject(typeof(Gearbox));
        }
    }
}
