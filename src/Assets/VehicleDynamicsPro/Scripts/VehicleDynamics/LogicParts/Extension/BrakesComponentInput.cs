/*
 * Feeds the brake and handbrake axes into an IExtendedBrakes component each Update, doing nothing
 * until IsReady has latched isReady.
 */
using Rewired;
using TellaDor.Services;
using VehicleDynamics.Logic;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class BrakesComponentInput : VehicleComponentInput<IExtendedBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int BrakeAxis;

        [ActionIdProperty(typeof(RewiredActions))]
        public int HandBrakeAxis = 29;

        private float _maxTorque;

        public override void Init(IVehicle v, IInputService input)
        {
            base.Init(v, input);
            _maxTorque = component.NormalizedBrakeTorque;
        }

        public override void Update()
        {
            if (!isReady) return;
            float brake = inputService.GetAxis(BrakeAxis);
            float handbrake = inputService.GetAxis(HandBrakeAxis);

            // The larger axis sets the shared brake torque, e.g. brake 0.3 and handbrake 0.7 give
            // 0.7; the handbrake counts as engaged at any value above zero.
            component.NormalizedBrakeTorque = brake > handbrake ? brake : handbrake;
            component.HandBrakeEngaged = handbrake > 0f;
            component.NormalizedHandBrakeTorque = handbrake;
        }
    }
}
