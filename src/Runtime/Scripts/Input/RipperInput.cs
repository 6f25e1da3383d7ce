/*
 * Forwards the ripper's lift and tilt axes to the ripper component each frame. It has the same
 * shape as MachineryBladeInput but its own action ids.
 */
namespace VehicleDynamics.Input
{
    using System;
    using Rewired;

    [Serializable]
    public class RipperInput : VehicleComponentInput<IRipper>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftInputId = 292;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltInputId = 293;

        public override void Update()
        {
            var liftInput = inputService.GetAxis(liftInputId);
            var tiltInput = inputService.GetAxis(tiltInputId);

            component.SetLiftInput(liftInput);
            component.SetTiltInput(tiltInput);
        }
    }
}
