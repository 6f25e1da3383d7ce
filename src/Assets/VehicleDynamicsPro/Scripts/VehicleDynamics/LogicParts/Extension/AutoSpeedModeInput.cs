/*
 * Turns held and pressed buttons into auto-speed commands on an IAutoSpeedMode component each
 * frame. Two held buttons request Cruise or Retarder, and releasing both requests Off. After each
 * request the mode is read back from the component, so a request repeats only while the component
 * still reports a different mode. A held button clears AutoSpeedDisabled, and two press-triggered
 * buttons store a target speed or step it by speedModifiedPerPress.
 */
using VehicleDynamics.Logic;
using VehiclePhysics.Specialized;
using Rewired;

namespace VehicleDynamics.Input
{
    [System.Serializable]
    public class AutoSpeedModeInput : VehicleComponentInput<IAutoSpeedMode>
    {
        [ActionIdProperty(typeof(RewiredActions))]
        public int CruiseModeId = 400;
        [ActionIdProperty(typeof(RewiredActions))]
        public int RetarderModeId = 401;
        [ActionIdProperty(typeof(RewiredActions))]
        public int SetSpeed_SpeedDownId = 402;
        [ActionIdProperty(typeof(RewiredActions))]
        public int SpeedUpId = 403;
        [ActionIdProperty(typeof(RewiredActions))]
        public int floatingDumpId = 397;

        public float speedModifiedPerPress = 1f;

        /// <summary>
        /// Mode the component reported last frame; it is compared before each SetMode so that a
        /// held button doesn't resend the same mode every frame.
        /// </summary>
        private VPDieselElectricController.AutoSpeedMode lastMode;

        public override void Update()
        {
            if (inputService.GetButton(CruiseModeId) && lastMode != VPDieselElectricController.AutoSpeedMode.Cruise)
            {
                component.SetMode(VPDieselElectricController.AutoSpeedMode.Cruise);
            }
            else if (inputService.GetButton(RetarderModeId) && lastMode != VPDieselElectricController.AutoSpeedMode.Retarder)
            {
                component.SetMode(VPDieselElectricController.AutoSpeedMode.Retarder);
            }
            else if (!inputService.GetButton(RetarderModeId) 
                && !inputService.GetButton(CruiseModeId) 
                && lastMode != VPDieselElectricController.AutoSpeedMode.Off)
            {
                component.SetMode(VPDieselElectricController.AutoSpeedMode.Off);
            }

            // Taken from the component rather than from the mode just requested, so a SetMode the
            // component doesn't apply is tried again next frame.
            lastMode = component.AutoSpeedModeSwitch;

            component.AutoSpeedDisabled = !inputService.GetButton(floatingDumpId);

            // The first press with no target stored captures one via SetSpeed; later presses lower
            // it, e.g. with the default of 1, two more presses lower it by 2 in total.
            if (inputService.GetButtonDown(SetSpeed_SpeedDownId))
            {
                if (!component.IsSpeedSetActive)
                {
                    component.SetSpeed();
                }
                else
                {
                    component.ModifySpeed(-speedModifiedPerPress);
                }
            }
            if (inputService.GetButtonDown(SpeedUpId))
            {
                component.ModifySpeed(speedModifiedPerPress);
            }
        }
    }
}
