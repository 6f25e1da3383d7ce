/*
 * Integrates absolute speed over frame time into travelled meters and kilometers, and adds the
 * kilometers to a random starting reading drawn once in SetVehiclePhysics.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [System.Serializable]
    public class Odometer : ISensor, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        [HideInInspector]
        public float meters, kilometers;

        [HideInInspector]
        public float distanceRecorder;
        private float distanceAtStart;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            meters = 0;
            distanceAtStart = Random.Range(10000f,300000f);
            vehicle = vehiclebase;
        }

        public void Sample()
        {
            meters += Mathf.Abs(Utils.SpeedInMeterPerSecond(vehicle)) * Time.deltaTime;
            kilometers = meters / 1000;

            // A start of 12000 with 1500 m travelled gives 12001.5.
            distanceRecorder = distanceAtStart + kilometers;
        }
    }
}
