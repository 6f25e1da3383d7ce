/*
 * Defines a fixed set of data bus keys, each a static DataBusKey pairing a display text with a
 * numeric id. Callers use the static fields. ToString returns the text, while DataBusKeyComparer
 * matches keys by id alone, so in comparer-based lookups the id is what identifies a key. Ids run
 * from 0 to 173 without gaps, and a second group uses ids 908 to 924, leaving 921 unassigned.
 * Every id in the file is distinct.
 */
using System;

/// <summary>
/// Serializable with public key and id fields, so a key can be stored inside other serialized data.
/// A deserialized key is a new object rather than the static field. Because Equals is not
/// overridden, the two are equal only through DataBusKeyComparer's id test.
/// </summary>
[Serializable]
public class DataBusKey
{
    /// <summary>
    /// Ids start at 0 and rise by one per declaration through IsSpeedSetActive at 173, apart from
    /// the interleaved 9xx group. The light keys carry text with spaces, such as "Position Lights",
    /// and ToString returns that text.
    /// </summary>
    public static DataBusKey PositionLights = new DataBusKey("Position Lights", 0);

    public static DataBusKey BeamLights = new DataBusKey("Beam Lights", 1);

    public static DataBusKey FullBeamLights = new DataBusKey("Full Beam Lights", 2);

    public static DataBusKey FrontFogLights = new DataBusKey("Front Fog Lights", 3);

    public static DataBusKey RearFogLights = new DataBusKey("Rear Fog Lights", 4);

    public static DataBusKey WarningLights = new DataBusKey("Warning Lights", 5);

    public static DataBusKey LeftBlinkerLights = new DataBusKey("Left Blinker Lights", 6);

    public static DataBusKey RightBlinkerLights = new DataBusKey("Right Blinker Lights", 7);

    /// <summary>
    /// The text can differ from the field name: Asr prints as "ASR" and Abs as "ABS", so ToString
    /// gives the upper-case form, not the field name.
    /// </summary>
    public static DataBusKey Asr = new DataBusKey("ASR", 8);

    public static DataBusKey HandBrake = new DataBusKey("HandBrake", 9);

    public static DataBusKey Abs = new DataBusKey("ABS", 10);

    public static DataBusKey Retarder = new DataBusKey("Retarder", 11);

    public static DataBusKey Belt = new DataBusKey("Belt", 12);

    public static DataBusKey Traction = new DataBusKey("Traction", 13);

    public static DataBusKey BlockedBrake = new DataBusKey("BlockedBrake", 14);

    public static DataBusKey BrakeFailure = new DataBusKey("BrakeFailure", 15);

    public static DataBusKey Esp = new DataBusKey("ESP", 16);

    /// <summary>
    /// AsrEngaged (17) is a different key from Asr (8). The comparer matches only equal ids, so a
    /// value stored under one is not found under the other.
    /// </summary>
    public static DataBusKey AsrEngaged = new DataBusKey("AsrEngaged", 17);

    public static DataBusKey DifferentialLock = new DataBusKey("DifferentialLock", 18);

    public static DataBusKey StabilitySensor = new DataBusKey("StabilitySensor", 19);

    public static DataBusKey StopRequestedByCommon = new DataBusKey("StopRequestedByCommon", 20);

    public static DataBusKey TirePressureFailure = new DataBusKey("TirePressureFailure", 21);

    public static DataBusKey IsManual = new DataBusKey("IsManual", 22);

    public static DataBusKey IsAutomatic = new DataBusKey("IsAutomatic", 23);

    public static DataBusKey IsGearboxShifting = new DataBusKey("IsGearboxShifting", 24);

    /// <summary>
    /// Gear state is spread over four keys with consecutive ids 25 to 28, and each one is a
    /// separate entry under id comparison.
    /// </summary>
    public static DataBusKey Gear = new DataBusKey("Gear", 25);

    public static DataBusKey GearInSecuencial = new DataBusKey("GearInSecuencial", 26);

    public static DataBusKey AutomaticGear = new DataBusKey("AutomaticGear", 27);

    public static DataBusKey IsPreselectedGear = new DataBusKey("IsPreselectedGear", 28);

    public static DataBusKey BatteryFailure = new DataBusKey("BatteryFailure", 29);

    public static DataBusKey OilFailure = new DataBusKey("OilFailure", 30);

    public static DataBusKey Heat = new DataBusKey("Heat", 31);

    public static DataBusKey BrakePressure = new DataBusKey("BrakePressure", 32);

    public static DataBusKey BrokenRearview = new DataBusKey("BrokenRearview", 33);

    public static DataBusKey FuelFailure = new DataBusKey("FuelFailure", 34);

    public static DataBusKey BrokenWheel = new DataBusKey("BrokenWheel", 35);

    public static DataBusKey Breakdown = new DataBusKey("Breakdown", 36);

    public static DataBusKey EngineTorque = new DataBusKey("EngineTorque", 37);

    /// <summary>
    /// RPM (38) and RpmNormalized (39) are separate keys, as are Velocity (46) and
    /// VelocityNormalized (86), so raw and normalized readings cannot collide.
    /// </summary>
    public static DataBusKey RPM = new DataBusKey("RPM", 38);

    public static DataBusKey RpmNormalized = new DataBusKey("RpmNormalized", 39);

    public static DataBusKey DistanceTraveled = new DataBusKey("DistanceTraveled", 40);

    public static DataBusKey Autonomy = new DataBusKey("Autonomy", 41);

    public static DataBusKey FuelConsumption = new DataBusKey("FuelConsumption", 42);

    public static DataBusKey AverageFuelConsumption = new DataBusKey("AverageFuelConsumption", 43);

    /// <summary>
    /// The text is lower-case "odometer". ToString returns exactly that, so an ordinal,
    /// case-sensitive string comparison against "Odometer" fails.
    /// </summary>
    public static DataBusKey Odometer = new DataBusKey("odometer", 44);

    /// <summary>
    /// The field name and the text differ here and in Velocity below: ToString gives
    /// "UserVehiclePosition" and "UserVehicleVelocity".
    /// </summary>
    public static DataBusKey UserPosition = new DataBusKey("UserVehiclePosition", 45);

    public static DataBusKey Velocity = new DataBusKey("UserVehicleVelocity", 46);

    public static DataBusKey SteerPosition = new DataBusKey("SteerPosition", 47);

    public static DataBusKey GasPedal = new DataBusKey("GasPedal", 48);

    public static DataBusKey BrakePedal = new DataBusKey("BrakePedal", 49);

    public static DataBusKey ClutchPedal = new DataBusKey("ClutchPedal", 50);

    public static DataBusKey MotorStatus = new DataBusKey("MotorStatus", 51);

    public static DataBusKey Infraction = new DataBusKey("Infraction", 52);

    /// <summary>
    /// Wipers prints as "WindshieldWipers" and has id 53. WiperStatus (74) is a distinct key.
    /// </summary>
    public static DataBusKey Wipers = new DataBusKey("WindshieldWipers", 53);

    public static DataBusKey TimeTravelInSeconds = new DataBusKey("TimeTravelInSeconds", 54);

    public static DataBusKey TimeTravelInMinutes = new DataBusKey("TimeTravelInMinutes", 55);

    public static DataBusKey OilLevel = new DataBusKey("OilLevel", 56);

    public static DataBusKey BatteryLevel = new DataBusKey("BatteryLevel", 57);

    public static DataBusKey LowCooling = new DataBusKey("LowCooling", 58);

    public static DataBusKey MotorPreheating = new DataBusKey("MotorPreheating", 59);

    public static DataBusKey MotorOilPressure = new DataBusKey("MotorOilPressure", 60);

    public static DataBusKey MotorWTem = new DataBusKey("MotorWTem", 61);

    public static DataBusKey MotorOilTem = new DataBusKey("MotorOilTem", 62);

    /// <summary>
    /// BusFrontDoor (63), BusBackDoors (64) and Doors (65) are three independent keys, and nothing
    /// in this class links them.
    /// </summary>
    public static DataBusKey BusFrontDoor = new DataBusKey("BusFrontDoor", 63);

    public static DataBusKey BusBackDoors = new DataBusKey("BusBackDoors", 64);

    public static DataBusKey Doors = new DataBusKey("Doors", 65);

    public static DataBusKey FifthWheel = new DataBusKey("FifthWheel", 66);

    public static DataBusKey Range = new DataBusKey("Range", 67);

    public static DataBusKey Emissions = new DataBusKey("Emissions", 68);

    public static DataBusKey IsTrailerBrake = new DataBusKey("IsTrailerBrake", 69);

    public static DataBusKey IsTrailerDoorOpen = new DataBusKey("IsTrailerDoorOpen", 70);

    public static DataBusKey EngineTemperature = new DataBusKey("EngineTemperature", 71);

    public static DataBusKey FillRate = new DataBusKey("FillRate", 72);

    public static DataBusKey EngineRunning = new DataBusKey("EngineRunning", 73);

    public static DataBusKey WiperStatus = new DataBusKey("WiperStatus", 74);

    public static DataBusKey AverageVelocity = new DataBusKey("AverageVelocity", 75);

    public static DataBusKey VehicleStaticInfo = new DataBusKey("VehicleStaticInfo", 76);

    public static DataBusKey MeanEmissions = new DataBusKey("MeanEmissions", 77);

    public static DataBusKey AccumulateEmissions = new DataBusKey("AccumulateEmissions", 78);

    public static DataBusKey SufficientMeanSpeed = new DataBusKey("SufficientMeanSpeed", 79);

    public static DataBusKey SufficientSpeed = new DataBusKey("SufficientSpeed", 80);

    public static DataBusKey BreakDoor = new DataBusKey("BreakDoor", 81);

    public static DataBusKey FuelRate = new DataBusKey("FuelRate", 82);

    public static DataBusKey AccumulatedConsumption = new DataBusKey("AccumulatedConsumption", 83);

    public static DataBusKey TargetSpeedInKmH = new DataBusKey("TargetSpeedInKmH", 84);

    public static DataBusKey IsTriyingMoveFasterThanSpeedLimit = new DataBusKey("IsTriyingMoveFasterThanSpeedLimit", 85);

    public static DataBusKey VelocityNormalized = new DataBusKey("VelocityNormalized", 86);

    public static DataBusKey IgnitionKey = new DataBusKey("IgnitionKey", 87);

    /// <summary>
    /// FrontBrake (88) and RearBrake (89) are separate from HandBrake (9) and BrakePedal (49) under
    /// id comparison.
    /// </summary>
    public static DataBusKey FrontBrake = new DataBusKey("FrontBrake", 88);

    public static DataBusKey RearBrake = new DataBusKey("RearBrake", 89);

    public static DataBusKey KickStand = new DataBusKey("KickStand", 90);

    public static DataBusKey SnowVolume = new DataBusKey("SnowVolume", 91);

    public static DataBusKey RightShovelAngle = new DataBusKey("RightShovelAngle", 92);

    public static DataBusKey LeftShovelAngle = new DataBusKey("LeftShovelAngle", 93);

    public static DataBusKey ShovelHeight = new DataBusKey("ShovelHeight", 94);

    public static DataBusKey AmountOfSalt = new DataBusKey("AmountOfSalt", 95);

    /// <summary>
    /// RotaryLight (96) and SnowplowRotaryLights (100) are distinct ids, so they are looked up
    /// independently.
    /// </summary>
    public static DataBusKey RotaryLight = new DataBusKey("RotaryLight", 96);

    public static DataBusKey FloatingMode = new DataBusKey("FloatingMode", 97);

    public static DataBusKey SaltSpread = new DataBusKey("SaltSpread", 98);

    public static DataBusKey SnowplowEmergencyLights = new DataBusKey("SnowplowEmergencyLights", 99);

    public static DataBusKey SnowplowRotaryLights = new DataBusKey("SnowplowRotaryLights", 100);

    public static DataBusKey RocksUnloadedOnDumper = new DataBusKey("RocksUnloadedOnDumper", 101);

    public static DataBusKey SandUnloadedOnGround = new DataBusKey("SandUnloadedOnGround", 102);

    public static DataBusKey RocksUnloadedOnGround = new DataBusKey("RocksUnloadedOnGround", 103);

    public static DataBusKey MaterialUnloadedOnCrusher = new DataBusKey("MaterialUnloadedOnCrusher", 104);

    public static DataBusKey CargoFillRate = new DataBusKey("CargoFillRate", 105);

    public static DataBusKey WrongGearShift = new DataBusKey("WrongGearShift", 106);

    public static DataBusKey DumpPosition = new DataBusKey("DumpPosition", 107);

    /// <summary>
    /// SnowVolumeAccumulated (108) is a separate key from SnowVolume (91).
    /// </summary>
    public static DataBusKey SnowVolumeAccumulated = new DataBusKey("SnowVolumeAccumulated", 108);

    public static DataBusKey Rolling = new DataBusKey("Rolling", 109);

    public static DataBusKey Pitching = new DataBusKey("Pitching", 110);

    public static DataBusKey Transfer = new DataBusKey("Transfer", 111);

    public static DataBusKey TwoH = new DataBusKey("TwoH", 112);

    public static DataBusKey FourH = new DataBusKey("FourH", 113);

    public static DataBusKey FourL = new DataBusKey("FourL", 114);

    public static DataBusKey MaxRolling = new DataBusKey("MaxRolling", 115);

    public static DataBusKey MaxPitching = new DataBusKey("MaxPitching", 116);

    /// <summary>
    /// EspEngaged (117) sits far from Esp (16) because ids follow declaration order rather than
    /// topic.
    /// </summary>
    public static DataBusKey EspEngaged = new DataBusKey("EspEngaged", 117);

    public static DataBusKey CargoInVehicle = new DataBusKey("CargoInVehicle", 118);

    public static DataBusKey SandUnloadedOnDumper = new DataBusKey("SandUnloadedOnDumper", 119);

    public static DataBusKey FrontWorkLights = new DataBusKey("FrontWorkLights", 120);

    public static DataBusKey BackWorkLights = new DataBusKey("BackWorkLights", 121);

    public static DataBusKey RabbitMode = new DataBusKey("RabbitMode", 122);

    public static DataBusKey TurtleMode = new DataBusKey("TurtleMode", 123);

    public static DataBusKey LockedBucket = new DataBusKey("LockedBucket", 124);

    public static DataBusKey IdleControl = new DataBusKey("IdleControl", 125);

    public static DataBusKey Decelerator = new DataBusKey("Decelerator", 126);

    public static DataBusKey LeftStabilizerRatio = new DataBusKey("LeftStabilizerRatio", 127);

    public static DataBusKey RightStabilizerRatio = new DataBusKey("RightStabilizerRatio ", 128);

    /// <summary>
    /// This key prints as "Sideshift", while SideShift further down prints as "SideShift". The two
    /// texts differ only in letter case, and their ids differ as well, 129 against 908.
    /// </summary>
    public static DataBusKey BHLSideshift = new DataBusKey("Sideshift", 129);

    public static DataBusKey RipperLift = new DataBusKey("RipperLift", 130);

    public static DataBusKey RipperTilt = new DataBusKey("RipperTilt", 131);

    public static DataBusKey Swing = new DataBusKey("Swing", 132);

    public static DataBusKey Stick = new DataBusKey("Stick", 133);

    /// <summary>
    /// These boom and bucket keys carry shortened text; for example, WheelLoaderBoom prints as
    /// "WLBoom" and ExcavatorBucket as "ExcBucket".
    /// </summary>
    public static DataBusKey WheelLoaderBoom = new DataBusKey("WLBoom", 134);

    public static DataBusKey WheelLoaderBucket = new DataBusKey("WLBucket", 135);

    public static DataBusKey ExcavatorBoom = new DataBusKey("ExcBoom", 136);

    public static DataBusKey ExcavatorBucket = new DataBusKey("ExcBucket", 137);

    public static DataBusKey BladeBoom = new DataBusKey("BladeBoom", 138);

    public static DataBusKey BladeBucket = new DataBusKey("BladeBucket", 139);

    public static DataBusKey IsContraRotating = new DataBusKey("IsContraRotating", 140);

    public static DataBusKey BackhoeMode = new DataBusKey("BackhoeMode", 141);

    public static DataBusKey HandAccelerator = new DataBusKey("HandAccelerator", 142);

    public static DataBusKey AverageFuelConsumptionInKmPerLiter = new DataBusKey("AverageFuelConsumptionInKmPerLiter", 143);

    public static DataBusKey FuelConsumptionInKmPerLiter = new DataBusKey("FuelConsumptionInKmPerLiter", 144);

    /// <summary>
    /// The high id group starts here at 908. Its declarations interleave with the low run, so
    /// declaration order is not id order: MassLoaded (916) comes just before WindIntensity (145).
    /// </summary>
    public static DataBusKey SideShift = new DataBusKey("SideShift", 908);

    public static DataBusKey ForwardShift = new DataBusKey("ForwardShift", 909);

    public static DataBusKey Lift = new DataBusKey("Lift", 910);

    public static DataBusKey Tilt = new DataBusKey("Tilt", 911);

    public static DataBusKey SideShiftValue = new DataBusKey("SideShiftValue", 912);

    public static DataBusKey ForwardShiftValue = new DataBusKey("ForwardShiftValue", 913);

    public static DataBusKey LiftValue = new DataBusKey("LiftValue", 914);

    public static DataBusKey TiltValue = new DataBusKey("Tilt", 915);

    public static DataBusKey MassLoaded = new DataBusKey("MassLoaded", 916);

    /// <summary>
    /// The low run resumes at 145, right after FuelConsumptionInKmPerLiter's 144.
    /// </summary>
    public static DataBusKey WindIntensity = new DataBusKey("WindIntensity", 145);

    public static DataBusKey Inclination = new DataBusKey("Inclination", 146);

    public static DataBusKey Adherence = new DataBusKey("Adherence", 147);

    public static DataBusKey TrafficIntensity = new DataBusKey("TrafficIntensity", 148);

    public static DataBusKey EnginePower = new DataBusKey("EnginePower", 149);

    /// <summary>
    /// High-group ids are not declared in order: InchingPedal is 917, DeadmanPedal 922,
    /// LiftDisplacement 923 and WheelEulerAngle 924, followed by CargosMoved at 918. Ids 919 and
    /// 920 appear further down, and 921 is not assigned.
    /// </summary>
    public static DataBusKey InchingPedal = new DataBusKey("InchingPedal", 917);

    public static DataBusKey DeadmanPedal = new DataBusKey("DeadmanPedal", 922);

    public static DataBusKey LiftDisplacement = new DataBusKey("LiftDisplacement", 923);

    public static DataBusKey WheelEulerAngle = new DataBusKey("WheelEulerAngle", 924);

    public static DataBusKey CargosMoved = new DataBusKey("CargosMoved", 918);

    public static DataBusKey StopRequestedByHandicapped = new DataBusKey("StopRequestedByHandicapped", 150);

    public static DataBusKey ExtendedRamp = new DataBusKey("ExtendedRamp", 151);

    public static DataBusKey BlockedDoor = new DataBusKey("BlockedDoor", 152);

    public static DataBusKey StopBrake = new DataBusKey("StopBrake", 153);

    public static DataBusKey StatusRamp = new DataBusKey("StatusRamp", 154);

    public static DataBusKey FuelConsumptionLiterHour = new DataBusKey("FuelConsumptionLiterHour", 919);

    /// <summary>
    /// HandBrakeRaw (920) is distinct from both HandBrake (9) and ParkingBrake (160) under id
    /// comparison.
    /// </summary>
    public static DataBusKey HandBrakeRaw = new DataBusKey("HandBrakeRaw", 920);

    public static DataBusKey LeftTrackPedal = new DataBusKey("LeftTrackPedal", 155);

    public static DataBusKey RightTrackPedal = new DataBusKey("RightTrackPedal", 156);

    public static DataBusKey OpenBucketPedal = new DataBusKey("OpenBucketPedal", 157);

    public static DataBusKey CloseBucketPedal = new DataBusKey("CloseBucketPedal", 158);

    public static DataBusKey LoadDumpBrake = new DataBusKey("LoadDumpBrake", 159);

    public static DataBusKey ParkingBrake = new DataBusKey("ParkingBrake", 160);

    public static DataBusKey AutoSpeedMode = new DataBusKey("AutoSpeedMode", 161);

    public static DataBusKey RetarderPedal = new DataBusKey("RetarderPedal", 162);

    public static DataBusKey BucketOpening = new DataBusKey("BucketOpening", 163);

    public static DataBusKey EcoMode = new DataBusKey("EcoMode", 164);

    public static DataBusKey PowerMode = new DataBusKey("PowerMode", 165);

    public static DataBusKey HighPowerMode = new DataBusKey("HighPowerMode", 166);

    public static DataBusKey AguilonMode = new DataBusKey("AguilonMode", 167);

    public static DataBusKey BoomPriority = new DataBusKey("BoomPriority", 168);

    public static DataBusKey SwingPriority = new DataBusKey("SwingPriority", 169);

    public static DataBusKey HeavyLoadMode = new DataBusKey("HeavyLoadMode", 170);

    public static DataBusKey IdleMode = new DataBusKey("IdleMode", 171);

    public static DataBusKey AverageLoadPercent = new DataBusKey("AverageLoadPercent", 172);

    /// <summary>
    /// This is the last key in the low run, at 173; the next unused id in that run is 174.
    /// </summary>
    public static DataBusKey IsSpeedSetActive = new DataBusKey("IsSpeedSetActive", 173);

    /// <summary>
    /// Display text returned by ToString. DataBusKeyComparer ignores it completely.
    /// </summary>
    public string key;

    /// <summary>
    /// The sole identity of a key for DataBusKeyComparer, which uses it both as the equality test
    /// and as the hash. Each key therefore needs an id that no other key has.
    /// </summary>
    public int id;

    /// <summary>
    /// Private, so the static fields are the only keys this class creates. Values are stored as
    /// given, with no uniqueness check.
    /// </summary>
    DataBusKey(string key, int id)
    {
        this.key = key;
        this.id = id;
    }

    /// <summary>
    /// Gives the text rather than the field name; for example, DataBusKey.Velocity.ToString()
    /// returns "UserVehicleVelocity".
    /// </summary>
    public override string ToString()
    {
        return key;
    }
}
