/*
 * Publishes the traffic service's intensity to the data bus on each Write, but only for exercises
 * whose scenario is configured with traffic. Create makes that decision once.
 */
using TellaDor.Configuration;
using System.Linq;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class TrafficWriter : IBusWriter
    {
        private IDataBusService _busService;
        private ITrafficService _trafficService;

        public TrafficWriter(IDataBusService busService, ITrafficService trafficService)
        {
            _busService = busService;
            _trafficService = trafficService;
        }



        public static TrafficWriter Create(IDataBusService busService, ITrafficService trafficService, IConfiguration configuration, IContextService contextService)
        {
            string scene = string.Empty;
            bool hasTraffic = false;
            // Looks up the exercise's SCENARIO parameter, finds the matching value in the SCENARIO
            // definition, and requires its HasTraffic text to equal "1". A missing parameter, no
            // matching value or any other text leads to a null return.
            if (contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                ExerciseParamValue selectedSceneVal = configuration.SimulationParametersDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));
                hasTraffic = null != selectedSceneVal && selectedSceneVal.HasTraffic.Equals("1");
            }
            if (!hasTraffic) { return null; }
            return new TrafficWriter(busService, trafficService);
        }



        public void Write()
        {
            _busService.Write(DataBusKey.TrafficIntensity, _trafficService.TrafficIntensity);
        }

        public void Dispose()
        {

        }
    }
}
