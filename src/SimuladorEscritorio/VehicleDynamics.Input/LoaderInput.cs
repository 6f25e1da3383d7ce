/*
 * Passes the bucket and boom axes unchanged to the wheel loader component every frame; Update has
 * no readiness check, so it needs Init to have run and found the component.
 */
using System;
using UnityEngine;
using TellaDor.Services;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input {
    [Serializable]
    public class LoaderInput : VehicleComponentInput<IWheelLoader> {
        [ActionId(typeof(RewiredActions))]
        public int bucketId = 0xfd;
        [ActionId(typeof(RewiredActions))]
        public int boomId = 0xfc;

        public override void Update() {

            float bucket = inputService.GetAxis(bucketId);
            float boom = inputService.GetAxis(boomId);
            
            component.SetBucketInput(bucket);           
            component.SetBoomInput(boom);
        }
    }
}
