/*
 * Defines the Babel signals as public static instances, each carrying only a string name that
 * BabelInput passes to the native module to read or write that channel. The private constructor
 * leaves these fields and CreateSignal as the only sources of instances. GetAllSignals gathers
 * every public static BabelSignal field by reflection, so adding a field here adds it to that list
 * with no other change. Several fields share one name and so address the same channel, while
 * remaining separate objects that each appear in the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Equals is not overridden, so two instances with the same name are still unequal as objects;
/// lookups by object treat them as different signals, while BabelInput, which goes by Name, treats
/// them alike.
/// </summary>
public class BabelSignal
{
    /// <summary>
    /// Copied on each update by AbstractBabelControllerForRewiredBase to the Rewired LeftBlinker
    /// and RightBlinker buttons, pressed when the raw value is above 0.5.
    /// </summary>
    public static BabelSignal LeftBlinker           = new BabelSignal("INTIZQ");
    public static BabelSignal RightBlinker          = new BabelSignal("INTDER");
    /// <summary>
    /// The default Babel update reads neither brake signal; a controller that needs them has to
    /// read them itself.
    /// </summary>
    public static BabelSignal Brake                 = new BabelSignal("BRAKE");
    public static BabelSignal TrailerBrake          = new BabelSignal("BRAKE_R");
    /// <summary>
    /// The four directions and DPadCenter go to Rewired buttons of the same names; DPadUp and
    /// DPadDown held together also press Rewired Escape.
    /// </summary>
    public static BabelSignal DPadDown              = new BabelSignal("ESPDOWN");
    public static BabelSignal DPadUp                = new BabelSignal("ESPUP");
    public static BabelSignal DPadRight             = new BabelSignal("ESPRIGHT");
    public static BabelSignal DPadLeft              = new BabelSignal("ESPLEFT");
    public static BabelSignal DPadCenter            = new BabelSignal("ESPSEL");
    /// <summary>
    /// Claxon, PositionLights, BeamLights, FullBeamLights and LightsBurst are read as buttons in
    /// the default update.
    /// </summary>
    public static BabelSignal Claxon                = new BabelSignal("CLAXON");
    public static BabelSignal PositionLights        = new BabelSignal("LUZPOS");
    public static BabelSignal BeamLights            = new BabelSignal("LUZCRUCE");
    public static BabelSignal FullBeamLights        = new BabelSignal("LUZLARGA");
    public static BabelSignal LightsBurst           = new BabelSignal("RAFAGAS");
    /// <summary>
    /// The default update reads none of the fog, wiper, water and key signals; FakeBabel sets
    /// Rewired buttons with matching names for all of them.
    /// </summary>
    public static BabelSignal FrontFogLights        = new BabelSignal("FOGDEL");
    public static BabelSignal BackFogLights         = new BabelSignal("FOGTRAS");
    public static BabelSignal Wiper1                = new BabelSignal("WIPER1");
    public static BabelSignal Wiper2                = new BabelSignal("WIPER2");
    public static BabelSignal Wiper3                = new BabelSignal("WIPER3");
    public static BabelSignal Water                 = new BabelSignal("AGUA");
    public static BabelSignal Key1                  = new BabelSignal("KEY1");
    public static BabelSignal Key2                  = new BabelSignal("KEY2");
    /// <summary>
    /// Throttle and Clutch are copied as raw axis values with no scaling, so the Rewired axes
    /// receive whatever range the module reports.
    /// </summary>
    public static BabelSignal Throttle              = new BabelSignal("GAS");
    public static BabelSignal Clutch                = new BabelSignal("CLUTCH");
    /// <summary>
    /// Warning, HandBrake and Belt likewise have matching Rewired buttons in FakeBabel but no
    /// mapping in the default update.
    /// </summary>
    public static BabelSignal Warning               = new BabelSignal("WARNING");
    public static BabelSignal HandBrake             = new BabelSignal("FMANO");
    public static BabelSignal Belt                  = new BabelSignal("BELT");
    /// <summary>
    /// Wheel is used only by ScaleWheelValue, which treats its raw range as 0..1 and rescales it to
    /// -1..1.
    /// </summary>
    public static BabelSignal Wheel                 = new BabelSignal("WHEEL");
    /// <summary>
    /// Read as an axis and rounded by RemapGearAxisToButtons to an integer that selects one of the
    /// Rewired GearR1, GearN or Gear1..Gear8 buttons.
    /// </summary>
    public static BabelSignal Gear                  = new BabelSignal("GEAR");
    public static BabelSignal Retarder1             = new BabelSignal("RET1");
    public static BabelSignal Retarder2             = new BabelSignal("RET2");
    public static BabelSignal Retarder3             = new BabelSignal("RET3");
    public static BabelSignal Retarder4             = new BabelSignal("RET4");
    public static BabelSignal Retarder5             = new BabelSignal("RET5");
    public static BabelSignal DifferentialLock      = new BabelSignal("TRAC");
    public static BabelSignal ASR                   = new BabelSignal("ASR");
    public static BabelSignal ABS                   = new BabelSignal("ABS");
    //Those cannot be cathegorized without knowing their real name and their actual meaning:
    public static BabelSignal GEARSW_M              = new BabelSignal("GEARSW_M");    // UP/DOWN LEVER/TOGGLE
    /// <summary>
    /// GearUp and GearDown are read together with GearEnable: the shift buttons they drive are
    /// pressed only while GearEnable and the direction signal both read at or below 0.5.
    /// </summary>
    public static BabelSignal GearUp                = new BabelSignal("GEARUP");
    public static BabelSignal GearDown              = new BabelSignal("GEARDOWN");
    /// <summary>
    /// For example, GearEnable 1 releases AutomaticModeUp/Down and FullGearUp/Down, whatever GearUp
    /// and GearDown report.
    /// </summary>
    public static BabelSignal GearEnable            = new BabelSignal("GEARENABLE");
    /// <summary>
    /// SecuencialGearN is pressed while this reads at or below 0.5, the inverse of the usual button
    /// threshold.
    /// </summary>
    public static BabelSignal GearNeutral           = new BabelSignal("GEARNEUTRAL");    // High:BUTTON, Low:TOGGLE/LEVER
    /// <summary>
    /// GearSW_Hi and GearSW_Lo drive MidGearUp and MidGearDown with the same inverted reading.
    /// </summary>
    public static BabelSignal GearSW_Hi             = new BabelSignal("GEARSW_A_HI");    // Used with: GearLock (?)
    public static BabelSignal GearSW_Lo             = new BabelSignal("GEARSW_A_LO");    // Used with: GearLock (?)
    public static BabelSignal OpenDoor1             = new BabelSignal("OPEDOOR1");
    public static BabelSignal OpenDoor2             = new BabelSignal("OPEDOOR2");
    public static BabelSignal MultifunctionLeverBack    = new BabelSignal("TEMPNEAR");
    public static BabelSignal MultifunctionLeverFront   = new BabelSignal("TEMPDOWN");
    public static BabelSignal MultifunctionLeverUp      = new BabelSignal("TEMPUP");
    public static BabelSignal MultifunctionLeverButton  = new BabelSignal("LIMBUTT");
    public static BabelSignal MultifunctionLeverRotUp   = new BabelSignal("FRECORTA");
    public static BabelSignal MultifunctionLeverRotDown = new BabelSignal("FRELARGA");
    public static BabelSignal MultifunctionLeverRotButton = new BabelSignal("ART");
    public static BabelSignal Steer                 = new BabelSignal("STEER");
    public static BabelSignal RightWeightSensor     = new BabelSignal("RWEIGHT");
    public static BabelSignal LeftWeightSensor      = new BabelSignal("LWEIGHT");
    /// <summary>
    /// Shares its name with SwingPriority below, so both read the same channel.
    /// </summary>
    public static BabelSignal Swing                 = new BabelSignal("SWING");

    public static BabelSignal Ignition              = new BabelSignal("IGNITION");
    public static BabelSignal KillSwitch            = new BabelSignal("CORTE");
    public static BabelSignal Kickstand             = new BabelSignal("PATA");
    public static BabelSignal FrontBrake            = new BabelSignal("FBRAKE");
    public static BabelSignal RearBrake             = new BabelSignal("RBRAKE");
    /// <summary>
    /// These four carry names distinct from GearUp and GearDown, so they address other channels;
    /// the Babel controller's shift helpers read GearUp and GearDown instead.
    /// </summary>
    public static BabelSignal FullGearUp            = new BabelSignal("GEARUP2");
    public static BabelSignal MiddleGearUp          = new BabelSignal("GEARUP1");
    public static BabelSignal MiddleGearDown        = new BabelSignal("GEARDW1");
    public static BabelSignal FullGearDown          = new BabelSignal("GEARDW2");
    public static BabelSignal BladeControl          = new BabelSignal("PALON");
    public static BabelSignal UpBlade               = new BabelSignal("PALUP");
    public static BabelSignal DownBlade             = new BabelSignal("PALDOWN");
    public static BabelSignal TurnLeftBladeToTheLeft= new BabelSignal("PALL1");
    public static BabelSignal TurnLeftBladeToTheRight=new BabelSignal("PALR1");
    public static BabelSignal FloatingMode          = new BabelSignal("PALFLOT");// En algunos simuladores
    public static BabelSignal TurnRightBladeToTheLeft=new BabelSignal("PALL2");
    public static BabelSignal TurnRightBladeToTheRight=new BabelSignal("PALR2");
    public static BabelSignal SaltControl           = new BabelSignal("SALON");
    public static BabelSignal SnowplowEmergencyLights=new BabelSignal("WARLUZ");
    public static BabelSignal SnowplowRotaryLights  = new BabelSignal("GIROF");
    public static BabelSignal SaltSpreaderLevel     = new BabelSignal("SALCANT");
    public static BabelSignal LeftTrack             = new BabelSignal("ORUGAIZQ");
    public static BabelSignal RightTrack            = new BabelSignal("ORUGADCH");
    /// <summary>
    /// ForwardGear and ReverseGear share their names with Gear_D and Gear_R further down.
    /// </summary>
    public static BabelSignal ForwardGear           = new BabelSignal("MARCHDEL");
    public static BabelSignal ReverseGear           = new BabelSignal("MARCHATR");
    public static BabelSignal WorkLights            = new BabelSignal("LUZWORK");
    /// <summary>
    /// DumpOrBucket, Boom, SwingMachinery and Stick share names with RightStickX, LeftStickY,
    /// LeftStickX and RightStickY below, so each pair addresses one joystick channel under two
    /// field names.
    /// </summary>
    public static BabelSignal DumpOrBucket          = new BabelSignal("JOYRX");
    public static BabelSignal Boom                  = new BabelSignal("JOYLY");
    public static BabelSignal SwingMachinery        = new BabelSignal("JOYLX");
    public static BabelSignal Stick                 = new BabelSignal("JOYRY");
    public static BabelSignal Claxon1               = new BabelSignal("CLAXON1");
    public static BabelSignal Claxon2               = new BabelSignal("CLAXON2");
    public static BabelSignal Claxon3               = new BabelSignal("CLAXON3");
    public static BabelSignal Retarder0             = new BabelSignal("RET0");
    public static BabelSignal Wiper                 = new BabelSignal("WIPER");
    public static BabelSignal BucketUp              = new BabelSignal("LUP");
    public static BabelSignal BucketDown            = new BabelSignal("LDOWN");
    public static BabelSignal SideshiftLeft         = new BabelSignal("AUXJOYL");
    public static BabelSignal SideshiftRight        = new BabelSignal("AUXJOYR");
    public static BabelSignal BackhoeMode           = new BabelSignal("MODO");
    public static BabelSignal StabilizerRightUp     = new BabelSignal("ESTDERR");
    public static BabelSignal StabilizerRightDown   = new BabelSignal("ESTDERL");
    public static BabelSignal StabilizerLeftUp      = new BabelSignal("ESTIZQR");
    public static BabelSignal StabilizerLeftDown    = new BabelSignal("ESTIZQL");
    public static BabelSignal RabbitMode            = new BabelSignal("LIEBRE");
    public static BabelSignal HandAccelerator       = new BabelSignal("ACELMAN");
    public static BabelSignal BucketLocked          = new BabelSignal("PALAON");
    //PARA EL CONTROLLER:
    public static BabelSignal LeftStickX            = new BabelSignal("JOYLX");
    /// <summary>
    /// The stick fields repeat names already used by the machinery fields above; GetAllSignals
    /// returns both objects of each pair.
    /// </summary>
    public static BabelSignal LeftStickY            = new BabelSignal("JOYLY");
    public static BabelSignal RightStickX           = new BabelSignal("JOYRX");
    public static BabelSignal RightStickY           = new BabelSignal("JOYRY");
    public static BabelSignal LeftStickLeftButton   = new BabelSignal("JLBUTL");
    public static BabelSignal LeftStickRightButton  = new BabelSignal("JLBUTR");
    public static BabelSignal LeftStickBackButton   = new BabelSignal("JLBUTB");
    public static BabelSignal FloatingDump          = new BabelSignal("LFLO");
    public static BabelSignal FixedDump             = new BabelSignal("LSOST");
    public static BabelSignal LoadBrake             = new BabelSignal("FCARGA");
    public static BabelSignal CruiseMode            = new BabelSignal("CRUCERO");
    public static BabelSignal RetarderMode          = new BabelSignal("RETAUT");
    public static BabelSignal SetOrSpeedDown        = new BabelSignal("SETDESCEL");
    public static BabelSignal SpeedUp               = new BabelSignal("RESACCEL");
    public static BabelSignal SpeedLimiterDisabler  = new BabelSignal("ANULACION");
    public static BabelSignal HeavyLoadMode         = new BabelSignal("PESADA");
    public static BabelSignal EcoMode               = new BabelSignal("POTENCIA1");
    public static BabelSignal HighPowerMode         = new BabelSignal("POTENCIA2");
    public static BabelSignal BoomPriority          = new BabelSignal("BOOM");
    public static BabelSignal SwingPriority         = new BabelSignal("SWING");
    public static BabelSignal BlockAguilonMode      = new BabelSignal("BLOQAGUI");
    public static BabelSignal IdleEngine            = new BabelSignal("RALENTI");
    public static BabelSignal GrillsDry             = new BabelSignal("SECADO");
    public static BabelSignal BlockSticks           = new BabelSignal("PARADA");
    public static BabelSignal Transmission1         = new BabelSignal("TRANSMOD1");
    public static BabelSignal Transmission2         = new BabelSignal("TRANSMOD2");
    public static BabelSignal LowGas                = new BabelSignal("LOWGAS");
    public static BabelSignal WaBrake               = new BabelSignal("WABRAKE");
    public static BabelSignal ForkLift              = new BabelSignal("HORQVER1");
    public static BabelSignal ForkTilt              = new BabelSignal("HORQINC1");
    public static BabelSignal ForkSideShift         = new BabelSignal("HORQLAT1");
    public static BabelSignal AccesorieControl1     = new BabelSignal("HORQEXT1");
    public static BabelSignal RetractableForkLift   = new BabelSignal("HORQVER2");
    public static BabelSignal RetractableForkTilt   = new BabelSignal("HORQINC2");
    public static BabelSignal RetractableForkSideShift= new BabelSignal("HORQLAT2");
    public static BabelSignal RetractableForkForwardShift= new BabelSignal("HORQEXT2");
    public static BabelSignal RotaryLights          = new BabelSignal("GIROFAR");
    public static BabelSignal TurtleMode            = new BabelSignal("LIEBRE");
    public static BabelSignal Gear_R                = new BabelSignal("MARCHATR");
    public static BabelSignal Gear_D                = new BabelSignal("MARCHDEL");
    public static BabelSignal LiftLights            = new BabelSignal("LUZWTRAS");

    // Feedback braking and gear blocking
    public static BabelSignal ClutchVibration       = new BabelSignal("CLUTCH_F");
    public static BabelSignal WheelVibration        = new BabelSignal("WHEEL_F");
    public static BabelSignal GearVibration         = new BabelSignal("GEAR_F");
    public static BabelSignal BrakeVibration        = new BabelSignal("BRAKE_F");
    public static BabelSignal RPMVibration          = new BabelSignal("RPM");
    public static BabelSignal GearLock              = new BabelSignal("GLOCKV");

    /// <summary>
    /// Only the constructor assigns it, so a signal's name stays fixed once created.
    /// </summary>
    public string Name { get; private set;}
    /// <summary>
    /// Stores the name exactly as given, with no conversion or checks, so the predefined fields
    /// hold their final names.
    /// </summary>
    BabelSignal(string name) { Name = name; }

    /// <summary>
    /// Makes a signal outside the predefined set after passing the name through
    /// StringUtils.ToBabelSignalString. The new instance is not stored in any field, so
    /// GetAllSignals never includes it, and creating one twice gives two separate objects.
    /// </summary>
    public static BabelSignal CreateSignal(string name)
    {
        return new BabelSignal(StringUtils.ToBabelSignalString(name));
    }

    /// <summary>
    /// Runs reflection and builds a new list on every call, reading the current field values.
    /// GetFields with no arguments returns only public fields, and the filter narrows them to
    /// static BabelSignal ones. Entry order comes from reflection, which the runtime does not
    /// promise to match declaration order.
    /// </summary>
    public static List<BabelSignal> GetAllSignals()
    {
        // GetValue(null) reads a static field without an instance; the cast cannot fail because
        // the filter has already checked the field type.
        return typeof(BabelSignal).GetFields().Where(field => FieldIsBabelSignal(field)).Select(field => (BabelSignal)field.GetValue(null)).ToList();
    }

    static bool FieldIsBabelSignal(FieldInfo field)
    {
        // Requires the exact type BabelSignal, static and public; an instance field or a field of
        // another type is skipped.
        return (field.FieldType == typeof(BabelSignal) && field.IsPublic && field.IsStatic);
    }
}
