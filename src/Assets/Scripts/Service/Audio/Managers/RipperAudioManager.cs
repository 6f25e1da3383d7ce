/*
 * Plays the stabilizer hydraulics sound for a ripper attachment while its lift or tilt controls
 * move. Once the main vehicle is ready, the ripper, engine and 3D model are fetched. Each frame
 * while the engine runs, a nonzero lift or tilt input starts one Stabilizer_On instance for that
 * axis, and a zero input stops it. When the engine stops while either axis was sounding, one
 * Stabilizer_Off plays and both flags are cleared.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class RipperAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService _vehicleService;
        
        private IRipper _ripperController;
        private IEngine _engine; 
        private SandContainer _sandContainer;
        
        private float _inactivityOffset = 0.1f;
        private float _lastVariationTime; 

        private PlayingAudioId _currentLiftEvent;
        /// <summary>
        /// Set when a lift sound has been started and cleared on zero input or engine stop, so the
        /// sound starts only on the first frame of movement rather than every frame.
        /// </summary>
        private bool _liftIsPlaying = false;
        private PlayingAudioId _currentTiltEvent;
        private bool _tiltIsPlaying = false;
        private bool _earthShovelPlaying = false; 
        private GameObject _model3D;

        protected override void InitManager()
        {
            // The components are fetched in OnVehicleReady, so UpdateManager depends on the
            // vehicle having become ready before it runs.
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        void OnVehicleReady()
        {
            _ripperController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRipper>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _model3D = _vehicleService.MainVehicle.Model3D;
        }
        
        protected override void UpdateManager()
        {
            if (_engine.IsWorking())
            {
                if (_ripperController.LiftInput != 0)
                {
                    if (_liftIsPlaying == false)
                    {
                        // Any earlier lift instance is stopped before the handle is replaced, so
                        // only one lift sound exists at a time.
                        if (ObjectUtil.IsNotNull(_currentLiftEvent))
                        {
                            StopEvent(_currentLiftEvent, true);
                        }
                        
                        _currentLiftEvent = PlayEvent(AudioConstants.Event.Stabilizer_On, _model3D);
                        _liftIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentLiftEvent);
                    _liftIsPlaying = false;
                }
    
                if (_ripperController.TiltInput != 0)
                {
                    if (_tiltIsPlaying == false)
                    {
                        StopEvent(ref _currentTiltEvent);
                        _currentTiltEvent = PlayEvent(AudioConstants.Event.Stabilizer_On, _model3D);   
                        _tiltIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentTiltEvent);
                    _tiltIsPlaying = false;
                }
            }
            else
            { 
                // Stabilizer_Off plays only once here, because both flags are cleared in the same
                // step; its returned id is not kept.
                if (_liftIsPlaying || _tiltIsPlaying ) 
                {
                    PlayEvent(AudioConstants.Event.Stabilizer_Off, _model3D);
                    _liftIsPlaying = false;
                    _tiltIsPlaying = false;
                }
            }
        }      
    }   
}
