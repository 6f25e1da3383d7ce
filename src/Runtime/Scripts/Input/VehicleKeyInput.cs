namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// The ignition key of the vehicle: Key1 is the contact position, Key2 (held) turns the key to start the engine.
    /// Subclasses add the conditions that block the ignition (kill switch, kickstand, hand accelerator...).
    /// </summary>
    [Serializable]
    public class VehicleKeyInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int key1Button = 30;

        [ActionIdProperty(typeof(RewiredActions))]
        public int key2Button = 31;

        protected IIgnitionController ignitionController;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            ignitionController = v.GetInteriorComponent<IIgnitionController>();
        }

        public override void FixedUpdate()
        {
            if (ignitionController == null)
            {
                return;
            }

            ignitionController.SetKeyStatus(GetKeyStatus());
        }

        /// <summary>
        /// Where the trainee holds the key: start while Key2 is pressed, contact with Key1, otherwise off.
        /// </summary>
        protected IgnitionState GetKeyStatus()
        {
            if (inputService.GetButton(key2Button))
            {
                return IgnitionState.Ignite;
            }

            if (inputService.GetButton(key1Button))
            {
                return IgnitionState.Drive;
            }

            return IgnitionState.Off;
        }
    }
}
