/*
 * Estimates vehicle acceleration by differencing the rigidbody's velocity between samples,
 * optionally smooths and deadbands it, and maps each axis onto -1..1 of one g. SetVehiclePhysics
 * must run before Sample, since it supplies the rigidbody and initialises the noise filter.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [System.Serializable]
    public partial class Accelerometer :ISensor,IVehiclePhysicsReliant
    {


        const float G_1 = 9.8f;

        Rigidbody rb;

        public bool doFilterNoise;
        public Vector3Smoothing noiseFilter;

        public float deadzoneThreshold;

        public Accelerometer() {

            lastVelocity = Vector3.zero;
            acceleration = Vector3.zero;
            accelerationNormalized = Vector3.zero;
            localAcceleration = Vector3.zero;
            localAccelerationNormalized = Vector3.zero;

            doFilterNoise = true;
            noiseFilteredAcceleration = Vector3.zero;

        }


        public void Sample()
        {

            SampleAcceleration();

            if (doFilterNoise)
            {
                FilterNoise();
                Normalize(noiseFilteredAcceleration);
            }
            else
            {
                Normalize(acceleration);
            }

            // The local acceleration comes from the unfiltered value even when filtering is on,
            // while the normalized local value follows whichever path was normalized.
            localAcceleration = WorldtoLocal(acceleration);
            localAccelerationNormalized = WorldtoLocal(accelerationNormalized);
        }

        void SampleAcceleration()
        {

            Vector3 actualVelocity = rb.velocity;
            // Going from 0 to 1 m/s over a 0.02 s frame gives 50 m/s². On the first call
            // lastVelocity is zero, so the whole current velocity counts as change.
            acceleration = ( actualVelocity - lastVelocity) / Time.deltaTime;
            lastVelocity = actualVelocity;
        }

        void FilterNoise()
        {

            noiseFilteredAcceleration = noiseFilter.Smooth(acceleration);
            noiseFilteredAcceleration = DeadbandFilter.Filter(noiseFilteredAcceleration, deadzoneThreshold);
        }

        void Normalize(Vector3 acc)
        {

            accelerationNormalized.x = NormalizeValue(acc.x, G_1);
            accelerationNormalized.y = NormalizeValue(acc.y, G_1);
            accelerationNormalized.z = NormalizeValue(acc.z, G_1);
        }

        float NormalizeValue(float value, float maxValue)
        {
            // Clamps to ±9.8 and divides, so 4.9 gives 0.5 and 50 gives 1.
            return Mathf.Clamp(value, -maxValue, maxValue) / maxValue;
        }

        Vector3 WorldtoLocal(Vector3 worldVector)
        {
            if (rb == null) return Vector3.zero;

            return rb.transform.InverseTransformDirection(worldVector);
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            rb = vehiclebase.cachedRigidbody;
            noiseFilter.Init();
        }

    }
}
