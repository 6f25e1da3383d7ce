/*
 * Drives the backhoe stabilizer sounds from the cached stabilizer, excavator and ignition
 * components, which OnServiceReady sets once the vehicle is ready and which UpdateManager depends
 * on. While the ignition is not Off and not blocked, stabilizer movement and a non-zero sideshift
 * input each post Stabilizer_On when they start. Stabilizer_Off is posted only when the other
 * source is not playing, so the two share one on/off pair. If the ignition turns off or is blocked
 * while either source is playing, one Off is posted and both flags clear.
 */
using VehicleDynamics;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BackhoeLoaderAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService _vehicleService = null;
        
        private IStabilizers _stabilizersController;
        private IIgnitionController _ignitionController;
        private PlayingAudioId _currentArmEvent, _currentShovelEvent;
        /// <summary>
        /// True from the frame stabilizer movement posted On until movement stops or the ignition
        /// goes off.
        /// </summary>
        private bool _stabilizersPlaying;
		
        private ExcavatorControl _excavatorController;
        /// <summary>
        /// The same kind of flag for sideshift input; each flag suppresses the other's Off.
        /// </summary>
        private bool _sideshiftPlaying;
        
       
        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnServiceReady);
        }
        
        private void OnServiceReady()
        {           
            _stabilizersController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IStabilizers>();
			
            _excavatorController = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();
            
            _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }

        protected override void UpdateManager()
        {
            var vObject = _vehicleService.MainVehicle.Model3D;

            // Example: stabilizers move, so On is posted. Sideshift then starts and On is posted
            // again. When the stabilizers stop, no Off is posted because sideshift is playing.
            // When sideshift stops, one Off is posted.
            if (_ignitionController.Status != IgnitionState.Off && !_ignitionController.IsBlocked)
            {
                if (_stabilizersController.IsMoving())
                {
                    if (!_stabilizersPlaying)
                    {
                        PlayEvent(AudioConstants.Event.Stabilizer_On, vObject);
                        _stabilizersPlaying = true;
                    }
                }
                else
                {
                    if(!_sideshiftPlaying && _stabilizersPlaying)
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, vObject);
                    
                    _stabilizersPlaying = false;
                }

                if (_excavatorController.sideshiftInput != 0)
                {
                    if (!_sideshiftPlaying)
                    {
                        PlayEvent(AudioConstants.Event.Stabilizer_On, vObject);
                        _sideshiftPlaying = true;
                    }
                }
                else
                {
                    if(!_stabilizersPlaying && _sideshiftPlaying)
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, vObject);
                    
                    _sideshiftPlaying = false;
                }
            }
            else if (_stabilizersPlaying || _sideshiftPlaying)
            {
                PlayEvent(AudioConstants.Event.Stabilizer_Off, vObject);
                _stabilizersPlaying = false;
                _sideshiftPlaying = false;
            }
        }
    }
}
