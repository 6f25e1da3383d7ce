/*
 * Copies the clutch axis to the IClutch component's NormalizedClutch every Update, once IsReady
 * has latched isReady.
 */
using Rewired;
using VehicleDynamics.Logic;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class ClutchComponentInput : VehicleComponentInput<IClutch>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int ClutchAxis = 27;

        public override void Update()
        {
            if (!isReady) return;

            var value = inputService.GetAxis(ClutchAxis);
            component.NormalizedClutch = value;
        }
    }
}
