/*
 * Gearbox adapter for a diesel-electric vehicle that always reports automatic, with one forward
 * and one reverse gear. Manual requests do nothing, and SetManualGear returns false. The automatic
 * mode is both written and read at channel 0, id 6, so reads return the last request.
 * SetVehiclePhysics must run first, and it casts the vehicle to VPDieselElectricController, so any
 * other VehicleBase throws there.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using VPSimulator.Vehicle;
using VPETHelp;
using VPSimulator.Vehicle.API;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    [System.Serializable]
    public class ElectricEngineGearboxController : IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant
    {	
        /// <summary>
        /// Has no default, unlike GearboxController; the order configured here is the order
        /// ShiftAutomaticMode steps through.
        /// </summary>
        [SerializeField]
        private Gearbox.AutomaticGear[] automaticModes;
        
        VPDieselElectricController vehicle;
        public bool isBlocked = false;
        /// <summary>
        /// Nothing in this class assigns it, so Gear() reports 0.
        /// </summary>
        int gear = 0;
        float reductionRatio;

        public bool IsBlocked { get { return isBlocked; } }
        public int ForwardGearCount { get; private set; }
        public int ReverseGearCount { get; private set; }

        public void SetBlocked(bool b)
        {
            isBlocked = b;
        }

        public bool SetManualGear(int gear)
        {

            return false;
        }

        public void ShiftManualGear(int shift)
        {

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

        public void ShiftAutomaticMode(int shift)
        {
            int nGears = automaticModes.Length;

            // Reads back the slot SetAutomaticMode writes. Example: with P, R, N, D and a stored
            // N, a shift of -1 requests R.
            var currentMode = (Gearbox.AutomaticGear)GetData(
                0,
                6
            );

            for (var i = 0; i < nGears; i++)
            {
                if (automaticModes[i] == currentMode)
                {
                    // This local gear is an index into automaticModes and hides the field of the
                    // same name.
                    int gear = i + shift;
                    gear = Mathf.Clamp(gear, 0, nGears - 1);
                    SetAutomaticMode((int)automaticModes[gear]);
                    break;
                }
            }
        }

        public bool IsManual()
        {
            return false;
        }

        public bool IsAutomatic()
        {
            return true;
        }

        public int Gear()
        {

            return gear;
        }

        public bool IsShifting()
        {
            return Utils.IsGearboxShifting(vehicle);
        }

        public GearboxType Type()
        {
            return GearboxType.Automatic;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return GearboxEnumUtils.ToAutomaticGear((Gearbox.AutomaticGear)GetData(
                    0,
                    6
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

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The explicit cast throws InvalidCastException for a VehicleBase of another type.
            vehicle = (VPDieselElectricController)vehiclebase;
            reductionRatio = vehicle.motorReductionRatio;

            // Fixed counts of one each, whatever the vehicle is configured with.
            ForwardGearCount = 1;
            ReverseGearCount = 1;

        }

        public void GetInternalObject()
        {

        }
    }
}
