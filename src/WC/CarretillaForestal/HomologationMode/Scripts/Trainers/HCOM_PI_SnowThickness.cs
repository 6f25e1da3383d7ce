/*
 * Mirrors the deformable-surface environment's default snow thickness onto four toggles.
 * InitializeComponent subscribes to the environment's events and selects the toggle for the
 * current value, but only if that environment exists. OnDestroy removes the subscription under the
 * same check. Each later enabling event reselects the matching toggle.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using Zenject;
using static TellaDor.Services.EnvironmentService.EnvironmentEventDelegate;

namespace TellaDor.HUD
{
    public class HCOM_PI_SnowThickness : InstructorHComponent
    {
        private HDES_PI_SnowThickness snowThicknessDescriptor;

        [Inject]
        private IEnvironmentComponents _environmentComponents;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            snowThicknessDescriptor = (HDES_PI_SnowThickness)descriptor;

            if (ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
            {
                _environmentComponents.DeformableSurfaceEnvironment.OnEnvEvent += OnDeformableSurfaceEvent;
                UpdateTogglesState(_environmentComponents.DeformableSurfaceEnvironment.ThicknessSnowDefault);
            }
        }

        private void OnDeformableSurfaceEvent(IEnvironmentEvent environmentevent, bool isenabled)
        {
            // Disabling events are ignored, so the toggles keep showing the last applied
            // thickness.
            if (isenabled)
            {
                // The cast throws InvalidCastException if an event comes from another environment
                // type.
                UpdateTogglesState(((DeformableSurfaceEnvironment)environmentevent).ThicknessSnowDefault);
            }
        }

        private void UpdateTogglesState(ThicknessSnowMode thicknessSnowMode)
        {
            // Only one toggle is set on here; nothing in this method turns the others off.
            switch (thicknessSnowMode)
            {
                case ThicknessSnowMode.Snow0:
                    (snowThicknessDescriptor.SnowThickness0Selectable as UnityEngine.UI.Toggle).isOn = true;
                    break;
                case ThicknessSnowMode.Snow15:
                    (snowThicknessDescriptor.SnowThickness15Selectable as UnityEngine.UI.Toggle).isOn = true;
                    break;
                case ThicknessSnowMode.Snow30:
                    (snowThicknessDescriptor.SnowThickness30Selectable as UnityEngine.UI.Toggle).isOn = true;
                    break;
                case ThicknessSnowMode.Snow40:
                    (snowThicknessDescriptor.SnowThickness40Selectable as UnityEngine.UI.Toggle).isOn = true;
                    break;
                // Any other mode leaves the toggles as they are.
                default:
                    break;
            }
        }

        private void OnDestroy()
        {
            if (ObjectUtil.IsNotNull(_environmentComponents.DeformableSurfaceEnvironment))
            {
                _environmentComponents.DeformableSurfaceEnvironment.OnEnvEvent -= OnDeformableSurfaceEvent;
            }
        }
    }
}
