using System;
using System.Collections.Generic;

namespace TellaDor.Services
{
    /// <summary>
    /// The traffic actions (RewiredActions.Traffic_*) that the simulator's traffic follows: the instructor's traffic
    /// panels press them on the simulator (PI_EVENT, the "Net" controller). The intensity buttons set the intensity they
    /// stand for (none, few, medium, many: 0, 0.33, 0.66, 1); the events spawn what the debugger's traffic window spawns
    /// (an accident or a broken car ahead, an ambulance behind, a crossing pedestrian, animal (the panel's pig, dog, cow
    /// or horse too) or bike) or clear them.
    /// </summary>
    public partial class TrafficService
    {
        private Dictionary<int, Action<InputEventData>> _trafficActions;

        private void InitInput()
        {
            if (simMode.IsInstructorMode())
            {
                return;
            }

            _trafficActions = new Dictionary<int, Action<InputEventData>>
            {
                { RewiredActions.Traffic_TrafficIntensityNone, data => TrafficIntensity = 0f },
                { RewiredActions.Traffic_TrafficIntensityLow, data => TrafficIntensity = 0.33f },
                { RewiredActions.Traffic_TrafficIntensityMid, data => TrafficIntensity = 0.66f },
                { RewiredActions.Traffic_TrafficIntensityHigh, data => TrafficIntensity = 1f },
                { RewiredActions.Traffic_Accident, data => SpawnAccidentByDifficulty(TDifficulty.Medium) },
                { RewiredActions.Traffic_Broken_Car, data => SpawnBrokenCarByDifficulty(TDifficulty.Medium) },
                { RewiredActions.Traffic_Emcy_Car, data => SpawnVehicleByDistance(TVehicleType.emergency, 50) },
                { RewiredActions.Traffic_Pedestrian, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.pedestrian, TDifficulty.Medium) },
                { RewiredActions.Traffic_Animal, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.animal, TDifficulty.Medium) },
                { RewiredActions.Traffic_Pig, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.animal, TDifficulty.Medium) },
                { RewiredActions.Traffic_Dog, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.animal, TDifficulty.Medium) },
                { RewiredActions.Traffic_Cow, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.animal, TDifficulty.Medium) },
                { RewiredActions.Traffic_Horse, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.animal, TDifficulty.Medium) },
                { RewiredActions.Traffic_Bicycle, data => SpawnCrossingEntityByDifficulty(TCrossingEntityType.bike, TDifficulty.Medium) },
                { RewiredActions.Traffic_Clean_Traffic, data => ClearTraffic() },
                { RewiredActions.Traffic_CrossingEntityClean, data => ClearCrossingEntities() },
            };

            foreach (var action in _trafficActions)
            {
                _inputService.SubscribeButtonPressed(action.Value, action.Key);
            }
        }

        private void DisposeInput()
        {
            if (_trafficActions == null)
            {
                return;
            }

            foreach (var action in _trafficActions)
            {
                _inputService.UnsubscribeButtonPressed(action.Value, action.Key);
            }

            _trafficActions = null;
        }
    }
}
