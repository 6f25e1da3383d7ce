namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// The state of the vehicle's ignition and the process of its corresponding user input in HydraulicExcavatorIgnition needs
    /// to know but accelerator activation, IdlingMode and active block sticks.
    /// </summary>
    [Serializable]
    public class HydraulicExcavatorIgnitionInput : VehicleKeyInput
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int handAcceleratorInput = 415;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int IdlingModeInput = 416;

        [ActionIdProperty(typeof(RewiredActions))]
        public int BlockSticksInputId = 426;
        
        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
        }

        /// <summary>
        /// The blocked state is set before the key status on every physics step.
        /// </summary>
        public override void FixedUpdate()
        {
            var ignitionBlocked = GetIgnitionBlocked();
            ignitionController.SetBlocked(ignitionBlocked);

            IgnitionState ignitionState = GetKeyStatus();
            ignitionController.SetKeyStatus(ignitionState);
        }

        /// <summary>
        /// Ignition is unblocked only when the hand accelerator is below 0.05, idling mode is off,
        /// and block sticks is held. An accelerator at 0.1 keeps it blocked.
        /// </summary>
        private bool GetIgnitionBlocked()
        {
            if ( inputService.GetAxis(handAcceleratorInput) < 0.05f &&
                 !inputService.GetButton(IdlingModeInput) &&
                 inputService.GetButton(BlockSticksInputId) )
            {
                return false;
            }
            
            return true;
        }
    }
}
