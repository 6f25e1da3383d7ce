/*
 * Plays the blinker ticking sound from three data bus keys: warning lights, left blinker and right
 * blinker. Each handler updates its own flag. It posts the on event when its source is now the
 * only one active, and the off event when none of the three is active. In any other case it does
 * nothing, so overlapping sources share one sound. Example: left on posts On. Warning on then does
 * nothing. Left off does nothing while warning is still on. Warning off posts Off.
 */
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BlinkersAudioManager : BaseAudioManager
    {
        /// <summary>
        /// When true, InitManager swaps both events for the Intermittent pair before any data
        /// arrives.
        /// </summary>
        public bool UseIntermittentAudioIds = false;

        private AudioID blinkerEvent = AudioConstants.Event.Indicadores_On;
        private AudioID blinkerEventOff = AudioConstants.Event.Indicadores_Off;

        // Privadas
        bool activewarning;
        bool activeleftblink;
        bool activerightblink;
        bool servicebrake;

        [Inject] IVehicleService vehicleService;

        [Inject] IInputService inputService;

        [Inject] IDataBusService dataBus;

        // State change setting
        protected override void InitManager()
        {
            // Without a data bus no handler is subscribed, so no blinker sound plays.
            if (ObjectUtil.IsNotNull(dataBus))
            {
                dataBus.SubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);
                dataBus.SubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
                dataBus.SubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
            }

            if (UseIntermittentAudioIds)
            {
                blinkerEvent = AudioConstants.Event.Intermittent_On;
                blinkerEventOff = AudioConstants.Event.Intermittent_Off;
            }
        }

        private void HandleWarning(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                // A data object for another key keeps the current flag; for this key the value
                // must box a bool.
                activewarning = data.Id.Equals(DataBusKey.WarningLights) ? (bool) data.Value : activewarning;

                if (activewarning && !activeleftblink && !activerightblink)
                {
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                }
                else if (!activeleftblink && !activerightblink)
                {
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
                }
            }
        }

        private void HandleLeftBlinkerLights(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                activeleftblink = data.Id.Equals(DataBusKey.LeftBlinkerLights) ? (bool) data.Value : activeleftblink;
            }
            else
            {
                // Null data is ignored without touching the sound.
                return;
            }

            if (activeleftblink && !activewarning && !activerightblink)
            {
                PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
            }
            else if (!activewarning && !activerightblink)
            {
                PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
            }
        }

        private void HandleRightBlinkerLights(DataBusObject data)
        {
            if (ObjectUtil.IsNotNull(data))
            {
                activerightblink = data.Id.Equals(DataBusKey.RightBlinkerLights) ? (bool) data.Value : activerightblink;

                if (activerightblink && !activewarning && !activeleftblink)
                {
                    PlayEvent(blinkerEvent, vehicleService.MainVehicle.Model3D);
                }
                else if (!activewarning && !activeleftblink)
                {
                    PlayEvent(blinkerEventOff, vehicleService.MainVehicle.Model3D);
                }
            }
        }

        protected override void FinalizeManager()
        {
            dataBus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, HandleWarning);
            dataBus.UnsubscribeOnChangeValue(DataBusKey.LeftBlinkerLights, HandleLeftBlinkerLights);
            dataBus.UnsubscribeOnChangeValue(DataBusKey.RightBlinkerLights, HandleRightBlinkerLights);
        }
    }
}
