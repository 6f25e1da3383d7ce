/*
 * Turns door button presses into toggles on the vehicle's door collection, chosen by mode. In
 * WithMainDoor the main-door action toggles the main door and the other action toggles the
 * secondary doors. In AllDoorsAreSecondaries only the other action is read, and it toggles every
 * door. Init looks up the doors before the base setup.
 */
#pragma warning disable 649
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using UnityEngine;

    /// <summary>
    /// Receives the input for the front and the rear doors. For vehicles with 3 doors: main, secondaries.
    /// </summary>
    [Serializable]
    public class DoorsInput : BaseInputModule
    {
        public enum Mode
        {
            WithMainDoor,
            AllDoorsAreSecondaries
        }

        public Mode mode;

        [ActionIdProperty(typeof(RewiredActions))] 
        public int openMainDoor = 122;
        [ActionIdProperty(typeof(RewiredActions))] 
        public int openOthersDoors = 123;

        /// <summary>
        /// Protected so DoorsWithRampInput can toggle the same collection.
        /// </summary>
        protected IDoorCollection doors;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            doors = v.GetInteriorComponent<IDoorCollection>();
            base.Init(v, inputService);
        }

        public override void Update()
        {
            // The collection is used without a null check, so Init must have found one before
            // frames run.
            if (!enabled)
            {
                return;
            }

            if (mode == Mode.WithMainDoor)
            {
                WithMainDoor();
            }
            else
            {
                AllSecondaries();
            }
        }

        protected virtual void WithMainDoor()
        {
            if (inputService.GetButtonDown(openMainDoor))
            {
                doors.ToogleMainDoor();
            }

            if (inputService.GetButtonDown(openOthersDoors))
            {
                doors.ToogleSecondaryDoors();
            }
        }

        private void AllSecondaries()
        {
            // The main-door action is ignored in this mode.
            if (inputService.GetButtonDown(openOthersDoors))
            {
                doors.ToogleAll();
            }
        }
    }
}
