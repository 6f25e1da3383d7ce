/*
 * Plays fork-tine sliding and impact sounds for a forklift. At start, TransformUtils is given the
 * parent of the forks' visual together with this transform. Trigger enter and exit with objects
 * whose parent carries the Ground tag toggle inGround. While inGround is set, the slide loop runs
 * whenever the vehicle moves faster than 0.2 km/h in either direction. Stopping, or leaving the
 * ground, plays Fork_Slide_Off and stops the loop.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class TinesAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService vehicleService;
        
        IFork forklift;

        protected override void InitManager()
        {
            forklift = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IFork>();
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(forklift.GetVisual().parent, transform);
        }

        protected override void UpdateManager()
        {
            // Off the ground no slide sound is handled here; OnTriggerExit has already stopped it.
            if (inGround == false) return;
            
            // The ±0.2 km/h band ignores tiny drift so a resting forklift does not keep the loop
            // alive.
            if(vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 0.2f
               || vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() < -0.2f)
            {
                if(ObjectUtil.IsNull(_forkSound))
                {
                    _forkSound = PlayEvent(AudioConstants.Event.Fork_Slide_On, vehicleService.MainVehicle.Model3D);
                }
            }
            else if(ObjectUtil.IsNotNull(_forkSound))
            {
                PlayEvent(AudioConstants.Event.Fork_Slide_Off, vehicleService.MainVehicle.Model3D);
                StopEvent(ref _forkSound);
            }
        }

        private void OnTriggerEnter(Collider col)
        {
            // Ground is recognised by the MultiTag on the collider's parent, not on the collider
            // itself.
            var myParent = col.transform.parent.GetComponent<MultiTag>();

            if (myParent != null && MultiTagUtils.HasTag(myParent.gameObject, Tags.Ground))
            {
                // The impact sound plays only if the forks are lifting at the moment of contact.
                if (forklift.IsLifting)
                {
                    PlayEvent(AudioConstants.Event.Hit_Fork,vehicleService.MainVehicle.Model3D);
                }

                inGround = true;   
            }
        }

        void OnTriggerExit(Collider col)
        {
            var myParent = col.transform.parent.GetComponent<MultiTag>();

            if (myParent == null || !MultiTagUtils.HasTag(myParent.gameObject, Tags.Ground)) return;

            if(ObjectUtil.IsNotNull(_forkSound))
            {
                PlayEvent(AudioConstants.Event.Fork_Slide_Off,vehicleService.MainVehicle.Model3D);
                StopEvent(ref _forkSound);
            }
                
            inGround = false;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _forkSound);
        }

        /// <summary>
        /// Starts true, so sliding sounds are allowed before any trigger has fired.
        /// </summary>
        private bool inGround = true;
        
        private PlayingAudioId _forkSound;
    }
}
