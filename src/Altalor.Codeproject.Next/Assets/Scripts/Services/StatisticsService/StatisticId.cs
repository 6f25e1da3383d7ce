/*
 * Defines a fixed catalogue of statistics as public static StatisticId instances. Each entry has a
 * numeric id, a header key, an English label, a locution key, a results-screen flag, a kind, and
 * the data bus key it reads. Infraction-based entries also carry an InfractionId, and per-gear
 * timers carry the gear they time in GearId. Every constructor is private, and the field
 * initializers below are the only calls to them shown. GetStatistics and StatisticsFilter both
 * gather the catalogue by passing this type to ReflectionUtils' lookup of public static fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TellaDor.Services.Infraction;
using UnityEngine;
using ReflectionUtils = TellaDor.ReflectionUtils;

namespace TellaDor.Services.Statistics
{
    [Serializable]
    public class StatisticId
    {
        #region Enums

        /// <summary>
        /// The kind is stored in StatistType. Several entries read the same data bus key and differ
        /// only by kind: Clutches (ActiveCounter) and ClutchTime (ActiveTimer) both read
        /// ClutchPedal, and GearNumberOfChanges (Counter) and the gear timers (ValueTimer) all read
        /// Gear.
        /// </summary>
        [Serializable]
        public enum StatisticsType
        {
            Counter,
            ActiveCounter,
            InfractionCounter,
            EndExercise,
            ActiveTimer,
            ValueTimer
        }

        #endregion

        /// <summary>
        /// GearId for entries not tied to a gear. The gear timers use values from -3 to 16, so 99
        /// never equals any of them.
        /// </summary>
        private const int NoneGear = 99;

        /// <summary>
        /// Numeric identifier. The entries below use 0 to 46 and 100 to 108, each exactly once,
        /// which leaves 47 and 109 as the next unused values.
        /// </summary>
        public int Id;
        /// <summary>
        /// Upper-case key such as GEARSHIFTS; Name holds the readable English label.
        /// </summary>
        public string Header;
        public string Name;
        /// <summary>
        /// Some entries have a Locution_ key here and others an empty string.
        /// </summary>
        public string LocutionKey;
        /// <summary>
        /// Among the entries below, only CargosMoved sets this.
        /// </summary>
        public bool InResultsScreen;
        public StatisticsType StatistType;
        /// <summary>
        /// The data bus key the statistic reads; it is not unique across entries.
        /// </summary>
        public DataBusKey DataBusId;
        /// <summary>
        /// None everywhere except WrongGearShifts, the only InfractionCounter entry.
        /// </summary>
        public InfractionId InfractionId;
        /// <summary>
        /// The gear value a ValueTimer entry is tied to, or NoneGear.
        /// </summary>
        public int GearId;

        /// <summary>
        /// Main constructor. Both trailing parameters default to InfractionId.None and NoneGear, so
        /// the seven-argument entries come here directly.
        /// </summary>
        private StatisticId(int id, string header, string name, string locutionKey, bool inResultsScreen, StatisticsType statisticsType, DataBusKey dataBusKey, InfractionId infractionId = InfractionId.None, int gearId = NoneGear)
        {
            Id = id;
            Header = header;
            Name = name;
            LocutionKey = locutionKey;
            InResultsScreen = inResultsScreen;
            StatistType = statisticsType;
            DataBusId = dataBusKey;
            InfractionId = infractionId;
            GearId = gearId;
        }

        /// <summary>
        /// Used by the per-gear timers. For Gear0Time the literal 0 could also convert to
        /// InfractionId, but C# picks this overload because an int argument matches int exactly, so
        /// GearId becomes 0 and InfractionId stays None.
        /// </summary>
        private StatisticId(int id, string header, string name, string locutionKey, bool inResultsScreen, StatisticsType statisticsType, DataBusKey dataBusKey, int gearId) 
            : this(id, header, name, locutionKey, inResultsScreen, statisticsType, dataBusKey, InfractionId.None, gearId)
        { }

        /// <summary>
        /// Used by WrongGearShifts; it sets the infraction and leaves GearId at NoneGear.
        /// </summary>
        private StatisticId(int id, string header, string name, string locutionKey, bool inResultsScreen, StatisticsType statisticsType, DataBusKey dataBusKey, InfractionId infractionId)
            : this(id, header, name, locutionKey, inResultsScreen, statisticsType, dataBusKey, infractionId, NoneGear)
        { }

        /// <summary>
        /// Returns the catalogue using the same ReflectionUtils call that StatisticsFilter.Reset
        /// uses.
        /// </summary>
        public static List<StatisticId> GetStatistics()
        {
            return ReflectionUtils.GetAllPublicStaticFieldsInType<StatisticId>();
        }



        #region Counter

        /// <summary>
        /// Counts changes on the Gear key. The gear timers below read the same key and are told
        /// apart by kind and GearId.
        /// </summary>
        public static StatisticId GearNumberOfChanges = new StatisticId(0, "GEARSHIFTS", "Gear shifts", "", false, StatisticsType.Counter, DataBusKey.Gear);
        public static StatisticId Clutches = new StatisticId(1, "CLUTCHES", "Clutches", "", false, StatisticsType.ActiveCounter, DataBusKey.ClutchPedal);
        public static StatisticId WrongGearShifts = new StatisticId(2, "WRONG_GEARSHIFTS", "Wrong gear shifts", "", false, StatisticsType.InfractionCounter, DataBusKey.WrongGearShift, InfractionId.WrongGearShift);
        /// <summary>
        /// Id 100 opens the second id range, and this is the only entry shown on the results
        /// screen.
        /// </summary>
        public static StatisticId CargosMoved = new StatisticId(100, "CARGOS_MOVED", "Cargos Moved", "Locution_1523", true, StatisticsType.ActiveCounter, DataBusKey.CargosMoved);

        #endregion

        #region EndExercise

        /// <summary>
        /// The EndExercise entries use ids 3 to 12, then 35 to 39 for the sand, rock and crusher
        /// entries.
        /// </summary>
        public static StatisticId AverageFuelConsumption = new StatisticId(3, "FUEL_CONSUMPTION", "Average Fuel Consumption", "Locution_0459", false, StatisticsType.EndExercise, DataBusKey.AverageFuelConsumption);
        public static StatisticId AverageSpeed = new StatisticId(4, "SPEED", "Average Speed", "Locution_0460", false, StatisticsType.EndExercise, DataBusKey.AverageVelocity);
        public static StatisticId DistanceTraveled = new StatisticId(5, "DISTANCE_TRAVELED", "Distance Traveled", "Locution_0457", false, StatisticsType.EndExercise, DataBusKey.DistanceTraveled);
        public static StatisticId DrivingTime = new StatisticId(6, "DRIVING_TIME", "Driving time", "Locution_0458", false, StatisticsType.EndExercise, DataBusKey.TimeTravelInMinutes);
        public static StatisticId Emissions = new StatisticId(7, "EMISSIONS", "Emissions", "", false, StatisticsType.EndExercise, DataBusKey.Emissions);
        public static StatisticId Range = new StatisticId(8, "RANGE", "Range", "", false, StatisticsType.EndExercise, DataBusKey.Range);
        public static StatisticId AccumulateEmissions = new StatisticId(9, "ACCUMULATE_EMISSIONS", "Accumulate emissions", "Locution_0456", false, StatisticsType.EndExercise, DataBusKey.AccumulateEmissions);
        public static StatisticId FuelRate = new StatisticId(10, "FUEL_RATE", "Fuel rate", "", false, StatisticsType.EndExercise, DataBusKey.FuelRate);
        public static StatisticId AccumulatedConsumption = new StatisticId(11, "ACCUMULATED_CONSUMPTION", "Accumulated consumption", "Locution_0709", false, StatisticsType.EndExercise, DataBusKey.AccumulatedConsumption);
        /// <summary>
        /// SnowVol is id 12; the next EndExercise entry jumps to 35 because 13 to 34 belong to the
        /// timers.
        /// </summary>
        public static StatisticId SnowVol = new StatisticId(12, "SNOW_VOL", "Snow volume", "Locution_1122", false, StatisticsType.EndExercise, DataBusKey.SnowVolumeAccumulated);
        public static StatisticId SandUnloadedInGround = new StatisticId(35, "SAND_GRO", "Sand unloaded in ground", "Locution_1112", false, StatisticsType.EndExercise, DataBusKey.SandUnloadedOnGround);
        public static StatisticId SandUnloadedInDumper = new StatisticId(36, "SAND_DUM", "Sand unloaded in dumper", "Locution_1114", false, StatisticsType.EndExercise, DataBusKey.SandUnloadedOnDumper);
        public static StatisticId RockUnloadedInGround = new StatisticId(37, "ROCK_GRO", "Rock unloaded in ground", "Locution_1111", false, StatisticsType.EndExercise, DataBusKey.RocksUnloadedOnGround);
        public static StatisticId RockUnloadedInDumper = new StatisticId(38, "ROCK_DUM", "Rock unloaded in dumper", "Locution_1113", false, StatisticsType.EndExercise, DataBusKey.RocksUnloadedOnDumper);
        public static StatisticId MaterialUnloadedInCrusher = new StatisticId(39, "MAT_CRU", "Material unloaded in crusher", "Locution_1115", false, StatisticsType.EndExercise, DataBusKey.MaterialUnloadedOnCrusher);
        #endregion

        #region ActiveTimer

        /// <summary>
        /// The pedal timers take ids 13 to 15, right after the first EndExercise block.
        /// </summary>
        public static StatisticId GasTime = new StatisticId(13, "GAS_TIME", "Gas time", "", false, StatisticsType.ActiveTimer, DataBusKey.GasPedal);
        public static StatisticId ClutchTime = new StatisticId(14, "CLUTCH_TIME", "Clutch time", "", false, StatisticsType.ActiveTimer, DataBusKey.ClutchPedal);
        public static StatisticId BrakeTime = new StatisticId(15, "BRAKE_TIME", "Brake time", "", false, StatisticsType.ActiveTimer, DataBusKey.BrakePedal);
        /// <summary>
        /// The hand brake timer reads the raw hand brake key and uses id 101, outside the 13 to 15
        /// block.
        /// </summary>
        public static StatisticId HandBrakeTime = new StatisticId(101, "HAND_BRAKE_TIME", "Hand brake time", "", false, StatisticsType.ActiveTimer, DataBusKey.HandBrakeRaw);
        public static StatisticId InchingPedalTime = new StatisticId(102, "INCHING_PEDAL_TIME", "Inching Pedal time", "", false, StatisticsType.ActiveTimer, DataBusKey.InchingPedal);
        public static StatisticId DeadManPedalTime = new StatisticId(104, "DEADMAN_PEDAL_TIME", "DeadMan Pedal time", "", false, StatisticsType.ActiveTimer, DataBusKey.DeadmanPedal);

        #endregion

        #region ValueTimer

        /// <summary>
        /// Reverse gear 3 takes id 40, while the other gears run in order: gear g from -2 to 16
        /// gets id 18 + g. For example, gear 5 gives 23 and gear -2 gives 16.
        /// </summary>
        public static StatisticId GearBack3Time = new StatisticId(40, "GEAR_BACK_3_TIME", "Gear back 3 Time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, -3);
        public static StatisticId GearBack2Time = new StatisticId(16, "GEAR_BACK_2_TIME", "Gear back 2 Time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, -2);
        public static StatisticId GearBack1Time = new StatisticId(17, "GEAR_BACK_1_TIME", "Gear back 1 Time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, -1);
        /// <summary>
        /// The gear value 0 goes to the int overload, as described there.
        /// </summary>
        public static StatisticId Gear0Time = new StatisticId(18, "GEAR_0_TIME", "Gear 0 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 0);
        public static StatisticId Gear1Time = new StatisticId(19, "GEAR_1_TIME", "Gear 1 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 1);
        public static StatisticId Gear2Time = new StatisticId(20, "GEAR_2_TIME", "Gear 2 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 2);
        public static StatisticId Gear3Time = new StatisticId(21, "GEAR_3_TIME", "Gear 3 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 3);
        public static StatisticId Gear4Time = new StatisticId(22, "GEAR_4_TIME", "Gear 4 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 4);
        public static StatisticId Gear5Time = new StatisticId(23, "GEAR_5_TIME", "Gear 5 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 5);
        public static StatisticId Gear6Time = new StatisticId(24, "GEAR_6_TIME", "Gear 6 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 6);
        public static StatisticId Gear7Time = new StatisticId(25, "GEAR_7_TIME", "Gear 7 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 7);
        public static StatisticId Gear8Time = new StatisticId(26, "GEAR_8_TIME", "Gear 8 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 8);
        public static StatisticId Gear9Time = new StatisticId(27, "GEAR_9_TIME", "Gear 9 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 9);
        public static StatisticId Gear10Time = new StatisticId(28, "GEAR_10_TIME", "Gear 10 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 10);
        public static StatisticId Gear11Time = new StatisticId(29, "GEAR_11_TIME", "Gear 11 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 11);
        public static StatisticId Gear12Time = new StatisticId(30, "GEAR_12_TIME", "Gear 12 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 12);
        public static StatisticId Gear13Time = new StatisticId(31, "GEAR_13_TIME", "Gear 13 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 13);
        public static StatisticId Gear14Time = new StatisticId(32, "GEAR_14_TIME", "Gear 14 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 14);
        public static StatisticId Gear15Time = new StatisticId(33, "GEAR_15_TIME", "Gear 15 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 15);
        public static StatisticId Gear16Time = new StatisticId(34, "GEAR_16_TIME", "Gear 16 time", "", false, StatisticsType.ValueTimer, DataBusKey.Gear, 16);

        #endregion
        
        /// <summary>
        /// These entries sit outside the regions, so only StatistType sets their group; the four
        /// track and bucket pedal timers are ActiveTimer.
        /// </summary>
        public static StatisticId LeftTrackPedalTime = new StatisticId(43, "LEFT_TRACK_TIME", "Left track Pedal Time", "", false, StatisticsType.ActiveTimer, DataBusKey.LeftTrackPedal);
        public static StatisticId RightTrackPedalTime = new StatisticId(44, "RIGHT_TRACK_TIME", "Right track Pedal Time", "", false, StatisticsType.ActiveTimer, DataBusKey.RightTrackPedal);
        public static StatisticId OpenBucketPedalTime = new StatisticId(45, "OPEN_BUCKET_TIME", "Open bucket Pedal Time", "", false, StatisticsType.ActiveTimer, DataBusKey.OpenBucketPedal);
        public static StatisticId CloseBucketPedalTime = new StatisticId(46, "CLOSE_BUCKET_TIME", "Close bucket Pedal Time", "", false, StatisticsType.ActiveTimer, DataBusKey.CloseBucketPedal);

        /// <summary>
        /// EndExercise entries with ids 41 and 42, filling the gap after the gear timers.
        /// </summary>
        public static StatisticId MaxPitching = new StatisticId(41, "MAX_PITCHING", "Max pitching", "", false, StatisticsType.EndExercise, DataBusKey.MaxPitching);
        public static StatisticId MaxRolling = new StatisticId(42, "MAX_ROLLING", "Max rolling", "", false, StatisticsType.EndExercise, DataBusKey.MaxRolling);
        /// <summary>
        /// MassLoaded is a Counter even though it sits among EndExercise entries.
        /// </summary>
        public static StatisticId MassLoaded = new StatisticId(103, "MASS_LOADED", "Mass loaded", "", false, StatisticsType.Counter, DataBusKey.MassLoaded);

        /// <summary>
        /// Ids 105 to 107 continue the second range with EndExercise entries.
        /// </summary>
        public static StatisticId LiftTotalDisplacement = new StatisticId(105, "LIFT_DISPLACEMENT", "Lift Displacement", "", false, StatisticsType.EndExercise, DataBusKey.LiftDisplacement);
        public static StatisticId DirectiveWheelEuler = new StatisticId(106, "DIRECTIVE_WHEEL_EULER", "Directive wheel angle", "", false, StatisticsType.EndExercise, DataBusKey.WheelEulerAngle);

        public static StatisticId AverageLoadPercent = new StatisticId(107, "AVERAGE_LOAD_PERCENT", "Average Load Percent", "", false, StatisticsType.EndExercise, DataBusKey.AverageLoadPercent);

        /// <summary>
        /// Id 108 is the highest in use.
        /// </summary>
        public static StatisticId RetarderPedalTime = new StatisticId(108, "RETARDER_TIME", "Retarder pedal time", "", false, StatisticsType.ActiveTimer, DataBusKey.RetarderPedal);
    }
}
