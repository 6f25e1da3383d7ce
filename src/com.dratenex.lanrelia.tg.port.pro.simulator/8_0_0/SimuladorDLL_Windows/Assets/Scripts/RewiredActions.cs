/*
 * Assigns each Rewired input action a named integer id through public constants. Each constant
 * carries a Rewired ActionIdFieldInfo attribute that records a category string and a friendly name
 * alongside the id. Rewired looks actions up by integer id against the actions defined in its
 * input configuration, so a constant is only useful while its value matches the id that
 * configuration gives the action. The class holds no state and has no methods, so there is no call
 * order to respect. Ids are neither contiguous nor sorted by category, and file order is not id
 * order.
 */
using System;
using Rewired;
using Rewired.Dev;

/// <summary>
/// Being static, the class cannot be instantiated and only groups the constants. Every member is a
/// C# const, so the compiler copies its value into each place that uses it, including other
/// assemblies. If a value changes, every assembly that reads it must be rebuilt, or it keeps the
/// old id. Because the values are compile-time constants, they can also be used as switch case
/// labels.
/// </summary>
public static class RewiredActions {
    /// <summary>
    /// The six Menu ids are 1, 2, 15, 16, 17 and 45. They do not form a range, so menu handling
    /// cannot loop over a span of ids and must name each constant.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Up")]
    public const int Menu_Menu_Up = 1;

    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Down")]
    public const int Menu_Menu_Down = 2;

    /// <summary>
    /// Left and Right (15, 16) are adjacent, but they are not offset from Up and Down (1, 2) by any
    /// fixed step. For example, Menu_Menu_Up + 2 gives 3, which is MiniGame_Inflate_Wheel, not a
    /// menu action.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Left")]
    public const int Menu_Menu_Left = 15;

    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Right")]
    public const int Menu_Menu_Right = 16;

    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Previous Menu")]
    public const int Menu_Previous_Menu = 17;

    /// <summary>
    /// Accept is 45, which falls between Breakdown_Wheel_Misalignment (44) and Gearbox_FullGearUp
    /// (46). The id gives no hint of its category, and only the attribute records it.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Menu", friendlyName = "Menu Accept")]
    public const int Menu_Menu_Accept = 45;

    /// <summary>
    /// Brake has id 0, so 0 is a real action here and cannot serve as a "no action" marker. An int
    /// field left at its default value of 0 therefore reads as Vehicle_Brake rather than as unset.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Brake")]
    public const int Vehicle_Brake = 0;

    /// <summary>
    /// Throttle 26, Clutch 27, Wheel 28 and Handbrake 29 are consecutive. Brake (0) is not part of
    /// that run, so pedal handling cannot treat the pedals as one contiguous block.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Throttle")]
    public const int Vehicle_Throttle = 26;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Clutch")]
    public const int Vehicle_Clutch = 27;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Wheel")]
    public const int Vehicle_Wheel = 28;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Handbrake")]
    public const int Vehicle_Handbrake = 29;

    /// <summary>
    /// Key1 (30) and Key2 (31) are separate actions from Vehicle_Key (330) further down. All three
    /// ids are distinct, so each needs its own binding.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key1")]
    public const int Vehicle_Key1 = 30;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key2")]
    public const int Vehicle_Key2 = 31;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Belt")]
    public const int Vehicle_Belt = 32;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Horn")]
    public const int Vehicle_Horn = 33;

    /// <summary>
    /// The wiper speeds run 34, 35 and 36 in the order Slow, Mid, Fast. Within this block, the id
    /// rises with the speed named.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperSlow")]
    public const int Vehicle_WiperSlow = 34;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperMid")]
    public const int Vehicle_WiperMid = 35;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WiperFast")]
    public const int Vehicle_WiperFast = 36;

    /// <summary>
    /// The Vehicle rearview actions are split across two runs: ChangeRearview 68 and RearviewUp 69,
    /// then RearviewDown 80, RearviewLeft 81 and RearviewRight 82. They are also distinct from the
    /// Rearviews category ids 244 to 246.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "ChangeRearview")]
    public const int Vehicle_ChangeRearview = 68;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewUp")]
    public const int Vehicle_RearviewUp = 69;

    /// <summary>
    /// The retarder position ids are not in position order: Retarder0 = 74, Retarder4 = 75,
    /// Retarder5 = 76, Retarder3 = 77, Retarder2 = 78 and Retarder1 = 79. Computing
    /// Vehicle_Retarder0 + 1 gives 75, which is Retarder4, so mapping a position number to an id
    /// needs an explicit table.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder0")]
    public const int Vehicle_Retarder0 = 74;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder4")]
    public const int Vehicle_Retarder4 = 75;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder5")]
    public const int Vehicle_Retarder5 = 76;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder3")]
    public const int Vehicle_Retarder3 = 77;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder2")]
    public const int Vehicle_Retarder2 = 78;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Retarder1")]
    public const int Vehicle_Retarder1 = 79;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewDown")]
    public const int Vehicle_RearviewDown = 80;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewLeft")]
    public const int Vehicle_RearviewLeft = 81;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "RearviewRight")]
    public const int Vehicle_RearviewRight = 82;

    /// <summary>
    /// The field is named RetarderNext, while its friendly name reads "Increase Retarder Position";
    /// RetarderPrevious at 111 pairs with "Decrease". A text search therefore has to try both
    /// wordings.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Increase Retarder Position")]
    public const int Vehicle_RetarderNext = 110;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Decrease Retarder Position")]
    public const int Vehicle_RetarderPrevious = 111;

    /// <summary>
    /// Vehicle_Key at 330 is its own action, with an id unrelated to Vehicle_Key1 (30) and
    /// Vehicle_Key2 (31).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "Key")]
    public const int Vehicle_Key = 330;

    /// <summary>
    /// These four wind ids (331 to 334) are named by side relative to the vehicle: Left, Right,
    /// Back and Front. They are separate from the compass-named Environment wind ids 359 to 362.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetLeftSideWind")]
    public const int Vehicle_SetLeftSideWind = 331;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetRightSideWind")]
    public const int Vehicle_SetRightSideWind = 332;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetBackWind")]
    public const int Vehicle_SetBackWind = 333;

    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "SetFrontWind")]
    public const int Vehicle_SetFrontWind = 334;

    /// <summary>
    /// DeadMan is 391 and WheelMode is 392. WheelMode's friendly name carries a parenthetical
    /// qualifier, which is kept verbatim in the attribute.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "DeadMan")]
    public const int Vehicle_DeadMan = 391;

    /// <summary>
    /// The parentheses in the friendly name are part of the attribute string only. The field name
    /// is just Vehicle_WheelMode.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle", friendlyName = "WheelMode (Lateral Forklift)")]
    public const int Vehicle_WheelMode = 392;

    /// <summary>
    /// The Motorcycle ids 230 to 235 are consecutive. FallOff and GetUp jump to 242 and 243 because
    /// 236 to 241 belong to SnowPlow blade actions, so the Motorcycle category does not occupy one
    /// range.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "Lean")]
    public const int Motorcycle_Lean = 230;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "FrontBrake")]
    public const int Motorcycle_FrontBrake = 231;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "RearBrake")]
    public const int Motorcycle_RearBrake = 232;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "KillSwitch")]
    public const int Motorcycle_KillSwitch = 233;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "KickStand")]
    public const int Motorcycle_KickStand = 234;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "Maneuver")]
    public const int Motorcycle_Maneuver = 235;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "FallOff")]
    public const int Motorcycle_FallOff = 242;

    [ActionIdFieldInfo(categoryName = "Motorcycle", friendlyName = "GetUp")]
    public const int Motorcycle_GetUp = 243;

    /// <summary>
    /// The sequential-shift ids interleave up and down: FullGearUp 46, SecuencialGearN 47,
    /// MidGearUp 48, FullGearDown 49 and MidGearDown 50. Up and down are therefore not paired by a
    /// fixed offset.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "FullGearUp")]
    public const int Gearbox_FullGearUp = 46;

    /// <summary>
    /// The field is named SecuencialGearN, but its friendly name describes a lever's right button.
    /// Lookups should go by the field or the id, not by matching the two texts.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Secuencial lever right button")]
    public const int Gearbox_SecuencialGearN = 47;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "MidGearUp")]
    public const int Gearbox_MidGearUp = 48;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "FullGearDown")]
    public const int Gearbox_FullGearDown = 49;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "MidGearDown")]
    public const int Gearbox_MidGearDown = 50;

    /// <summary>
    /// SplitterUp and SplitterDown (51, 52) have friendly names that describe a front lever on the
    /// gear stick. The name "Splitter" appears only in the field names.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear Stick front lever Up")]
    public const int Gearbox_SplitterUp = 51;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear Stick front lever Down")]
    public const int Gearbox_SplitterDown = 52;

    /// <summary>
    /// The explicit gear run begins with GearR1 53 and GearN 54, followed by Gear1 at 55. These are
    /// distinct from Gearbox_Reverse (91) and Gearbox_Neutral (92).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearR1")]
    public const int Gearbox_GearR1 = 53;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearN")]
    public const int Gearbox_GearN = 54;

    /// <summary>
    /// The gear ids are not ordered by gear number: Gear1 55, Gear2 56, Gear3 57, Gear5 58, Gear6
    /// 59, Gear7 60, Gear8 61 and Gear4 62. Gearbox_Gear1 + 3 gives 58, which is Gear5 rather than
    /// Gear4, so converting a gear number to an id needs a lookup table.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear1")]
    public const int Gearbox_Gear1 = 55;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear2")]
    public const int Gearbox_Gear2 = 56;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear3")]
    public const int Gearbox_Gear3 = 57;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear5")]
    public const int Gearbox_Gear5 = 58;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear6")]
    public const int Gearbox_Gear6 = 59;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear7")]
    public const int Gearbox_Gear7 = 60;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear8")]
    public const int Gearbox_Gear8 = 61;

    /// <summary>
    /// Gear4 sits at 62, after Gear8 (61), which breaks the run that an offset from Gear1 would
    /// assume.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear4")]
    public const int Gearbox_Gear4 = 62;

    /// <summary>
    /// The field is named Gearbox_Parking, but its friendly name is "Automatic". The automatic
    /// selector ids run Parking 90, Reverse 91, Neutral 92 and Drive 93.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Automatic")]
    public const int Gearbox_Parking = 90;

    /// <summary>
    /// Reverse (91) and Neutral (92) are separate actions from the manual GearR1 (53) and GearN
    /// (54). Code that treats them as the same selection has to check both ids.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Reverse")]
    public const int Gearbox_Reverse = 91;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Neutral")]
    public const int Gearbox_Neutral = 92;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Drive")]
    public const int Gearbox_Drive = 93;

    /// <summary>
    /// AutomaticModeUp and AutomaticModeDown are 94 and 95, so this up/down pair is adjacent.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "AutomaticModeUp")]
    public const int Gearbox_AutomaticModeUp = 94;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "AutomaticModeDown")]
    public const int Gearbox_AutomaticModeDown = 95;

    /// <summary>
    /// GearShiftUp and GearShiftDown are 222 and 223, far from the other gearbox ids.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearShiftUp")]
    public const int Gearbox_GearShiftUp = 222;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "GearShiftDown")]
    public const int Gearbox_GearShiftDown = 223;

    /// <summary>
    /// Per its friendly name, this action chooses whether a shift acts on a gear or on a mode. Its
    /// id, 329, is unrelated to the shift ids it qualifies.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Select if a shift is a gear shift or mode shift")]
    public const int Gearbox_ModeOrGearShiftModifier = 329;

    /// <summary>
    /// The higher gears are not in number order either: Gear9 335, Gear11 336 through Gear16 341,
    /// then Gear10 342. Gearbox_Gear9 + 1 gives 336, which is Gear11.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear9")]
    public const int Gearbox_Gear9 = 335;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear11")]
    public const int Gearbox_Gear11 = 336;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear12")]
    public const int Gearbox_Gear12 = 337;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear13")]
    public const int Gearbox_Gear13 = 338;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear14")]
    public const int Gearbox_Gear14 = 339;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear15")]
    public const int Gearbox_Gear15 = 340;

    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear16")]
    public const int Gearbox_Gear16 = 341;

    /// <summary>
    /// Gear10 is the last of this run at 342, directly followed by Camera_ExternalCam1 at 343.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Gearbox actions", friendlyName = "Gear10")]
    public const int Gearbox_Gear10 = 342;

    /// <summary>
    /// The multifunction lever ids 214 to 217 cover Front, Back, Up and Button. No Down action
    /// appears among them.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Front")]
    public const int Multifunction_Lever_Lever_Front = 214;

    [ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Back")]
    public const int Multifunction_Lever_Lever_Back = 215;

    [ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Up")]
    public const int Multifunction_Lever_Lever_Up = 216;

    [ActionIdFieldInfo(categoryName = "Multifunction Lever", friendlyName = "Lever Button")]
    public const int Multifunction_Lever_Lever_Button = 217;

    /// <summary>
    /// The MiniGame actions take ids 3 and 4, next to the Menu ids 1 and 2 in number but in another
    /// category.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "MiniGame", friendlyName = "Inflate Wheel")]
    public const int MiniGame_Inflate_Wheel = 3;

    [ActionIdFieldInfo(categoryName = "MiniGame", friendlyName = "Deflate Wheel")]
    public const int MiniGame_Deflate_Wheel = 4;

    /// <summary>
    /// Camera_FOV's friendly name is "Action0". Camera_Driving, Camera_External, Camera_Traffic,
    /// Camera_Scene, Camera_Cinematic, Debug_ShowDynamicsInfo, Debug_ForceFeedbackTool and
    /// Debug_MonitorSettings carry the same friendly name. The friendly name therefore does not
    /// identify a single action, and only the field name or id does.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_FOV = 5;

    /// <summary>
    /// The head rotation ids 70 to 73 run Up, Down, Left, Right, in the same order as the field
    /// names.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera up")]
    public const int Camera_HeadUp = 70;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera down")]
    public const int Camera_HeadDown = 71;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera left")]
    public const int Camera_HeadLeft = 72;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Rotate camera right")]
    public const int Camera_HeadRight = 73;

    /// <summary>
    /// The camera view selection ids 83 to 87 are consecutive: Driving, External, Traffic, Scene
    /// and Cinematic. All five share the friendly name "Action0".
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_Driving = 83;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_External = 84;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_Traffic = 85;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_Scene = 86;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Action0")]
    public const int Camera_Cinematic = 87;

    /// <summary>
    /// The PO camera ids are 112 for the mode, 113 for the next camera and 114 for the previous
    /// one.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "POCameraMode")]
    public const int Camera_POCameraMode = 112;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "PONextControlledCamera")]
    public const int Camera_PONextControlledCamera = 113;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "POPreviousControlledCamera")]
    public const int Camera_POPreviousControlledCamera = 114;

    /// <summary>
    /// PitchCamera 115, YawCamera 116, StrafeMode 117 and AcelMode 118 resemble the TrainingManager
    /// ids RotatePitch 286, RotateYaw 287, Strafe 284 and Acel 285. They are nonetheless distinct
    /// actions with their own ids.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "PitchCamera")]
    public const int Camera_PitchCamera = 115;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "YawCamera")]
    public const int Camera_YawCamera = 116;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "StrafeMode")]
    public const int Camera_StrafeMode = 117;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "AcelMode")]
    public const int Camera_AcelMode = 118;

    /// <summary>
    /// ActivateCamera is 199, between Breakdown_FixAll (198) and Traffic_Twister (200).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "ActivateCamera")]
    public const int Camera_ActivateCamera = 199;

    /// <summary>
    /// Minimap 208, MinimapZoomIn 209 and MinimapZoomOut 210 are consecutive, followed by
    /// CameraDistance at 211.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "Minimap")]
    public const int Camera_Minimap = 208;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "MinimapZoomIn")]
    public const int Camera_MinimapZoomIn = 209;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "MinimapZoomOut")]
    public const int Camera_MinimapZoomOut = 210;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "CameraDistance")]
    public const int Camera_CameraDistance = 211;

    /// <summary>
    /// The external camera ids are out of camera-number order: cam1 343, cam4 344, cam5 345, cam6
    /// 346, cam7 347, cam8 348, cam3 349 and cam2 350. Camera_ExternalCam1 + 1 gives 344, which is
    /// camera 4.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 1")]
    public const int Camera_ExternalCam1 = 343;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 4")]
    public const int Camera_ExternalCam4 = 344;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 5")]
    public const int Camera_ExternalCam5 = 345;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 6")]
    public const int Camera_ExternalCam6 = 346;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 7")]
    public const int Camera_ExternalCam7 = 347;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 8")]
    public const int Camera_ExternalCam8 = 348;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 3")]
    public const int Camera_ExternalCam3 = 349;

    [ActionIdFieldInfo(categoryName = "Camera", friendlyName = "External camera 2")]
    public const int Camera_ExternalCam2 = 350;

    /// <summary>
    /// The Debug ids are scattered between 6 and 358, so debug handling cannot test membership with
    /// a single range check.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Change Exercise")]
    public const int Debug_Change_Exercise = 6;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "EnvironmentTool")]
    public const int Debug_EnvironmentTool = 88;

    /// <summary>
    /// Like several Camera ids, ShowDynamicsInfo (89) has the friendly name "Action0".
    /// ForceFeedbackTool (98) and MonitorSettings (151) share it too.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
    public const int Debug_ShowDynamicsInfo = 89;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "CameraTool")]
    public const int Debug_CameraTool = 96;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
    public const int Debug_ForceFeedbackTool = 98;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "IterateEnvironment")]
    public const int Debug_IterateEnvironment = 99;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "VehicleLightsTool")]
    public const int Debug_VehicleLightsTool = 100;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "VehicleRainTool")]
    public const int Debug_VehicleRainTool = 102;

    /// <summary>
    /// The three debug window ids 103, 104 and 105 are consecutive: Input, Perception and Network
    /// Message.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Input Debug Window")]
    public const int Debug_InputDebug = 103;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Perception Debug Window")]
    public const int Debug_PerceptionDebug = 104;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Show Network Message Debug Window")]
    public const int Debug_NetworkMessageDebug = 105;

    /// <summary>
    /// The field name says NextSpawnPoint, while the friendly name says "Change Spawn Point".
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Change Spawn Point")]
    public const int Debug_NextSpawnPoint = 109;

    /// <summary>
    /// The student spawn ids are not in slot order: On1 139, On4 140, On5 141, On6 142, On7 143,
    /// On8 144, then On3 152 and On2 153. Debug_SpawnStudentOn1 + 1 gives 140, which is slot 4.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn1")]
    public const int Debug_SpawnStudentOn1 = 139;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn4")]
    public const int Debug_SpawnStudentOn4 = 140;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn5")]
    public const int Debug_SpawnStudentOn5 = 141;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn6")]
    public const int Debug_SpawnStudentOn6 = 142;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn7")]
    public const int Debug_SpawnStudentOn7 = 143;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn8")]
    public const int Debug_SpawnStudentOn8 = 144;

    /// <summary>
    /// The SpawnPIOn ids 145 to 148 do follow slot order 1 to 4, unlike the student spawn ids.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn1")]
    public const int Debug_SpawnPIOn1 = 145;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn2")]
    public const int Debug_SpawnPIOn2 = 146;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn3")]
    public const int Debug_SpawnPIOn3 = 147;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnPIOn4")]
    public const int Debug_SpawnPIOn4 = 148;

    /// <summary>
    /// SpawnInFrontStudent is 149 and SpawnBehindStudent is 150.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnInFrontStudent")]
    public const int Debug_SpawnInFrontStudent = 149;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnBehindStudent")]
    public const int Debug_SpawnBehindStudent = 150;

    /// <summary>
    /// MonitorSettings (151) carries the shared friendly name "Action0".
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Action0")]
    public const int Debug_MonitorSettings = 151;

    /// <summary>
    /// StudentOn3 (152) and StudentOn2 (153) come after the PI and in-front/behind spawns, which
    /// breaks the student sequence.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn3")]
    public const int Debug_SpawnStudentOn3 = 152;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "SpawnStudentOn2")]
    public const int Debug_SpawnStudentOn2 = 153;

    /// <summary>
    /// AWSCameraConfigurator 218, ProfilingWindow 219, WindDebug 220 and LeanDebug 221 are
    /// consecutive. They sit between the multifunction lever ids and GearShiftUp.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "AWSCameraConfigurator")]
    public const int Debug_AWSCameraConfigurator = 218;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Profiling Window")]
    public const int Debug_ProfilingWindow = 219;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Wind Debug")]
    public const int Debug_WindDebug = 220;

    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Lean Debug")]
    public const int Debug_LeanDebug = 221;

    /// <summary>
    /// Control_Mode is 358, directly after Traffic_Train at 357.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Debug", friendlyName = "Control Mode")]
    public const int Debug_Control_Mode = 358;

    /// <summary>
    /// The basic light ids 7 to 14 are consecutive: Emergency, Sidelight, Dipped Beam, Full Beam,
    /// Left Signal, Right Signal, Front Fog and Rear Fog.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Emergency Lights")]
    public const int Lights_Emergency_Lights = 7;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Sidelight")]
    public const int Lights_Sidelight = 8;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Dipped Beam Headlights")]
    public const int Lights_Dipped_Beam_Headlights = 9;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Full Beam Headlights")]
    public const int Lights_Full_Beam_Headlights = 10;

    /// <summary>
    /// Left and right turn signals are 11 and 12, separate from Emergency Lights at 7.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Turn Left Signal")]
    public const int Lights_Turn_Left_Signal = 11;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Turn Right Signal")]
    public const int Lights_Turn_Right_Signal = 12;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Front Fog Lamps")]
    public const int Lights_Front_Fog_Lamps = 13;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Rear Fog Lamps")]
    public const int Lights_Rear_Fog_Lamps = 14;

    /// <summary>
    /// NextLight and PreviousLight are 120 and 121. Their friendly names describe stepping through
    /// sequential lights.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Next secuencial light")]
    public const int Lights_NextLight = 120;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Previous secuencial light")]
    public const int Lights_PreviousLight = 121;

    /// <summary>
    /// Snowplow Rotary Lights (248) is filed under Lights, while SnowPlow_Snowplow_Emergency_Lights
    /// (247) is under SnowPlow. Lights_RotaryLights (385) is yet another id.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Snowplow Rotary Lights")]
    public const int Lights_Snowplow_Rotary_Lights = 248;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Rotary Lights")]
    public const int Lights_RotaryLights = 385;

    /// <summary>
    /// LightsBurst is 267 but is listed after RotaryLights at 385. File order gives no clue to id
    /// order.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "Lights Burst")]
    public const int Lights_LightsBurst = 267;

    /// <summary>
    /// FrontWorkLights 386 and BackWorkLights 387 are distinct from Machinery_WorkLights at 274.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "FrontWorkLights")]
    public const int Lights_FrontWorkLights = 386;

    [ActionIdFieldInfo(categoryName = "Lights", friendlyName = "BackWorkLights")]
    public const int Lights_BackWorkLights = 387;

    /// <summary>
    /// The Traffic ids 18 to 25 are consecutive: Pause, Jam, Clean, Emcy Car, Truck, Motorcycle,
    /// Crossing Entity and Pedestrian.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pause Traffic")]
    public const int Traffic_Pause_Traffic = 18;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Traffic Jam")]
    public const int Traffic_Traffic_Jam = 19;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Clean Traffic")]
    public const int Traffic_Clean_Traffic = 20;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Emcy Car")]
    public const int Traffic_Emcy_Car = 21;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Truck")]
    public const int Traffic_Truck = 22;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Motorcycle")]
    public const int Traffic_Motorcycle = 23;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Crossing Entity")]
    public const int Traffic_Crossing_Entity = 24;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pedestrian")]
    public const int Traffic_Pedestrian = 25;

    /// <summary>
    /// BusStopRequest is 181's neighbour at 180. Both are separate from the Passenger category
    /// requests at 373 to 377.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "BusStopRequest")]
    public const int Traffic_BusStopRequest = 180;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "BusStopWithTravelers")]
    public const int Traffic_BusStopWithTravelers = 181;

    /// <summary>
    /// The traffic intensity levels run None 182, Low 183, Mid 184 and High 185. Here the id rises
    /// with the level.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityNone")]
    public const int Traffic_TrafficIntensityNone = 182;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityLow")]
    public const int Traffic_TrafficIntensityLow = 183;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityMid")]
    public const int Traffic_TrafficIntensityMid = 184;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityHigh")]
    public const int Traffic_TrafficIntensityHigh = 185;

    /// <summary>
    /// The obstacle distance ids run Difficult 186, Immediate 187 and Easy 188. Id order does not
    /// match the order of the names, so map each level explicitly.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceDifficult")]
    public const int Traffic_ObstacleDistanceDifficult = 186;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceImmediate")]
    public const int Traffic_ObstacleDistanceImmediate = 187;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceEasy")]
    public const int Traffic_ObstacleDistanceEasy = 188;

    /// <summary>
    /// Accident 189 through Pig 197 are consecutive, in the order Accident, Broken Car, Bicycle,
    /// Pedestrian0, Animal, Dog, Horse, Cow and Pig.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Accident")]
    public const int Traffic_Accident = 189;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Broken Car")]
    public const int Traffic_Broken_Car = 190;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Bicycle")]
    public const int Traffic_Bicycle = 191;

    /// <summary>
    /// Pedestrian0 (192) is a different id from Traffic_Pedestrian (25).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pedestrian0")]
    public const int Traffic_Pedestrian0 = 192;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Animal")]
    public const int Traffic_Animal = 193;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Dog")]
    public const int Traffic_Dog = 194;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Horse")]
    public const int Traffic_Horse = 195;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Cow")]
    public const int Traffic_Cow = 196;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Pig")]
    public const int Traffic_Pig = 197;

    /// <summary>
    /// Twister is 200, the id just after Camera_ActivateCamera (199).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Twister")]
    public const int Traffic_Twister = 200;

    /// <summary>
    /// Three Traffic ids clear things: Clean_Traffic 20, CrossingEntityClean 224 and
    /// TravelerManagementClean 320.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "CrossingEntityClean")]
    public const int Traffic_CrossingEntityClean = 224;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TravelerManagementClean")]
    public const int Traffic_TravelerManagementClean = 320;

    /// <summary>
    /// Ids 353 to 356 step traffic intensity and obstacle distance up and down, as opposed to the
    /// fixed-level ids 182 to 188.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityUp")]
    public const int Traffic_TrafficIntensityUp = 353;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "TrafficIntensityDown")]
    public const int Traffic_TrafficIntensityDown = 354;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceUp")]
    public const int Traffic_ObstacleDistanceUp = 355;

    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "ObstacleDistanceDown")]
    public const int Traffic_ObstacleDistanceDown = 356;

    /// <summary>
    /// Train is 357, outside the other Traffic runs.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Traffic", friendlyName = "Train")]
    public const int Traffic_Train = 357;

    /// <summary>
    /// The breakdown ids come in runs: 37 to 44, 171 to 179, 202 to 207, and 418 to 424, plus
    /// single ids such as 198, 201, 268 and 304.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "No Fuel")]
    public const int Breakdown_No_Fuel = 37;

    /// <summary>
    /// Break_Mirror (38) is separate from Break_Left_Mirror (173) and Break_Right_Mirror (174).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Mirror")]
    public const int Breakdown_Break_Mirror = 38;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Glass")]
    public const int Breakdown_Break_Glass = 39;

    /// <summary>
    /// Wheel_Puncture is 40 and Blowout_Left_Tire is 41. Blowout_Left_Tire is the only blowout
    /// action in the class.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Wheel Puncture")]
    public const int Breakdown_Wheel_Puncture = 40;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Blowout Left Tire")]
    public const int Breakdown_Blowout_Left_Tire = 41;

    /// <summary>
    /// Break_Brakes (42) is distinct from Break_FrontBrake (205) and Break_RearBrake (206).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Brakes")]
    public const int Breakdown_Break_Brakes = 42;

    /// <summary>
    /// Overheating is 43, separate from HighCoolingLiquidTemperature (418) and the other
    /// temperature breakdowns.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Overheating")]
    public const int Breakdown_Overheating = 43;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Wheel Misalignment")]
    public const int Breakdown_Wheel_Misalignment = 44;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Suspension")]
    public const int Breakdown_Break_Suspension = 171;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Lights")]
    public const int Breakdown_Break_Lights = 172;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Left Mirror")]
    public const int Breakdown_Break_Left_Mirror = 173;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Right Mirror")]
    public const int Breakdown_Break_Right_Mirror = 174;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Clutch")]
    public const int Breakdown_Break_Clutch = 175;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Motor")]
    public const int Breakdown_Break_Motor = 176;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Fifth Wheel")]
    public const int Breakdown_Break_Fifth_Wheel = 177;

    /// <summary>
    /// The field name contains a double underscore, Breakdown_Break__Door, while its friendly name
    /// is "Break Door". References must use the name as spelled.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Door")]
    public const int Breakdown_Break__Door = 178;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Steer")]
    public const int Breakdown_Break_Steer = 179;

    /// <summary>
    /// FixAll is 198. It is a single id in the Vehicle Breakdowns category.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "FixAll")]
    public const int Breakdown_FixAll = 198;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "MudGlass")]
    public const int Breakdown_MudGlass = 201;

    /// <summary>
    /// The breakdown ids for ABS, ASR and ESP (202 to 204) are different from the Special Systems
    /// ids 64 to 66 that share those names.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ABS")]
    public const int Breakdown_Break_ABS = 202;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ASR")]
    public const int Breakdown_Break_ASR = 203;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break ESP")]
    public const int Breakdown_Break_ESP = 204;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break FrontBrake")]
    public const int Breakdown_Break_FrontBrake = 205;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break RearBrake")]
    public const int Breakdown_Break_RearBrake = 206;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Hydraulic System")]
    public const int Breakdown_Break_Hydraulic_System = 207;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break Transmission")]
    public const int Breakdown_Break_Transmission = 268;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Tire Friction")]
    public const int Breakdown_Tire_Friction = 304;

    /// <summary>
    /// Break_RotaryLight 388, Empty_Battery 389 and Break_LiftJoystick 390 are consecutive.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break RotaryLight")]
    public const int Breakdown_Break_RotaryLight = 388;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Empty Battery")]
    public const int Breakdown_Empty_Battery = 389;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "Break LiftJoystick")]
    public const int Breakdown_Break_LiftJoystick = 390;

    /// <summary>
    /// HighCoolingLiquidTemperature 418 through HighTracksTension 424 are consecutive. The spelling
    /// LowMotorOilPreassure must be kept in any reference.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighCoolingLiquidTemperature")]
    public const int Breakdown_HighCoolingLiquidTemperature = 418;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowMotorOilPreassure")]
    public const int Breakdown_LowMotorOilPreassure = 419;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighMotorOilTemperature")]
    public const int Breakdown_HighMotorOilTemperature = 420;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "MissingCoolingLiquidTemperatureFeedback")]
    public const int Breakdown_MissingCoolingLiquidTemperatureFeedback = 421;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "LowTransmissionOilTemperature")]
    public const int Breakdown_LowTransmissionOilTemperature = 422;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighHydraulicOilTemperature")]
    public const int Breakdown_HighHydraulicOilTemperature = 423;

    [ActionIdFieldInfo(categoryName = "Vehicle Breakdowns", friendlyName = "HighTracksTension")]
    public const int Breakdown_HighTracksTension = 424;

    /// <summary>
    /// The Trailer category has two ids: TrailerBrake 119 and FifthWheel 124.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Trailer", friendlyName = "A brake only for trailers")]
    public const int Trailer_TrailerBrake = 119;

    [ActionIdFieldInfo(categoryName = "Trailer", friendlyName = "Fifth Wheel")]
    public const int Trailer_FifthWheel = 124;

    /// <summary>
    /// The cargo weight presets 154 to 158 run Weight0, Weight25, Weight50, Weight75 and Weight100.
    /// Here the id rises with the number in the name.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight0")]
    public const int Cargo_Weight0 = 154;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight25")]
    public const int Cargo_Weight25 = 155;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight50")]
    public const int Cargo_Weight50 = 156;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight75")]
    public const int Cargo_Weight75 = 157;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "Weight100")]
    public const int Cargo_Weight100 = 158;

    /// <summary>
    /// The load position ids form three triples: longitudinal 159 to 161, lateral 162 to 164 and
    /// vertical 165 to 167. In each triple, Center is the third value, so
    /// Cargo_LoadLongitudinalFront + 2 gives 161, which is LoadLongitudinalCenter.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalFront")]
    public const int Cargo_LoadLongitudinalFront = 159;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalBack")]
    public const int Cargo_LoadLongitudinalBack = 160;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLongitudinalCenter")]
    public const int Cargo_LoadLongitudinalCenter = 161;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralLeft")]
    public const int Cargo_LoadLateralLeft = 162;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralRight")]
    public const int Cargo_LoadLateralRight = 163;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadLateralCenter")]
    public const int Cargo_LoadLateralCenter = 164;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalUp")]
    public const int Cargo_LoadVerticalUp = 165;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalDown")]
    public const int Cargo_LoadVerticalDown = 166;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LoadVerticalCenter")]
    public const int Cargo_LoadVerticalCenter = 167;

    /// <summary>
    /// The viscosity ids run Low 168, High 169 and Mid 170, not in ascending level. Map each one
    /// explicitly.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "LowViscosity")]
    public const int Cargo_LowViscosity = 168;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "HighViscosity")]
    public const int Cargo_HighViscosity = 169;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "MidViscosity")]
    public const int Cargo_MidViscosity = 170;

    /// <summary>
    /// IncreaseWeight 351 and DecreaseWeight 352 step the weight, as opposed to the fixed presets
    /// 154 to 158.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "IncreaseWeight")]
    public const int Cargo_IncreaseWeight = 351;

    [ActionIdFieldInfo(categoryName = "Cargo", friendlyName = "DecreaseWeight")]
    public const int Cargo_DecreaseWeight = 352;

    /// <summary>
    /// ABS 64, ASR 65, ESP 66 and DifferentialLock 67 are consecutive in Special Systems.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ABS")]
    public const int Special_Systems_ABS = 64;

    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ASR")]
    public const int Special_Systems_ASR = 65;

    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "ESP")]
    public const int Special_Systems_ESP = 66;

    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "DifferentialLock")]
    public const int Special_Systems_DifferentialLock = 67;

    /// <summary>
    /// MainDoor is 122 and SecondaryDoors is 123, within the same category as the toggles above.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "Main Door")]
    public const int Special_Systems_MainDoor = 122;

    [ActionIdFieldInfo(categoryName = "Special Systems", friendlyName = "Secondary Doors")]
    public const int Special_Systems_SecondaryDoors = 123;

    /// <summary>
    /// ChangeDaytime (63) and ChangeWeather (97) are single cycling actions. The SetTime and
    /// SetWeather ids that follow select a fixed value instead.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ChangeDaytime")]
    public const int Environment_ChangeDaytime = 63;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ChangeWeather")]
    public const int Environment_ChangeWeather = 97;

    /// <summary>
    /// Fog 106, Oil 107 and DegradedAsphalt 108 are consecutive. Aquaplaning is separate at 125.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Fog")]
    public const int Environment_Fog = 106;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Oil")]
    public const int Environment_Oil = 107;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DegradedAsphalt")]
    public const int Environment_DegradedAsphalt = 108;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Aquaplaning")]
    public const int Environment_Aquaplaning = 125;

    /// <summary>
    /// The time-of-day ids 126 to 129 run Day, Dusk, Night and Dawn.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDay")]
    public const int Environment_SetTimeDay = 126;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDusk")]
    public const int Environment_SetTimeDusk = 127;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeNight")]
    public const int Environment_SetTimeNight = 128;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetTimeDawn")]
    public const int Environment_SetTimeDawn = 129;

    /// <summary>
    /// The weather ids 130 to 135 run Sunny, Rainy, Cloudy, Icy, Hail and Snow.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherSunny")]
    public const int Environment_SetWeatherSunny = 130;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherRainy")]
    public const int Environment_SetWeatherRainy = 131;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherCloudy")]
    public const int Environment_SetWeatherCloudy = 132;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherIcy")]
    public const int Environment_SetWeatherIcy = 133;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherHail")]
    public const int Environment_SetWeatherHail = 134;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWeatherSnow")]
    public const int Environment_SetWeatherSnow = 135;

    /// <summary>
    /// The weather intensity ids 136 to 138 cover Low, Mid and High. There is no None level, unlike
    /// traffic and wind intensity.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityLow")]
    public const int Environment_SetIntensityLow = 136;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityMid")]
    public const int Environment_SetIntensityMid = 137;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetIntensityHigh")]
    public const int Environment_SetIntensityHigh = 138;

    /// <summary>
    /// UpIntensityWeather 212 and DownIntensityWeather 213 step the intensity, separate from the
    /// fixed levels 136 to 138.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "UpIntensityWeather")]
    public const int Environment_UpIntensityWeather = 212;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DownIntensityWeather")]
    public const int Environment_DownIntensityWeather = 213;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DustCloud")]
    public const int Environment_DustCloud = 225;

    /// <summary>
    /// The snow thickness ids 226 to 229 run ThicknessSnow0, 15, 30 and 40. The id rises with the
    /// number in the name.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow0")]
    public const int Environment_ThicknessSnow0 = 226;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow15")]
    public const int Environment_ThicknessSnow15 = 227;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow30")]
    public const int Environment_ThicknessSnow30 = 228;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "ThicknessSnow40")]
    public const int Environment_ThicknessSnow40 = 229;

    /// <summary>
    /// Lateral_Adherence is 321, between Traffic_TravelerManagementClean (320) and the User
    /// breathalyzer ids.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "Lateral Adherence")]
    public const int Environment_Lateral_Adherence = 321;

    /// <summary>
    /// The compass wind ids 359 to 362 run West, East, South and North.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetWestWind")]
    public const int Environment_SetWestWind = 359;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetEastWind")]
    public const int Environment_SetEastWind = 360;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetSouthWind")]
    public const int Environment_SetSouthWind = 361;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetNorthWind")]
    public const int Environment_SetNorthWind = 362;

    /// <summary>
    /// UpIntensityWind 363 and DownIntensityWind 364 step the wind intensity.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "UpIntensityWind")]
    public const int Environment_UpIntensityWind = 363;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "DownIntensityWind")]
    public const int Environment_DownIntensityWind = 364;

    /// <summary>
    /// The fixed wind intensity ids run Low 365, Medium 366, High 367 and None 368. None comes
    /// last, so it cannot serve as the base of an offset.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetLowIntensityWind")]
    public const int Environment_SetLowIntensityWind = 365;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetMediumIntensityWind")]
    public const int Environment_SetMediumIntensityWind = 366;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetHighIntensityWind")]
    public const int Environment_SetHighIntensityWind = 367;

    [ActionIdFieldInfo(categoryName = "Environment", friendlyName = "SetNoneIntensityWind")]
    public const int Environment_SetNoneIntensityWind = 368;

    /// <summary>
    /// The SnowPlow ids are 236 to 241, 247, 249 to 251 and 259. Lights_Snowplow_Rotary_Lights
    /// (248) interrupts the run from another category.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Up")]
    public const int SnowPlow_Blade_Up = 236;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Down")]
    public const int SnowPlow_Blade_Down = 237;

    /// <summary>
    /// The four blade turning ids 238 to 241 pair each blade with each direction, in the order
    /// left-left, left-right, right-left and right-right.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Left Blade To The Left")]
    public const int SnowPlow_Turn_Left_Blade_To_The_Left = 238;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Left Blade To The Right")]
    public const int SnowPlow_Turn_Left_Blade_To_The_Right = 239;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Right Blade To The Left")]
    public const int SnowPlow_Turn_Right_Blade_To_The_Left = 240;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Turn Right Blade To The Right")]
    public const int SnowPlow_Turn_Right_Blade_To_The_Right = 241;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Snowplow Emergency Lights")]
    public const int SnowPlow_Snowplow_Emergency_Lights = 247;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Blade Control")]
    public const int SnowPlow_Blade_Control = 249;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Floating Mode")]
    public const int SnowPlow_Floating_Mode = 250;

    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Salt Control")]
    public const int SnowPlow_Salt_Control = 251;

    /// <summary>
    /// Salt_Spreader_Level is 259, just after Machinery_Swing (258).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "SnowPlow", friendlyName = "Salt Spreader Level")]
    public const int SnowPlow_Salt_Spreader_Level = 259;

    /// <summary>
    /// The Rearviews category ids 244 to 246 are separate from the Vehicle rearview ids 68, 69 and
    /// 80 to 82.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Horizontal Adjustment")]
    public const int Rearviews_HorizontalAdjustment = 244;

    [ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Vertical Adjustment")]
    public const int Rearviews_VerticalAdjustment = 245;

    [ActionIdFieldInfo(categoryName = "Rearviews", friendlyName = "Adjustment Mode")]
    public const int Rearviews_AdjustmentMode = 246;

    /// <summary>
    /// Machinery has the most ids of any category here, spread over 252 to 258, 269 to 279, 290 to
    /// 298, 301 to 303, 394 to 417 and 426.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Boom")]
    public const int Machinery_Boom = 252;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Bucket")]
    public const int Machinery_Bucket = 253;

    /// <summary>
    /// OpenBucket (405) and CloseBucket (409) are listed next to Bucket (253) but are far from it
    /// in value.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "OpenBucket")]
    public const int Machinery_OpenBucket = 405;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "CloseBucket")]
    public const int Machinery_CloseBucket = 409;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Dump")]
    public const int Machinery_Dump = 254;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "LeftTrack")]
    public const int Machinery_LeftTrack = 255;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RightTrack")]
    public const int Machinery_RightTrack = 256;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Stick")]
    public const int Machinery_Stick = 257;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Swing")]
    public const int Machinery_Swing = 258;

    /// <summary>
    /// SideshiftMQLeft 269 and SideshiftMQRight 270 are separate from SideshiftMQ at 297. In the
    /// same way, the StabilizerLeft and StabilizerRight up/down ids differ from StabilizerLeft 298
    /// and StabilizerRight 303.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQLeft")]
    public const int Machinery_SideshiftMQLeft = 269;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQRight")]
    public const int Machinery_SideshiftMQRight = 270;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeftUp")]
    public const int Machinery_StabilizerLeftUp = 271;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeftDown")]
    public const int Machinery_StabilizerLeftDown = 272;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BackhoeMode")]
    public const int Machinery_BackhoeMode = 273;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "WorkLights")]
    public const int Machinery_WorkLights = 274;

    /// <summary>
    /// RabbitTurtleMode is 275, while RabbitMode 301 and TurtleMode 302 have ids of their own.
    /// LogSim_Turtle (317) shares the friendly name "TurtleMode" with Machinery_TurtleMode, so only
    /// the category and id tell them apart.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RabbitTurtleMode")]
    public const int Machinery_RabbitTurtleMode = 275;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRightUp")]
    public const int Machinery_StabilizerRightUp = 276;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRightDown")]
    public const int Machinery_StabilizerRightDown = 277;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "HandAccelerator")]
    public const int Machinery_HandAccelerator = 278;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BucketLocked")]
    public const int Machinery_BucketLocked = 279;

    /// <summary>
    /// ForwardsTrack 290 and SidewaysTrack 291 are distinct from LeftTrack 255 and RightTrack 256.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "ForwardsTrack")]
    public const int Machinery_ForwardsTrack = 290;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SidewaysTrack")]
    public const int Machinery_SidewaysTrack = 291;

    /// <summary>
    /// RipperLift 292, RipperTilt 293, BladeLift 294 and BladeTilt 295 are consecutive.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RipperLift")]
    public const int Machinery_RipperLift = 292;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RipperTilt")]
    public const int Machinery_RipperTilt = 293;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeLift")]
    public const int Machinery_BladeLift = 294;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BladeTilt")]
    public const int Machinery_BladeTilt = 295;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "Decelerator")]
    public const int Machinery_Decelerator = 296;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SideshiftMQ")]
    public const int Machinery_SideshiftMQ = 297;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerLeft")]
    public const int Machinery_StabilizerLeft = 298;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RabbitMode")]
    public const int Machinery_RabbitMode = 301;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "TurtleMode")]
    public const int Machinery_TurtleMode = 302;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "StabilizerRight")]
    public const int Machinery_StabilizerRight = 303;

    /// <summary>
    /// The dump ids run FixDumpUp 394, FixDumpDown 395, FixDumpPosition 396 and EnableFloatingDump
    /// 397.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpUp")]
    public const int Machinery_FixDumpUp = 394;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpDown")]
    public const int Machinery_FixDumpDown = 395;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "FixDumpPosition")]
    public const int Machinery_FixDumpPosition = 396;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EnableFloatingDump")]
    public const int Machinery_EnableFloatingDump = 397;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "LoadingBrake")]
    public const int Machinery_LoadingBrake = 398;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "DisableSafetySpeedLimiter")]
    public const int Machinery_DisableSafetySpeedLimiter = 399;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "CruiseMode")]
    public const int Machinery_CruiseMode = 400;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RetarderMode")]
    public const int Machinery_RetarderMode = 401;

    /// <summary>
    /// The friendly name contains "&amp;", which cannot appear in a C# identifier. The field name
    /// uses an underscore in its place: Machinery_SetSpeed_SpeedDown.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SetSpeed&SpeedDown")]
    public const int Machinery_SetSpeed_SpeedDown = 402;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SpeedUp")]
    public const int Machinery_SpeedUp = 403;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RetarderPedal")]
    public const int Machinery_RetarderPedal = 404;

    /// <summary>
    /// EcoMode is 408 but is listed before PowerMode 406 and MaxPowerMode 407, so file order
    /// differs from id order.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EcoMode")]
    public const int Machinery_EcoMode = 408;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "PowerMode")]
    public const int Machinery_PowerMode = 406;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "MaxPowerMode")]
    public const int Machinery_MaxPowerMode = 407;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "HeavyLoadMode")]
    public const int Machinery_HeavyLoadMode = 410;

    /// <summary>
    /// The priority ids 411 to 413 run Boom, Equal and Swing.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BoomPriority")]
    public const int Machinery_BoomPriority = 411;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "EqualPriority")]
    public const int Machinery_EqualPriority = 412;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "SwingPriority")]
    public const int Machinery_SwingPriority = 413;

    /// <summary>
    /// AguilonMode is 414 and is used here under that name as it stands.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "AguilonMode")]
    public const int Machinery_AguilonMode = 414;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "RpmHandler")]
    public const int Machinery_RpmHandler = 415;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "IdleMode")]
    public const int Machinery_IdleMode = 416;

    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "GrillsDry")]
    public const int Machinery_GrillsDry = 417;

    /// <summary>
    /// BlockSticks is 426, the largest id in the class. Vehicle_Brake at 0 is the smallest.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Machinery", friendlyName = "BlockSticks")]
    public const int Machinery_BlockSticks = 426;

    /// <summary>
    /// The Pickup category has Transmission1 264, Transmission2 265 and Chains 266.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Transmission1")]
    public const int Pickup_Transmission1 = 264;

    [ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Transmission2")]
    public const int Pickup_Transmission2 = 265;

    [ActionIdFieldInfo(categoryName = "Pickup", friendlyName = "Chains")]
    public const int Pickup_Chains = 266;

    /// <summary>
    /// The TrainingManager ids 280 to 289 are consecutive, with CenterClick apart at 319. The
    /// category string "TrainingManager Action Category" differs from the field prefix.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "LeftClick")]
    public const int TrainingManager_LeftClick = 280;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RightClick")]
    public const int TrainingManager_RightClick = 281;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "PanHorizontal")]
    public const int TrainingManager_PanHorizontal = 282;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "PanVertical")]
    public const int TrainingManager_PanVertical = 283;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Strafe")]
    public const int TrainingManager_Strafe = 284;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Acel")]
    public const int TrainingManager_Acel = 285;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RotatePitch")]
    public const int TrainingManager_RotatePitch = 286;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "RotateYaw")]
    public const int TrainingManager_RotateYaw = 287;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "FastMovement")]
    public const int TrainingManager_FastMovement = 288;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "Zoom")]
    public const int TrainingManager_Zoom = 289;

    [ActionIdFieldInfo(categoryName = "TrainingManager Action Category", friendlyName = "CenterClick")]
    public const int TrainingManager_CenterClick = 319;

    /// <summary>
    /// EscapePressed (101) is the only id in the Exercise category. It is separate from
    /// Menu_Previous_Menu at 17.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Exercise", friendlyName = "EscapePressed")]
    public const int Exercise_EscapePressed = 101;

    /// <summary>
    /// The LogSim ids span 305 to 318, plus Rabbit 378 and 379 to 384.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Lift")]
    public const int LogSim_Lift = 305;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Tilt")]
    public const int LogSim_Tilt = 306;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "SideShift")]
    public const int LogSim_SideShift = 307;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForwardShift")]
    public const int LogSim_ForwardShift = 308;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "LowGas")]
    public const int LogSim_LowGas = 309;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "WaBrake")]
    public const int LogSim_WaBrake = 310;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "AccesorieControl")]
    public const int LogSim_AccesorieControl = 311;

    /// <summary>
    /// The retractable fork ids swap Lift and Tilt relative to the base ones: Lift 305 and Tilt
    /// 306, but RetractableForkTilt 312 and RetractableForkLift 313. Adding 7 to LogSim_Lift gives
    /// 312, which is the fork Tilt.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkTilt")]
    public const int LogSim_RetractableForkTilt = 312;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkLift")]
    public const int LogSim_RetractableForkLift = 313;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkSideshift")]
    public const int LogSim_RetractableForkSideshift = 314;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "RetractableForkForwardshift")]
    public const int LogSim_RetractableForkForwardshift = 315;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "TinesPoints")]
    public const int LogSim_TinesPoints = 318;

    /// <summary>
    /// Turtle is 317 but is listed after TinesPoints at 318. Rabbit is far away at 378, so the pair
    /// is not adjacent.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "TurtleMode")]
    public const int LogSim_Turtle = 317;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Rabbit Mode")]
    public const int LogSim_Rabbit = 378;

    /// <summary>
    /// InchingPedal is 316, between RetractableForkForwardshift (315) and Turtle (317).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "InchingPedal")]
    public const int LogSim_InchingPedal = 316;

    /// <summary>
    /// GearboxModeF (379) and GearboxModeR (380) belong to LogSim and are distinct from the Gearbox
    /// actions category.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "GearboxModeF")]
    public const int LogSim_GearboxModeF = 379;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "GearboxModeR")]
    public const int LogSim_GearboxModeR = 380;

    /// <summary>
    /// The two steering ids, 381 and 382, keep the digits and underscores of their friendly names
    /// in the field names.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Steer_0_180_Horizontal")]
    public const int LogSim_Steer_0_180_Horizontal = 381;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "Steer_90_270_Vertical")]
    public const int LogSim_Steer_90_270_Vertical = 382;

    /// <summary>
    /// ForkClose is 383 and ForkFar is 384.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForkClose")]
    public const int LogSim_ForkClose = 383;

    [ActionIdFieldInfo(categoryName = "LogSim", friendlyName = "ForkFar")]
    public const int LogSim_ForkFar = 384;

    /// <summary>
    /// The breathalyzer levels 322 to 325 run None, Low, Medium and High. The id rises with the
    /// level.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerNoneLevel")]
    public const int User_BreathalyzerNoneLevel = 322;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLowLevel")]
    public const int User_BreathalyzerLowLevel = 323;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerMediumLevel")]
    public const int User_BreathalyzerMediumLevel = 324;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerHighLevel")]
    public const int User_BreathalyzerHighLevel = 325;

    /// <summary>
    /// The tiredness levels 326 to 328 run None, Medium and High, with no Low. An offset computed
    /// from the breathalyzer levels therefore does not carry over.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessNoneLevel")]
    public const int User_TirednessNoneLevel = 326;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessMediumLevel")]
    public const int User_TirednessMediumLevel = 327;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessHighLevel")]
    public const int User_TirednessHighLevel = 328;

    /// <summary>
    /// The stepping ids run BreathalyzerLevelUp 369 and Down 370, then TirednessLevelUp 371 and
    /// Down 372.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLevelUp")]
    public const int User_BreathalyzerLevelUp = 369;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "BreathalyzerLevelDown")]
    public const int User_BreathalyzerLevelDown = 370;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessLevelUp")]
    public const int User_TirednessLevelUp = 371;

    [ActionIdFieldInfo(categoryName = "User", friendlyName = "TirednessLevelDown")]
    public const int User_TirednessLevelDown = 372;

    /// <summary>
    /// The Passenger ids 373 to 377 are consecutive. Each stop and upload request has a Common and
    /// a Handicapped variant.
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "StopRequestedByCommon")]
    public const int Passenger_StopRequestedByCommon = 373;

    [ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "StopRequestedByHandicapped")]
    public const int Passenger_StopRequestedByHandicapped = 374;

    [ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "UploadRequestedByCommon")]
    public const int Passenger_UploadRequestedByCommon = 375;

    [ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "UploadRequestedByHandicapped")]
    public const int Passenger_UploadRequestedByHandicapped = 376;

    /// <summary>
    /// ReleasePassengersRequests (377) is a separate id from Traffic_TravelerManagementClean (320).
    /// </summary>
    [ActionIdFieldInfo(categoryName = "Passenger", friendlyName = "ReleasePassengersRequests")]
    public const int Passenger_ReleasePassengersRequests = 377;
}
