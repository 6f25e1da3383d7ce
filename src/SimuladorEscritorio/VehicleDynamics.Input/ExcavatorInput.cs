using System;
using TellaDor.Services;
using UnityEngine;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    /// <summary>
    /// Reads the excavator levers each frame and forwards them to the IExcavator component; every
    /// id is a Rewired action.
    /// </summary>
    [Serializable]
    public class ExcavatorInput : VehicleComponentInput<IExcavator> {
        [ActionId(typeof(RewiredActions))]
        public int swingId = 0x102;
        [ActionId(typeof(RewiredActions))]
        public int stickId = 0x101;
        [ActionId(typeof(RewiredActions))]
        public int boomId = 0xfc;
        [ActionId(typeof(RewiredActions))]
        public int bucketId = 0xfd;
        [ActionId(typeof(RewiredActions))]
        public int sideshiftRightId = 0x10e;
        [ActionId(typeof(RewiredActions))]
        public int sideshiftLeftId = 0x10d;
        [ActionId(typeof(RewiredActions))]
        public int BlockingBucketId = 279; // Id del botón del palanquin que bloquea el movimiento del bucket.

        public override void Update() {
            var swing = inputService.GetAxis(swingId);
            var stick = inputService.GetAxis(stickId);
            var boom = inputService.GetAxis(boomId);
            // Los inputs del bucket se invierten para manternerlo de la 
            //misma forma que el resto de la retro (bom, stick, swing, scoop. 
            //En el simulador el scoop esta al revés.
            var bucket = MathUtils.Scale( inputService.GetAxis(bucketId), -1, 1, 1, -1 );          
            // Sideshift is -1 for right, +1 for left and 0 when neither button is held.
            var sideshift = 0f;

            bool blockBucket = inputService.GetButton(BlockingBucketId);
            if(inputService.GetButton(sideshiftRightId)) {
                sideshift = -1f;
            }
            // Checked after the right button, so holding both gives +1 and left wins.
            if(inputService.GetButton(sideshiftLeftId)) {
                sideshift = 1f;
            }


            component.SetSwingInput(swing);
            component.SetStickInput(stick);
            component.SetBoomInput(boom);
            // While the blocking button is held the bucket gets 0 instead of the lever value; the
            // other axes still pass through.
            component.SetBucketInput(blockBucket ? 0 : bucket);
            component.SetSideshiftInput(sideshift);
        }
    }
}
