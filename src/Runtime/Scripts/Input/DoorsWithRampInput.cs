/*
 * Extends the main-door mode so the secondary-door action also drives a ramp. The action is split
 * by how long the button has been held, measured by SignalTime with a two-second long-press
 * threshold. Only WithMainDoor is overridden, so AllDoorsAreSecondaries behaves as in DoorsInput.
 */
#pragma warning disable 649
namespace VehicleDynamics.Input
{
    using System;

    /// <summary>
    /// Receives the input for the front and the rear doors. For vehicles with 3 doors: main, secondaries and the ramp.
    /// </summary>
    [Serializable]
    public class DoorsWithRampInput : DoorsInput
    {
        private IRampControl ramp;

        private SignalTime buttonTimeHandler;
        private const float LONG_PRESSED_TIME = 2f;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            // Base runs first, so the door collection and input service are set before the ramp is
            // fetched.
            base.Init(v, inputService);
            ramp = v.GetInteriorComponent<IRampControl>();
            buttonTimeHandler = new SignalTime(LONG_PRESSED_TIME);
        }

        protected override void WithMainDoor()
        {
            HandleMainDoor();
            HandleSecondaryDoorWithRamp();
        }

        private void HandleMainDoor()
        {
            if (inputService.GetButtonDown(openMainDoor))
            {
                doors.ToogleMainDoor();
            }
        }

        private void HandleSecondaryDoorWithRamp()
        {
            buttonTimeHandler.SetSignalTime(inputService.GetButtonTimePressed(openOthersDoors));
            // With the doors open, a short pulse retracts the ramp and toggles the doors, while a
            // long hold extends the ramp.
            if (doors.IsSecondaryDoorsOpen())
            {
                if (buttonTimeHandler.IsShortTimePulse)
                {
                    ramp.Retract();
                    doors.ToogleSecondaryDoors();
                }

                if (buttonTimeHandler.IsLongTime)
                {
                    ramp.Extend();
                }
            }
            else if (!doors.IsSecondaryDoorsOpen())
            {
                // With the doors closed, releasing the button toggles them. A long hold also
                // toggles them and extends the ramp only if they ended up open.
                if (inputService.GetButtonUp(openOthersDoors))
                {
                    doors.ToogleSecondaryDoors();
                }

                if (buttonTimeHandler.IsLongTime)
                {
                    doors.ToogleSecondaryDoors();
                    if (doors.IsSecondaryDoorsOpen()) ramp.Extend();
                }
            }
        }
    }
}
