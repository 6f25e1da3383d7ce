/*
 * Translates traffic service notifications into localized, timestamped history logs. Init, run
 * from the constructor, attaches one handler per traffic event, with accident and broken-car
 * spawns sharing the obstacle handler; Dispose detaches the same set. Each handler builds its log
 * only when OnEvent has a subscriber. The builders pick a fixed id and resolve a localization key,
 * and for crossing entities and vehicles they append the enum name to the text.
 */
using System;
using TellaDor.Services;

namespace TellaDor.EventLog
{

    public class TrafficEventFactory : IEventFactory
    {
        public event Action<EventHistoryLog> OnEvent;
        private ILocalizationService localization;
        private ITrafficService trafficService;
        private SMKTimeManager _smkTimeManager;

        public TrafficEventFactory(ILocalizationService localization, ITrafficService trafficService, SMKTimeManager smkTimeManager)
        {
            this.localization = localization;
            this.trafficService = trafficService;
            _smkTimeManager = smkTimeManager;
            Init();
        }

        public void Init()
        {
            trafficService.OnTrafficCleared += OnTrafficCleared;
            trafficService.OnCrossingEntityCleared += OnCrossingEntityCleared;
            trafficService.OnVehicledSpawned += OnVehicleSpawned;
            trafficService.OnCrossingEntitySpawned += OnCrossingEntityCreated;
            // Both spawn kinds reach the same handler and so produce identical obstacle logs with
            // id 20.
            trafficService.OnSpawnAccident += OnObstacleCreated;
            trafficService.OnSpawnBrokenCar += OnObstacleCreated;
            trafficService.OnTrafficIntensityChanged += OnTrafficIntensityChanged;
        }

        public void Dispose()
        {
            trafficService.OnTrafficCleared -= OnTrafficCleared;
            trafficService.OnCrossingEntityCleared -= OnCrossingEntityCleared;
            trafficService.OnVehicledSpawned -= OnVehicleSpawned;
            trafficService.OnCrossingEntitySpawned -= OnCrossingEntityCreated;
            trafficService.OnSpawnAccident -= OnObstacleCreated;
            trafficService.OnSpawnBrokenCar -= OnObstacleCreated;
            trafficService.OnTrafficIntensityChanged -= OnTrafficIntensityChanged;
        }

        #region Factory factories

        private void OnObstacleCreated()
        {
            // A null OnEvent means no listener, so no log is built; every handler below follows
            // the same guard.
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(CreateObstableEvent()); 
            }            
        }

        private void OnTrainSpawned()
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(CreateTrainEvent()); 
            }            
        }

        private void OnCrossingEntityCreated(TCrossingEntityType type)
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(CrossingEntityEvent(type));
            }
        }

        private void OnTrafficCleared()
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(TrafficClearedEvent());
            }
        }

        private void OnCrossingEntityCleared()
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(CrossingEntityClearedEvent());
            }
        }

        private void OnVehicleSpawned(TVehicleType type)
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(VehicleEvent(type));
            }
        }

        /// <summary>
        /// The float is passed on unchanged; TrafficIntensity decides which level it names.
        /// </summary>
        private void OnTrafficIntensityChanged(float val)
        {
            if (ObjectUtil.IsNotNull(OnEvent))
            {
                OnEvent(TrafficIntensity(val));
            }
        }

        #endregion

        #region Event History Logs

        private EventHistoryLog CreateObstableEvent()
        {
            EventHistoryLog log = CreateEventHistoryLog(20);
            log.Body = localization.Get("obstacle_created");
            return log;
        }

        /// <summary>
        /// Shared helper that sets the id and current time; each builder then fills Body.
        /// </summary>
        private EventHistoryLog CreateEventHistoryLog(int entity)
        {
            EventHistoryLog log = new EventHistoryLog(entity, _smkTimeManager.GetCurrentTime());
            return log;
        }

        /// <summary>
        /// Only tornado switches the id from 21 to 114; the text is the localized prefix, a space
        /// and the enum name, so tornado ends in " tornado".
        /// </summary>
        private EventHistoryLog CrossingEntityEvent(TCrossingEntityType type)
        {
            int entityId = 21;

            if (type == TCrossingEntityType.tornado)
                entityId = 114;

            EventHistoryLog log = CreateEventHistoryLog(entityId);
            log.Body = localization.Get("crossing_entity") + " " + type.ToString();
            return log;
        }

        private EventHistoryLog CreateTrainEvent()
        {
            int entity = 245;
            EventHistoryLog log = CreateEventHistoryLog(entity);
            log.Body = localization.Get("Locution_1500");
            return log;
        }

        private EventHistoryLog TrafficClearedEvent()
        {
            EventHistoryLog log = CreateEventHistoryLog(24);
            log.Body = localization.Get("traffic_cleared");
            return log;
        }

        private EventHistoryLog CrossingEntityClearedEvent()
        {
            // Cleared crossing entities get id 116 regardless of which type was cleared, since the
            // event carries no type.
            EventHistoryLog log = CreateEventHistoryLog(116);
            log.Body = localization.Get("Locution_0861");
            return log;
        }

        /// <summary>
        /// Appends type.ToString(), so the suffix is the enum identifier, not a localized word.
        /// </summary>
        private EventHistoryLog VehicleEvent(TVehicleType type)
        {
            EventHistoryLog log = CreateEventHistoryLog(113);
            log.Body = localization.Get("Vehicle") + " " + type.ToString();
            return log;
        }

        /// <summary>
        /// Only exact float matches select a level: 0.33f gives few, 0.66f medium and 1 many, while
        /// any other value, for example 0.5f or 0, keeps the none key.
        /// </summary>
        private EventHistoryLog TrafficIntensity(float val)
        {
            EventHistoryLog log = CreateEventHistoryLog(8);
            string val_body = "menu_traffic_intensity_none";
            if (val == 0.33f)
            {
                val_body = "menu_traffic_intensity_few";
            }
            else if (val == 0.66f)
            {
                val_body = "menu_traffic_intensity_medium";
            }
            else if (val == 1)
            {
                val_body = "menu_traffic_intensity_many";
            }

            // Both the label and the chosen level are localized, then joined with a single space.
            log.Body = localization.Get("menu_traffic_intensity") + " " + localization.Get(val_body);
            return log;
        }

        #endregion
    }
}
