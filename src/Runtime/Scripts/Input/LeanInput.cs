/*
 * Forwards the lean action's axis to the vehicle's lean controller every frame, unscaled and
 * without an enabled check. The controller is looked up after the base setup.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    /// <summary>
    /// Sets whether the vehicle is leaning or not.
    /// </summary>
    [Serializable]
    public class LeanInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int leanId = 230;

        private IMotorcycleLean leanController;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            base.Init(v, inputService);
            leanController = v.GetInteriorComponent<IMotorcycleLean>();
        }

        public override void Update()
        {
            float leanAxis = inputService.GetAxis(leanId);
            leanController.LeanInput = leanAxis;
        }
    }
}
