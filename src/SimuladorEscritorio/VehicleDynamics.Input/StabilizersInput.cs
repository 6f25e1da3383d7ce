/*
 * Reads an up and a down button for each stabilizer side and sends −1, 1 or 0 to the component
 * each frame, right side first, then left.
 */
using TellaDor.Services;
using System;
using ActionId = Rewired.ActionIdPropertyAttribute;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class StabilizersInput : VehicleComponentInput<IStabilizers>
    {
        [ActionId(typeof(RewiredActions))]
        public int stabilizerLeftUpInputID = 271;
        [ActionId(typeof(RewiredActions))]
        public int stabilizerLeftDownInputID = 272;
        [ActionId(typeof(RewiredActions))]
        public int stabilizerRightUpInputID = 276;
        [ActionId(typeof(RewiredActions))]
        public int stabilizerRightDownInputID = 277;

        public override void Update()
        {

            var right = GetInput(stabilizerRightUpInputID, stabilizerRightDownInputID);
            component.SetRightInput(right);

            var left = GetInput(stabilizerLeftUpInputID, stabilizerLeftDownInputID);
            component.SetLeftInput(left);

        }

        /// <summary>
        /// The up button maps to −1 and the down button to 1; up is checked first, so with both
        /// held the result is −1.
        /// </summary>
        float GetInput( int actionIdUp, int actionIdDown ) {
            if(inputService.GetButton(actionIdUp)) {
                return -1;
            }
            if(inputService.GetButton(actionIdDown)) {
                return 1;
            }

            return 0;
        }
    }
}
