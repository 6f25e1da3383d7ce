/*
 * Holds a diesel-electric vehicle at a set speed, in either cruise or retarder mode. SetMode picks
 * which mode is armed and always switches the physics controller's own mode off. SetSpeed then
 * takes the current speed as the target and engages it, and ModifySpeed nudges that target. Update
 * must be called every frame: it releases an engaged mode when AutoSpeedDisabled is set, when the
 * armed mode is Off, or when the data-bus channels tied to that mode reach 1000 raw units.
 * IsSpeedSetActive records whether this class has engaged the controller.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class AutoSpeedMode : IAutoSpeedMode, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Set only by SetVehiclePhysics, and every other member uses it, so that call must come
        /// first. The base passed in must be a VPDieselElectricController or the cast throws.
        /// </summary>
        private VPDieselElectricController VPvehicle;

        /// <summary>
        /// The mode chosen by SetMode. It decides which target SetSpeed and ModifySpeed write, but
        /// does not by itself engage the controller.
        /// </summary>
        public VPDieselElectricController.AutoSpeedMode AutoSpeedModeSwitch
        {
            get; private set;
        }

        public bool IsSpeedSetActive { get; private set; }

        /// <summary>
        /// When true, the next Update drops an engaged mode; it does not stop SetSpeed from
        /// engaging again.
        /// </summary>
        public bool AutoSpeedDisabled { get; set; }


        /// <summary>
        /// Takes the current speed as the target for the armed mode and engages it; for example, at
        /// 10 m/s the target becomes 36 km/h. With Off armed it only clears IsSpeedSetActive and
        /// leaves the controller's mode unchanged.
        /// </summary>
        public void SetSpeed()
        {
            switch (AutoSpeedModeSwitch)
            {
                case VPDieselElectricController.AutoSpeedMode.Retarder:
                    VPvehicle.autoRetarderSpeedKph = VPvehicle.speed * 3.6f; //Convert from m/s to Km/h
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Retarder;
                    IsSpeedSetActive = true;
                    break;

                case VPDieselElectricController.AutoSpeedMode.Cruise:
                    VPvehicle.cruiseControlSpeedKph = VPvehicle.speed * 3.6f; //Convert from m/s to Km/h
                    VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Cruise;
                    IsSpeedSetActive = true;

                    break;

                case VPDieselElectricController.AutoSpeedMode.Off:

                    IsSpeedSetActive = false;
                    break;
            }
        }


        /// <summary>
        /// Switching always disengages, even when newMode is the current mode, so SetSpeed must be
        /// called again to hold a speed.
        /// </summary>
        public void SetMode(VPDieselElectricController.AutoSpeedMode newMode)
        {
            AutoSpeedModeSwitch = newMode;
            IsSpeedSetActive = false;
            VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
        }

        /// <summary>
        /// Adds value in km/h, which may be negative, to the armed mode's target. The result is
        /// clamped at 0 with no upper bound, so 3 km/h minus 5 gives 0. The target changes even
        /// while the mode is not engaged.
        /// </summary>
        public void ModifySpeed(float value)
        {
            switch (AutoSpeedModeSwitch)
            {
                case VPDieselElectricController.AutoSpeedMode.Retarder:
                    VPvehicle.autoRetarderSpeedKph = UnityEngine.Mathf.Clamp(VPvehicle.autoRetarderSpeedKph + value, 0f, UnityEngine.Mathf.Infinity);
                    break;

                case VPDieselElectricController.AutoSpeedMode.Cruise:
                    VPvehicle.cruiseControlSpeedKph = UnityEngine.Mathf.Clamp(VPvehicle.cruiseControlSpeedKph + value, 0f, UnityEngine.Mathf.Infinity);
                    break;

                case VPDieselElectricController.AutoSpeedMode.Off:

                    break;
            }
        }

        /// <summary>
        /// Each release rule acts only while IsSpeedSetActive is true, and releasing always turns
        /// the controller's mode Off as well.
        /// </summary>
        private void CheckAutoSpeedDisabling()
        {
            if (AutoSpeedDisabled && IsSpeedSetActive)
            {
                IsSpeedSetActive = false;
                VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
            }

            switch (AutoSpeedModeSwitch)
            {
                case VPDieselElectricController.AutoSpeedMode.Cruise:
                    // Cruise is released when channel 4 or channel 2 holds 1000 raw units or more,
                    // which is 0.1 after dividing by 10000. RigidFrameHaulerBrakes writes the
                    // service brake and retarder values into these two channels.
                    if (VPvehicle.data.Get(0, 4) / 10000f >= 0.1f ||
                        VPvehicle.data.Get(0, 2) / 10000f >= 0.1f)
                    {
                        if (IsSpeedSetActive)
                        {
                            IsSpeedSetActive = false;
                            VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                        }
                    }
                    break;


                case VPDieselElectricController.AutoSpeedMode.Off:
                    if (IsSpeedSetActive)
                    {
                        IsSpeedSetActive = false;
                        VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                    }
                    break;


                case VPDieselElectricController.AutoSpeedMode.Retarder:
                    // Retarder is released only when channel 1 reaches 1000 raw units or more.
                    if (VPvehicle.data.Get(0, 1) / 10000f >= 0.1f)
                    {
                        if (IsSpeedSetActive)
                        {
                            IsSpeedSetActive = false;
                            VPvehicle.autoSpeedMode = VPDieselElectricController.AutoSpeedMode.Off;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The release checks run only here, so nothing is disengaged between calls.
        /// </summary>
        public void Update()
        {
            CheckAutoSpeedDisabling();
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;
        }
    }
}
