/*
 * Copies one configured input axis into the vehicle's input data each FixedUpdate, under the
 * InputData id chosen in axisId.
 */
using TellaDor.Services;
using VehiclePhysics;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class AxisInput : BaseInputModule
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int inputActionId;

        [ConstPopup(typeof(InputData))]
        public int axisId;

        protected VehicleBase vehicleBase;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);

            vehicleBase = ((Vehicle)v).VehicleBase;
        }


        public override void FixedUpdate()
        {
            SetAxisValue(inputActionId, axisId);
        }

        /// <summary>
        /// The parameter named axisId shadows the field: FixedUpdate passes the action id here, and
        /// the field's value arrives as idValue, the data slot that gets written.
        /// </summary>
        private void SetAxisValue(int axisId, int idValue)
        {
            int axisValue = Utils.Float2ODBII(inputService.GetAxis(axisId), 10000.0f);
            SetValue(idValue, axisValue);
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }
    }
}
