/*
 * Polls the vehicle light controller for eleven lights on each Write and mirrors each status to
 * its own bus key, from side lights through blinkers, warning and work lights to the rotary light.
 * Unlike the component writers, it needs no vehicle lookup, and Create does not return null.
 */
using VehicleSignals.Vehicles.VehicleLights;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class LightsWriter : IBusWriter
    {
        private IDataBusService bus;
        private IVehicleLightsController lightController;


        /// <summary>
        /// The controller is stored as given and is only dereferenced inside Write.
        /// </summary>
        public static LightsWriter Create(IDataBusService bus, IVehicleLightsController lightController)
        {
            return new LightsWriter(bus, lightController);
        }

        private LightsWriter(IDataBusService bus, IVehicleLightsController lightController)
        {
            this.bus = bus;
            this.lightController = lightController;
        }

        public void Write()
        {
            // SideLight feeds PositionLights and DippedBeam feeds BeamLights; the other keys match
            // their light IDs by name.
            bus.Write(DataBusKey.PositionLights, lightController.GetLightStatus(VehicleLightsController.LightID.SideLight));
            bus.Write(DataBusKey.BeamLights, lightController.GetLightStatus(VehicleLightsController.LightID.DippedBeam));
            bus.Write(DataBusKey.FullBeamLights, lightController.GetLightStatus(VehicleLightsController.LightID.FullBeam));
            bus.Write(DataBusKey.FrontFogLights, lightController.GetLightStatus(VehicleLightsController.LightID.FrontFog));
            bus.Write(DataBusKey.RearFogLights, lightController.GetLightStatus(VehicleLightsController.LightID.RearFog));
            bus.Write(DataBusKey.LeftBlinkerLights, lightController.GetLightStatus(VehicleLightsController.LightID.LeftBlinker));
            bus.Write(DataBusKey.RightBlinkerLights, lightController.GetLightStatus(VehicleLightsController.LightID.RightBlinker));
            bus.Write(DataBusKey.WarningLights, lightController.GetLightStatus(VehicleLightsController.LightID.Warning));
            bus.Write(DataBusKey.FrontWorkLights, lightController.GetLightStatus(VehicleLightsController.LightID.FrontWorkLight));
            bus.Write(DataBusKey.BackWorkLights, lightController.GetLightStatus(VehicleLightsController.LightID.BackWorkLight));
            // The Rotary light is also published by ExtendedLightsWriter, under
            // SnowplowRotaryLights, when that writer exists.
            bus.Write(DataBusKey.RotaryLight, lightController.GetLightStatus(VehicleLightsController.LightID.Rotary));
        }

        public void Dispose()
        {

        }
    }
}
