/*
 * Sends the dump axis to an IDumper each Update and, when the vehicle has a gearbox, handles
 * leaving automatic N at low speed. A forward or reverse request in N at no more than 4.16 m/s
 * first switches the blocked gearbox to mode 3 and enters a changing state. Later updates in that
 * state unblock the gearbox and write a brake value from the brake axis, until D for forward, R
 * for reverse, or the neutral button is seen.
 */
using UnityEngine;
using TellaDor.Services;
using VehiclePhysics;
using VehicleDynamics.Logic;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class DumperInput : VehicleComponentInput<IDumper>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int dumpId = 254;

        [ActionIdProperty(typeof(RewiredActions))]
        public int ReverseId = 56;
        [ActionIdProperty(typeof(RewiredActions))]
        public int NeutralId = 57;
        [ActionIdProperty(typeof(RewiredActions))]
        public int ForwardId = 62;
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeId;

        private IGearbox _gearbox;
        private bool isChangingAutomaticMode = false;
        private VehicleBase vehicleBase;


        public void SetBrakeToMaximun()
        {
            SetValue(InputData.Brake, Utils.Float2ODBII(1f, 10000f));
        }

        public override void Init(IVehicle v, IInputService inputService)
        {
            // The gearbox and vehicleBase are set before the base Init; the cast makes Init throw
            // for any IVehicle that is not a Vehicle.
            _gearbox = v.GetInteriorComponent<IGearbox>();
            vehicleBase = ((Vehicle)v).VehicleBase;
            base.Init(v, inputService);
        }

        private void SetBrakeOnAutomaticGearMode()
        {
            var reverseGearboxInput = IsButton(ReverseId);
            var parkingGearboxInput = IsButton(NeutralId);
            var forwardGearboxInput = IsButton(ForwardId);

            // Captured once, so the exit check below compares against the mode from before this
            // update's changes.
            var automaticMode = _gearbox.GetAutomaticMode();

            // && binds tighter than ||, so the test reads (forward or reverse held and mode N) or
            // already changing.
            if ((forwardGearboxInput || reverseGearboxInput) && automaticMode == GearboxAutomaticGear.N || isChangingAutomaticMode)
            {
                // Above this speed nothing happens, and any changing state is kept for a later
                // update.
                if (Mathf.Abs(vehicle.VehicleRigidbody.SpeedInMeterPerSecond()) <= 4.16f)
                {
                    if (!isChangingAutomaticMode)
                    {
                        SetAutomaticMode(3);
                        isChangingAutomaticMode = true;
                    }
                    else
                    {
                        _gearbox.SetBlocked(false);
                        SetValue(InputData.Brake, BrakeValueWithAdditionalTorque());

                        if ((forwardGearboxInput && automaticMode == GearboxAutomaticGear.D)
                            || (reverseGearboxInput && automaticMode == GearboxAutomaticGear.R)
                            || parkingGearboxInput)
                        {
                            isChangingAutomaticMode = false;
                        }
                    }
                }
            }
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        private void SetAutomaticMode(int mode)
        {
            _gearbox.SetBlocked(false);
            _gearbox.SetAutomaticMode(mode);
            _gearbox.SetBlocked(true);
        }

        private int BrakeValueWithAdditionalTorque()
        {
            // Shifts the axis up by one and clamps it: -1 gives 0, -0.5 gives 0.5, and 0 or more
            // gives 1, which then scales the 10000 passed to Float2ODBII.
            float percentage = Mathf.Clamp(inputService.GetAxis(brakeId) + 1, 0, 1);

            return Utils.Float2ODBII(1f, percentage * 10000f);
        }

        public override void Update()
        {
            float dumpValue = inputService.GetAxis(dumpId);
            component.SetDumpInput(dumpValue);

            if (_gearbox != null)
            {
                SetBrakeOnAutomaticGearMode();
            }
        }
    }
}
