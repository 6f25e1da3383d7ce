/*
 * Steers a lateral forklift's wheels in one of two styles chosen from configuration. In FORKLIFT
 * mode the wheel axis sets an absolute angle in the −90..90 range; otherwise the input is turned
 * into angle increments that accumulate in component.WheelAngle, either unbounded or kept within
 * (−90, 90) depending on _switch_180_360. Construct reads the configured mode, Init settles the
 * BABEL sub-mode and pushes it to the component, and Update dispatches each frame.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Configuration;
using Zenject;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class LFSteerComponentInput : VehicleComponentInput<ILFSteer>
    {
        [ActionId(typeof(RewiredActions))]
        [Header("Babel input")]
        public int WheelAxis = 0x1C;
        [ActionId(typeof(RewiredActions))]
        [Header("Editor input (joystick)")]
        public int WheelAxis_H = 0x17D;
        [ActionId(typeof(RewiredActions))]
        public int WheelAxis_V = 0x17E;

        [Header("Other settings")]
        [ActionId(typeof(RewiredActions))]
        public int WheelMode = 0x188;

        private LateralForkliftWheelMode _forkLiftMode;
        /// <summary>
        /// When true, increments accumulate without limit; when false, the angle is kept strictly
        /// between −90 and 90.
        /// </summary>
        private bool _switch_180_360;
        private Vector2 _currentInput = new Vector2(0, 0);
        /// <summary>
        /// Previous frame's stick direction, so CalculateDeltaIncrement can measure how far the
        /// direction turned since then.
        /// </summary>
        private Vector2 _lastInput = new Vector2(0, 0);

        [Inject]
        void Construct(IConfiguration configuration) {
            _forkLiftMode = (LateralForkliftWheelMode)configuration.ProductModel.ForkliftWheelMode;
        }

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            if (_forkLiftMode != LateralForkliftWheelMode.FORKLIFT)
            {
                // GetButtonDown at Init is true only if the WheelMode press started in that same
                // frame, so usually the flag starts false and the mode is BABEL_360.
                _switch_180_360 = inputService.GetButtonDown(WheelMode);
                _forkLiftMode = _switch_180_360 ? LateralForkliftWheelMode.BABEL_180 : LateralForkliftWheelMode.BABEL_360;
            }
            component.WheelMode = _forkLiftMode;
        }

        public override void Update()
        {
            if (!isReady) { return; }

            if (_forkLiftMode == LateralForkliftWheelMode.FORKLIFT) {
                Update_WheelMode();
            } else {
                Update_180_360_Mode();
            }
        }

        private void Update_WheelMode() {
            float wheel = inputService.GetAxis(WheelAxis);
            component.WheelAngle = MathUtils.Scale(wheel, -1, 1, -90, 90);
        }

        private void Update_180_360_Mode() {
            var lastWheelAngle = component.WheelAngle;
            // Cambio entre modo 180 y 360.
            if (inputService.GetButtonDown(WheelMode))
            {
                _switch_180_360 = !_switch_180_360;
                // On switching to the bounded mode the angle is wrapped with %, which keeps the
                // sign in C#: 450 becomes 90 and −400 becomes −40.
                if (!_switch_180_360){
                    lastWheelAngle %= 360;
                    component.WheelAngle = lastWheelAngle;
                }
            }

           
            var wheel = -inputService.GetAxis(WheelAxis);

            var wheelCenteredinput_h = inputService.GetAxis(WheelAxis_H);
            var wheelCenteredinput_v = inputService.GetAxis(WheelAxis_V);
            var internalDeltaAngle = 0f;
            // DeltaAngle is reset every frame, so it stays 0 whenever there is no input or the
            // bounds reject the step.
            component.DeltaAngle = 0;

            // The test is for exact zero, so any nonzero reading counts as input.
            if(wheel == 0 && wheelCenteredinput_h == 0 && wheelCenteredinput_v == 0) {
                return;
            }

            // The wheel axis takes priority; the H/V joystick axes are used only while the wheel
            // reads exactly 0.
            if(wheel != 0) { // Este es el driving normal con el palanquin del vehículo
                internalDeltaAngle = CalculateBabelDeltaIncrement(wheel);
            } else {  // Este modo es para probar en el simulador.
                internalDeltaAngle = CalculateDeltaIncrement(wheelCenteredinput_h, wheelCenteredinput_v);
            }

            if (_switch_180_360) {
                component.DeltaAngle = internalDeltaAngle;
                lastWheelAngle += internalDeltaAngle;
            } else {
                // A step that would leave (−90, 90) is dropped whole, not clamped; e.g. an angle
                // of 85 with a step of 10 stays at 85.
                if (lastWheelAngle + internalDeltaAngle < 90 &&
                    lastWheelAngle + internalDeltaAngle > -90) {
                    component.DeltaAngle = internalDeltaAngle;
                    lastWheelAngle += internalDeltaAngle;
                }
            }

            component.WheelAngle = lastWheelAngle;
        }

        /// <summary>
        /// Returns Vector2.SignedAngle from the current direction to the previous one, in degrees
        /// within −180..180, so clockwise stick rotation gives a positive increment.
        /// </summary>
        private float CalculateDeltaIncrement(float joystickH, float joystickV)
        {
            // A centered stick returns 0 without updating _lastInput, so the next movement is
            // measured from the last non-centered direction.
            if (joystickH == 0 && joystickV == 0)
                return 0;

            _currentInput.x = joystickH;
            _currentInput.y = joystickV;

            var increment = Vector2.SignedAngle(_currentInput, _lastInput);
            // Vector2 is a struct, so this stores a copy, and later writes to _currentInput do not
            // change it.
            _lastInput = _currentInput;
            return increment;
        }

        private float CalculateBabelDeltaIncrement(float wheel) {
            // The wheel value becomes a point on the unit circle and reuses the stick logic; sine
            // goes in as V and cosine as H, so an internal angle of 0° gives (1, 0) and 90° gives
            // (0, 1), a −90 increment if they come on consecutive frames.
            float internalAngle = MathUtils.Scale(wheel, -1f, 1f, -180f, 180f);
            float joystickH = Mathf.Sin((internalAngle) * Mathf.Deg2Rad);
            float joystickV = Mathf.Cos((internalAngle) * Mathf.Deg2Rad);
            return CalculateDeltaIncrement(joystickV, joystickH);
        }
    }
}
