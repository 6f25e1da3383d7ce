namespace VehicleDynamics.Input
{
    using System;
    using Rewired;
    using UnityEngine;

    /// <summary>
    /// Controls the snow plow: the lift of the blades (the blade control axis, or the up/down buttons), the turn of
    /// each blade (left/right buttons), the floating mode (toggle) and the salt spreader (on/off toggle and level).
    /// </summary>
    [Serializable]
    public class SnowPlowInput : VehicleComponentInput<ISnowPlow>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int bladeUpId = 236;
        [ActionIdProperty(typeof(RewiredActions))]
        public int bladeDownId = 237;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leftBladeToTheLeftId = 238;
        [ActionIdProperty(typeof(RewiredActions))]
        public int leftBladeToTheRightId = 239;
        [ActionIdProperty(typeof(RewiredActions))]
        public int rightBladeToTheLeftId = 240;
        [ActionIdProperty(typeof(RewiredActions))]
        public int rightBladeToTheRightId = 241;
        [ActionIdProperty(typeof(RewiredActions))]
        public int bladeControlId = 249;
        [ActionIdProperty(typeof(RewiredActions))]
        public int floatingModeId = 250;
        [ActionIdProperty(typeof(RewiredActions))]
        public int saltControlId = 251;
        [ActionIdProperty(typeof(RewiredActions))]
        public int saltSpreaderLevelId = 259;

        public override void Update()
        {
            if (component == null || !enabled) return;

            component.SetLiftInput(LiftInput());
            component.SetTurnInput(
                ButtonsAxis(leftBladeToTheLeftId, leftBladeToTheRightId),
                ButtonsAxis(rightBladeToTheLeftId, rightBladeToTheRightId));

            if (IsButtonDown(floatingModeId))
            {
                component.SetFloatingMode(!component.IsInFloatingMode);
            }

            ISaltSpreader saltSpreader = component.SaltSpreader;
            if (saltSpreader != null)
            {
                if (IsButtonDown(saltControlId))
                {
                    saltSpreader.SetOn(!saltSpreader.IsOn);
                }
                saltSpreader.SetSaltSpreaderInput(Mathf.Clamp01(inputService.GetAxis(saltSpreaderLevelId)));
            }
        }

        private float LiftInput()
        {
            float axis = inputService.GetAxis(bladeControlId);
            if (!Mathf.Approximately(axis, 0f)) return Mathf.Clamp(axis, -1f, 1f);
            return ButtonsAxis(bladeDownId, bladeUpId);
        }

        /// <summary>-1 while the first button is held, 1 while the second is, 0 with none or both.</summary>
        private float ButtonsAxis(int negativeId, int positiveId)
        {
            return (IsButton(positiveId) ? 1f : 0f) - (IsButton(negativeId) ? 1f : 0f);
        }
    }
}
