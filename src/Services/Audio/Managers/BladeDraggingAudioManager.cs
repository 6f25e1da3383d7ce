/*
 * Plays the snowplough sound while any blade is dragging and the vehicle is moving. OnVehicleReady
 * subscribes to every BladeDraggingTrigger and keeps a count of dragging blades. Each frame
 * UpdateManager derives a walking state with hysteresis and posts Snowplough_On or Snowplough_Off
 * only when the combined dragging-and-walking state changes. FinalizeManager unsubscribes, stops
 * both ids and resets the counters and flags.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BladeDraggingAudioManager : BaseAudioManager
    {
        #region General

        [Inject] private IVehicleService vehicleService;

        /// <summary>
        /// Above 1 km/h the vehicle starts counting as walking.
        /// </summary>
        private float startingThresholdSpeed = 1f;
        /// <summary>
        /// It stays walking until the speed falls to 0.1 km/h or below.
        /// </summary>
        private float stoppingThresholdSpeed = 0.1f;

        private BladeDraggingTrigger[] bladeDraggingTriggers = new BladeDraggingTrigger[0];
        
        private IVehicleRigidbody vehicle;
        
        private bool draggingAndWalking;
        private bool isWalking;
        
        private PlayingAudioId playingAudioIdOn;
        private PlayingAudioId playingAudioIdOff;

        #endregion

        #region Native Methods Overrides

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            bladeDraggingTriggers = vehicleService.MainVehicle.GetComponentsInVehicle<BladeDraggingTrigger>();

            vehicle = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;

            foreach (var b in bladeDraggingTriggers)
            {
                b.onDragging += OnBladeDraggingActivated;
                
                // A blade that is already dragging when found is counted now, because its event
                // will not fire for the current contact.
                if (b.IsDragging())
                {
                    OnBladeDraggingActivated(true);
                }
            }
        }

        protected override void UpdateManager()
        {
            var speed = 0f;

            if (vehicle != null)
            {
               // Absolute value, so reversing counts as walking.
               speed = Mathf.Abs(vehicle.SpeedInKilometersPerHour());
            }

          // Example: at 0.5 km/h while not walking the vehicle stays stopped; at 1.5 it starts
          // walking; back at 0.5 it stays walking; at 0.05 it stops.
          isWalking = (!isWalking && speed > startingThresholdSpeed) || (isWalking && speed > stoppingThresholdSpeed);

            var newDraggingAndWalking = bladesDragging > 0 && isWalking;

            // Edge-triggered, so each event is posted once per change rather than every frame.
            if (draggingAndWalking == newDraggingAndWalking)
            {
                return;
            }

            draggingAndWalking = newDraggingAndWalking;
            
            if (draggingAndWalking)
            {
                //Esta moviendose y arrastrando. Arranca el audio
                playingAudioIdOn = PlayEvent(AudioConstants.Event.Snowplough_On, vehicleService.MainVehicle.Model3D);
            }
            else
            {
                //No esta moviendose y arrastrando. Para el audio
                playingAudioIdOff = PlayEvent(AudioConstants.Event.Snowplough_Off, vehicleService.MainVehicle.Model3D);
            }
        }

        #endregion
        
        #region Methods
        
        private int bladesDragging;
        /// <summary>
        /// The count is clamped at 0, so a deactivation with no active blade leaves it at 0 instead
        /// of going negative.
        /// </summary>
        public void OnBladeDraggingActivated(bool activate)
        {
            if (activate)
            {
                bladesDragging++;
            }
            else
            {
                bladesDragging--;

                if (bladesDragging < 0)
                {
                    bladesDragging = 0;
                }
            }
        }
        #endregion

        protected override void FinalizeManager()
        {
            foreach (var b in bladeDraggingTriggers)
            {
                b.onDragging -= OnBladeDraggingActivated;
            }

            // Emptying the array means a later OnVehicleReady starts from a fresh set of
            // subscriptions.
            bladeDraggingTriggers = new BladeDraggingTrigger[0];

            StopEvent(ref playingAudioIdOn);
            StopEvent(ref playingAudioIdOff);
            
            bladesDragging = 0;
            draggingAndWalking = false;
            isWalking = false;
        }
    }
}
