/*
 * Keeps the kickstand in step with its button. Init mounts it from the button's current state,
 * then press and release events mount and dismount it. Dispose removes both handlers, and the
 * module has no Update override.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using TellaDor.Services;

    /// <summary>
    /// The kickstand activation of the vehicle, its corresponding user input and its connection with the service input.
    /// </summary>
    [Serializable]
    public class kickstandInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int kickstandId = 234;

        private IKickstand kickStand;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);

            kickStand = v.GetInteriorComponent<IKickstand>();
            // Initialize kickstand
            var pressed = inputService.GetButton(kickstandId);
            // Sets the starting state, because the events only report later changes.
            kickStand.Mount(pressed);
            
            inputService.SubscribeButtonPressed(OnMount, kickstandId);
            inputService.SubscribeButtonReleased(OnDismount, kickstandId);
        }

        private void OnMount(InputEventData obj)
        {
            kickStand.Mount(true);
        }
        
        private void OnDismount(InputEventData obj)
        {
            kickStand.Mount(false);
        }

        public override void Dispose()
        {
            // Returns when no input service is set, since the handlers were registered on it in
            // Init.
            if (inputService == null)
            {
                return;
            }
            inputService.UnsubscribeButtonPressed(OnMount, kickstandId);
            inputService.UnsubscribeButtonReleased(OnDismount, kickstandId);
        }
    }
}
