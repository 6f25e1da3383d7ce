using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The vehicle's sensors on the bus: the normalized speed, the stability sensor, and the trip computer that the
    /// odometer feeds (distance and time travelled in the exercise, their average speed, the odometer reading).
    /// </summary>
    public class SensorControllerWriter : ComponentWriter<ISensorController, SensorControllerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.VelocityNormalized, component.SpeedNormalized);
            bus.Write(DataBusKey.DistanceTraveled, component.TravelledKilometers);
            bus.Write(DataBusKey.Odometer, component.OdometerKilometers);
            bus.Write(DataBusKey.TimeTravelInSeconds, component.TravelTimeInSeconds);
            bus.Write(DataBusKey.TimeTravelInMinutes, component.TravelTimeInSeconds / 60f);
            float hours = component.TravelTimeInSeconds / 3600f;
            bus.Write(DataBusKey.AverageVelocity, hours > 0f ? component.TravelledKilometers / hours : 0f);
        }

        public void Dispose()
        {

        }
    }
}
