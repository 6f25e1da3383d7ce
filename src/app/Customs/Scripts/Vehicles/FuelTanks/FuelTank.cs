/*
 * A tank that reads fuel rate and speed from the VehicleBase and cuts engine fuel only when empty.
 * SetVehicle must run before the first FixedUpdate, because the per-step overrides use the stored
 * vehicle and engine.
 */
using UnityEngine;
using VehiclePhysics;
using VPETHelp;
using VPSimulator.Vehicle;

namespace VehicleDynamics
{
    public class FuelTank : BaseFuelTank, IVehicleReliant
    {
         private VehicleBase vehicle;
         private IEngine engine;

         protected override void Init()
         {
         }

         protected override float GetMinSpeed()
         {
             return 3;
         }

         protected override float GetFuelRateFromVehicle()
         {
             return Utils.GetEngineFuelRate(vehicle);
         }

         protected override void SetFuelFlowToVehicle()
         {
             // All or nothing: any level not approximately empty gives the engine a full ratio of
             // 1, so power does not fade as the tank drains.
             float fuelRatio = Mathf.Approximately(FillRate, 0) ? 0f : 1f;
             engine.SetFuelRatio(fuelRatio);
         }

         protected override float GetVehicleSpeed()
         {
             return Utils.SpeedInMeterPerSecond(vehicle);
         }

         protected override float GetVehicleSpeedInKmPerHour()
         {
             return Utils.SpeedInMeterPerSecond(vehicle) * 3.6f;
         }

         protected override bool IsVehicleOn()
        {
            return !Utils.IsOff(vehicle);
        }

        public void SetVehicle(Vehicle v)
         {
             vehicle = v.VehicleBase;
             engine = v.GetInteriorComponent<IEngine>();
         }
    }
}
