using System;
using UnityEngine;

namespace VehicleDynamics {
    public partial class RampControl : IVehicleReliant {

        Vector3 firstLocalPos;
        Quaternion firstLocalRot;

        /// <summary>
        /// Turns the ramp input (-1 retract .. 1 extend) into the ramp's travel, 0 (retracted) .. 1 (extended), moving
        /// at a set speed; Delta is how much it moved on the last update.
        /// </summary>
        [Serializable]
        public class InputControl {
            [Tooltip("Travel per second at full input (1 = the whole travel in one second).")]
            public float speed = 0.25f;

            public float RawValue { get; private set; }
            public float Delta { get; private set; }

            public void Init() {
                RawValue = 0f;
                Delta = 0f;
            }

            public void Update(float input, float deltaTime) {
                float last = RawValue;
                RawValue = Mathf.Clamp01(RawValue + Mathf.Clamp(input, -1f, 1f) * speed * deltaTime);
                Delta = RawValue - last;
            }

            public void Reset() {
                speed = 0.25f;
                Init();
            }
        }

        /// <summary>
        /// A value of the ramp (its slide in metres, its angle in degrees) along its travel: the curve gives the part
        /// of maxValue at each point of the travel (0..1).
        /// </summary>
        [Serializable]
        public class CurveControl {
            public AnimationCurve curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            public float maxValue = 1f;

            public float RawValue { get; private set; }

            public void Update(float travel) {
                RawValue = curve.Evaluate(Mathf.Clamp01(travel)) * maxValue;
            }

            public void Reset() {
                curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
                maxValue = 1f;
                RawValue = 0f;
            }
        }
    }
}
