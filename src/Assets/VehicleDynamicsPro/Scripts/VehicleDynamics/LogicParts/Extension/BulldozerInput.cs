/*
 * Translates bulldozer controls into gearbox, bulldozer and vehicle-data commands. Gear up and
 * gear down arrive as subscribed button events; they shift the automatic mode while a modifier is
 * held and the manual gear otherwise, and Dispose removes those subscriptions. Each FixedUpdate
 * sets the idle and decelerator inputs, then steering, then brakes. That order matters because
 * steering may switch the automatic mode and the contra-rotation flag, which brakes then read.
 */
using UnityEngine;
using TellaDor.Services;
using VehiclePhysics;
using VehicleDynamics.Logic;
using Rewired;
using static VehiclePhysics.InputData;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class BulldozerInput : VehicleDynamicsProBasicInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int steeringInputId = 291;
        [ActionIdProperty(typeof(RewiredActions))]
        public int serviceBrakeInputId;
        [ActionIdProperty(typeof(RewiredActions))]
        public int parkingBrakeInputId = 29;
        [ActionIdProperty(typeof(RewiredActions))]
        public int idleInputId = 278;
        [ActionIdProperty(typeof(RewiredActions))]
        public int deceleratorInputId = 296;
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearUpId = 222;
        [ActionIdProperty(typeof(RewiredActions))]
        public int gearDownId = 223;
        [ActionIdProperty(typeof(RewiredActions))]
        public int modeOrGearShiftModifierId = 329;

        private IBulldozer bulldozer;
        private IGearbox gearbox;
        private IVehicleInput vehicleInput;
        /// <summary>
        /// Read from the gearbox on every access, so it reflects mode changes made earlier in the
        /// same step.
        /// </summary>
        private VehiclePhysics.Gearbox.AutomaticGear CurrentMode => gearbox.GetAutomaticMode().ToVPAutomaticGear();
        /// <summary>
        /// Set when steering starts from N and cleared when steering returns to near zero;
        /// SetSteering, SetBrakes and the bulldozer component all use it.
        /// </summary>
        private bool isContraRotating;


        public override void Init(IVehicle v, IInputService inputService)
        {
            // The base Init casts the vehicle to Vehicle and stores the input service, which the
            // subscriptions below rely on.
            base.Init(v, inputService);

            bulldozer = v.GetInteriorComponent<IBulldozer>();
            gearbox = v.GetInteriorComponent<IGearbox>();
            vehicleInput = v.GetInteriorComponent<IVehicleInput>();

            inputService.SubscribeButtonPressed(OnGearUpPressed, gearUpId);
            inputService.SubscribeButtonPressed(OnGearDownPressed, gearDownId);
        }

        private void OnGearUpPressed(InputEventData obj)
        {
            if (inputService.GetButton(modeOrGearShiftModifierId))
            {
                ShiftMode(1);
            } else
            {
                ShiftGear(1);
            }
        }

        private void OnGearDownPressed(InputEventData obj)
        {
            if (inputService.GetButton(modeOrGearShiftModifierId))
            {
                ShiftMode(-1);
            } else
            {
                ShiftGear(-1);
            }
        }

        private void ShiftMode(int shift)
        {
            gearbox.ShiftAutomaticMode(shift);
        }

        private void ShiftGear(int shift)
        {
            // Manual gear shifts are ignored while the automatic mode is N.
            if (CurrentMode == VehiclePhysics.Gearbox.AutomaticGear.N)
            {
                return;
            }
            gearbox.ShiftManualGear(shift);
        }

        public override void FixedUpdate()
        {
            SetThrottle();
            SetSteering();
            SetBrakes();
        }

        private void SetThrottle()
        {
            float idleValue = inputService.GetAxis(idleInputId);
            float deceleratorValue = inputService.GetAxis(deceleratorInputId);

            bulldozer.SetIdleControlInput(idleValue);
            bulldozer.SetDeceleratorInput(deceleratorValue);
        }

        private void SetSteering()
        {
            float steeringValue = inputService.GetAxis(steeringInputId);

            // A steering value between near zero and 0.01 in magnitude triggers neither branch.
            // For example, 0.5 in N sets contra-rotation and mode 4, and a later 0 restores mode
            // 3.
            if (isContraRotating && Mathf.Approximately(steeringValue, 0f))
            {
                isContraRotating = false;
                gearbox.SetAutomaticMode(3);
            }
            else if (CurrentMode == VehiclePhysics.Gearbox.AutomaticGear.N && Mathf.Abs(steeringValue) >= 0.01f)
            {
                isContraRotating = true;
                gearbox.SetAutomaticMode(4);
            }

            bulldozer.IsContraRotating = isContraRotating;

            SetValue(Steering, Utils.Float2ODBII(steeringValue, 10000.0f));
        }

        private void SetBrakes()
        {
            float serviceBrakeValue = inputService.GetAxis(serviceBrakeInputId);
            float hiddenBrake = 0;
            // In N without contra-rotation, the service brake is forced to full and the hidden
            // brake is set, e.g. a pedal at 0.2 is sent as 1. Otherwise the pedal value passes
            // through and the hidden brake is cleared.
            if (CurrentMode == VehiclePhysics.Gearbox.AutomaticGear.N && !isContraRotating)
            {
                serviceBrakeValue = 1f;
                hiddenBrake = 1;
            }

            vehicleInput.SetHiddenBrake(hiddenBrake);

            SetValue(Brake, Utils.Float2ODBII(serviceBrakeValue, 10000.0f));
            SetAxisValue(parkingBrakeInputId, Handbrake);
        }

        public override void Dispose()
        {
            inputService.UnsubscribeButtonPressed(OnGearUpPressed, gearUpId);
            inputService.UnsubscribeButtonPressed(OnGearDownPressed, gearDownId);
        }
    }
}
