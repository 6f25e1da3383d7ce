/*
 * Drives braking inputs: the service brake goes through the IBrakes component, while handbrake and
 * retarder values are written into the vehicle's input data channel. Brake and handbrake update in
 * FixedUpdate and the retarder in Update. The retarder is set from the first pressed preset in
 * retarderPositions and then stepped up or down by one per press.
 */
using System.Linq;
using TellaDor.Services;
using VehiclePhysics;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class BrakesInput : VehicleComponentInput<IBrakes>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int brakeAxis;

        [ActionIdProperty(typeof(RewiredActions))]
        public int handBrakeAxis = 29;

        public System.Collections.Generic.List<InputToValue> retarderPositions;

        private VehicleBase vehicleBase;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            // The cast requires the vehicle to be a Vehicle; any other IVehicle makes Init throw
            // InvalidCastException.
            vehicleBase = ((Vehicle)v).VehicleBase;
        }

        public override void FixedUpdate()
        {
            SetBrake();
            SetHandbrake();
        }

        public override void Update()
        {
            SetRetarder();
        }

        public void SetBrakeToMaximun()
        {
            SetValue(InputData.Brake, Utils.Float2ODBII(1f, 10000.0f));
        }

        protected virtual void SetBrake()
        {
            component.SetBrakesInput(inputService.GetAxis(brakeAxis));
        }

        private void SetHandbrake()
        {
            SetAxisValue(handBrakeAxis, InputData.Handbrake);
        }

        private void SetRetarder()
        {
            // An empty preset list also disables the step buttons below, because the method
            // returns before reaching them.
            if (!retarderPositions.Any()) return;
            SetListValue(retarderPositions, 8);

            // Steps read the current stored value, so a preset applied just above becomes their
            // base, e.g. preset 2 plus a step-up press in the same frame stores 3.
            if (IsButtonDown(110))
            {
                SetValue(8, GetData(8) + 1);
            }
            if (IsButtonDown(111))
            {
                SetValue(8, GetData(8) - 1);
            }
        }

        private void SetAxisValue(int axisId, int idValue)
        {
            int axisValue = Utils.Float2ODBII(inputService.GetAxis(axisId), 10000.0f);
            SetValue(idValue, axisValue);
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        protected int GetData(int idValue)
        {
            return vehicleBase.data.Get(Channel.Input, idValue);
        }
    }
}
