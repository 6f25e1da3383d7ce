/*
 * Sets the IDeadMan component's IsDead to whether the configured pedal button is held, each Update
 * after isReady has been latched.
 */
using VehicleDynamics.Logic;
using Rewired;

namespace VehicleDynamics.Input
{
    public class DeadManComponentInput : VehicleComponentInput<IDeadMan>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int DeadManPedalInputAction = 391;

        public override void Update()
        {
            if (!isReady) return;

            component.IsDead = inputService.GetButton(DeadManPedalInputAction);
        }
    }
}
