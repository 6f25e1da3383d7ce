/*
 * Describes a vehicle telemetry panel as plain serialized data. First come a few class-level
 * references shared by every vehicle, then one struct field per vehicle type, each with an
 * Available flag, then the consumption panels and toggles. The per-vehicle structs reuse smaller
 * structs (MainIndicators, MainMSIndicators, MainSliders, OnboardTechnologies, ExcavatorIndicators
 * and ForkElements), so changing one shared struct reaches every panel that embeds it. All nested
 * types are Serializable value-type structs stored inline in the component. The class declares no
 * methods and does not itself choose a panel.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_VehicleTelemetry : AbstractHComponentDescriptor
    {

        /// <summary>
        /// Fields before the Panels box belong to no vehicle type: gear text, root canvas group,
        /// both blinkers and the two beam images.
        /// </summary>
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Gear Text"), ChildGameObjectsOnly] public Text GearText;
        /// <summary>
        /// RootPanel is a CanvasGroup, so the whole telemetry panel can be faded or made
        /// non-interactive through it.
        /// </summary>
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Telemetry Canvas Group"), ChildGameObjectsOnly] public CanvasGroup RootPanel;
        /// <summary>
        /// Left and right blinkers are one image per side at class level, not inside any vehicle
        /// struct, so all vehicle types share them.
        /// </summary>
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Left Blinker Image"), ChildGameObjectsOnly] public Image LeftBlinkerImage;
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Right Blinker Image"), ChildGameObjectsOnly] public Image RightBlinkerImage;

        /// <summary>
        /// Main and dipped beam each have one image here, separate from the PositionBeamImage held
        /// in MainIndicators inside several panels.
        /// </summary>
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Main Beam Image"), ChildGameObjectsOnly] public Image MainBeamImage;
        [BoxGroup("Set Visibility of Main Panel"), LabelText("Dipped Beam Image"), ChildGameObjectsOnly] public Image DippedBeamImage;

        /// <summary>
        /// This field declares both the Panels box and its centered Car subgroup. Later panels give
        /// only their Panels/... path and nest into the same box. HideLabel with InlineProperty
        /// draws each struct's fields directly inside its box instead of behind a foldout.
        /// </summary>
        [BoxGroup("Panels"), BoxGroup("Panels/Car Panel", centerLabel: true), HideLabel, InlineProperty] public CarIndicators CarPanel;

        [BoxGroup("Panels/Truck Panel"), HideLabel, InlineProperty] public TruckIndicators TruckPanel;

        [BoxGroup("Panels/Bus Panel"), HideLabel, InlineProperty] public BusIndicators BusPanel;

        [BoxGroup("Panels/Snowplow Panel"), HideLabel, InlineProperty] public SnowplowIndicators SnowplowPanel;

        [BoxGroup("Panels/Motorbike Panel"), HideLabel, InlineProperty] public MotorbikeIndicators MotorbikePanel;

        [BoxGroup("Panels/Pickup Panel"), HideLabel, InlineProperty] public PickupIndicators PickupPanel;

        /// <summary>
        /// MineSim uses MineSimIndicators, whose basic images are the reduced MainMSIndicators set,
        /// not MainIndicators.
        /// </summary>
        [BoxGroup("Panels/MineSim Panel"), HideLabel, InlineProperty] public MineSimIndicators MineSimPanel;

        /// <summary>
        /// FormerlySerializedAs makes data stored under the field name MaqSimPanel load into this
        /// field. Renaming it again needs a further attribute of this kind to keep existing scenes
        /// and prefabs.
        /// </summary>
        [BoxGroup("Panels/Excavator Panel"), HideLabel, InlineProperty, FormerlySerializedAs("MaqSimPanel")] public MaqSimIndicators MaqSimExcavatorPanel;

        /// <summary>
        /// The dumper panel sits beside the excavator one, but DumperIndicators is a flat struct
        /// with its own sliders and bucket fields, not a wrapper like MaqSimIndicators.
        /// </summary>
        [BoxGroup("Panels/Dumper Panel"), HideLabel, InlineProperty] public DumperIndicators MaqSimDumperPanel;

        [BoxGroup("Panels/LogSim Panel"), HideLabel, InlineProperty] public LogSimIndicators LogSimPanel;

        /// <summary>
        /// Consumption offers two unit panels, km per liter and liters per hundred, each with its
        /// own toggle. Which one is shown is not decided here.
        /// </summary>
        [BoxGroup("Consumption"), LabelText("Km Per Liter Panel"), ChildGameObjectsOnly] public GameObject ConsumptionInKmPerLeterPanel;
        [BoxGroup("Consumption"), LabelText("Liters Per Hundred Panel"), ChildGameObjectsOnly] public GameObject ConsumptionInLetersPerHundredPanel;
        [BoxGroup("Consumption"), LabelText("Km Per Liter Toggle"), ChildGameObjectsOnly] public Toggle ConsumptionInKmPerLeterToggle;
        [BoxGroup("Consumption"), LabelText("Liters Per Hundred Toggle"), ChildGameObjectsOnly] public Toggle ConsumptionInLetersPerHundredToggle;

        /// <summary>
        /// Bus panel: pedal toggles, door and ramp images, a retarder text, the shared
        /// MainIndicators, OnboardTechnologies and MainSliders, and a differential lock image.
        /// </summary>
        [Serializable]
        public struct BusIndicators
        {
            /// <summary>
            /// Every vehicle struct starts with an Available flag. As a bool in a struct it is
            /// false until set in the inspector, so a panel left untouched reads false.
            /// </summary>
            public bool Available;

            /// <summary>
            /// Pedals are Toggles, which carry an on or off state. Brake, accelerator and clutch
            /// appear in the same form in the car and truck panels.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Brake On"), ChildGameObjectsOnly] public Toggle BrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Accelerator On"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Clutch On"), ChildGameObjectsOnly] public Toggle ClutchToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Door"), ChildGameObjectsOnly] public Image DoorImage;
            [BoxGroup("Indicators Visibility"), LabelText("Ramp"), ChildGameObjectsOnly] public Image RampImage;
            [BoxGroup("Indicators Visibility"), LabelText("Retarder"), ChildGameObjectsOnly] public Text RetarderText;
                                                                                                 
            /// <summary>
            /// Nested structs are copied by value. Reading BusPanel into a local and then assigning
            /// to that local's BasicIndicatorsImages does not touch the component.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Basic Indicators Images"), ChildGameObjectsOnly] public MainIndicators BasicIndicatorsImages;
            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            [BoxGroup("Indicators Visibility"), LabelText("Differential Lock"), ChildGameObjectsOnly] public Image DifferentialLockImage;


            [BoxGroup("Sliders"), LabelText("Basic Sliders"), ChildGameObjectsOnly] public MainSliders BasicSliders;
        }

        /// <summary>
        /// Car panel: the three pedal toggles plus the shared indicator, onboard technology and
        /// slider structs, with no car-only fields.
        /// </summary>
        [Serializable]
        public struct CarIndicators
        {
            public bool Available;

            [BoxGroup("Indicators Visibility"), LabelText("Brake On"), ChildGameObjectsOnly] public Toggle BrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Accelerator On"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Clutch On"), ChildGameObjectsOnly] public Toggle ClutchToggle;

            [BoxGroup("Indicators Visibility"), LabelText("Basic Indicators Images"), ChildGameObjectsOnly] public MainIndicators BasicIndicatorsImages;
            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            [BoxGroup("Sliders"), LabelText("Basic Sliders"), ChildGameObjectsOnly] public MainSliders BasicSliders;
        }

        /// <summary>
        /// Dumper panel: uses none of MainIndicators, OnboardTechnologies or MainSliders. It has
        /// its own indicator images, gear text, RPM and speed sliders with texts, load and unload
        /// texts, and bucket height and inclination views.
        /// </summary>
        [Serializable]
        public struct DumperIndicators
        {
            public bool Available;

            [BoxGroup("Indicators Visibility"), LabelText("Belt"), ChildGameObjectsOnly] public Image BeltImage;
            [BoxGroup("Indicators Visibility"), LabelText("Parking Brake"), ChildGameObjectsOnly] public Image ParkingBrakeImage;
            [BoxGroup("Indicators Visibility"), LabelText("Loading Brake"), ChildGameObjectsOnly] public Image LoadingBrakeImage;
            [BoxGroup("Indicators Visibility"), LabelText("Cruise Speed"), ChildGameObjectsOnly] public Image CruiseSpeedImage;
            [BoxGroup("Indicators Visibility"), LabelText("Auto Retarder"), ChildGameObjectsOnly] public Image AutoRetarderImage;
            [BoxGroup("Indicators Visibility"), LabelText("Grill Dryer"), ChildGameObjectsOnly] public Image GrillDryerImage;
            [BoxGroup("Indicators Visibility"), LabelText("Work Lights"), ChildGameObjectsOnly] public Image WorkLightsImage;

            /// <summary>
            /// This WarningImage belongs to the dumper struct and is a different field from
            /// MainIndicators.WarningImage.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Warning"), ChildGameObjectsOnly] public Image WarningImage;

            /// <summary>
            /// Four bucket state images: down, up, static and floating.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Bucket Down"), ChildGameObjectsOnly] public Image BucketDownImage;
            [BoxGroup("Indicators Visibility"), LabelText("Bucket Up"), ChildGameObjectsOnly] public Image BucketUpImage;
            [BoxGroup("Indicators Visibility"), LabelText("Static Bucket"), ChildGameObjectsOnly] public Image StaticBucketImage;
            [BoxGroup("Indicators Visibility"), LabelText("Floating Bucket"), ChildGameObjectsOnly] public Image FloatingBucketImage;

            /// <summary>
            /// The dumper keeps its own GearText, separate from the class-level GearText.
            /// </summary>
            [BoxGroup("Add Element"), LabelText("Gear Text"), ChildGameObjectsOnly] public Text GearText;

            /// <summary>
            /// RPM and speed each pair a Slider with a value Text, so each reading has both a bar
            /// and a number target.
            /// </summary>
            [BoxGroup("Sliders"), LabelText("Rotation Slider"), ChildGameObjectsOnly] public Slider RPMSlider;
            [BoxGroup("Sliders"), LabelText("Speed Slider"), ChildGameObjectsOnly] public Slider SpeedSlider;

            [BoxGroup("Sliders"), LabelText("Rotation Value Text"), ChildGameObjectsOnly] public Text RPMValueText;
            [BoxGroup("Sliders"), LabelText("Speed Value Text"), ChildGameObjectsOnly] public Text SpeedValueText;

            [BoxGroup("Sliders/Load and Unload"), LabelText("Load"), ChildGameObjectsOnly] public Text LoadValueText;
            [BoxGroup("Sliders/Load and Unload"), LabelText("Unload"), ChildGameObjectsOnly] public Text UnloadValueText;

            /// <summary>
            /// Bucket height view: a front image, a RectTransform reference for the highest point
            /// with its indicator image, a height text, and min, max and initial heights.
            /// </summary>
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Front"), ChildGameObjectsOnly] public Image BucketFront;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Indicator Reference"), ChildGameObjectsOnly] public RectTransform BucketHighestPointReference;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Indicator"), ChildGameObjectsOnly] public Image BucketHighestPointIndicator;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Height Text"), ChildGameObjectsOnly] public Text BucketHeightIndicatorValueText;
            /// <summary>
            /// Min, max and initial heights are plain floats set in the inspector. Nothing here
            /// keeps the initial value between min and max.
            /// </summary>
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Height Min Value"), ChildGameObjectsOnly] public float BucketHeightMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Height Max Value"), ChildGameObjectsOnly] public float BucketHeightMaxValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Height Initial Value"), ChildGameObjectsOnly] public float BucketHeightInitialValue;

            /// <summary>
            /// Bucket inclination view: a side image, a rotation min and max, and a text for the
            /// current rotation.
            /// </summary>
            [BoxGroup("Sliders/Bucket Inclination"), LabelText("Side"), ChildGameObjectsOnly] public Image BucketSideView;
            [BoxGroup("Sliders/Bucket Inclination"), LabelText("Rotation Min Value"), ChildGameObjectsOnly] public float BucketRotationMinValue;
            [BoxGroup("Sliders/Bucket Inclination"), LabelText("Rotation Max Value"), ChildGameObjectsOnly] public float BucketRotationMaxValue;
            [BoxGroup("Sliders/Bucket Inclination"), LabelText("Rotation Value Text"), ChildGameObjectsOnly] public Text BucketRotationValueText;
        }

        /// <summary>
        /// Excavator elements have no Available flag; within this class they are used only as
        /// MaqSimIndicators.ExcavatorUIElements, whose flag sits beside them. They cover mode and
        /// priority images, RPM and speed sliders, and the ranges for the rotation, plume, boom,
        /// arm and bucket views.
        /// </summary>
        [Serializable]
        public struct ExcavatorIndicators
        {
            [BoxGroup("Indicators Visibility"), LabelText("Belt"), ChildGameObjectsOnly] public Image BeltImage;
            [BoxGroup("Indicators Visibility"), LabelText("Over Run"), ChildGameObjectsOnly] public Image OverRunImage;
            [BoxGroup("Indicators Visibility"), LabelText("Turtle Mode"), ChildGameObjectsOnly] public Image TurtleModeImage;
            [BoxGroup("Indicators Visibility"), LabelText("Rabbit"), ChildGameObjectsOnly] public Image RabbitImage;
            [BoxGroup("Indicators Visibility"), LabelText("Work Lights"), ChildGameObjectsOnly] public Image WorkLightsImage;
            [BoxGroup("Indicators Visibility"), LabelText("Heavy Load"), ChildGameObjectsOnly] public Image HeavyLoadImage;

            /// <summary>
            /// Power modes and priorities have one image per value, so a new mode or priority means
            /// a new field here.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Power Mode E"), ChildGameObjectsOnly] public Image PowerModeEImage;
            [BoxGroup("Indicators Visibility"), LabelText("Power Mode HP"), ChildGameObjectsOnly] public Image PowerModeHPImage;
            [BoxGroup("Indicators Visibility"), LabelText("Power Mode P"), ChildGameObjectsOnly] public Image PowerModePImage;
            [BoxGroup("Indicators Visibility"), LabelText("Aguilon"), ChildGameObjectsOnly] public Image AguilonImage;

            [BoxGroup("Indicators Visibility"), LabelText("Priority 1"), ChildGameObjectsOnly] public Image Priority1Image;
            [BoxGroup("Indicators Visibility"), LabelText("Priority 2"), ChildGameObjectsOnly] public Image Priority2Image;
            [BoxGroup("Indicators Visibility"), LabelText("Priority 3"), ChildGameObjectsOnly] public Image Priority3Image;

            /// <summary>
            /// These RPM and speed sliders and texts have the same shape as the dumper's but belong
            /// to this struct.
            /// </summary>
            [BoxGroup("Sliders"), LabelText("Rotation Slider"), ChildGameObjectsOnly] public Slider RPMSlider;
            [BoxGroup("Sliders"), LabelText("Speed Slider"), ChildGameObjectsOnly] public Slider SpeedSlider;

            [BoxGroup("Sliders"), LabelText("Rotation Value Text"), ChildGameObjectsOnly] public Text RPMValueText;
            [BoxGroup("Sliders"), LabelText("Speed Value Text"), ChildGameObjectsOnly] public Text SpeedValueText;

            /// <summary>
            /// Load and unload are shown as texts only, with no sliders.
            /// </summary>
            [BoxGroup("Sliders/Load and Unload"), LabelText("Load"), ChildGameObjectsOnly] public Text LoadValueText;
            [BoxGroup("Sliders/Load and Unload"), LabelText("Unload"), ChildGameObjectsOnly] public Text UnloadValueText;

            /// <summary>
            /// Rotation view: an image seen from above, a degrees text, an initial position and a
            /// min and max.
            /// </summary>
            [BoxGroup("Sliders/Rotation Degrees View"), LabelText("High View Rotation"), ChildGameObjectsOnly] public Image HighViewRotationImage;
            [BoxGroup("Sliders/Rotation Degrees View"), LabelText("Rotation Degrees"), ChildGameObjectsOnly] public Text RotationDegreesValueText;
            [BoxGroup("Sliders/Rotation Degrees View"), LabelText("Initial Position"), ChildGameObjectsOnly] public float HighViewRotationImageInitialPosition;
            [BoxGroup("Sliders/Rotation Degrees View"), LabelText("Min Value"), ChildGameObjectsOnly] public float HighViewRotationMinValue;
            [BoxGroup("Sliders/Rotation Degrees View"), LabelText("Max Value"), ChildGameObjectsOnly] public float HighViewRotationMaxValue;

            /// <summary>
            /// Several plume, boom, arm and rear bucket fields share one label each, so the
            /// inspector repeats captions; the field names tell them apart.
            /// </summary>
            [BoxGroup("Sliders/Fumar View"), LabelText("Fumar"), ChildGameObjectsOnly] public Image PlumeImage;
            [BoxGroup("Sliders/Fumar View"), LabelText("Fumar"), ChildGameObjectsOnly] public float PlumeRotationMinValue;
            [BoxGroup("Sliders/Fumar View"), LabelText("Fumar"), ChildGameObjectsOnly] public float PlumeRotationMaxValue;

            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Boom"), ChildGameObjectsOnly] public float BoomRotationMinValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Boom"), ChildGameObjectsOnly] public float BoomRotationMaxValue;

            /// <summary>
            /// Arm and rear bucket each pair an image with a rotation min and max. The arm adds an
            /// initial rotation, and the rear bucket adds an initial and maximum position.
            /// </summary>
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Arm"), ChildGameObjectsOnly] public Image ArmImage;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Arm"), ChildGameObjectsOnly] public float ArmRotationMinValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Arm"), ChildGameObjectsOnly] public float ArmRotationMaxValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Arm"), ChildGameObjectsOnly] public float ArmRotationInitialValue;

            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Rear Bucket"), ChildGameObjectsOnly] public Image RearBucketImage;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Rear Bucket"), ChildGameObjectsOnly] public float RearBucketRotationMinValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Rear Bucket"), ChildGameObjectsOnly] public float RearBucketRotationMaxValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Rear Bucket"), ChildGameObjectsOnly] public float RearBucketPositionInitialValue;
            [BoxGroup("Sliders/Boom Outsourcing"), LabelText("Rear Bucket"), ChildGameObjectsOnly] public float RearBucketPositionMaxValue;
            
            /// <summary>
            /// Front bucket view: opening text and range, highest and lowest point references with
            /// their indicators, a length indicator, and value texts for highest point, lowest
            /// point and length.
            /// </summary>
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Bucket"), ChildGameObjectsOnly] public Image FrontBucketImage;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Opening Text"), ChildGameObjectsOnly] public Text BucketOpeningValueText;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Open Min Value"), ChildGameObjectsOnly] public float BucketOpeningMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Open Max Value"), ChildGameObjectsOnly] public float BucketOpeningMaxValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Indicator Reference"), ChildGameObjectsOnly] public RectTransform BucketHighestPointReference;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Lowest Point Indicator Reference"), ChildGameObjectsOnly] public RectTransform BucketLowestPointReference;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Indicator"), ChildGameObjectsOnly] public Image BucketHighestPointIndicator;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Lowest Point Indicator"), ChildGameObjectsOnly] public Image BucketLowestPointIndicator;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Indicator"), ChildGameObjectsOnly] public Image LengthIndicator;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Min Value"), ChildGameObjectsOnly] public float BucketHighestPointMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Max Value"), ChildGameObjectsOnly] public float BucketHighestPointMaxValue;
            /// <summary>
            /// The alignment min and max are a second range next to the value range, kept
            /// separately for the highest point and for the length.
            /// </summary>
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Aligment Min Value"), ChildGameObjectsOnly] public float BucketHighestPointAligmentMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Aligment Max Value"), ChildGameObjectsOnly] public float BucketHighestPointAligmentMaxValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Highest Point Value Text"), ChildGameObjectsOnly] public Text BucketHighestPointValueText;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Lowest Point Value Text"), ChildGameObjectsOnly] public Text BucketLowestPointValueText;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Min Value"), ChildGameObjectsOnly] public float LengthMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Max Value"), ChildGameObjectsOnly] public float LengthMaxValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Aligment Min Value"), ChildGameObjectsOnly] public float LengthAligmentMinValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Aligment Max Value"), ChildGameObjectsOnly] public float LengthAligmentMaxValue;
            [BoxGroup("Sliders/Bucket Outsourcing"), LabelText("Length Value Text"), ChildGameObjectsOnly] public Text LengthValueText;
        }

        /// <summary>
        /// Forklift controls, used within this class only inside LogSimIndicators: lift, tilt, side
        /// shift and forward shift texts, a loads moved text, three state images, and ranges for
        /// tilt, lift and side shift.
        /// </summary>
        [Serializable]
        public struct ForkElements
        {
            [BoxGroup("Stilll and Toyota"), LabelText("Fork Lift Text"), ChildGameObjectsOnly] public Text ForkLiftText;
            [BoxGroup("Stilll and Toyota"), LabelText("Fork Tilt Text"), ChildGameObjectsOnly] public Text ForkTiltText;

            [BoxGroup("StillF and Toyota"), LabelText("Side Shift Text"), ChildGameObjectsOnly] public Text SideShiftText;
            [BoxGroup("StillF and Toyota"), LabelText("Loads Moved Text"), ChildGameObjectsOnly] public Text LoadsMovedText;
            [BoxGroup("StillF and Toyota"), LabelText("Fownward Shift Text"), ChildGameObjectsOnly] public Text ForwardShiftText;

            [BoxGroup("StillF and Toyota"), LabelText("Fork Side Shift On"), ChildGameObjectsOnly] public Image ForkSideShiftImage;
            [BoxGroup("StillF and Toyota"), LabelText("Fork Lift On"), ChildGameObjectsOnly] public Image ForkLiftImage;
            [BoxGroup("StillF and Toyota"), LabelText("Fork Tilt On"), ChildGameObjectsOnly] public Image ForkTiltImage;

            [BoxGroup("StillF and Toyota"), LabelText("Tilt Min Value")] public float TiltMinValue;
            [BoxGroup("StillF and Toyota"), LabelText("Tilt Max Value")] public float TiltMaxValue;
            [BoxGroup("StillF and Toyota"), LabelText("Lift Min Value")] public float LiftMinValue;
            [BoxGroup("StillF and Toyota"), LabelText("Lift Max Value")] public float LiftMaxValue;
            /// <summary>
            /// Side shift keeps two ranges: LeftRightMin and LeftRightMax for the value, and
            /// LeftRightImageMin and LeftRightImageMax for the image.
            /// </summary>
            [BoxGroup("StillF and Toyota"), LabelText("Side Shift Min Value")] public float LeftRightMinValue;
            [BoxGroup("StillF and Toyota"), LabelText("Side Shift Max Value")] public float LeftRightMaxValue;
            [BoxGroup("StillF and Toyota"), LabelText("Side Shift Image Min Value")] public float LeftRightImageMinValue;
            [BoxGroup("StillF and Toyota"), LabelText("Side Shift Image Max Value")] public float LeftRightImageMaxValue;
            /// <summary>
            /// Only a minimum fill amount is stored for the tilt image. Unity's Image fillAmount
            /// runs from 0 to 1, so this value is meant to fall in that range.
            /// </summary>
            [BoxGroup("StillF and Toyota"), LabelText("Fork Tilt Min Fill Amount")] public float ForkTiltImageFillAmountMinValue;
        }

        /// <summary>
        /// Forklift panel: brake and accelerator toggles, the shared MainIndicators and
        /// MainSliders, the ForkElements struct, a wheel angle text, and rotary light, turtle mode
        /// and front and back work light images. Its boxes nest under Forklift Outsourcing UI.
        /// </summary>
        [Serializable]
        public struct LogSimIndicators
        {
            public bool Available;

            [BoxGroup("Forklift Outsourcing UI/Indicators Visibility"), LabelText("Brake"), ChildGameObjectsOnly] public Toggle BrakeToggle;
            [BoxGroup("Forklift Outsourcing UI/Indicators Visibility"), LabelText("Accelerator"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;


            [BoxGroup("Forklift Outsourcing UI/Main Indicators"), LabelText("Main Indicators"), ChildGameObjectsOnly] public MainIndicators MainIndicators;

            [BoxGroup("Forklift Outsourcing UI/Sliders"), LabelText("Main Indicators Sliders"), ChildGameObjectsOnly] public MainSliders MainSliders;

            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Forklift Elements"), ChildGameObjectsOnly, HideReferenceObjectPicker] public ForkElements ForkElements;
            
            /// <summary>
            /// MotionWheelAngle is a Text, so the wheel angle goes out as a number, not through a
            /// slider.
            /// </summary>
            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Motion Wheel"), ChildGameObjectsOnly] public Text MotionWheelAngle;
            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Warning Light"), ChildGameObjectsOnly] public Image RotaryLightImage;

            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Turtle Mode"), ChildGameObjectsOnly] public Image TurtleModeImage;

            /// <summary>
            /// The forklift has separate front and back work light images, where the dumper and
            /// excavator structs each hold one WorkLightsImage.
            /// </summary>
            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Work Lights (Front)"), ChildGameObjectsOnly] public Image FrontWorkLights;
            [BoxGroup("Forklift Outsourcing UI/Elements"), LabelText("Work Lights (Back)"), ChildGameObjectsOnly] public Image BackWorkLights;
        }

        /// <summary>
        /// Shared basic indicator images, embedded in the bus, car, forklift, pickup, snowplow and
        /// truck panels: warning, position beam, front fog, wiper, belt and brake.
        /// </summary>
        [Serializable]
        public struct MainIndicators
        {
            [BoxGroup("Basic Indicators"), LabelText("Warning Image"), ChildGameObjectsOnly] public Image WarningImage;
            [BoxGroup("Basic Indicators"), LabelText("Position Image"), ChildGameObjectsOnly] public Image PositionBeamImage;
            [BoxGroup("Basic Indicators"), LabelText("Front Fog"), ChildGameObjectsOnly] public Image FrontFogImage;
            [BoxGroup("Basic Indicators"), LabelText("Wiper Image"), ChildGameObjectsOnly] public Image WiperImage;
            [BoxGroup("Basic Indicators"), LabelText("Belt Image"), ChildGameObjectsOnly] public Image BeltImage;
            [BoxGroup("Basic Indicators"), LabelText("Brake Image"), ChildGameObjectsOnly] public Image BrakeImage;
        }

        /// <summary>
        /// Reduced basic set embedded only in the MineSim panel. It keeps warning, wiper, belt and
        /// brake but has no position beam or front fog.
        /// </summary>
        [Serializable]
        public struct MainMSIndicators
        {
            [BoxGroup("Basic Indicators"), LabelText("Warning Image"), ChildGameObjectsOnly] public Image WarningImage;
            [BoxGroup("Basic Indicators"), LabelText("Wiper Image"), ChildGameObjectsOnly] public Image WiperImage;
            [BoxGroup("Basic Indicators"), LabelText("Belt Image"), ChildGameObjectsOnly] public Image BeltImage;
            [BoxGroup("Basic Indicators"), LabelText("Brake Image"), ChildGameObjectsOnly] public Image BrakeImage;
        }

        /// <summary>
        /// Shared slider set, embedded in the bus, car, forklift, MineSim, motorbike and truck
        /// panels: angle, RPM and speed, each as a Slider plus a Text.
        /// </summary>
        [Serializable]
        public struct MainSliders
        {
            [BoxGroup("Sliders"), LabelText("Angle Rotation Slider"), ChildGameObjectsOnly] public Slider DegreeRotationSlider;
            [BoxGroup("Sliders"), LabelText("RPM Rotation Slider"), ChildGameObjectsOnly] public Slider RPMSlider;
            [BoxGroup("Sliders"), LabelText("Speed Slider"), ChildGameObjectsOnly] public Slider SpeedSlider;

            [BoxGroup("Sliders"), LabelText("Angle Rotation Text"), ChildGameObjectsOnly] public Text DegreeRotationText;
            [BoxGroup("Sliders"), LabelText("RPM Value Text"), ChildGameObjectsOnly] public Text RPMValueText;
            [BoxGroup("Sliders"), LabelText("Speed Value Text"), ChildGameObjectsOnly] public Text SpeedValueText;
        }

        /// <summary>
        /// Wraps ExcavatorIndicators with an Available flag. Its box path nests the indicators
        /// under Excavator Outsourcing UI.
        /// </summary>
        [Serializable]
        public struct MaqSimIndicators
        {
            public bool Available;

            [BoxGroup("Excavator Outsourcing UI/Indicators"), LabelText("Indicators"), ChildGameObjectsOnly] public ExcavatorIndicators ExcavatorUIElements;
        }

        /// <summary>
        /// MineSim panel: brake and accelerator toggles with no clutch, a retarder text,
        /// MainMSIndicators and MainSliders.
        /// </summary>
        [Serializable]
        public struct MineSimIndicators
        {
            public bool Available;

            [BoxGroup("Indicators Visibility"), LabelText("Brake On"), ChildGameObjectsOnly] public Toggle BrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Accelerator On"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Retarder"), ChildGameObjectsOnly] public Text RetarderText;

            [BoxGroup("Indicators Visibility"), LabelText("Basic Indicators Images"), ChildGameObjectsOnly] public MainMSIndicators BasicIndicatorsImages;

            [BoxGroup("Sliders"), LabelText("Basic Sliders"), ChildGameObjectsOnly] public MainSliders BasicSliders;
        }

        /// <summary>
        /// Motorbike panel: accelerator and clutch toggles, motor failure, neutral and fuel images,
        /// OnboardTechnologies and MainSliders, but no MainIndicators.
        /// </summary>
        [Serializable]
        public struct MotorbikeIndicators
        {
            public bool Available;

            /// <summary>
            /// Braking is split into back and front toggles instead of the single BrakeToggle used
            /// elsewhere.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Back Brake On"), ChildGameObjectsOnly] public Toggle BackBrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Front Brake On"), ChildGameObjectsOnly] public Toggle FrontBrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Accelerator On"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Clutch On"), ChildGameObjectsOnly] public Toggle ClutchToggle;

            [BoxGroup("Indicators Visibility"), LabelText("Motor Failure"), ChildGameObjectsOnly] public Image MotorFailureImage;
            [BoxGroup("Indicators Visibility"), LabelText("Neutral"), ChildGameObjectsOnly] public Image NeutralImage;
            [BoxGroup("Indicators Visibility"), LabelText("Fuel"), ChildGameObjectsOnly] public Image NoFuelImage;

            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            [BoxGroup("Sliders"), LabelText("Basic Sliders"), ChildGameObjectsOnly] public MainSliders BasicSliders;
        }

        /// <summary>
        /// Five driving-aid images: ESP with a running variant, ABS, and ASR with a running
        /// variant. The labels do not follow the field names, so refer to fields by name.
        /// </summary>
        [Serializable]
        public struct OnboardTechnologies
        {
            [BoxGroup("Onboard Technology"), LabelText("Casco Off"), ChildGameObjectsOnly] public Image ESPImage;
            [BoxGroup("Onboard Technology"), LabelText("Casco On"), ChildGameObjectsOnly] public Image ESPRunningImage;
            [BoxGroup("Onboard Technology"), LabelText("Rueda blocked"), ChildGameObjectsOnly] public Image ABSImage;
            [BoxGroup("Onboard Technology"), LabelText("Wheel Off"), ChildGameObjectsOnly] public Image ASRImage;
            [BoxGroup("Onboard Technology"), LabelText("Wheel On"), ChildGameObjectsOnly] public Image ASRRunningImage;
        }

        /// <summary>
        /// Pickup panel: rotary light and differential block images, three drive-mode images (TwoH,
        /// FourH and FourL), pitch and roll sliders with value texts, its own RPM slider and text,
        /// and the shared MainIndicators and OnboardTechnologies. It has no MainSliders.
        /// </summary>
        [Serializable]
        public struct PickupIndicators
        {
            public bool Available;

            /// <summary>
            /// RotaryLight sits in Indicators Visibility and DifferentialBlock in Onboard
            /// Technology, though both are plain images on this struct.
            /// </summary>
            [BoxGroup("Indicators Visibility"), LabelText("Rotary Light"), ChildGameObjectsOnly] public Image RotaryLight;
            [BoxGroup("Onboard Technology"), LabelText("Differential Block"), ChildGameObjectsOnly] public Image DifferentialBlock;

            [BoxGroup("Shortcut Keys"), LabelText("Two H"), ChildGameObjectsOnly] public Image TwoH;
            [BoxGroup("Shortcut Keys"), LabelText("Four H"), ChildGameObjectsOnly] public Image FourH;
            [BoxGroup("Shortcut Keys"), LabelText("Four L"), ChildGameObjectsOnly] public Image FourL;

            [BoxGroup("Sliders"), LabelText("Pitching"), ChildGameObjectsOnly] public Slider Pitching;
            [BoxGroup("Sliders"), LabelText("Rolling"), ChildGameObjectsOnly] public Slider Rolling;

            [BoxGroup("Indicators Visibility"), LabelText("Main"), ChildGameObjectsOnly] public MainIndicators BasicIndicatorsImages;
            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            [BoxGroup("Sliders"), LabelText("Pitching Value"), ChildGameObjectsOnly] public Text PitchingValueText;
            [BoxGroup("Sliders"), LabelText("Rolling Value"), ChildGameObjectsOnly] public Text RollingValueText;

            [BoxGroup("Sliders"), LabelText("RPM Slider"), ChildGameObjectsOnly] public Slider RPMSlider;
            [BoxGroup("Sliders"), LabelText("RPM Value"), ChildGameObjectsOnly] public Text RPMValueText;
        }

        /// <summary>
        /// Snowplow panel: shovel height, two turning shovels and salt spreader, each as both a
        /// Text and a Slider. It adds a retarder text, beacon, floating mode and spreader images,
        /// the shared MainIndicators and OnboardTechnologies, and a differential lock image.
        /// </summary>
        [Serializable]
        public struct SnowplowIndicators
        {
            public bool Available;

            [BoxGroup("Sliders"), LabelText("Shovel Height"), ChildGameObjectsOnly] public Text ShovelHeightText;
            [BoxGroup("Sliders"), LabelText("Shovel 1"), ChildGameObjectsOnly] public Text TurningShovel1Text;
            [BoxGroup("Sliders"), LabelText("Shovel 2"), ChildGameObjectsOnly] public Text TurningShovel2Text;
            [BoxGroup("Sliders"), LabelText("Salt Spreader"), ChildGameObjectsOnly] public Text SaltSpreaderText;
            [BoxGroup("Sliders"), LabelText("Retarder"), ChildGameObjectsOnly] public Text RetarderText;

            /// <summary>
            /// These sliders reuse the labels of the texts above, so each caption appears twice in
            /// the inspector; the field type tells them apart.
            /// </summary>
            [BoxGroup("Sliders"), LabelText("Shovel Height"), ChildGameObjectsOnly] public Slider ShovelHeightSlider;
            [BoxGroup("Sliders"), LabelText("Shovel 1"), ChildGameObjectsOnly] public Slider TurningShovel1Slider;
            [BoxGroup("Sliders"), LabelText("Shovel 2"), ChildGameObjectsOnly] public Slider TurningShovel2Slider;
            [BoxGroup("Sliders"), LabelText("Salt Spreader"), ChildGameObjectsOnly] public Slider SaltSpreaderSlider;

            [BoxGroup("Indicators Visibility"), LabelText("Beacon Light On"), ChildGameObjectsOnly] public Image BeaconLightImage;
            [BoxGroup("Indicators Visibility"), LabelText("Floating Mode On"), ChildGameObjectsOnly] public Image FloatingModeImage;
            [BoxGroup("Indicators Visibility"), LabelText("Spreader System On"), ChildGameObjectsOnly] public Image SpreaderSystemImage;

            [BoxGroup("Indicators Visibility"), LabelText("Main Indicators"), ChildGameObjectsOnly] public MainIndicators BasicIndicatorsImages;
            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            /// <summary>
            /// The differential lock image has its own box, apart from the indicator images.
            /// </summary>
            [BoxGroup("Differential Block"), LabelText("Differential Lock Indicator"), ChildGameObjectsOnly] public Image DifferentialLockImage;
        }

        /// <summary>
        /// Truck panel: a trailer brake toggle besides brake, accelerator and clutch, an opening
        /// box image, differential lock and retarder, and the shared indicator, onboard technology
        /// and slider structs.
        /// </summary>
        [Serializable]
        public struct TruckIndicators
        {
            public bool Available;

            [BoxGroup("Indicators Visibility"), LabelText("Trailer Brake On"), ChildGameObjectsOnly] public  Toggle TrailerBrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Brake On"), ChildGameObjectsOnly] public Toggle BrakeToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Accelerator On"), ChildGameObjectsOnly] public Toggle AcceleratorToggle;
            [BoxGroup("Indicators Visibility"), LabelText("Clutch On"), ChildGameObjectsOnly] public Toggle ClutchToggle;

            [BoxGroup("Indicators Visibility"), LabelText("OpenningBox"), ChildGameObjectsOnly] public Image OpenningBoxImage;
            [BoxGroup("Indicators Visibility"), LabelText("Differential Lock"), ChildGameObjectsOnly] public Image DifferentialLockImage;
            [BoxGroup("Indicators Visibility"), LabelText("Retarder"), ChildGameObjectsOnly] public Text RetarderText;

            [BoxGroup("Indicators Visibility"), LabelText("Basic Indicators Images"), ChildGameObjectsOnly] public MainIndicators BasicIndicatorsImages;
            [BoxGroup("Indicators Visibility"), LabelText("Onboard Technologies"), ChildGameObjectsOnly] public OnboardTechnologies OnboardTechnologiesImages;

            [BoxGroup("Sliders"), LabelText("Basic Sliders"), ChildGameObjectsOnly] public MainSliders BasicSliders;
        }
    }
}
