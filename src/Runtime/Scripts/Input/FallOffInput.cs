/*
 * Toggles the fall-off state. Each press of the fall-off action calls FallOff when the controller
 * reports not fallen, and GetUp when it reports fallen.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// Sets whether the fall off function is enabled or disabled.
    /// </summary>
    [Serializable]
    public class FallOffInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int fallOffId = 242;

        private IFallOff fallOffController;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            fallOffController = v.GetInteriorComponent<IFallOff>();
        }

        /// <summary>
        /// Does not check the module's enabled flag itself, so it reacts whenever Update is called.
        /// </summary>
        public override void Update()
        {
            var buttonDown = inputService.GetButtonDown(fallOffId);
            if (buttonDown)
            {
                if (!fallOffController.IsFallOff)
                {
                    fallOffController.FallOff();
                }
                else
                {
                    fallOffController.GetUp();
                }
            }
        }
    }
}
