/*
 * Computes the Rpm audio parameter for a motorbike from engine rpm, throttle and clutch. The blend
 * weight percent grows with the gear. A rising throttle sets the parameter at once, while a steady
 * or falling throttle eases it toward the target over delay seconds. A held clutch with no
 * throttle fades it down to minClutch.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ThrottleMotorbikeAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        
        private IVehicleInput input;
        private IEngine engine;
        private IGearbox gearBox;
        
        float delay = 0.5f;
        float lastValue;
        float t;
        
        float minClutch = 0.1f;
        public float minPercent = 0.5f;
        public float maxPercent = 0.8f;
        
        float rpmParameter;
        float valClutch;
        float t2;
        float val;
        float percent;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        void OnVehicleReady()
        {
            input = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleInput>();
            engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            gearBox = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {     
            if (!engine.IsWorking())return;

            // Neutral uses minPercent; other gears are scaled from 1..5 into
            // minPercent..maxPercent to weight engine rpm against throttle.
            percent = gearBox.Gear() == 0 ? minPercent : MathUtils.Scale(gearBox.Gear(), 1, 5, minPercent, maxPercent);

            // This branch needs the clutch pulled to at least maxPercent with throttle below
            // minClutch. With the defaults, t2 / maxPercent reaches 1 after 0.8 s, so the fade
            // from the last smoothed value to minClutch takes that long.
            if (input.ClutchPedal() >= maxPercent && input.Throttle() < minClutch) {
                t2 += Time.deltaTime;
                valClutch = Mathf.Lerp(rpmParameter, minClutch, t2 / maxPercent);
                SetValue(AudioConstants.Parameters.Rpm, valClutch);
            }
            else {
                if (lastValue < input.Throttle()) {
                    t = 0;
                    // Example: percent 0.5, scaled rpm 0.4 and throttle 1 give 0.5 * 0.4 + 0.5 * 1
                    // = 0.7.
                    val = percent * MathUtils.Scale(engine.Rpm(), 0, 10000, 0, 1) + (1 - percent) * input.Throttle();
                    SetValue(AudioConstants.Parameters.Rpm, val);
                }
                else {
                    t += Time.deltaTime;
                    // Eases from the last value set on a throttle rise toward the current target;
                    // t / delay reaches 1 after 0.5 s, after which Lerp holds the target.
                    rpmParameter = Mathf.Lerp(val, percent * MathUtils.Scale(engine.Rpm(), 0, 10000, 0, 1) + (1 - percent) * input.Throttle(), t / delay);
                    SetValue(AudioConstants.Parameters.Rpm, rpmParameter);
                }

                lastValue = input.Throttle();
                // Resetting t2 makes every new clutch pull start its fade from the beginning.
                t2 = 0.0f;
            }
        }
    }
}
