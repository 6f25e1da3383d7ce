/*
 * Computes engine rpm, torque and output torque each OnUpdate from the selected gear, throttle,
 * clutch state and the rpm fed back from the wheels. Gear ratio and maximum torque come from
 * AnimationCurves indexed by gear. The engine counts as running only with the ignition command set
 * and fuel flowing. The fuel rate it reports scales linearly with rpm. Callers set the inputs and
 * OutputRpm before OnUpdate, then read the outputs afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VehicleDynamics {
    [System.Serializable]
    public class PowerTrain {
        
        [Header("Configuration")]
        public AnimationCurve GearsRatios;
        public List<AnimationCurve> TorqueCurves;

        [SerializeField] public bool IgnitionCmd;

        /// <summary>
        /// Running requires the ignition command, a positive fuel ratio and unblocked fuel, all
        /// three at once.
        /// </summary>
        public bool IsRunning => IgnitionCmd && FuelRatio > 0 && !FuelBlocked;



        [Header("Inputs")] 
        public int gear;
        [Range(0, 1f)]
        public float Throttle;
        
        public float ClutchEngaged;
        public float InternalClutchEngaged;
        public float GearRatio = 2.66f;
        public float TransmissionEfficiency = 1.0f;
        public float MaxRPM = 1600.0f;
        public float IdleRPM = 300.0f;
        public float nominalRPM = 2700;
        public float nominalFuelConsumption = 0.940f;

        [Tooltip("Multiplies the normalized RPMs as a measure of normalized engine vibration")]
        [SerializeField] private float vibrationRPMFactor = 1f;

        [Header("Outputs")]
        public float EngineRpm;

        public float EngineTorque;
        public float MaxTorque;
        public double internalLossTorque = 500.0f;

        public float OutputTorque;

        public float normalizedVibration {
            get   {
                if (IsRunning)
                    return vibrationRPMFactor * normalizedRPM;
                else 
                    return 0f;
            }
        }
        
        public float engineTemperature = 90f;
        public float refrigerantTemperature = 90f;
        
        private float normalizedRPM => EngineRpm / MaxRPM;
        
        [Header("Managed inputs")]
        public float OutputRpm;

        public float FuelRatio = 1f;
        public bool FuelBlocked = false;

        public int isEngaged = 1;

        public float wheelComponent, throttleComponent;
        
        public void OnUpdate() {
            // Running out of fuel clears the ignition command. It stays off until something sets
            // IgnitionCmd again, even if fuel returns.
            if (FuelRatio == 0) {
                IgnitionCmd = false;
            }

            if (gear >= 0 && gear < TorqueCurves.Count) {
                // Each gear has its own torque curve, evaluated at rpm in thousands with the
                // result scaled by 1000. For example, 1500 rpm is looked up at 1.5. A gear outside
                // the list gives zero torque and keeps the previous GearRatio.
                MaxTorque = TorqueCurves[gear].Evaluate(EngineRpm / 1000f) * 1000f;
                GearRatio = GearsRatios.Evaluate(gear);
            }
            else {
                MaxTorque = 0;
            }

            // A ratio within ±0.1 counts as neutral and disengages both clutches. ClutchEngaged is
            // also zeroed, and the engaged branch does not restore it.
            if (GearRatio <= 0.1 && GearRatio >= -0.1) {
                isEngaged = 0;
                InternalClutchEngaged = 0;
                ClutchEngaged = 0;
            }
            else {
                isEngaged = 1;
                InternalClutchEngaged = 1;
            }


            if (IsRunning) {
                wheelComponent = Mathf.Abs(OutputRpm * GearRatio) * TransmissionEfficiency;
                throttleComponent = Throttle * MaxRPM;
                // While running, rpm blends the wheel-driven speed with a throttle-driven speed
                // according to the clutch, clamped to [IdleRPM, MaxRPM]. For example, OutputRpm
                // 400, ratio 2.66 and clutch 1 give 1064. With the clutch at 0, a throttle of 0.5
                // gives 800.
                EngineRpm = Mathf.Clamp(
                    (wheelComponent  * ClutchEngaged * InternalClutchEngaged) + 
                    (throttleComponent * (1f - ClutchEngaged)), IdleRPM, MaxRPM);
                engineTemperature = 90;
                refrigerantTemperature = engineTemperature - 10;
            }

            else {
                // With the engine stopped, throttle is forced to 0. Rpm then only follows the
                // wheels through the clutch and may fall to 0.
                Throttle = 0;
                EngineRpm = Mathf.Clamp(Mathf.Abs(OutputRpm * GearRatio) * TransmissionEfficiency * ClutchEngaged, 0.0f, MaxRPM);
                engineTemperature = 15;
                refrigerantTemperature = 15;
            }




            // Rpm is floored to a whole number before torque is computed.
            EngineRpm = Mathf.Floor(EngineRpm);

            EngineTorque = MaxTorque * Throttle;
            // Output torque is throttle-scaled curve torque passed through the clutch, the gear
            // ratio and the efficiency. Its sign follows the gear ratio.
            OutputTorque = EngineTorque * this.ClutchEngaged * GearRatio * TransmissionEfficiency;
        }

        public void BlockFuelFlow(bool isBlocked) {
            // Blocking also zeroes the fuel ratio, which ends running and, on the next OnUpdate,
            // clears the ignition command. Unblocking restores full flow.
            FuelBlocked = isBlocked;
            FuelRatio = isBlocked ? 0 : 1;
        }

        public void SetFuelRatio(float ratio) {
            // Requests are ignored while blocked and are otherwise clamped to 0..1.
            if (!FuelBlocked) {
                FuelRatio = Mathf.Clamp01(ratio);
            }
        }
        
        public float getFuelRate () {
            if (IsRunning) {
                // Fuel rate grows linearly with rpm. For example, 1350 rpm with the defaults gives
                // 1350 / 2700 × 0.940 = 0.47.
                return EngineRpm / nominalRPM * nominalFuelConsumption;
            } 
            else {
                return 0;
            }
            
        }
    }
}
