/*
 * Turns dump buttons into a dump command: up moves at dumpUpSpeed, down or floating lowers at
 * −dumpDownSpeed, and otherwise the command is 0.
 */
using System;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class RigidFrameHaulerInput : VehicleComponentInput<IDumper> {
        [ActionId(typeof(RewiredActions))]
        public int dumpUpId = 0x18A;
        [ActionId(typeof(RewiredActions))]
        public int dumpDownId = 0x18B;
        [ActionId(typeof(RewiredActions))]
        public int fixDumpPosId = 0x18C;
        [ActionId(typeof(RewiredActions))]
        public int floatingDumpId = 0x18D;
        public float dumpUpSpeed = 1f;
        public float dumpDownSpeed = 1f;
        
        public override void Update() {
            bool upInput = inputService.GetButton(dumpUpId);
            bool downInput = inputService.GetButton(dumpDownId);
            bool floatingInput = inputService.GetButton(floatingDumpId);
            // Up wins over down and floating; e.g. up and floating both held give +dumpUpSpeed
            // with FloatingDump still set true.
            if(upInput) {
                component.SetDumpInput(dumpUpSpeed);
            } else if(downInput || floatingInput) {
                component.SetDumpInput(-dumpDownSpeed);
                component.FloatingDump = floatingInput;
            } else {
                component.SetDumpInput(0);
            }
         
            // Written every frame in all branches, so floating follows the button even while
            // raising or idle.
            component.FloatingDump = floatingInput;
        }
    }
}
