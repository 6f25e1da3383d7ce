using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    /// <summary>
    /// Throttle axis to IThrotle.
    /// </summary>
    [Serializable]
    public class ThrotleComponentInput : VehicleComponentInput<IThrotle> {
        [ActionId(typeof(RewiredActions))]
        public int ThrotleAxis = 26;

        public override void Update() {
            // IsReady() also checks enabled at call time, not only at Init.
            if(!IsReady()) { return; }

            float axis = inputService.GetAxis(ThrotleAxis);            
            // Para escritorio hay que usar el eje del teclado, NO el axis invertido.
            component.NormalizedThrotle = axis;
        }

    }
}
