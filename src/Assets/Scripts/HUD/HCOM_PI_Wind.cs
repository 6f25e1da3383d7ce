/*
 * Keeps the instructor's wind toggles in line with the simulated wind. When the product has a wind
 * panel, InitializeComponent subscribes to wind direction and wind configuration events and sets
 * the toggles from the current intensity and direction. When it does not, ShowComponent removes
 * the direction section. OnDisable drops both subscriptions.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using static TellaDor.Services.PhysicEnvironmentService;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TellaDor.Configuration;

namespace TellaDor.HUD
{
    public class HCOM_PI_Wind : InstructorHComponent
    {
        HDES_PI_Wind _windDescriptor;

        [Inject]
        private IEnvironmentService environmentService;

        [Inject]
        private IPhysicEnvironmentService physicEnvironment;

        [Inject]
        private IConfiguration _configutation;

        /// <summary>
        /// The removal happens on show, so the direction section stays in place until the component
        /// is first displayed.
        /// </summary>
        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (!Available)
            {
                RemoveWindDirectionCategory();
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            _windDescriptor = (HDES_PI_Wind)descriptor;

            if (!Available)
            {
                return;
            }

            physicEnvironment.OnChangeWindDirection += SetCurrentWindDirection;
            environmentService.OnWindConfiguration += OnWindConfiguration;

            SetCurrentWindIntensity(environmentService.EnvironmentConfig.CurrentIntensityWind);
            SetCurrentWindDirection(physicEnvironment.CurrentWindDirection);
        }

        /// <summary>
        /// The section is found by walking three parents up from the front direction toggle; it is
        /// hidden at once because Destroy only takes effect at the end of the frame.
        /// </summary>
        private void RemoveWindDirectionCategory()
        {
            _windDescriptor.FrontDirectionSelectable.transform.parent.parent.parent.gameObject.SetActive(false);
            Destroy(_windDescriptor.FrontDirectionSelectable.transform.parent.parent.parent.gameObject);
        }

        /// <summary>
        /// Only the intensity is applied here and the direction argument is ignored; direction
        /// changes arrive through OnChangeWindDirection.
        /// </summary>
        private void OnWindConfiguration(EnvironmentParams.TIntensity value, EnvironmentParams.TDirection value1)
        {
            SetCurrentWindIntensity(value);
        }

        /// <summary>
        /// Turns on the toggle for the given direction; because of the "as Toggle" cast, a
        /// descriptor entry that is not a Toggle throws here, and unknown values change nothing.
        /// </summary>
        private void SetCurrentWindDirection(WindDirection direction)
        {
            switch (direction)
            {
                case WindDirection.FRONT:
                    (_windDescriptor.FrontDirectionSelectable as Toggle).isOn = true;
                    return;
                case WindDirection.BACK:
                    (_windDescriptor.BackDirectionSelectable as Toggle).isOn = true;
                    return;
                case WindDirection.RIGHT:
                    (_windDescriptor.RightDirectionSelectable as Toggle).isOn = true;
                    return;
                case WindDirection.LEFT:
                    (_windDescriptor.LeftDirectionSelectable as Toggle).isOn = true;
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Follows the same pattern for intensity: NONE, LOW, MODERATE and HIGH each switch on
        /// their own toggle.
        /// </summary>
        private void SetCurrentWindIntensity(EnvironmentParams.TIntensity intensity)
        {
            switch (intensity)
            {
                case EnvironmentParams.TIntensity.NONE:
                    (_windDescriptor.NoneLevelSelectable as Toggle).isOn = true;
                    return;
                case EnvironmentParams.TIntensity.LOW:
                    (_windDescriptor.LowLevelSelectable as Toggle).isOn = true;
                    return;
                case EnvironmentParams.TIntensity.MODERATE:
                    (_windDescriptor.ModerateLevelSelectable as Toggle).isOn = true;
                    return;
                case EnvironmentParams.TIntensity.HIGH:
                    (_windDescriptor.HighLevelSelectable as Toggle).isOn = true;
                    return;
                default:
                    return;
            }
        }

        protected override void CheckCategoryAvailability()
        {
            Available = _configutation.ProductModel.ProductHasWindPanel;
        }

        private void FilterItems()
        {
        }

        /// <summary>
        /// Unsubscribes whether or not the panel is available; removing a handler that was never
        /// added has no effect on a C# event.
        /// </summary>
        void OnDisable()
        {
            physicEnvironment.OnChangeWindDirection -= SetCurrentWindDirection;
            environmentService.OnWindConfiguration -= OnWindConfiguration;
        }
    }
}
