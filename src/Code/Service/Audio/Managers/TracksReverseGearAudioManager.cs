/*
 * Plays reverse warning sounds for a tracked vehicle. When the vehicle is ready, it picks how
 * reverse is detected: from the gearbox's automatic mode if a gearbox exists, otherwise from both
 * tracks moving backwards. Each frame, Reverse_On fires once when reverse begins while the engine
 * runs. Reverse_Off fires once when reverse ends or the engine stops.
 */
using System;
using VehicleDynamics;
using static VehiclePhysics.Gearbox;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class TracksReverseGearAudioManager : BaseAudioManager
    {
        [Inject] IVehicleService _vehicleService;

        IEngine _engine;

        bool _isReversing;
        ITracks _trackController;
        IGearbox gearbox; 
        /// <summary>
        /// Holds the detection method chosen in OnVehicleReady, so UpdateManager must not run
        /// before the vehicle is ready.
        /// </summary>
        Func<bool> areTracksInReverseMode;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            if(_engine.IsWorking())
            {
                if (areTracksInReverseMode())
                {
                    // The flag turns this into a one-shot on entering reverse.
                    if(_isReversing == false)
                    {
                        PlayEvent(AudioConstants.Event.Reverse_On, _vehicleService.MainVehicle.Model3D.gameObject);
                        _isReversing = true;
                    }
                }
                else
                {
                    if(_isReversing)
                    {
                        PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                    }

                    // Cleared unconditionally, so leaving reverse with the flag already false
                    // plays nothing.
                    _isReversing = false;
                }
            }
            else
            {
                if(_isReversing)
                {
                    PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                }
                _isReversing = false;
            }
        }

        void OnVehicleReady()
        {
            _trackController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ITracks>();
            gearbox = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            // With a gearbox, the automatic mode decides; track speeds are used only for vehicles
            // without one.
            if( gearbox != null )
            {
                areTracksInReverseMode = AreTracksInReverseModeWithGearBox;
            }
            else
            {
                areTracksInReverseMode = AreTracksInReverseModeWithTracks;
            }
        }

        bool AreTracksInReverseModeWithGearBox()
        {
            return GearboxEnumUtils.ToVPAutomaticGear( gearbox.GetAutomaticMode() ) == AutomaticGear.R;
        }

        bool AreTracksInReverseModeWithTracks()
        {
            // Both tracks must be negative; a pivot turn with only one track backwards does not
            // count as reverse.
            return _trackController.LeftTrack < 0 && _trackController.RightTrack < 0;
        }
    }
}
