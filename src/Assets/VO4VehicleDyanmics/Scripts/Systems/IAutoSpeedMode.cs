using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public interface IAutoSpeedMode
    {
        bool AutoSpeedDisabled { get; set; }

        VPDieselElectricController.AutoSpeedMode AutoSpeedModeSwitch { get; }

        bool IsSpeedSetActive { get; }

        void ModifySpeed(float value);

        void SetMode(VPDieselElectricController.AutoSpeedMode newMode);

        void SetSpeed();
    }
}
