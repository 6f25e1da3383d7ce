/*
 * A tank that simulates fuel use from configured rates instead of reading it from the engine. It
 * picks a working, accessory or off rate from the engine and ignition state, adds Perlin noise,
 * and passes the fill rate straight to the engine. SetVehicle must run before the first
 * FixedUpdate, which uses the ignition controller and engine.
 */
using ComplexNoise;
using UnityEngine;
using UnityEngine.Serialization;
using VehiclePhysics;
using VPETHelp;
using VPSimulator.Vehicle;

namespace VehicleDynamics
{
    public class NoEngineFuelTank : BaseFuelTank, IVehicleReliant
    {
        private IIgnitionController ignitionController;
        private IEngine engine;
        private VehicleBase vehicle;

        [SerializeField]
        private float offFuelRate;

        [FormerlySerializedAs("driveFuelRate")]
        [SerializeField]
        private float accesoryFuelRate;
        
        [FormerlySerializedAs("igniteFuelRate")]
        [SerializeField]
        private float workingFuelRate;

        [SerializeField]
        private Perlin noiseGenerator;

        protected override float GetMinSpeed()
        {
            return 0.5f;
        }

        protected override void Init()
        {
        }

        protected override float GetFuelRateFromVehicle()
        {
            float fuelRate = 0;
            // A working engine takes precedence over ignition. Drive or Ignite without a working
            // engine uses the accessory rate, and anything else uses the off rate.
            if (engine.IsWorking())
                fuelRate = workingFuelRate;
            else if (ignitionController.Status == IgnitionState.Drive || ignitionController.Status == IgnitionState.Ignite)
                fuelRate = accesoryFuelRate;
            else
                fuelRate = offFuelRate;

            fuelRate = AddNoise(fuelRate);

            return fuelRate;
        }

        private float AddNoise(float fuelRate)
        {
            // The amplitude follows the rate at 10%, so the noise scales with consumption and is
            // zero at a zero rate.
            noiseGenerator.amplitude = fuelRate * 0.1f;
            noiseGenerator.Update(Time.time);
            // The amplitude is halved before it is subtracted from value. Example: rate 2,
            // amplitude 0.2 and value 0.15 give noise 0.05 and a rate of 2.05.
            float noise = noiseGenerator.value - 0.5f * noiseGenerator.amplitude;
            fuelRate += noise;
            return fuelRate;
        }

        protected override void SetFuelFlowToVehicle()
        {
            // Proportional rather than on or off; for example, a half-full tank gives the engine a
            // ratio of 0.5.
            engine.SetFuelRatio(FillRate);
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
            // Any ignition state except Off counts as on, so the means also grow in accessory
            // mode.
            return ignitionController.Status != IgnitionState.Off;
        }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            ignitionController = v.GetInteriorComponent<IIgnitionController>();
            engine = v.GetInteriorComponent<IEngine>();
        }
    }
}
