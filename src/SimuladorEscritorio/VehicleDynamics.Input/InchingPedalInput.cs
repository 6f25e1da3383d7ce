/*
 * Writes the inverted inching pedal axis to the IInchingPedal component: an axis of 0 becomes 1, 1
 * becomes 0, and 0.3 becomes 0.7.
 */
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input
{
    public class InchingPedalInput : VehicleComponentInput<IInchingPedal>
    {
        [ActionId(typeof(RewiredActions))]
        public int InchingPedalInputAction = 316;

        public override void Update()
        {
            if (!isReady) { return; }
            component.InchingPedalValue = 1 - inputService.GetAxis(InchingPedalInputAction);
        }
    }
}
