/*
 * Publishes snowplow light status from the light controller. Rotary lights are always written;
 * emergency lights are written only when the main vehicle model carries a SnowPlowDescriptor.
 * Create returns null unless the model has a SelectionRotatingLightContainerDescriptor.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleSignals.Vehicles.VehicleLights;

namespace TellaDor.Services.Bus
{
    public class ExtendedLightsWriter : IBusWriter
    {
        private IDataBusService bus;
        private IVehicleLightsController lightController;
        /// <summary>
        /// This flag is static, so all instances share it, and every Create call resets it, even a
        /// call that then returns null.
        /// </summary>
        private static bool hasEmergencyLights;

        public static ExtendedLightsWriter Create(IDataBusService bus, IVehicleService vehicle, IVehicleLightsController lightController)
        {
            hasEmergencyLights = vehicle.MainVehicle.Model3D.GetComponent<SnowPlowDescriptor>() != null;
            if (vehicle.MainVehicle.Model3D.GetComponent<SelectionRotatingLightContainerDescriptor>() == null)
            {
                return null;
            }
            return new ExtendedLightsWriter(bus, lightController);
        }

        private ExtendedLightsWriter(IDataBusService bus, IVehicleLightsController lightController)
        {
            this.bus = bus;
            this.lightController = lightController;
        }

        public void Write()
        {
            if (hasEmergencyLights)
            {
                // This write is skipped entirely when the flag is false, so the emergency key
                // keeps whatever value it already had.
                bus.Write(DataBusKey.SnowplowEmergencyLights, lightController.GetLightStatus(VehicleLightsController.LightID.Emergency));
            }
            bus.Write(DataBusKey.SnowplowRotaryLights, lightController.GetLightStatus(VehicleLightsController.LightID.Rotary));
        }

        public void Dispose()
        {
        }
    }
}
