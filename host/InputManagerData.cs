using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using Rewired.Data;
using Rewired.Dev;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scene's Rewired Input Manager and its data, as the Rewired editor stores it: every action that
    /// <see cref="RewiredActions"/> exports (axis or button as the code reads it), the map categories ("Default" and
    /// "Camera", which RearviewService switches off while a mirror is adjusted) with the keyboard's "Default" layout,
    /// the custom controllers that the code looks up by tag and the player "Automotive" (SetKeyboardModeAction's
    /// PlayerInput) with the keyboard map that a trainee drives with (and the editor's camera flies with) and the mouse map
    /// of the editor's clicks and drags.
    /// </summary>
    internal static class InputManagerData
    {
        public const string PlayerName = "Automotive";

        public const string CameraCategory = "Camera";

        /// <summary>The actions the code reads as axes (GetAxis, SubscribeAxis, the modules' axis ids); the others are buttons.</summary>
        private static readonly HashSet<int> Axes = new HashSet<int>
        {
            RewiredActions.Vehicle_Brake, RewiredActions.Vehicle_Throttle, RewiredActions.Vehicle_Clutch, RewiredActions.Vehicle_Wheel,
            RewiredActions.Vehicle_Handbrake, RewiredActions.Vehicle_DeadMan, RewiredActions.Trailer_TrailerBrake,
            RewiredActions.Motorcycle_Lean, RewiredActions.Motorcycle_FrontBrake, RewiredActions.Motorcycle_RearBrake, RewiredActions.Motorcycle_Maneuver,
            RewiredActions.Camera_FOV, RewiredActions.Camera_PitchCamera, RewiredActions.Camera_YawCamera, RewiredActions.Camera_CameraDistance,
            RewiredActions.Rearviews_HorizontalAdjustment, RewiredActions.Rearviews_VerticalAdjustment,
            RewiredActions.SnowPlow_Blade_Control, RewiredActions.SnowPlow_Salt_Spreader_Level,
            RewiredActions.Machinery_Boom, RewiredActions.Machinery_Bucket, RewiredActions.Machinery_OpenBucket, RewiredActions.Machinery_CloseBucket,
            RewiredActions.Machinery_Dump, RewiredActions.Machinery_LeftTrack, RewiredActions.Machinery_RightTrack, RewiredActions.Machinery_Stick,
            RewiredActions.Machinery_Swing, RewiredActions.Machinery_HandAccelerator, RewiredActions.Machinery_ForwardsTrack,
            RewiredActions.Machinery_SidewaysTrack, RewiredActions.Machinery_RipperLift, RewiredActions.Machinery_RipperTilt,
            RewiredActions.Machinery_BladeLift, RewiredActions.Machinery_BladeTilt, RewiredActions.Machinery_Decelerator,
            RewiredActions.Machinery_SideshiftMQ, RewiredActions.Machinery_StabilizerLeft, RewiredActions.Machinery_StabilizerRight,
            RewiredActions.Machinery_RetarderPedal, RewiredActions.Machinery_RpmHandler,
            RewiredActions.LogSim_Lift, RewiredActions.LogSim_Tilt, RewiredActions.LogSim_SideShift, RewiredActions.LogSim_ForwardShift,
            RewiredActions.LogSim_LowGas, RewiredActions.LogSim_RetractableForkTilt, RewiredActions.LogSim_RetractableForkLift,
            RewiredActions.LogSim_RetractableForkSideshift, RewiredActions.LogSim_RetractableForkForwardshift, RewiredActions.LogSim_InchingPedal,
            RewiredActions.LogSim_Steer_0_180_Horizontal, RewiredActions.LogSim_Steer_90_270_Vertical,
            RewiredActions.TrainingManager_PanHorizontal, RewiredActions.TrainingManager_PanVertical, RewiredActions.TrainingManager_Strafe,
            RewiredActions.TrainingManager_Acel, RewiredActions.TrainingManager_RotatePitch, RewiredActions.TrainingManager_RotateYaw,
            RewiredActions.TrainingManager_Zoom,
        };

        /// <summary>The keyboard map of the "Default" category: what a trainee drives each kind of vehicle with (README).</summary>
        private static readonly (KeyCode key, int action, Pole pole)[] DrivingKeys =
        {
            (KeyCode.W, RewiredActions.Vehicle_Throttle, Pole.Positive), (KeyCode.W, RewiredActions.Machinery_ForwardsTrack, Pole.Positive),
            (KeyCode.S, RewiredActions.Vehicle_Brake, Pole.Positive), (KeyCode.S, RewiredActions.Motorcycle_FrontBrake, Pole.Positive),
            (KeyCode.S, RewiredActions.Machinery_ForwardsTrack, Pole.Negative),
            (KeyCode.A, RewiredActions.Vehicle_Wheel, Pole.Negative), (KeyCode.A, RewiredActions.Motorcycle_Lean, Pole.Negative),
            (KeyCode.A, RewiredActions.Machinery_SidewaysTrack, Pole.Negative),
            (KeyCode.D, RewiredActions.Vehicle_Wheel, Pole.Positive), (KeyCode.D, RewiredActions.Motorcycle_Lean, Pole.Positive),
            (KeyCode.D, RewiredActions.Machinery_SidewaysTrack, Pole.Positive),
            (KeyCode.LeftShift, RewiredActions.Vehicle_Clutch, Pole.Positive), (KeyCode.LeftShift, RewiredActions.LogSim_InchingPedal, Pole.Positive),
            (KeyCode.LeftShift, RewiredActions.Machinery_Decelerator, Pole.Positive),
            (KeyCode.Space, RewiredActions.Vehicle_Handbrake, Pole.Positive), (KeyCode.RightShift, RewiredActions.Vehicle_DeadMan, Pole.Positive),
            (KeyCode.K, RewiredActions.Vehicle_Key1, Pole.Positive), (KeyCode.Return, RewiredActions.Vehicle_Key2, Pole.Positive),
            (KeyCode.B, RewiredActions.Vehicle_Belt, Pole.Positive), (KeyCode.H, RewiredActions.Vehicle_Horn, Pole.Positive),
            (KeyCode.Escape, RewiredActions.Exercise_EscapePressed, Pole.Positive),

            (KeyCode.E, RewiredActions.Gearbox_FullGearUp, Pole.Positive), (KeyCode.E, RewiredActions.Gearbox_GearShiftUp, Pole.Positive),
            (KeyCode.E, RewiredActions.Gearbox_AutomaticModeUp, Pole.Positive),
            (KeyCode.Q, RewiredActions.Gearbox_FullGearDown, Pole.Positive), (KeyCode.Q, RewiredActions.Gearbox_GearShiftDown, Pole.Positive),
            (KeyCode.Q, RewiredActions.Gearbox_AutomaticModeDown, Pole.Positive),
            (KeyCode.Alpha1, RewiredActions.Gearbox_Gear1, Pole.Positive), (KeyCode.Alpha2, RewiredActions.Gearbox_Gear2, Pole.Positive),
            (KeyCode.Alpha3, RewiredActions.Gearbox_Gear3, Pole.Positive), (KeyCode.Alpha4, RewiredActions.Gearbox_Gear4, Pole.Positive),
            (KeyCode.Alpha5, RewiredActions.Gearbox_Gear5, Pole.Positive), (KeyCode.Alpha6, RewiredActions.Gearbox_Gear6, Pole.Positive),
            (KeyCode.R, RewiredActions.Gearbox_GearR1, Pole.Positive), (KeyCode.R, RewiredActions.Gearbox_Reverse, Pole.Positive),
            (KeyCode.R, RewiredActions.LogSim_GearboxModeR, Pole.Positive),
            (KeyCode.N, RewiredActions.Gearbox_GearN, Pole.Positive), (KeyCode.N, RewiredActions.Gearbox_Neutral, Pole.Positive),
            (KeyCode.N, RewiredActions.Gearbox_SecuencialGearN, Pole.Positive),
            (KeyCode.DoubleQuote, RewiredActions.Gearbox_MidGearUp, Pole.Positive), (KeyCode.Colon, RewiredActions.Gearbox_MidGearDown, Pole.Positive),
            (KeyCode.P, RewiredActions.Gearbox_Parking, Pole.Positive),
            (KeyCode.G, RewiredActions.Gearbox_Drive, Pole.Positive), (KeyCode.G, RewiredActions.LogSim_GearboxModeF, Pole.Positive),

            (KeyCode.Z, RewiredActions.Lights_Turn_Left_Signal, Pole.Positive), (KeyCode.X, RewiredActions.Lights_Turn_Right_Signal, Pole.Positive),
            (KeyCode.V, RewiredActions.Lights_Emergency_Lights, Pole.Positive), (KeyCode.L, RewiredActions.Lights_Sidelight, Pole.Positive),
            (KeyCode.Alpha7, RewiredActions.Lights_Dipped_Beam_Headlights, Pole.Positive),
            (KeyCode.Alpha8, RewiredActions.Lights_Full_Beam_Headlights, Pole.Positive),
            (KeyCode.Alpha9, RewiredActions.Lights_Front_Fog_Lamps, Pole.Positive), (KeyCode.Alpha0, RewiredActions.Lights_Rear_Fog_Lamps, Pole.Positive),
            (KeyCode.F, RewiredActions.Lights_LightsBurst, Pole.Positive),
            (KeyCode.LeftAlt, RewiredActions.Special_Systems_MainDoor, Pole.Positive),
            (KeyCode.RightAlt, RewiredActions.Special_Systems_SecondaryDoors, Pole.Positive),
            (KeyCode.U, RewiredActions.Special_Systems_ABS, Pole.Positive), (KeyCode.I, RewiredActions.Special_Systems_ASR, Pole.Positive),
            (KeyCode.O, RewiredActions.Special_Systems_ESP, Pole.Positive), (KeyCode.Y, RewiredActions.Special_Systems_DifferentialLock, Pole.Positive),

            (KeyCode.F1, RewiredActions.Breakdown_No_Fuel, Pole.Positive), (KeyCode.F2, RewiredActions.Breakdown_Wheel_Puncture, Pole.Positive),
            (KeyCode.F3, RewiredActions.Breakdown_Break_Brakes, Pole.Positive), (KeyCode.F4, RewiredActions.Breakdown_Overheating, Pole.Positive),
            (KeyCode.F5, RewiredActions.Breakdown_Break_Lights, Pole.Positive), (KeyCode.F6, RewiredActions.Breakdown_Break_Clutch, Pole.Positive),
            (KeyCode.F7, RewiredActions.Breakdown_Break_Motor, Pole.Positive), (KeyCode.F8, RewiredActions.Breakdown_Break_Steer, Pole.Positive),
            (KeyCode.F13, RewiredActions.Breakdown_Blowout_Left_Tire, Pole.Positive), (KeyCode.F12, RewiredActions.Breakdown_FixAll, Pole.Positive),

            // The cruise control and speed limiter's multifunction lever (car, truck, bus, pickup), on the hauler's speed keys.
            (KeyCode.F9, RewiredActions.Multifunction_Lever_Lever_Button, Pole.Positive), (KeyCode.F10, RewiredActions.Multifunction_Lever_Lever_Up, Pole.Positive),
            (KeyCode.Period, RewiredActions.Multifunction_Lever_Lever_Front, Pole.Positive), (KeyCode.Comma, RewiredActions.Multifunction_Lever_Lever_Back, Pole.Positive),

            // The mining machines' own failures (EX5500, EH5000), on keys that neither reads.
            (KeyCode.F11, RewiredActions.Breakdown_HighCoolingLiquidTemperature, Pole.Positive), (KeyCode.F14, RewiredActions.Breakdown_LowMotorOilPreassure, Pole.Positive),
            (KeyCode.F15, RewiredActions.Breakdown_HighMotorOilTemperature, Pole.Positive),
            (KeyCode.Minus, RewiredActions.Breakdown_MissingCoolingLiquidTemperatureFeedback, Pole.Positive),
            (KeyCode.Equals, RewiredActions.Breakdown_LowTransmissionOilTemperature, Pole.Positive),
            (KeyCode.Backslash, RewiredActions.Breakdown_HighHydraulicOilTemperature, Pole.Positive),

            (KeyCode.PageUp, RewiredActions.LogSim_Lift, Pole.Positive), (KeyCode.PageDown, RewiredActions.LogSim_Lift, Pole.Negative),
            (KeyCode.Home, RewiredActions.LogSim_Tilt, Pole.Positive), (KeyCode.End, RewiredActions.LogSim_Tilt, Pole.Negative),
            (KeyCode.Delete, RewiredActions.LogSim_SideShift, Pole.Positive), (KeyCode.Insert, RewiredActions.LogSim_SideShift, Pole.Negative),
            (KeyCode.PageUp, RewiredActions.Machinery_BladeLift, Pole.Positive), (KeyCode.PageDown, RewiredActions.Machinery_BladeLift, Pole.Negative),
            (KeyCode.Home, RewiredActions.Machinery_BladeTilt, Pole.Positive), (KeyCode.End, RewiredActions.Machinery_BladeTilt, Pole.Negative),
            (KeyCode.Delete, RewiredActions.Machinery_RipperLift, Pole.Positive), (KeyCode.Insert, RewiredActions.Machinery_RipperLift, Pole.Negative),
            (KeyCode.Keypad8, RewiredActions.Machinery_Boom, Pole.Positive), (KeyCode.Keypad2, RewiredActions.Machinery_Boom, Pole.Negative),
            (KeyCode.Keypad6, RewiredActions.Machinery_Swing, Pole.Positive), (KeyCode.Keypad4, RewiredActions.Machinery_Swing, Pole.Negative),
            (KeyCode.Keypad9, RewiredActions.Machinery_Stick, Pole.Positive), (KeyCode.Keypad7, RewiredActions.Machinery_Stick, Pole.Negative),
            (KeyCode.Keypad3, RewiredActions.Machinery_Bucket, Pole.Positive), (KeyCode.Keypad1, RewiredActions.Machinery_Bucket, Pole.Negative),
            (KeyCode.KeypadPlus, RewiredActions.Machinery_Dump, Pole.Positive), (KeyCode.KeypadMinus, RewiredActions.Machinery_Dump, Pole.Negative),
            (KeyCode.KeypadPlus, RewiredActions.Machinery_FixDumpUp, Pole.Positive),
            (KeyCode.KeypadMinus, RewiredActions.Machinery_FixDumpDown, Pole.Positive),
            (KeyCode.J, RewiredActions.Machinery_EnableFloatingDump, Pole.Positive),
            (KeyCode.T, RewiredActions.Machinery_DisableSafetySpeedLimiter, Pole.Positive),
            (KeyCode.F9, RewiredActions.Machinery_CruiseMode, Pole.Positive), (KeyCode.F10, RewiredActions.Machinery_RetarderMode, Pole.Positive),
            (KeyCode.Comma, RewiredActions.Machinery_SetSpeed_SpeedDown, Pole.Positive), (KeyCode.Period, RewiredActions.Machinery_SpeedUp, Pole.Positive),
            (KeyCode.KeypadMultiply, RewiredActions.Machinery_HandAccelerator, Pole.Positive),
            (KeyCode.KeypadDivide, RewiredActions.Machinery_HandAccelerator, Pole.Negative),

            (KeyCode.Keypad0, RewiredActions.Machinery_RabbitMode, Pole.Positive), (KeyCode.Keypad5, RewiredActions.Machinery_TurtleMode, Pole.Positive),
            (KeyCode.KeypadPeriod, RewiredActions.Machinery_BlockSticks, Pole.Positive),
            (KeyCode.Backspace, RewiredActions.Machinery_BackhoeMode, Pole.Positive),
            (KeyCode.KeypadEnter, RewiredActions.Machinery_RpmHandler, Pole.Positive),
            (KeyCode.LeftBracket, RewiredActions.Machinery_StabilizerLeftUp, Pole.Positive),
            (KeyCode.Semicolon, RewiredActions.Machinery_StabilizerLeftDown, Pole.Positive),
            (KeyCode.RightBracket, RewiredActions.Machinery_StabilizerRightUp, Pole.Positive),
            (KeyCode.Quote, RewiredActions.Machinery_StabilizerRightDown, Pole.Positive),

            (KeyCode.PageUp, RewiredActions.SnowPlow_Blade_Up, Pole.Positive), (KeyCode.PageDown, RewiredActions.SnowPlow_Blade_Down, Pole.Positive),
            (KeyCode.Home, RewiredActions.SnowPlow_Turn_Left_Blade_To_The_Left, Pole.Positive),
            (KeyCode.End, RewiredActions.SnowPlow_Turn_Left_Blade_To_The_Right, Pole.Positive),
            (KeyCode.Insert, RewiredActions.SnowPlow_Turn_Right_Blade_To_The_Left, Pole.Positive),
            (KeyCode.Delete, RewiredActions.SnowPlow_Turn_Right_Blade_To_The_Right, Pole.Positive),
            (KeyCode.Backslash, RewiredActions.SnowPlow_Floating_Mode, Pole.Positive), (KeyCode.Slash, RewiredActions.SnowPlow_Salt_Control, Pole.Positive),
            (KeyCode.BackQuote, RewiredActions.SnowPlow_Salt_Spreader_Level, Pole.Positive),
            (KeyCode.PageUp, RewiredActions.Pickup_Transmission1, Pole.Positive), (KeyCode.PageDown, RewiredActions.Pickup_Transmission2, Pole.Positive),
            (KeyCode.F11, RewiredActions.Pickup_Chains, Pole.Positive),

            (KeyCode.J, RewiredActions.Motorcycle_KickStand, Pole.Positive), (KeyCode.T, RewiredActions.Motorcycle_KillSwitch, Pole.Positive),
            (KeyCode.LeftControl, RewiredActions.Motorcycle_RearBrake, Pole.Positive),
            (KeyCode.Minus, RewiredActions.Motorcycle_FallOff, Pole.Positive),
            (KeyCode.Period, RewiredActions.Motorcycle_Maneuver, Pole.Positive), (KeyCode.Comma, RewiredActions.Motorcycle_Maneuver, Pole.Negative),

            (KeyCode.CapsLock, RewiredActions.Machinery_GrillsDry, Pole.Positive),

            (KeyCode.Tilde, RewiredActions.Cargo_Weight0, Pole.Positive), (KeyCode.LeftParen, RewiredActions.Cargo_Weight25, Pole.Positive),
            (KeyCode.RightParen, RewiredActions.Cargo_Weight50, Pole.Positive), (KeyCode.Underscore, RewiredActions.Cargo_Weight75, Pole.Positive),
            (KeyCode.Plus, RewiredActions.Cargo_Weight100, Pole.Positive),
            (KeyCode.F14, RewiredActions.Cargo_DecreaseWeight, Pole.Positive), (KeyCode.F15, RewiredActions.Cargo_IncreaseWeight, Pole.Positive),
            (KeyCode.LeftCurlyBracket, RewiredActions.Cargo_LoadLongitudinalFront, Pole.Positive),
            (KeyCode.Pipe, RewiredActions.Cargo_LoadLongitudinalCenter, Pole.Positive),
            (KeyCode.RightCurlyBracket, RewiredActions.Cargo_LoadLongitudinalBack, Pole.Positive),
            (KeyCode.Less, RewiredActions.Cargo_LoadLateralLeft, Pole.Positive), (KeyCode.Question, RewiredActions.Cargo_LoadLateralCenter, Pole.Positive),
            (KeyCode.Greater, RewiredActions.Cargo_LoadLateralRight, Pole.Positive),
            (KeyCode.Numlock, RewiredActions.Cargo_LoadVerticalUp, Pole.Positive), (KeyCode.KeypadEquals, RewiredActions.Cargo_LoadVerticalCenter, Pole.Positive),
            (KeyCode.Clear, RewiredActions.Cargo_LoadVerticalDown, Pole.Positive),
            (KeyCode.AltGr, RewiredActions.Cargo_LowViscosity, Pole.Positive), (KeyCode.Menu, RewiredActions.Cargo_MidViscosity, Pole.Positive),
            (KeyCode.RightControl, RewiredActions.Cargo_HighViscosity, Pole.Positive),
            (KeyCode.Help, RewiredActions.Debug_ShowDynamicsInfo, Pole.Positive), (KeyCode.SysReq, RewiredActions.Debug_AWSCameraConfigurator, Pole.Positive),
            (KeyCode.LeftWindows, RewiredActions.Debug_MonitorSettings, Pole.Positive), (KeyCode.Break, RewiredActions.Debug_ProfilingWindow, Pole.Positive),

            (KeyCode.M, RewiredActions.Vehicle_ChangeRearview, Pole.Positive),
            (KeyCode.RightArrow, RewiredActions.Rearviews_HorizontalAdjustment, Pole.Positive),
            (KeyCode.LeftArrow, RewiredActions.Rearviews_HorizontalAdjustment, Pole.Negative),
            (KeyCode.UpArrow, RewiredActions.Rearviews_VerticalAdjustment, Pole.Positive),
            (KeyCode.DownArrow, RewiredActions.Rearviews_VerticalAdjustment, Pole.Negative),
        };

        /// <summary>The keyboard map of the "Camera" category: the views and the driver's head.</summary>
        private static readonly (KeyCode key, int action, Pole pole)[] CameraKeys =
        {
            (KeyCode.C, RewiredActions.Camera_Driving, Pole.Positive), (KeyCode.Tab, RewiredActions.Camera_External, Pole.Positive),
            (KeyCode.UpArrow, RewiredActions.Camera_HeadUp, Pole.Positive), (KeyCode.DownArrow, RewiredActions.Camera_HeadDown, Pole.Positive),
            (KeyCode.LeftArrow, RewiredActions.Camera_HeadLeft, Pole.Positive), (KeyCode.RightArrow, RewiredActions.Camera_HeadRight, Pole.Positive),
            (KeyCode.Print, RewiredActions.Camera_Traffic, Pole.Positive), (KeyCode.ScrollLock, RewiredActions.Camera_Scene, Pole.Positive),
            (KeyCode.Pause, RewiredActions.Camera_Cinematic, Pole.Positive),
            (KeyCode.Exclaim, RewiredActions.Camera_ExternalCam1, Pole.Positive), (KeyCode.At, RewiredActions.Camera_ExternalCam2, Pole.Positive),
            (KeyCode.Hash, RewiredActions.Camera_ExternalCam3, Pole.Positive), (KeyCode.Dollar, RewiredActions.Camera_ExternalCam4, Pole.Positive),
            (KeyCode.Percent, RewiredActions.Camera_ExternalCam5, Pole.Positive), (KeyCode.Caret, RewiredActions.Camera_ExternalCam6, Pole.Positive),
            (KeyCode.Ampersand, RewiredActions.Camera_ExternalCam7, Pole.Positive), (KeyCode.Asterisk, RewiredActions.Camera_ExternalCam8, Pole.Positive),
        };

        /// <summary>
        /// The Training Manager editor's camera (Fly2DCameraAction, Fly3DCameraAction), in the "Default" keyboard map: moves
        /// forward and back (in 2D: north and south) and sideways, looks up and down and turns (3D), faster with shift.
        /// </summary>
        private static readonly (KeyCode key, int action, Pole pole)[] EditorCameraKeys =
        {
            (KeyCode.W, RewiredActions.TrainingManager_Acel, Pole.Positive), (KeyCode.S, RewiredActions.TrainingManager_Acel, Pole.Negative),
            (KeyCode.UpArrow, RewiredActions.TrainingManager_Acel, Pole.Positive), (KeyCode.DownArrow, RewiredActions.TrainingManager_Acel, Pole.Negative),
            (KeyCode.D, RewiredActions.TrainingManager_Strafe, Pole.Positive), (KeyCode.A, RewiredActions.TrainingManager_Strafe, Pole.Negative),
            (KeyCode.RightArrow, RewiredActions.TrainingManager_Strafe, Pole.Positive), (KeyCode.LeftArrow, RewiredActions.TrainingManager_Strafe, Pole.Negative),
            (KeyCode.F, RewiredActions.TrainingManager_RotatePitch, Pole.Positive), (KeyCode.R, RewiredActions.TrainingManager_RotatePitch, Pole.Negative),
            (KeyCode.E, RewiredActions.TrainingManager_RotateYaw, Pole.Positive), (KeyCode.Q, RewiredActions.TrainingManager_RotateYaw, Pole.Negative),
            (KeyCode.LeftShift, RewiredActions.TrainingManager_FastMovement, Pole.Positive),
        };

        /// <summary>
        /// The cockpit board of the truck (generic road vehicle) simulator, SimesTruckBabelControllerForRewired: its
        /// element names and the actions they press.
        /// </summary>
        private static readonly Dictionary<string, int> BabelButtons = new Dictionary<string, int>
        {
            { "LeftBlinker", RewiredActions.Lights_Turn_Left_Signal }, { "RightBlinker", RewiredActions.Lights_Turn_Right_Signal },
            { "DPadDown", RewiredActions.Menu_Menu_Down }, { "DPadUp", RewiredActions.Menu_Menu_Up }, { "DPadRight", RewiredActions.Menu_Menu_Right },
            { "DPadLeft", RewiredActions.Menu_Menu_Left }, { "DPadCenter", RewiredActions.Menu_Menu_Accept }, { "Claxon", RewiredActions.Vehicle_Horn },
            { "PositionLights", RewiredActions.Lights_Sidelight }, { "BeamLights", RewiredActions.Lights_Dipped_Beam_Headlights },
            { "FullBeamLights", RewiredActions.Lights_Full_Beam_Headlights }, { "LightsBurst", RewiredActions.Lights_LightsBurst },
            { "Escape", RewiredActions.Exercise_EscapePressed }, { "FrontFogLights", RewiredActions.Lights_Front_Fog_Lamps },
            { "BackFogLights", RewiredActions.Lights_Rear_Fog_Lamps }, { "Wiper1", RewiredActions.Vehicle_WiperSlow },
            { "Wiper2", RewiredActions.Vehicle_WiperMid }, { "Wiper3", RewiredActions.Vehicle_WiperFast }, { "Water", -1 },
            { "Key1", RewiredActions.Vehicle_Key1 }, { "Key2", RewiredActions.Vehicle_Key2 }, { "Warning", RewiredActions.Lights_Emergency_Lights },
            { "HandBrake", RewiredActions.Vehicle_Handbrake }, { "Belt", RewiredActions.Vehicle_Belt },
            { "DifferentialLock", RewiredActions.Special_Systems_DifferentialLock }, { "ASR", RewiredActions.Special_Systems_ASR },
            { "ABS", RewiredActions.Special_Systems_ABS }, { "OpenDoor1", RewiredActions.Special_Systems_MainDoor },
            { "OpenDoor2", RewiredActions.Special_Systems_SecondaryDoors },
            { "Retarder1", RewiredActions.Vehicle_Retarder1 }, { "Retarder2", RewiredActions.Vehicle_Retarder2 }, { "Retarder3", RewiredActions.Vehicle_Retarder3 },
            { "Retarder4", RewiredActions.Vehicle_Retarder4 }, { "Retarder5", RewiredActions.Vehicle_Retarder5 },
            { "SplitterUp", RewiredActions.Gearbox_SplitterUp }, { "SplitterDown", RewiredActions.Gearbox_SplitterDown },
            { "GearR1", RewiredActions.Gearbox_GearR1 }, { "GearN", RewiredActions.Gearbox_GearN }, { "Gear1", RewiredActions.Gearbox_Gear1 },
            { "Gear2", RewiredActions.Gearbox_Gear2 }, { "Gear3", RewiredActions.Gearbox_Gear3 }, { "Gear4", RewiredActions.Gearbox_Gear4 },
            { "Gear5", RewiredActions.Gearbox_Gear5 }, { "Gear6", RewiredActions.Gearbox_Gear6 }, { "Gear7", RewiredActions.Gearbox_Gear7 },
            { "Gear8", RewiredActions.Gearbox_Gear8 }, { "FullGearUp", RewiredActions.Gearbox_FullGearUp },
            { "FullGearDown", RewiredActions.Gearbox_FullGearDown }, { "MidGearUp", RewiredActions.Gearbox_MidGearUp },
            { "MidGearDown", RewiredActions.Gearbox_MidGearDown }, { "SecuencialGearN", RewiredActions.Gearbox_SecuencialGearN },
            { "AutomaticModeUp", RewiredActions.Gearbox_AutomaticModeUp }, { "AutomaticModeDown", RewiredActions.Gearbox_AutomaticModeDown },
        };

        private static readonly Dictionary<string, int> BabelAxes = new Dictionary<string, int>
        {
            { "Throttle", RewiredActions.Vehicle_Throttle }, { "Clutch", RewiredActions.Vehicle_Clutch }, { "Brake", RewiredActions.Vehicle_Brake },
            { "TrailerBrake", RewiredActions.Trailer_TrailerBrake }, { "Wheel", RewiredActions.Vehicle_Wheel },
        };

        /// <summary>The elements that LiftSimBabelControllerForRewired and MaqSimBabelControllerForRewired set (buttons, then axes).</summary>
        private static readonly string[][] BabelLift =
        {
            new[] { "LeftBlinker", "RightBlinker", "DPadDown", "DPadUp", "DPadRight", "DPadLeft", "DPadCenter", "Claxon", "PositionLights", "BeamLights",
                    "FullBeamLights", "Belt", "TurtleMode", "Escape", "Key1", "Key2", "WaBrake", "RotaryLights", "AccesorieControl1", "AutomaticModeUp",
                    "AutomaticModeDown", "GearN" },
            new[] { "Throttle", "Brake", "Clutch", "Lift", "Tilt", "SideShift", "ForwardShift", "Wheel" },
        };

        private static readonly string[][] BabelMaqSim =
        {
            new[] { "LeftBlinker", "RightBlinker", "DPadDown", "DPadUp", "DPadRight", "DPadLeft", "DPadCenter", "Claxon", "PositionLights", "BeamLights",
                    "FullBeamLights", "LightsBurst", "Escape", "Warning", "Wiper1", "Wiper2", "Wiper3", "Key1", "Key2", "HandBrake", "Belt", "Reverse",
                    "Neutral", "Drive", "RabbitMode", "TurtleMode", "BucketLocked", "HeavyLoadMode", "EcoMode", "PowerMode", "HighPowerMode",
                    "BoomPrority", "SwingPriority", "EqualPriority", "AguilonMode", "IdleMode", "RotatingLight", "DumpDown", "DumpUp", "FloatingDump",
                    "FixedDump", "LoadBrake", "ParkingBrake", "SpeedLimitDisabler", "DriveLights", "WorkAndDriveLights", "CruiseMode", "RetarderMode",
                    "GrillsDry", "SetSpeed&SpeedDown", "SpeedUp", "BlockSticks" },
            new[] { "Throttle", "RetarderPedal", "Brake", "TracksRight", "TracksLeft", "LeftJoyStickX", "LeftJoyStickY", "RightJoyStickX",
                    "RightJoyStickY", "RpmHandler", "Wheel" },
        };

        /// <summary>Builds the "Rewired Input Manager" GameObject with its data; it initializes Rewired as it wakes.</summary>
        public static void Build()
        {
            var manager = new GameObject("Rewired Input Manager");
            manager.SetActive(false);
            var data = manager.AddComponent<InputManager>().userData;
            var actions = AddActions(data);
            data.AddMapCategory(CameraCategory);
            var player = data.AddPlayer(0, PlayerName);

            // The on-screen buttons and sliders (OnGUIControllerForRewired sets an element named after its action).
            var onGui = data.AddCustomController("OnGUI");
            var onGuiMap = player.AssignCustomController(onGui).AddCustomControllerMap(onGui);
            foreach (var action in actions)
            {
                if (action.type == InputActionType.Axis)
                {
                    onGui.AddAxis(action.name);
                }
                else
                {
                    onGui.AddButton(action.name);
                }

                onGuiMap.Map(action.id, action.name);
            }

            // The instructor station (Net) and code (FalseEvents) press any action for a frame, by its action id.
            foreach (var tag in new[] { "Net", "FalseEvents" })
            {
                var controller = data.AddCustomController(tag);
                var map = player.AssignCustomController(controller).AddCustomControllerMap(controller);
                foreach (var action in actions)
                {
                    controller.AddButton(action.name);
                    map.Map(action.id, action.name);
                }
            }

            // The cockpit boards. There is no board on this machine: its map starts disabled, since the board's
            // active-low signals (gear lever released = gear up, neutral...) read as held when nothing answers.
            var babel = data.AddCustomController("Babel");
            var babelMap = player.AssignCustomController(babel).AddCustomControllerMap(babel, false);
            foreach (var element in BabelButtons)
            {
                babel.AddButton(element.Key);
                if (element.Value >= 0)
                {
                    babelMap.Map(element.Value, element.Key);
                }
            }

            foreach (var element in BabelAxes)
            {
                babel.AddAxis(element.Key);
                babelMap.Map(element.Value, element.Key);
            }

            AddBoard(data, player, "BabelLift", BabelLift);
            AddBoard(data, player, "BabelMaqSim", BabelMaqSim);

            var keyboard = player.AddKeyboardMap();
            foreach (var (key, action, pole) in DrivingKeys)
            {
                keyboard.MapKey(action, key, pole);
            }

            foreach (var (key, action, pole) in EditorCameraKeys)
            {
                keyboard.MapKey(action, key, pole);
            }

            var camera = player.AddKeyboardMap(true, CameraCategory);
            foreach (var (key, action, pole) in CameraKeys)
            {
                camera.MapKey(action, key, pole);
            }

            // The mouse clicks on the map of the Training Manager's editor, and its camera's drags: the middle button held, the
            // pointer's moves pan the 2D camera and turn the 3D one.
            player.AddMouseMap().Map(RewiredActions.TrainingManager_LeftClick, "Left Mouse Button").Map(RewiredActions.TrainingManager_RightClick, "Right Mouse Button")
                .Map(RewiredActions.TrainingManager_CenterClick, "Middle Mouse Button").Map(RewiredActions.TrainingManager_PanHorizontal, "Mouse Horizontal")
                .Map(RewiredActions.TrainingManager_PanVertical, "Mouse Vertical");

            manager.SetActive(true);
        }

        /// <summary>
        /// One action per constant of RewiredActions: its name is the constant's after the category prefix, its
        /// descriptive name the exported friendly name.
        /// </summary>
        private static List<InputAction> AddActions(UserData data)
        {
            var actions = new List<InputAction>();
            foreach (var field in typeof(RewiredActions).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral))
            {
                var info = field.GetCustomAttribute<ActionIdFieldInfoAttribute>();
                int id = (int)field.GetRawConstantValue();
                string prefix = info.categoryName.Replace(' ', '_') + "_";
                string name = field.Name.StartsWith(prefix) ? field.Name.Substring(prefix.Length) : field.Name.Substring(field.Name.IndexOf('_') + 1);
                actions.Add(data.AddAction(id, name, Axes.Contains(id) ? InputActionType.Axis : InputActionType.Button, info.friendlyName));
            }

            return actions;
        }

        private static void AddBoard(UserData data, PlayerData player, string tag, string[][] elements)
        {
            var board = data.AddCustomController(tag);
            foreach (var button in elements[0])
            {
                board.AddButton(button);
            }

            foreach (var axis in elements[1])
            {
                board.AddAxis(axis);
            }

            player.AssignCustomController(board);
        }
    }
}
