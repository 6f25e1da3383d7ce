/*
 * XML record of one exercise run's telemetry: grade, fuel, speed, times per pedal and gear,
 * material counters, tilt maxima, and lists of events, infractions and goals. Every measurement is
 * kept as a string, so values are written and read as text with no parsing or units enforced here.
 * ToString formats a subset of these fields for logging.
 */
namespace TellaDor
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class ExerciseResults
    {
        /// <summary>
        /// The format has 43 placeholders, {0} to {42}, matched by position to the 43 arguments
        /// that follow. A placeholder beyond the argument count throws FormatException, while an
        /// extra argument is silently left out, so both lists must grow together. Brake, gas,
        /// handbrake, inching, deadman, gearshift count, cargo, lift, wheel, track and bucket
        /// values are not printed, and the three lists print as their type names.
        /// </summary>
        public override string ToString()
        {
            return string.Format("ExerciseConfig: " +
            "ExerciseCalification={0}, " +
            "FuelConsumption={1}, " +
            "FuelRate={2}, " +
            "AccumulatedConsumption={3}, " +
            "Speed={4}, " +
            "DrivingTime={5}, " +
            "DistanceTraveled={6}, " +
            "Emissions={7}, " +
            "SnowVol={8}, " +
            "Range={9}, " +
            "ClutchTime={10}, " +
            "GearTimeB3={11}, " +
            "GearTimeB2={12}, " +
            "GearTimeB1={13}, " +
            "GearTime0={14}, " +
            "GearTime1={15}, " +
            "GearTime2={16}, " +
            "GearTime3={17}, " +
            "GearTime4={18}, " +
            "GearTime5={19}, " +
            "GearTime6={20}, " +
            "GearTime7={21}, " +
            "GearTime8={22}, " +
            "GearTime9={23}, " +
            "GearTime10={24}, " +
            "GearTime11={25}, " +
            "GearTime12={26}, " +
            "GearTime13={27}, " +
            "GearTime14={28}, " +
            "GearTime15={29}, " +
            "GearTime16={30}, " +
            "WrongGearShifts={31}, " +
            "Clutches={32}, " +
            "SandGro={33}, " +
            "SandDum={34}, " +
            "RockGro={35}, " +
            "RockDum={36}, " +
            "MatCru={37}, " +
            "MaxRolling={38}, " +
            "MaxPitching={39}, " +
            "events={40}, " +
            "infractions={41}, " +
            "goals={42}",
             this.ExerciseCalification,
             this.Fuel,
             this.FuelRate,
             this.AccumulatedConsumption,
             this.Speed,
             this.DrivingTime,
             this.DistanceTraveled,
             this.Emissions,
             this.SnowVol,
             this.Range,
             this.ClutchTime,
             this.GearTimeB3,
             this.GearTimeB2,
             this.GearTimeB1,
             this.GearTime0,
             this.GearTime1,
             this.GearTime2,
             this.GearTime3,
             this.GearTime4,
             this.GearTime5,
             this.GearTime6,
             this.GearTime7,
             this.GearTime8,
             this.GearTime9,
             this.GearTime10,
             this.GearTime11,
             this.GearTime12,
             this.GearTime13,
             this.GearTime14,
             this.GearTime15,
             this.GearTime16,
             this.WrongGearShifts,
             this.Clutches,
             this.SandGro,
             this.SandDum,
             this.RockGro,
             this.RockDum,
             this.MatCru,
             this.MaxRolling,
             this.MaxPitching,
             this.events,
             this.infractions,
             this.goals);
        }

        //APTAS
        [XmlElement("EXERCISE_CALIFICATION")]
        public string ExerciseCalification { get; set; }

        //TANQUE VAZIO
        [XmlElement("FUEL_CONSUMPTION")]
        public string Fuel { get; set; }

        /// <summary>
        /// Fuel rate and accumulated consumption sit beside the FUEL_CONSUMPTION value as separate
        /// text elements.
        /// </summary>
        [XmlElement("FUEL_RATE")]
        public string FuelRate { get; set; }

        [XmlElement("ACCUMULATED_CONSUMPTION")]
        public string AccumulatedConsumption { get; set; }

        [XmlElement("SPEED")]
        public string Speed { get; set; }

        [XmlElement("DRIVING_TIME")]
        public string DrivingTime { get; set; }

        /// <summary>
        /// Distance is stored exactly as received; no unit is fixed by this class.
        /// </summary>
        [XmlElement("DISTANCE_TRAVELED")]
        public string DistanceTraveled { get; set; }

        [XmlElement("EMISSIONS")]
        public string Emissions { get; set; }

        //VOLUME DE NEVE

        [XmlElement("SNOW_VOL")]
        public string SnowVol { get; set; }

        //RANGE

        [XmlElement("RANGE")]
        public string Range { get; set; }


        /// <summary>
        /// Pedal and brake time properties; like all others here they are only copied to and from
        /// XML, never computed in this class.
        /// </summary>
        [XmlElement("CLUTCH_TIME")]
        public string ClutchTime { get; set; }

        [XmlElement("BRAKE_TIME")]
        public string BrakeTime { get; set; }

        [XmlElement("GAS_TIME")]
        public string GasTime { get; set; }
        
        [XmlElement("HANDBRAKE_TIME")]
        public string HandbrakeTime { get; set; }

        [XmlElement("INCHING_PEDAL_TIME")]
        public string InchingPedalTime { get; set; }

        [XmlElement("DEADMAN_PEDAL_TIME")]
        public string DeadmanPedalTime { get; set; }

        /// <summary>
        /// Gear times run from three reverse gears (BACK_3 to BACK_1) through GEAR_0 up to GEAR_16,
        /// twenty properties in all, and ToString prints all twenty.
        /// </summary>
        [XmlElement("GEAR_BACK_3_TIME")]
        public string GearTimeB3 { get; set; }

        [XmlElement("GEAR_BACK_2_TIME")]
        public string GearTimeB2 { get; set; }

        [XmlElement("GEAR_BACK_1_TIME")]
        public string GearTimeB1 { get; set; }

        /// <summary>
        /// GEAR_0_TIME sits between reverse and forward gears, so its place in the ToString
        /// arguments is index 14.
        /// </summary>
        [XmlElement("GEAR_0_TIME")]
        public string GearTime0 { get; set; }

        [XmlElement("GEAR_1_TIME")]
        public string GearTime1 { get; set; }

        [XmlElement("GEAR_2_TIME")]
        public string GearTime2 { get; set; }

        [XmlElement("GEAR_3_TIME")]
        public string GearTime3 { get; set; }

        [XmlElement("GEAR_4_TIME")]
        public string GearTime4 { get; set; }

        [XmlElement("GEAR_5_TIME")]
        public string GearTime5 { get; set; }

        [XmlElement("GEAR_6_TIME")]
        public string GearTime6 { get; set; }

        [XmlElement("GEAR_7_TIME")]
        public string GearTime7 { get; set; }

        [XmlElement("GEAR_8_TIME")]
        public string GearTime8 { get; set; }

        [XmlElement("GEAR_9_TIME")]
        public string GearTime9 { get; set; }

        [XmlElement("GEAR_10_TIME")]
        public string GearTime10 { get; set; }

        [XmlElement("GEAR_11_TIME")]
        public string GearTime11 { get; set; }

        [XmlElement("GEAR_12_TIME")]
        public string GearTime12 { get; set; }

        [XmlElement("GEAR_13_TIME")]
        public string GearTime13 { get; set; }

        [XmlElement("GEAR_14_TIME")]
        public string GearTime14 { get; set; }

        [XmlElement("GEAR_15_TIME")]
        public string GearTime15 { get; set; }

        /// <summary>
        /// GEAR_16_TIME is the last gear; a higher gear would need a new property here and a new
        /// placeholder in ToString.
        /// </summary>
        [XmlElement("GEAR_16_TIME")]
        public string GearTime16 { get; set; }

        //MARCHAS
        [XmlElement("GEARSHIFTS")]
        public string Gears { get; set; }

        //TROCA MARCHA SEM CLUTCH
        [XmlElement("WRONG_GEARSHIFTS")]
        public string WrongGearShifts { get; set; }

        //CLUTCH
        [XmlElement("CLUTCHES")]
        public string Clutches { get; set; }

        /// <summary>
        /// Sand, rock and material counters; SAND_GRO to MAT_CRU fill placeholders 33 to 37 of
        /// ToString.
        /// </summary>
        [XmlElement("SAND_GRO")]
        public string SandGro { get; set; }

        [XmlElement("SAND_DUM")]
        public string SandDum { get; set; }

        [XmlElement("ROCK_GRO")]
        public string RockGro { get; set; }

        [XmlElement("ROCK_DUM")]
        public string RockDum { get; set; }

        [XmlElement("MAT_CRU")]
        public string MatCru { get; set; }

        //GANGORRA
        [XmlElement("MAX_ROLLING")]
        public string MaxRolling { get; set; }

        //MAX_CHEIA
        [XmlElement("MAX_PITCHING")]
        public string MaxPitching { get; set; }

        /// <summary>
        /// From CARGOS_MOVED down to CLOSE_BUCKET_TIME the values are serialized but left out of
        /// ToString.
        /// </summary>
        [XmlElement("CARGOS_MOVED")]
        public string CargosMoved { get; set; }

        [XmlElement("LIFT_DISPLACEMENT")]
        public string LiftDisplacement { get; set; }

        /// <summary>
        /// The XML name WHEEL_ANGLE differs from the property name, so renaming the property must
        /// keep the XmlElement value to stay readable.
        /// </summary>
        [XmlElement("WHEEL_ANGLE")]
        public string WheelEulerAngle { get; set; }

        [XmlElement("LEFT_TRACK_TIME")]
        public string LeftTrackPedalTime { get; set; }

        [XmlElement("RIGHT_TRACK_TIME")]
        public string RightTrackPedalTime { get; set; }

        [XmlElement("OPEN_BUCKET_TIME")]
        public string OpenBucketPedalTime { get; set; }

        [XmlElement("CLOSE_BUCKET_TIME")]
        public string CloseBucketPedalTime { get; set; }

        /// <summary>
        /// The three lists are public fields rather than properties; XmlSerializer still handles
        /// public fields, writing each list under its wrapper element with one child element per
        /// item.
        /// </summary>
        [XmlArray("EVENTS")]
        [XmlArrayItem("EVENT")]
        public List<EventHistory> events;

        [XmlArray("INFRACTION_ERRORS")]
        [XmlArrayItem("INFRACTION_ERROR")]
        public List<HistoryLog> infractions;

        /// <summary>
        /// Goals use the Goal type, whose own elements are all text as well.
        /// </summary>
        [XmlArray("GOALS")]
        [XmlArrayItem("GOAL")]
        public List<Goal> goals;
    }
}
