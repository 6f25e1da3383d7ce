/*
 * Drives the bus door audio state from data-bus changes to the front and back doors, and plays a
 * stop bell when either door button is pressed. Each door has its own open toggle, lock and
 * pending flag. The first notification for a door is ignored. Later notifications flip the open
 * state, set the global door state, and start a coroutine that locks that door for 2.5 seconds. A
 * change that arrives while the door is locked is remembered and applied once the lock ends, and
 * applying it starts a fresh lock.
 */
using System.Collections;
using FileUtilities;
using InputUtilities;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class OpenBusDoorAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;
        
        [Inject]
        private IDataBusService databus;
        
        [Inject]
        private IInputService inputService;
        
        private PlayingAudioId openDoorAudio;
        private PlayingAudioId openSecondaryAudio;
        private PlayingAudioId stopRequest;

        /// <summary>
        /// Open state tracked per door. It toggles on each accepted change and does not read the
        /// bus value.
        /// </summary>
        private bool open;
        private bool open2;
        
        /// <summary>
        /// Set by the first notification for each door, which is otherwise dropped. The door state
        /// then starts from the closed state set at initialisation.
        /// </summary>
        private bool initialized1;
        private bool initialized2;
        
        /// <summary>
        /// True while that door's 2.5 s lock coroutine is waiting.
        /// </summary>
        private bool locked;
        private bool locked2;

        /// <summary>
        /// Set when a change arrives during a lock. Several changes during one lock collapse into a
        /// single toggle.
        /// </summary>
        private bool wannaPlay;
        private bool wannaPlay2;
        
        private Coroutine co1;
        private Coroutine co2;
        
        protected override void InitManager()
        {
            // The bus subscriptions, the button subscriptions and the initial close state all
            // depend on the data bus having been injected.
            if (databus.IsNotNull())
            {
                databus.SubscribeOnChangeValue(DataBusKey.BusFrontDoor, OpeningMainDoor);
                databus.SubscribeOnChangeValue(DataBusKey.BusBackDoors, OpeningSecondaryDoor);
                
                inputService.SubscribeButtonPressed(StopRequest, (int) BusButtons.DOORBACK);
                inputService.SubscribeButtonPressed(StopRequest, (int) BusButtons.DOORFRONT);
                
                globalAudioService.SetState(AudioConstants.State.Door_Bus_Close);
            }
        }

        private void OpeningMainDoor(DataBusObject _dataBusObject)
        {
            if (!initialized1)
            {
                initialized1 = true;
                return;
            }
            
            if (!locked)
            {
                open = !open;
                globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                // Example: a change at 0 s opens the door and locks it until 2.5 s. A change at 1
                // s only sets wannaPlay. At 2.5 s the door closes and a new lock runs until 5 s.
                co1 = StartCoroutine(Co_Lock());
                return;
            }

            wannaPlay = true;
        }

        private void OpeningSecondaryDoor(DataBusObject _dataBusObject)
        {
            if (!initialized2)
            {
                initialized2 = true;
                return;
            }
            
            if (!locked2)
            {
                open2 = !open2;
                globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                co2 = StartCoroutine(Co_Lock2());
                return;
            }

            wannaPlay2 = true;
        }
        
        /// <summary>
        /// Holds the front-door lock for 2.5 seconds. It then applies one pending toggle if any
        /// arrived and chains another lock, so toggles are spaced at least 2.5 s apart.
        /// </summary>
        private IEnumerator Co_Lock()
        {
            locked = true;

            yield return new WaitForSeconds(2.5f);
            
            locked = false;
            if (wannaPlay)
            {
                    open = !open;
                    globalAudioService.SetState(open ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                    wannaPlay = false;
                    StopCoroutine(co1);
                    StartCoroutine(Co_Lock());
            }

            wannaPlay = false;
        }
        
        /// <summary>
        /// Same flow as Co_Lock, but for the back doors, using the second set of flags.
        /// </summary>
        private IEnumerator Co_Lock2()
        {
            locked2 = true;

            yield return new WaitForSeconds(2.5f);
            
            locked2 = false;
            if (wannaPlay2)
            {
                    open2 = !open2;
                    globalAudioService.SetState(open2 ? AudioConstants.State.Door_Bus_Open : AudioConstants.State.Door_Bus_Close);
                    wannaPlay2 = false;
                    StopCoroutine(co2);
                    StartCoroutine(Co_Lock2());
            }

            wannaPlay2 = false;
        }

        private void StopRequest(InputEventData _obj)
        {
            // Each press plays a new bell, and the stored handle is overwritten each time.
            stopRequest = PlayEvent(AudioConstants.Event.Bus_Stop_Bell, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            // Each door handle is stopped and cleared only when it is non-null.
            if (openDoorAudio.IsNotNull())
            {
                StopEvent(openDoorAudio, true);
                openDoorAudio = null;
            }
            if (openSecondaryAudio.IsNotNull())
            {
                StopEvent(openSecondaryAudio, true);
                openSecondaryAudio = null;
            }
            
            inputService.UnsubscribeButtonPressed(StopRequest, (int) BusButtons.DOORBACK);
            inputService.UnsubscribeButtonPressed(StopRequest, (int) BusButtons.DOORFRONT);

            base.FinalizeManager();
        }
    }
}
