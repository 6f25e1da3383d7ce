/*
 * Reads the vehicle transform's local Euler angles each Sample, remaps them to signed degrees,
 * derives per-axis normalized values from the maximum angles and bias, and computes a slope figure
 * from pitch. The raw step must run first because both later steps read rotationRaw.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [System.Serializable]
    public partial class Rotation :ISensor,IVehiclePhysicsReliant
    {

        Transform transform;

        [HideInInspector]
        public float slopePercentage;

        public Rotation()
        {
            nonLinearBias = 0.5f*Vector3.one;

            rotationRaw = Vector3.zero;
            rotationNormalized = Vector3.zero;
        }

        public void Sample()
        {
            SampleRotationRaw();
            SampleRotationNormalized();
            SampleSlope();
        }

        void SampleRotationRaw()
        {
            Vector3 euler = transform.localEulerAngles;

            NegativeAngles(ref euler);

            rotationRaw = euler;
        }

        void NegativeAngles(ref Vector3 eurlerAngles)
        {
            eurlerAngles.x = NegativeAngle(eurlerAngles.x);
            eurlerAngles.y = NegativeAngle(eurlerAngles.y);
            eurlerAngles.z = NegativeAngle(eurlerAngles.z);
        }

        float NegativeAngle(float angle)
        {
            // Euler angles arrive in 0..360, so 350 becomes -10 while 170 stays 170.
            if (angle > 180) angle -= 360;
            return angle;
        }

        void SampleRotationNormalized()
        {
            rotationNormalized = rotationRaw;
            rotationNormalized.x = NormalizeAngle(rotationNormalized.x, maxAngles.x, nonLinearBias.x);
            rotationNormalized.y = NormalizeAngle(rotationNormalized.y, maxAngles.y, nonLinearBias.y);
            rotationNormalized.z = NormalizeAngle(rotationNormalized.z, maxAngles.z, nonLinearBias.z);
        }

        float NormalizeAngle(float angle, float maxAngle, float bias)
        {
            // angle / maxAngle is passed to the curve unclamped, so its input scales with the
            // configured maximum for each axis.
            return EdyCommonTools.BiasedRatio.BiasedLerpRaw(angle / maxAngle, bias);
        }

        void SampleSlope()
        {
            float angle = rotationRaw.x;

            angle = angle * Mathf.Deg2Rad;
            angle = Mathf.Abs(angle);
            angle = Mathf.Clamp01(angle);

            // Pitch is taken in radians, made positive and capped at 1 rad, so the result is a
            // tangent ratio: -10° gives about 0.176, and the cap limits it to about 1.557.
            slopePercentage = Mathf.Tan(angle);
        }


        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            transform = vehiclebase.transform;
        }

    }
}
