/*
 * Routes gear input to the vehicle's gearbox and preselector, choosing manual or automatic
 * handling each frame from the gearbox. Init fetches the components, subscribes to the spawn and
 * clutch-repair events and to a press of every gear-stick action, then applies the stick position
 * once. Those callbacks re-apply the stick when it changes, while Update polls the preselector,
 * sequential shift and automatic-mode actions. Dispose removes the same subscriptions. The
 * injected vehicle service must be set before Init, since the subscriptions use its MainVehicle.
 */
#pragma warning disable 649
namespace VehicleDynamics.Input
{
    using System;
    using System.Collections.Generic;
    using Constants;
    using Rewired;
    using TellaDor.Services;
    using UnityEngine;
    using UnityEngine.Serialization;
    using VehicleDynamics.Breakdown;
    using Zenject;

    /// <summary>
    /// Sets whether the vehicle has manual or automatic gearbox and process its corresponding user input.
    /// </summary>
    [Serializable]
    public class GearInput : BaseInputModule
    {
        /// <summary>
        /// Lets data stored under the former field name load into this field.
        /// </summary>
        [FormerlySerializedAs("hasManualGearShift")]
        public bool hasManualPreselectorShift = true;
        
        /// <summary>
        /// Each entry lists actions that must all be held at once to select its gear value, and the
        /// first fully held entry wins.
        /// </summary>
        public List<SeveralInputToValue> gearStick;

        /// <summary>
        /// Sequential shift actions. Every entry whose action was pressed this frame shifts by its
        /// value, with no break between them.
        /// </summary>
        public InputToValue[] gearShift;

        [FormerlySerializedAs("gearShiftUnit")]
        public List<InputToValue> preselectorShiftUnit;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int secuencialGearNeutral = 47;
        private readonly float secuencialGearNeutralLongPressedTime = 0.5f;

        public bool hasAutomaticGearShift = true;

        public List<InputToValue> automaticStick;

        public List<InputToValue> automaticShiftUnit;

        private Vehicle motorVehicle;
        /// <summary>
        /// Distinct action ids across all gear-stick entries, so each id is subscribed once even if
        /// several entries share it.
        /// </summary>
        private HashSet<int> gearStickActionsId;
        private IGearbox gearbox;

        private IGearPreselector preselector;
        
        /// <summary>
        /// Filled by the container's Inject call in BaseInput.Init, which runs before this module's
        /// own Init.
        /// </summary>
        [Inject]
        private IVehicleService vehicleService;

        #region Init

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            GetAccessors((Vehicle) v);
            SubscribeToEvents();
            SubscribeToActions();
            // Applies the current stick position right away, since the press callbacks only fire
            // on later changes.
            UpdateManualGearByGearStick();
        }

        private void SubscribeToEvents()
        {
            vehicleService.OnCompletedSpawn += UpdateManualGearByGearStick;
            vehicleService.MainVehicle.BreakdownController.OnRepaired += OnCluthRepair;
        }

        private void OnCluthRepair(Breakdown breakdown)
        {
            // Only a repaired clutch re-applies the stick position.
            if (breakdown.Id == Id.ClutchBroken)
            {
                UpdateManualGearByGearStick();
            }
        }

        private void GetAccessors(Vehicle v)
        {
            // With both shift styles off, the gearbox stays null, so Update and the stick
            // callbacks both do nothing.
            if (!hasManualPreselectorShift && !hasAutomaticGearShift)
            {
                return;
            }

            motorVehicle = v;
            gearbox = motorVehicle.GetInteriorComponent<IGearbox>();
            preselector = motorVehicle.GetInteriorComponent<IGearPreselector>();
        }

        #endregion

        public override void Update()
        {
            if (!enabled || gearbox == null)
            {
                return;
            }

            SetGearbox();
        }

        #region gearbox

        private void SetGearbox()
        {
            // In manual mode the gear stick is handled by press events, not here. Otherwise the
            // automatic stick and the mode shifts are polled.
            if (IsManual())
            {
                SetPreselectorShift();
                SetGearShift();
            }
            else
            {
                SetAutomaticGear();
                SetAutomaticModeShift();
            }
        }

        protected void SetManualGear()
        {
            foreach (var commandInput in gearStick)
            {
                var isAllCommandActivated = true;

                // An entry with no actions counts as fully held and sets its gear.
                int mIdLength = commandInput.actionsId.Length;
                for (int j = 0; j < mIdLength; j++)
                {
                    int actionId = commandInput.actionsId[j];
                    if (!IsButton(actionId))
                    {
                        isAllCommandActivated = false;
                        break;
                    }
                }

                if (isAllCommandActivated)
                {
                    // The preselection is cleared only when the gearbox accepts the gear. The
                    // method returns after the first matching entry either way.
                    var success = gearbox.SetManualGear(commandInput.value);

                    if (success)
                    {
                        preselector.ResetPreseletedGear();
                    }

                    return;
                }
            }
        }

        protected void SetPreselectorShift()
        {
            if (!hasManualPreselectorShift)
            {
                return;
            }

            float pressedTime = inputService.GetButtonTimePressed(secuencialGearNeutral);
            bool short_pressed = pressedTime < 0.01f;
            // Example with the 0.5 s threshold: 0.005 s preselects from the unit list, 0.3 s
            // clears the preselection and 0.7 s preselects neutral. A value of exactly 0.5 s
            // matches no branch.
            bool long_pressed = pressedTime > secuencialGearNeutralLongPressedTime;

            if (short_pressed)
            {
                SetListValue(preselectorShiftUnit, preselector.PreselectGear);
            }
            else if (pressedTime < secuencialGearNeutralLongPressedTime)
            {
                preselector.ResetPreseletedGear();
            }
            else if (long_pressed)
            {
                preselector.PreselectNeutral();
            }
        }

        private void SetGearShift()
        {
            foreach (var commandInput in gearShift)
            {
                if (IsButtonDown(commandInput.actionId))
                {
                    gearbox.ShiftManualGear(commandInput.value);
                }
            }
        }

        private void SetAutomaticGear()
        {
            foreach (var commandInput in automaticStick)
            {
                // Uses held state, so the first held entry sets the mode again every frame while
                // it stays held.
                if (IsButton(commandInput.actionId))
                {
                    gearbox.SetAutomaticMode(commandInput.value);
                    break;
                }
            }
        }

        private void SetAutomaticModeShift()
        {
            if (!hasAutomaticGearShift)
            {
                return;
            }

            foreach (var commandInput in automaticShiftUnit)
            {
                if (IsButtonDown(commandInput.actionId))
                {
                    // Only the first pressed entry shifts, unlike the manual sequential loop.
                    gearbox.ShiftAutomaticMode(commandInput.value);
                    break;
                }
            }
        }

        private bool IsManual()
        {
            return gearbox.IsManual();
        }

        #endregion

        #region actions

        private void SubscribeToActions()
        {
            gearStickActionsId = new HashSet<int>();

            foreach (var commandInput in gearStick)
            {
                foreach (var actionId in commandInput.actionsId)
                {
                    gearStickActionsId.Add(actionId);
                }
            }

            foreach (var actionId in gearStickActionsId)
            {
                inputService.SubscribeButtonPressed(OnGearStickModified, actionId);
            }
        }

        public override void Dispose()
        {
            // Skips teardown when no input service is set. The action set and the subscriptions
            // below are only created in Init.
            if (inputService == null)
            {
                return;
            }

            foreach (var actionId in gearStickActionsId)
            {
                inputService.UnsubscribeButtonPressed(OnGearStickModified, actionId);
            }

            if (vehicleService != null)
            {
                vehicleService.OnCompletedSpawn -= UpdateManualGearByGearStick;
                vehicleService.MainVehicle.BreakdownController.OnRepaired -= OnCluthRepair;
            }
        }

        #endregion

        #region auxiliar

        private void UpdateManualGearByGearStick()
        {
            // Shared by the spawn, repair and press callbacks, so it repeats the enabled, gearbox
            // and manual checks that Update makes.
            if (enabled && gearbox != null && IsManual())
            {
                SetManualGear();
            }
        }

        private void OnGearStickModified(InputEventData obj)
        {
            UpdateManualGearByGearStick();
        }

        #endregion
    }
}
