#pragma warning disable 649
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// The state of the vehicle's ignition and the process of its corresponding user input in motorcycles needs
    /// to know but the kill switch and the kickstand.
    /// </summary>
    [Serializable]
    public class MotorcycleIgnitionInput : VehicleKeyInput
    {
        [ActionIdProperty(typeof(RewiredActions))] 
        public int killSwitchButton = 233;
        [ActionIdProperty(typeof(RewiredActions))]
        public int kickStandButton = 234;
        
        private IGearbox gearbox;
        
        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            // GetIgnitionBlocked reads this without a null check.
            gearbox = v.GetInteriorComponent<IGearbox >();
        }

        public override void FixedUpdate()
        {   
            // The blocked state is set before the key status on every physics step.
            var ignitionBlocked = GetIgnitionBlocked();
            ignitionController.SetBlocked(ignitionBlocked);

            IgnitionState ignitionState = GetKeyStatus();
            ignitionController.SetKeyStatus(ignitionState);
        }

        /// <summary>
        /// The kill switch always blocks. The kickstand blocks only when the gear is not 0, so
        /// kickstand down in gear 0 leaves ignition free.
        /// </summary>
        private bool GetIgnitionBlocked()
        {
            if (inputService.GetButton(killSwitchButton))
            {
                return true;
            }

            if (inputService.GetButton(kickStandButton) && gearbox.Gear() != 0)
            {
                return true;
            }

            return false;
        }
    }
}
