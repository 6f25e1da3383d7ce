/*
 * Copies the inching pedal axis unchanged onto the IInchingPedal component each frame once the
 * module is ready.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class InchingPedalComponentInput : VehicleComponentInput<IInchingPedal>
    {
        [ActionId(typeof(RewiredActions))]
        public int InchingPedalInput = 316;


        public override void Init(IVehicle v, IInputService input)
        {
            base.Init(v, input);
        }

        public override void Update()
        {
            if(!isReady) { return; }
            // Unlike InchingPedalInput, the axis is not inverted here.
            component.InchingPedalValue = inputService.GetAxis(this.InchingPedalInput);
        }

    }
}
