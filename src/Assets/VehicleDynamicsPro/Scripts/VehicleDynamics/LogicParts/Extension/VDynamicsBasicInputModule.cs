/*
 * Base for modules that write straight into the vehicle's input data channel. Init stores the
 * vehicle, its VehicleBase and the input service. SetAxisValue scales an axis through Float2ODBII
 * with 10000 before writing it with SetValue.
 */
using TellaDor.Services;
using VehiclePhysics;

namespace VehicleDynamics.Input
{
    public class VehicleDynamicsProBasicInputModule : BaseInputModule
    {
        protected VehicleBase vehicleBase;

        public override void Init(IVehicle v, IInputService input)
        {
            vehicle = v;
            // Requires a Vehicle; any other IVehicle makes the cast throw.
            vehicleBase = ((Vehicle)v).VehicleBase;
            inputService = input;
        }

        public override bool IsReady()
        {
            if (isReady == false)
            {
                // Latches once both the vehicle base and the input service are present.
                isReady = ObjectUtil.IsNotNull(vehicleBase) && ObjectUtil.IsNotNull(inputService);
            }
            return isReady;
        }

        protected override void SetValue(int idValue, int value)
        {
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        protected virtual int GetData(int idChannel, int idValue)
        {
            return vehicleBase.data.Get(idChannel, idValue);
        }

        protected void SetAxisValue(int axisId, int idValue)
        {
            int axisValue = Utils.Float2ODBII(inputService.GetAxis(axisId), 10000.0f);
            SetValue(idValue, axisValue);
        }
    }
}
