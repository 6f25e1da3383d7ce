/*
 * Mirrors the simulation's environment modifiers on the instructor panel's buttons. When the
 * category is available, InitializeComponent paints each button from the current modifier list,
 * subscribes to modifier and dust cloud events, and works out whether chains and lateral adherence
 * apply. ShowComponent then hides the rows that do not apply and, for chains, listens to the
 * vehicle's Chains component. Events only toggle button visuals, and OnDisable removes the
 * subscriptions.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_WeatherModifiers : InstructorHComponent
    {
        private HDES_PI_WeatherModifiers weatherModifiersDescriptor;

        [Inject]
        private IEnvironmentService environmentService;

        [Inject]
        private IEnvironmentComponents _environmentComponents;

        [Inject]
        private IVehicleService _vehicleService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private IContextService _contextService;

        /// <summary>
        /// Set in InitializeComponent from the remote vehicle's static info and read by
        /// ShowComponent.
        /// </summary>
        private bool _chainsAvailable;

        /// <summary>
        /// Starts from the product flag and is narrowed by the current scenario in
        /// CheckLateralAdherenceAvailability.
        /// </summary>
        private bool _lateralAdherenceAvailable;

        private Chains _chainsController;

        /// <summary>
        /// Returns before subscribing when the category is unavailable; the same Available check
        /// makes OnDisable skip the removal.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            weatherModifiersDescriptor = (HDES_PI_WeatherModifiers)descriptor;

            if (!Available)
            {
                return;
            }

            SetModifiers(environmentService.EnvironmentConfig.CurrentModifierEvents);
            environmentService.OnEnvModifier += OnEnvModifier;
            _environmentComponents.DustCloudEnvironment.OnEnvEvent += OnEnvironmentEvent;
            _chainsAvailable = _vehicleService.RemoteStaticInfo.HasChainsAvailable();
            CheckLateralAdherenceAvailability();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            if (!Available)
            {
                return;
            }

            if (!_chainsAvailable)
            {
                // Hides the parent of the chains control, so the whole row disappears and not only
                // the toggle.
                weatherModifiersDescriptor.ChainsSelectable.transform.parent.gameObject.SetActive(false);
                
            }
            else
            {
                // Searches the remote vehicle's graphic children; if no Chains component is found,
                // no chains events are heard.
                _chainsController = _vehicleService.RemoteMotorVehicle.GraphicVehicle.GetComponentInChildren<Chains>();
                if (ObjectUtil.IsNotNull(_chainsController))
                {
                    _chainsController.OnChains += OnChains;
                }
            }

            if (!_lateralAdherenceAvailable)
            {
                weatherModifiersDescriptor.LatAdherenceSelectable.transform.parent.gameObject.SetActive(false);
            }
        }

        private void OnChains(bool enabled)
        {
            ToggleVisualActivation(weatherModifiersDescriptor.ChainsSelectable, enabled);
        }

        private void OnEnvironmentEvent(IEnvironmentEvent environmentEvent, bool isEnabled)
        {
            if (environmentEvent is DustCloudEnvironment)
            {
                ToggleVisualActivation(weatherModifiersDescriptor.DustCloudButton, isEnabled);
            }
        }

        /// <summary>
        /// Modifiers with no button on this panel fall to the default case and change nothing.
        /// </summary>
        private void OnEnvModifier(EnvironmentParams.TModifier value, bool isenabled)
        {
            switch (value)
            {
                case EnvironmentParams.TModifier.FOG:
                    ToggleVisualActivation(weatherModifiersDescriptor.FogButton, isenabled);
                    return;
                case EnvironmentParams.TModifier.AQUAPLANING:
                    ToggleVisualActivation(weatherModifiersDescriptor.AquaplaningButton, isenabled);
                    return;
                case EnvironmentParams.TModifier.DEGRADEDASPHALT:
                    ToggleVisualActivation(weatherModifiersDescriptor.DegradedAsphaltButton, isenabled);
                    return;
                // Icy adherence is shown on the lateral adherence control, not on a separate
                // button.
                case EnvironmentParams.TModifier.ICYADHERENCE:
                    ToggleVisualActivation(weatherModifiersDescriptor.LatAdherenceSelectable, isenabled);
                    return;
                case EnvironmentParams.TModifier.OIL:
                    ToggleVisualActivation(weatherModifiersDescriptor.OilButton, isenabled);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Each of the five buttons is set on or off by membership in the list, so a list holding
        /// only FOG turns fog on and the other four off.
        /// </summary>
        private void SetModifiers(System.Collections.Generic.List<EnvironmentParams.TModifier> list)
        {
            ToggleVisualActivation(weatherModifiersDescriptor.FogButton, list.Contains(EnvironmentParams.TModifier.FOG));
            ToggleVisualActivation(weatherModifiersDescriptor.AquaplaningButton, list.Contains(EnvironmentParams.TModifier.AQUAPLANING));
            ToggleVisualActivation(weatherModifiersDescriptor.DegradedAsphaltButton, list.Contains(EnvironmentParams.TModifier.DEGRADEDASPHALT));
            ToggleVisualActivation(weatherModifiersDescriptor.LatAdherenceSelectable, list.Contains(EnvironmentParams.TModifier.ICYADHERENCE));
            ToggleVisualActivation(weatherModifiersDescriptor.OilButton, list.Contains(EnvironmentParams.TModifier.OIL));
        }

        void OnDisable()
        {
            if (!Available)
            {
                return;
            }

            environmentService.OnEnvModifier -= OnEnvModifier;
            _environmentComponents.DustCloudEnvironment.OnEnvEvent -= OnEnvironmentEvent;
            if (ObjectUtil.IsNotNull(_chainsController))
            {
                _chainsController.OnChains -= OnChains;
            }
        }

        /// <summary>
        /// The product flag must hold, and when the exercise names a SCENARIO, that scenario's
        /// HasLateralAdherence value must also be "1"; without a SCENARIO entry the product flag
        /// alone decides.
        /// </summary>
        private void CheckLateralAdherenceAvailability()
        {
            _lateralAdherenceAvailable = _configuration.ProductModel.ProductHasLateralAdherence;
            if (!_lateralAdherenceAvailable)
            {
                return;
            }

            string scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                // First throws InvalidOperationException if the scenario value is not in the
                // parameter database.
                ExerciseParamValue paramValue = _configuration
                    .SimulationParametersDB
                    .GetParamByID("SCENARIO")
                    .Values.First(x => x.Value.Equals(scene));

                _lateralAdherenceAvailable = paramValue.HasLateralAdherence.Equals("1");
            }
        }

        /// <summary>
        /// Overrides the base availability check with the product's environment modifiers flag.
        /// </summary>
        protected override void CheckCategoryAvailability()
        {
            Available = _configuration.ProductModel.ProductEnvironmentModifiers;
        }
    }
}
