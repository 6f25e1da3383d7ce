/*
 * Plays a reverse sound whenever the engine works and a negative gear is selected. On top of it, a
 * parking-sensor beep plays while an obstacle is within 3, with a distance parameter that rises as
 * the obstacle gets closer. The activation flag comes from the perception controller's event. Each
 * update first stops the beep if the obstacle is beyond 3 or the sensor is off. It then stops both
 * sounds and returns if the vehicle is not reversing.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ParkingSensorAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        private PlayingAudioId ParkingSound;
        private PlayingAudioId ReverseSound;

        private IVehiclePerceptionController vehiclePerception;
        private IGearbox gearbox;
        private IVehicle vehicle;
        private IEngine engine;
        
        /// <summary>
        /// Last value from the sensor-activation event; it is only read for the beep's stop check.
        /// </summary>
        bool activated;
        
        protected override void InitManager()
        {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();

            vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
        }

        protected override void UpdateManager()
        {
            if (vehiclePerception.DistanceDetectedInParkingSensor > 3 || !activated)
            {
                StopEvent(ref ParkingSound);
            }
            
            // A gear of 0 or above counts as not reversing, so both sounds stop and no parameter
            // is set.
            if (!engine.IsWorking() || gearbox.Gear() >= 0)
            {
                StopEvent(ref ParkingSound);
                StopEvent(ref ReverseSound);
                return;
            }
            
            // Example: a reading of 1.5 gives 1 − 0.5 = 0.5, a reading of 0 gives 1, and a reading
            // of 3 gives 0.
            SetValue(AudioConstants.Parameters.Distance, 1f - vehiclePerception.DistanceDetectedInParkingSensor / 3);

            // This start check reads the controller's IsParkingSensorActivated, while the stop
            // check above uses the event-fed flag.
            if (ParkingSound.IsNull() && vehiclePerception.DistanceDetectedInParkingSensor <= 3 && vehiclePerception.IsParkingSensorActivated)
            {
                ParkingSound = PlayEvent(AudioConstants.Event.Sensor_Park_On);
            }

            // The reverse sound starts once per stay in reverse, independently of the beep.
            if (ReverseSound.IsNull())
            {
                ReverseSound = PlayEvent(AudioConstants.Event.Reverse_On);
            }
        }

        private void OnParkingSensorActivate(bool activate)
        {
            activated = activate;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref ParkingSound);

            if (vehiclePerception != null)
            {
                vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
            }
        }
    }
}
