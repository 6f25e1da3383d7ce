using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;


namespace VehicleDynamics.Input {
    /// <summary>
    /// Per-frame input for the excavator-loader: arm axes, rear bucket, front bucket open/close and
    /// aguilon mode.
    /// </summary>
    [Serializable]
    public class ExcavatorLoaderInput : VehicleComponentInput<IExcavatorLoader> {
        [ActionId(typeof(RewiredActions))]
        public int swingId = 0x102;
        [ActionId(typeof(RewiredActions))]
        public int armId = 0x101;
        [ActionId(typeof(RewiredActions))]
        public int boomId = 0xfc;
        [ActionId(typeof(RewiredActions))]
        public int rearBucketId = 0xfd;
        [ActionId(typeof(RewiredActions))]
        public int openBucketId = 405;
        [ActionId(typeof(RewiredActions))]
        public int closeBucketId = 409;
        [ActionId(typeof(RewiredActions))]
        public int BlockingBucketId = 279; // Id del botón del palanquin que bloquea el movimiento del bucket.
        [ActionId(typeof(RewiredActions))]
        public int BlockSticksInputId = 426; // Id del botón dle palanquin que bloquea el movimiento de los pies
        [ActionId(typeof(RewiredActions))]
        public int AguilonModeInputId = 414; // Id del botón del palanquin del aguilon 
        public float BucketOpenSpeed = 1f;
        public float BucketCloseSpeed = 1f;

        public override void Update()
        {
            // Holding the block-sticks button zeroes swing, arm, boom and both buckets and returns
            // before anything else is read, so aguilon mode keeps its last value.
            if (inputService.GetButton(BlockSticksInputId))
            {
                component.SetSwingInput(0f);
                component.SetArmInput(0f);
                component.SetBoomInput(0f);
                component.SetFrontBucketInput(0f);
                component.SetRearBucketInput(0f);
                return;
            }
            var swing = inputService.GetAxis(swingId);
            var arm = inputService.GetAxis(armId);
            var boom = inputService.GetAxis(boomId);
            bool blockBucket = inputService.GetButton(BlockingBucketId);

            bool aguilonMode = inputService.GetButton(AguilonModeInputId);

            // Open minus close: positive opens and negative closes; with both fully pressed they
            // cancel to 0.
            float closeBucketAxis = inputService.GetAxis(openBucketId) - inputService.GetAxis(closeBucketId);

            // Los inputs del bucket se invierten para manternerlo de la 
            //misma forma que el resto de la retro (bom, stick, swing, scoop. 
            //En el simulador el scoop esta al revés.
            float rearBucket = MathUtils.Scale(inputService.GetAxis(rearBucketId), -1, 1, 1, -1);
            
            
            component.SetSwingInput(swing);
            component.SetArmInput(arm);
            component.SetBoomInput(boom);
            // Positive values are scaled by BucketOpenSpeed and zero or negative ones by
            // BucketCloseSpeed; e.g. 0.5 with an open speed of 2 gives 1.
            closeBucketAxis = closeBucketAxis > 0f ? closeBucketAxis * BucketOpenSpeed: closeBucketAxis * BucketCloseSpeed;
            component.SetFrontBucketInput(closeBucketAxis);
            component.SetAguilonMode(aguilonMode);
            // The bucket block only affects the rear bucket; the front bucket and aguilon mode
            // were already sent above.
            if (blockBucket) {
                component.SetRearBucketInput(0f);
                return;
            }

            component.SetRearBucketInput(rearBucket);
        }
    }
}
