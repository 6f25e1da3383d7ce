using System.Collections.Generic;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// A telemetry value: its number (network messages, filters, Babel ids) and its header in the telemetry file.
    /// </summary>
    public class TelemetryId
    {
        private static readonly Dictionary<int, TelemetryId> byId = new Dictionary<int, TelemetryId>();
        private static readonly Dictionary<string, TelemetryId> byHeader = new Dictionary<string, TelemetryId>();

        public static readonly TelemetryId UserPosition = new TelemetryId(1, TelemetryRules.USER_POSITION);
        public static readonly TelemetryId Velocity = new TelemetryId(2, TelemetryRules.VELOCITY);
        public static readonly TelemetryId VelocityNormalized = new TelemetryId(3, TelemetryRules.VELOCITY_NORMALIZED);
        public static readonly TelemetryId SteerPosition = new TelemetryId(4, TelemetryRules.STEERER_POSITION);
        public static readonly TelemetryId SteerSpeed = new TelemetryId(5, TelemetryRules.STEERER_SPEED);
        public static readonly TelemetryId GasPedal = new TelemetryId(6, TelemetryRules.GAS_PEDAL);
        public static readonly TelemetryId BrakePedal = new TelemetryId(7, TelemetryRules.BRAKE_PEDAL);
        public static readonly TelemetryId ClutchPedal = new TelemetryId(8, TelemetryRules.CLUTCH_PEDAL);
        public static readonly TelemetryId GearShift = new TelemetryId(9, TelemetryRules.GEAR);
        public static readonly TelemetryId Belt = new TelemetryId(10, TelemetryRules.BELT);
        public static readonly TelemetryId Indicators = new TelemetryId(11, TelemetryRules.INDICATORS);
        public static readonly TelemetryId WarningLights = new TelemetryId(12, TelemetryRules.WARNING_LIGHTS);
        public static readonly TelemetryId PositionLights = new TelemetryId(13, TelemetryRules.POSITION_LIGHTS);
        public static readonly TelemetryId DipLights = new TelemetryId(14, TelemetryRules.DIP_LIGHTS);
        public static readonly TelemetryId HighBeam = new TelemetryId(15, TelemetryRules.HIGH_BEAM);
        public static readonly TelemetryId HandBrake = new TelemetryId(16, TelemetryRules.HAND_BRAKE);
        public static readonly TelemetryId WindshieldWipers = new TelemetryId(17, TelemetryRules.WINDSHIELD_WIPERS);
        public static readonly TelemetryId MotorStatus = new TelemetryId(18, TelemetryRules.MOTOR_STATUS);
        public static readonly TelemetryId MotorRotation = new TelemetryId(19, TelemetryRules.MOTOR_ROTATION);
        public static readonly TelemetryId RpmNormalized = new TelemetryId(20, TelemetryRules.RPM_NORMALIZED);
        public static readonly TelemetryId MotorWTem = new TelemetryId(21, TelemetryRules.MOTOR_WTEM);
        public static readonly TelemetryId MotorOilTem = new TelemetryId(22, TelemetryRules.MOTOR_OIL_TEM);
        public static readonly TelemetryId EngineTorque = new TelemetryId(23, TelemetryRules.ENGINE_TORQUE);
        public static readonly TelemetryId Retarder = new TelemetryId(24, TelemetryRules.RETARDER);
        public static readonly TelemetryId FuelConsumption = new TelemetryId(25, TelemetryRules.FUEL_CONSUMPTION);
        public static readonly TelemetryId AverageFuelConsumption = new TelemetryId(26, TelemetryRules.AVERAGE_FUEL);
        public static readonly TelemetryId BrakeTrailer = new TelemetryId(27, TelemetryRules.BRAKE_TRAILER);
        public static readonly TelemetryId BusFrontDoor = new TelemetryId(28, TelemetryRules.BUS_FRONT_DOOR);
        public static readonly TelemetryId BusBackDoors = new TelemetryId(29, TelemetryRules.BUS_BACK_DOOR);
        public static readonly TelemetryId TrailerDoor = new TelemetryId(30, TelemetryRules.TRAILER_DOOR);
        public static readonly TelemetryId FifthWheel = new TelemetryId(31, TelemetryRules.FIFTH_WHEEL);
        public static readonly TelemetryId FrontFogLights = new TelemetryId(32, TelemetryRules.FRONT_FOG_IGLHTS);
        public static readonly TelemetryId RearFogLights = new TelemetryId(33, TelemetryRules.REAR_FOG_LIGHTS);
        public static readonly TelemetryId GearInSecuencial = new TelemetryId(34, TelemetryRules.SEQUENTIAL_GEAR);
        public static readonly TelemetryId ManualGear = new TelemetryId(35, TelemetryRules.MANUAL_GEAR);
        public static readonly TelemetryId Range = new TelemetryId(36, TelemetryRules.RANGE);
        public static readonly TelemetryId Emissions = new TelemetryId(37, TelemetryRules.EMISSIONS);
        public static readonly TelemetryId FuelRate = new TelemetryId(38, TelemetryRules.FUEL_RATE);
        public static readonly TelemetryId Abs = new TelemetryId(39, TelemetryRules.ABS);
        public static readonly TelemetryId Asr = new TelemetryId(40, TelemetryRules.ASR);
        public static readonly TelemetryId Esp = new TelemetryId(41, TelemetryRules.ESP);
        public static readonly TelemetryId DifferentialLock = new TelemetryId(42, TelemetryRules.DIFFERENTIAL_LOCK);
        public static readonly TelemetryId FrontBrake = new TelemetryId(43, TelemetryRules.FRONT_BRAKE);
        public static readonly TelemetryId RearBrake = new TelemetryId(44, TelemetryRules.REAR_BRAKE);
        public static readonly TelemetryId Kickstand = new TelemetryId(45, TelemetryRules.KICKSTAND);
        public static readonly TelemetryId SnowVolume = new TelemetryId(46, TelemetryRules.SNOW_VOLUME);
        public static readonly TelemetryId RightShovelAngle = new TelemetryId(47, TelemetryRules.RIGHT_SHOVEL_ANGLE);
        public static readonly TelemetryId LeftShovelAngle = new TelemetryId(48, TelemetryRules.LEFT_SHOVEL_ANGLE);
        public static readonly TelemetryId ShovelHeight = new TelemetryId(49, TelemetryRules.SHOVEL_HEIGHT);
        public static readonly TelemetryId AmountOfSalt = new TelemetryId(50, TelemetryRules.AMOUNT_SALT);
        public static readonly TelemetryId RotaryLight = new TelemetryId(51, TelemetryRules.ROTARY_LIGHT);
        public static readonly TelemetryId FloatingMode = new TelemetryId(52, TelemetryRules.FLOATING_MODE);
        public static readonly TelemetryId SaltSpread = new TelemetryId(53, TelemetryRules.SALT_SPREAD);
        public static readonly TelemetryId Rolling = new TelemetryId(54, TelemetryRules.ROLLING);
        public static readonly TelemetryId Pitching = new TelemetryId(55, TelemetryRules.PITCHING);
        public static readonly TelemetryId TwoH = new TelemetryId(56, TelemetryRules.TWO_H);
        public static readonly TelemetryId FourH = new TelemetryId(57, TelemetryRules.FOUR_H);
        public static readonly TelemetryId FourL = new TelemetryId(58, TelemetryRules.FOUR_L);
        public static readonly TelemetryId FuelConsumptionInKmPerLiter = new TelemetryId(59, TelemetryRules.FUEL_CONSUMPTION_IN_Km_L);
        public static readonly TelemetryId AverageFuelConsumptionInKmPerLiter = new TelemetryId(60, TelemetryRules.AVERAGE_FUEL_CONSUMPTION_IN_Km_L);
        public static readonly TelemetryId WindIntensity = new TelemetryId(61, TelemetryRules.WIND_INTENSITY);
        public static readonly TelemetryId Inclination = new TelemetryId(62, TelemetryRules.INCLINATION);
        public static readonly TelemetryId Adherence = new TelemetryId(63, TelemetryRules.ADHERENCE);
        public static readonly TelemetryId TrafficIntensity = new TelemetryId(64, TelemetryRules.TRAFFIC_INTENSITY);
        public static readonly TelemetryId LoadLevel = new TelemetryId(65, TelemetryRules.LOAD_LEVEL);
        public static readonly TelemetryId BucketLocked = new TelemetryId(66, TelemetryRules.BUCK_LOCK);
        public static readonly TelemetryId RabbitTurtle = new TelemetryId(67, TelemetryRules.RAB_TURT);
        public static readonly TelemetryId FrontWorkLights = new TelemetryId(68, TelemetryRules.F_WORK_LIGHTS);
        public static readonly TelemetryId RearWorkLights = new TelemetryId(69, TelemetryRules.R_WORK_LIGHTS);
        public static readonly TelemetryId HandThrottle = new TelemetryId(70, TelemetryRules.HAND_THROTT);
        public static readonly TelemetryId Decelerator = new TelemetryId(71, TelemetryRules.DECEL);
        public static readonly TelemetryId SideShift = new TelemetryId(72, TelemetryRules.SIDE_SHIFT);
        public static readonly TelemetryId LStabilizerRatio = new TelemetryId(73, TelemetryRules.L_STABILIZER);
        public static readonly TelemetryId RStabilizerRatio = new TelemetryId(74, TelemetryRules.R_STABILIZER);
        public static readonly TelemetryId RipperLift = new TelemetryId(75, TelemetryRules.RIPPER_LIFT);
        public static readonly TelemetryId RipperTilt = new TelemetryId(76, TelemetryRules.RIPPER_TILT);
        public static readonly TelemetryId AutomaticMode = new TelemetryId(77, TelemetryRules.AUTO_MODE);
        public static readonly TelemetryId BLSwingPosition = new TelemetryId(78, TelemetryRules.BL_SWING);
        public static readonly TelemetryId BLStickPosition = new TelemetryId(79, TelemetryRules.BL_STICK);
        public static readonly TelemetryId BLBoomPosition = new TelemetryId(80, TelemetryRules.BL_BOOM);
        public static readonly TelemetryId BLBucketPosition = new TelemetryId(81, TelemetryRules.BL_BUCKET);
        public static readonly TelemetryId WLBoomPosition = new TelemetryId(82, TelemetryRules.WL_BOOM);
        public static readonly TelemetryId WLBucketPosition = new TelemetryId(83, TelemetryRules.WL_BUCKET);
        public static readonly TelemetryId BDZBoomPosition = new TelemetryId(84, TelemetryRules.BDZ_BOOM);
        public static readonly TelemetryId BDZBucketPosition = new TelemetryId(85, TelemetryRules.BDZ_BUCKET);
        public static readonly TelemetryId BucketOpening = new TelemetryId(86, TelemetryRules.BUCKET_OPENING);
        public static readonly TelemetryId CurrentLoadingPercent = new TelemetryId(87, TelemetryRules.LOAD_PERCENT);
        public static readonly TelemetryId SandUnloaded = new TelemetryId(88, TelemetryRules.SAND_UNLOAD);
        public static readonly TelemetryId BackhoeMode = new TelemetryId(89, TelemetryRules.BACK_HOE_MODE);
        public static readonly TelemetryId RPM = new TelemetryId(90, TelemetryRules.RPM);
        public static readonly TelemetryId EnginePower = new TelemetryId(91, TelemetryRules.ENGINE_POWER);
        public static readonly TelemetryId AutomaticGear = new TelemetryId(92, TelemetryRules.AUTOMATIC_GEAR);
        public static readonly TelemetryId ExtendedRamp = new TelemetryId(93, TelemetryRules.EXTENDED_RAMP);
        public static readonly TelemetryId ForkLift = new TelemetryId(94, TelemetryRules.FORK_LIFT);
        public static readonly TelemetryId ForkTilt = new TelemetryId(95, TelemetryRules.FORK_TILT);
        public static readonly TelemetryId ForkSideshift = new TelemetryId(96, TelemetryRules.FORK_SIDE);
        public static readonly TelemetryId InchingPedal = new TelemetryId(97, TelemetryRules.INCHING);
        public static readonly TelemetryId CargosMoved = new TelemetryId(98, TelemetryRules.CARGOS_MOVED);
        public static readonly TelemetryId FuelConsumptionLiterHour = new TelemetryId(99, TelemetryRules.FUEL_CONSUMPTION_LITERHOUR);
        public static readonly TelemetryId TurtleMode = new TelemetryId(100, TelemetryRules.TURTLE_MODE);
        public static readonly TelemetryId BackWorkLights = new TelemetryId(101, TelemetryRules.BACK_WORK_LIGHTS);
        public static readonly TelemetryId MassLoaded = new TelemetryId(102, TelemetryRules.MASS_LOADED);
        public static readonly TelemetryId EcoMode = new TelemetryId(103, TelemetryRules.ECO_MODE);
        public static readonly TelemetryId PowerMode = new TelemetryId(104, TelemetryRules.POWER_MODE);
        public static readonly TelemetryId HighPowerMode = new TelemetryId(105, TelemetryRules.HIGH_POWER_MODE);
        public static readonly TelemetryId AguilonMode = new TelemetryId(106, TelemetryRules.AGUILON_MODE);
        public static readonly TelemetryId BoomPriority = new TelemetryId(107, TelemetryRules.BOOM_PRIORITY);
        public static readonly TelemetryId SwingPriority = new TelemetryId(108, TelemetryRules.SWING_PRIORITY);
        public static readonly TelemetryId HeavyLoadMode = new TelemetryId(109, TelemetryRules.HEAVY_LOAD_MODE);
        public static readonly TelemetryId DumpPosition = new TelemetryId(110, TelemetryRules.DUMP_POSITION);
        public static readonly TelemetryId LoadDumpBrake = new TelemetryId(111, TelemetryRules.LOAD_DUMP_BRAKE);
        public static readonly TelemetryId AutoSpeedMode = new TelemetryId(112, TelemetryRules.AUTO_SPEED_MODE);
        public static readonly TelemetryId IdleMode = new TelemetryId(113, TelemetryRules.IDLE_MODE);

        public int Id { get; private set; }

        public string Header { get; private set; }

        private TelemetryId(int id, string header)
        {
            Id = id;
            Header = header;
            byId[id] = this;
            byHeader[header] = this;
        }

        /// <summary>
        /// The telemetry with this header, or null.
        /// </summary>
        public static TelemetryId GetTelemetryByHeader(string header)
        {
            TelemetryId id;
            return header != null && byHeader.TryGetValue(header, out id) ? id : null;
        }

        /// <summary>
        /// The telemetry with this number, or null.
        /// </summary>
        public static TelemetryId GetTelemetryById(int id)
        {
            TelemetryId telemetry;
            return byId.TryGetValue(id, out telemetry) ? telemetry : null;
        }

        public override string ToString()
        {
            return Header;
        }
    }
}
