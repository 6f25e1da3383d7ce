/*
 * Keeps four traffic intensity toggles in step with the traffic setting. Their initial state comes
 * from the TRAFFIC_INTENSITY exercise parameter. Later changes arrive from the traffic service,
 * and a TRAFFIC network error resets the display to none. Availability depends on the SCENARIO
 * parameter's HasTraffic flag, and event subscriptions are made only when the component is
 * available.
 */
using System;
using System.Globalization;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Debugger;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_TrafficIntensity : InstructorHComponent
    {
        private HDES_PI_TrafficIntensity trafficIntensityDescriptor;

        [Inject]
        private IContextService _contextService;

        [Inject]
        private ITrafficService trafficService;

        [Inject]
        private INetworkMessageService networkMessageService;

        [Inject]
        private IConfiguration _configutation;

        /// <summary>
        /// Subscriptions are added on each show while the category is available.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            if (!Available) return;

            trafficService.OnTrafficIntensityChanged += OnTrafficIntensityChanged;
            networkMessageService.onNetError += RestoreCurrentState;
        }

        /// <summary>
        /// The string match is exact: an unknown value such as "0.5" selects none, and a missing
        /// key leaves every toggle as it is.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            trafficIntensityDescriptor = (HDES_PI_TrafficIntensity)descriptor;

            string v = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("TRAFFIC_INTENSITY", out v))
            {
                switch (v)
                {
                    case "0.00":
                        (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
                        break;
                    case "0.33":
                        (trafficIntensityDescriptor.fewTrafficButton as Toggle).isOn = true;
                        break;
                    case "0.66":
                        (trafficIntensityDescriptor.mediumTrafficButton as Toggle).isOn = true;
                        break;
                    case "1.00":
                        (trafficIntensityDescriptor.manyTrafficButton as Toggle).isOn = true;
                        break;
                    default:
                        (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
                        break;
                }
            }
        }

        private void RestoreCurrentState(NetError obj)
        {
            if (obj.Equals(NetError.TRAFFIC))
            {
                // Shows the none state, the same as an intensity of 0.
                OnTrafficIntensityChanged(float.Parse("0.00"));
            }
        }

        /// <summary>
        /// Uses exact float equality against the four parsed values, so any other value, for
        /// example 0.5f, changes no toggle.
        /// </summary>
        private void OnTrafficIntensityChanged(float _trafficIntensity)
        {
            if (_trafficIntensity.Equals(float.Parse("0.00", CultureInfo.InvariantCulture)))
            {
                (trafficIntensityDescriptor.noneTrafficButton as Toggle).isOn = true;
            }
            else if (_trafficIntensity.Equals(float.Parse("0.33", CultureInfo.InvariantCulture)))
            {
                (trafficIntensityDescriptor.fewTrafficButton as Toggle).isOn = true;
            }
            else if (_trafficIntensity.Equals(float.Parse("0.66", CultureInfo.InvariantCulture)))
            {
                (trafficIntensityDescriptor.mediumTrafficButton as Toggle).isOn = true;
            }
            else if (_trafficIntensity.Equals(float.Parse("1.00", CultureInfo.InvariantCulture)))
            {
                (trafficIntensityDescriptor.manyTrafficButton as Toggle).isOn = true;
            }
        }

        protected override void CheckCategoryAvailability()
        {
            string scene = string.Empty;
            // A missing SCENARIO key leaves Available unchanged; a scenario with no matching
            // value, or a HasTraffic other than "1", makes it false.
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                ExerciseParamValue param = _configutation.SimulationParametersDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));
                Available = ObjectUtil.IsNotNull(param) && param.HasTraffic.Equals("1");
            }

        }

        private void OnDisable()
        {
            // The Available check mirrors ShowComponent, which subscribed only when available.
            if (!Available) return;

            trafficService.OnTrafficIntensityChanged -= OnTrafficIntensityChanged;
        }
    }
}
