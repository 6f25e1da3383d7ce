/*
 * Drives a wheel loader's boom and bucket from two axes and disables the bucket while the blocking
 * action is held. It also manages a brake-held change out of neutral at low speed. SetValue is
 * overridden to write into the VehicleBase data. Init fetches the gearbox and VehicleBase before
 * the base setup.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using UnityEngine;

    [Serializable]
    public class WheelLoaderInput : VehicleComponentInput<IWheelLoader>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int boomId = 252;
        [ActionIdProperty(typeof(RewiredActions))]
        public int bucketId = 253;
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeId;
        [ActionIdProperty(typeof(RewiredActions))]
        public int ReverseId = 56;
        [ActionIdProperty(typeof(RewiredActions))]
        public int NeutralId = 57;
        [ActionIdProperty(typeof(RewiredActions))]
        public int ForwardId = 62;
        [ActionIdProperty(typeof(RewiredActions))]
        public int BlockingBucketId = 279;

        private IGearbox _gearbox;
        private bool isChangingAutomaticMode;
        private VehiclePhysics.VehicleBase vehicleBase;

        public void SetBrakeToMaximun()
        {
            SetValue(2, Utils.Float2ODBII(1f));
        }

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            _gearbox = v.GetInteriorComponent<IGearbox>();
            // The cast throws if the vehicle is not a Vehicle.
            vehicleBase = ((Vehicle)v).VehicleBase;

            base.Init(v, inputService);
        }

        private void SetBrakeOnAutomaticGearMode()
        {
            var forward = IsButton(ForwardId);
            var neutral = IsButton(NeutralId);
            var reverse = IsButton(ReverseId);

            var automaticGear = _gearbox.GetAutomaticMode();

            // Since && binds tighter than ||, an ongoing change alone is enough to enter.
            // Otherwise forward or reverse must be held while in neutral.
            if ((forward || reverse) && automaticGear == GearboxAutomaticGear.N || isChangingAutomaticMode)
            {
                var speedMs = vehicle.VehicleRigidbody.SpeedInMeterPerSecond();

                // 4.16 m/s is about 15 km/h. Above that speed, nothing happens this frame.
                if (Mathf.Abs(speedMs) <= 4.16f)
                {
                    if (!isChangingAutomaticMode)
                    {
                        // The first slow frame sets mode 3 with the gearbox blocked and flags the
                        // change. Later frames unblock it and hold the brake until the held
                        // direction is engaged or neutral is held.
                        SetAutomaticMode(3);
                        isChangingAutomaticMode = true;
                    }
                    else
                    {
                        _gearbox.SetBlocked(false);
                        SetValue(2, BrakeValueWithAdditionalTorque());

                        if (((forward && automaticGear == GearboxAutomaticGear.D) || (reverse && automaticGear == GearboxAutomaticGear.R)) || neutral)
                        {
                            isChangingAutomaticMode = false;
                        }
                    }
                }
            }
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(0, idValue, value);
        }

        private void SetAutomaticMode(int mode)
        {
            _gearbox.SetBlocked(false);
            _gearbox.SetAutomaticMode(mode);
            // Unblocks so the mode change is accepted, then blocks again until a later frame of
            // the change unblocks it.
            _gearbox.SetBlocked(true);
        }

        private int BrakeValueWithAdditionalTorque()
        {
            // Shifts the axis up by one and clamps it: -1 gives 0, -0.5 gives 0.5, and 0 or more
            // gives 1. That value times 10000 is passed along with a full brake.
            float axisValue = Mathf.Clamp(inputService.GetAxis(brakeId) + 1, 0, 1);
            return Utils.Float2ODBII(1, axisValue * 10000);
        }

        public override void Update()
        {
            float boomInput = inputService.GetAxis(boomId);
            float bucketInput = inputService.GetAxis(bucketId);

            component.BucketEnabled = !inputService.GetButton(BlockingBucketId);

            component.SetBoomInput(boomInput);
            component.SetBucketInput(bucketInput);

            SetBrakeOnAutomaticGearMode();
        }
    }
}
