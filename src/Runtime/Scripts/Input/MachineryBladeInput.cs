/*
 * Feeds the blade's lift and tilt axes to the component inherited from VehicleComponentInput every
 * frame. Values pass unscaled, and the module makes no enabled check.
 */
using System;

namespace VehicleDynamics.Input
{
    using Rewired;
    using UnityEngine;

    [Serializable]
    public class MachineryBladeInput : VehicleComponentInput<IMachineryBlade>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int liftInputId = 294;
        
        [ActionIdProperty(typeof(RewiredActions))]
        public int tiltInputId = 295;

        public override void Update()
        {
            var liftInput = inputService.GetAxis(liftInputId);
            var tiltInput = inputService.GetAxis(tiltInputId);

            component.SetLiftInput(liftInput);
            component.SetTiltInput(tiltInput);
        }
    }
}
