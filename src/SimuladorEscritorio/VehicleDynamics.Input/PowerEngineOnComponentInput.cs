using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    /// <summary>
    /// Ignition key state from the key buttons.
    /// </summary>
    class PowerEngineOnComponentInput : VehicleComponentInput < IIgnitionController > {

        [ActionId(typeof(RewiredActions))]
        public int key1Button = 30;
        [ActionId(typeof(RewiredActions))]
        public int key2Button = 31;

        public override void Update() {
            if(!IsReady()) { return; }

            IgnitionState keyStatus = GetKeyStatus();
            // The key state is sent every frame, not only when it changes.
            component.SetKeyStatus(keyStatus);
        }

        /// <summary>
        /// Key 1 held gives On; released gives Off.
        /// </summary>
        IgnitionState GetKeyStatus() {
            bool key1 = inputService.GetButton(key1Button); //Se usará la llave ON-OFF , en el espacio/tipo camión del cliente
            bool key2= inputService.GetButton(key2Button); //Esta que apagará (stop) y encenderá (on)(al pulsarla) en el espacio/tipo taxi/recep
            
            if(key1 ) { return IgnitionState.On; }            
            return IgnitionState.Off;
        }
    }
}
