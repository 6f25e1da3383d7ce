namespace TellaDor
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Exercise parameters exchanged with the Socrates server: received in a scheduled exercise
    /// (login / exercise info responses) and sent back with the session begin request.
    /// Each element carries the exercise parameter of the same key in the context
    /// (IContextService.OriginalExerciseParameteres).
    /// </summary>
    public class ExerciseConfig
    {
        [XmlElement("EXERCISE_ID")]
        public string ExerciseID { get; set; }

        [XmlElement("SESSION_ID")]
        public string SessionID { get; set; }

        [XmlElement("SCENARIO")]
        public string Scenario { get; set; }

        [XmlElement("DAYTIME")]
        public string DayTime { get; set; }

        [XmlElement("WEATHER_TYPE")]
        public string WeatherType { get; set; }

        [XmlElement("WEATHER_INTENSITY")]
        public string WeatherIntensity { get; set; }

        [XmlElement("SPAWN_POINT")]
        public string SpawnPoint { get; set; }

        [XmlElement("WIND_INTENSITY")]
        public string WindIntensity { get; set; }

        [XmlElement("WIND_DIRECTION")]
        public string WindDirection { get; set; }

        [XmlElement("SESSION_TIME")]
        public string SessionTime { get; set; }

        [XmlElement("SNOW_THICKNESS")]
        public string SnowThickness { get; set; }

        [XmlElement("VEHICLE_TYPE")]
        public string VehicleType { get; set; }

        [XmlElement("TRANSMISSION_TYPE")]
        public string TransmissionType { get; set; }

        [XmlElement("WEIGHT_CHARGE")]
        public string WeightCharge { get; set; }

        [XmlElement("CHARGE_TYPE")]
        public string ChargeType { get; set; }

        [XmlElement("CHARGE_VISCOSITY")]
        public string ChargeViscosity { get; set; }

        [XmlElement("POSITION_CHARGE")]
        public string PositionCharge { get; set; }

        [XmlElement("LAT_POSITION_CHARGE")]
        public string LateralPositionCharge { get; set; }

        [XmlElement("VERT_POSITION_CHARGE")]
        public string VerticalPositionCharge { get; set; }

        [XmlElement("ABS")]
        public string ABS { get; set; }

        [XmlElement("ASR")]
        public string ASR { get; set; }

        [XmlElement("ESP")]
        public string ESP { get; set; }

        [XmlElement("SPEED_LIMITER")]
        public string SpeedLimiter { get; set; }

        [XmlElement("CRUISE_SPEED")]
        public string CruiseSpeed { get; set; }

        [XmlElement("BLIND_SPOT_SENSOR")]
        public string BlindSpotSensor { get; set; }

        [XmlElement("PARKING_SENSOR")]
        public string ParkingSensor { get; set; }

        [XmlElement("CHAINS")]
        public string Chains { get; set; }

        [XmlElement("INCLINOMETER")]
        public string Inclinometer { get; set; }

        [XmlElement("TRAFFIC_INTENSITY")]
        public string TrafficIntensity { get; set; }

        [XmlElement("BREATHALYZER_LEVEL")]
        public string BreathalyzerLevel { get; set; }

        [XmlElement("TIREDNESS_LEVEL")]
        public string TirednessLevel { get; set; }

        public ExerciseConfig()
        {
        }

        /// <summary>
        /// Builds the configuration from the exercise parameters (parameter key -> value).
        /// Parameters that are not given stay null.
        /// </summary>
        public ExerciseConfig(Dictionary<string, string> parameters)
        {
            if (parameters == null)
            {
                return;
            }

            this.Scenario = GetParameter(parameters, "SCENARIO");
            this.DayTime = GetParameter(parameters, "DAYTIME");
            this.WeatherType = GetParameter(parameters, "WEATHER_TYPE");
            this.WeatherIntensity = GetParameter(parameters, "WEATHER_INTENSITY");
            this.SpawnPoint = GetParameter(parameters, "SPAWN_POINT");
            this.WindIntensity = GetParameter(parameters, "WIND_INTENSITY");
            this.WindDirection = GetParameter(parameters, "WIND_DIRECTION");
            this.SessionTime = GetParameter(parameters, "SESSION_TIME");
            this.SnowThickness = GetParameter(parameters, "SNOW_THICKNESS");
            this.VehicleType = GetParameter(parameters, "VEHICLE_TYPE");
            this.TransmissionType = GetParameter(parameters, "TRANSMISSION_TYPE");
            this.WeightCharge = GetParameter(parameters, "WEIGHT_CHARGE");
            this.ChargeType = GetParameter(parameters, "CHARGE_TYPE");
            this.ChargeViscosity = GetParameter(parameters, "CHARGE_VISCOSITY");
            this.PositionCharge = GetParameter(parameters, "POSITION_CHARGE");
            this.LateralPositionCharge = GetParameter(parameters, "LAT_POSITION_CHARGE");
            this.VerticalPositionCharge = GetParameter(parameters, "VERT_POSITION_CHARGE");
            this.ABS = GetParameter(parameters, "ABS");
            this.ASR = GetParameter(parameters, "ASR");
            this.ESP = GetParameter(parameters, "ESP");
            this.SpeedLimiter = GetParameter(parameters, "SPEED_LIMITER");
            this.CruiseSpeed = GetParameter(parameters, "CRUISE_SPEED");
            this.BlindSpotSensor = GetParameter(parameters, "BLIND_SPOT_SENSOR");
            this.ParkingSensor = GetParameter(parameters, "PARKING_SENSOR");
            this.Chains = GetParameter(parameters, "CHAINS");
            this.Inclinometer = GetParameter(parameters, "INCLINOMETER");
            this.TrafficIntensity = GetParameter(parameters, "TRAFFIC_INTENSITY");
            this.BreathalyzerLevel = GetParameter(parameters, "BREATHALYZER_LEVEL");
            this.TirednessLevel = GetParameter(parameters, "TIREDNESS_LEVEL");
        }

        private static string GetParameter(Dictionary<string, string> parameters, string key)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : null;
        }

        public override string ToString()
        {
            return string.Format("ExerciseConfig: " +
            "ExerciseID={0}, SessionID={1}, Scenario={2}, DayTime={3}, WeatherType={4}, WeatherIntensity={5}, " +
            "SpawnPoint={6}, WindIntensity={7}, WindDirection={8}, SessionTime={9}, SnowThickness={10}, " +
            "VehicleType={11}, TransmissionType={12}, WeightCharge={13}, ChargeType={14}, ChargeViscosity={15}, " +
            "PositionCharge={16}, LateralPositionCharge={17}, VerticalPositionCharge={18}, ABS={19}, ASR={20}, " +
            "ESP={21}, SpeedLimiter={22}, CruiseSpeed={23}, BlindSpotSensor={24}, ParkingSensor={25}, " +
            "Chains={26}, Inclinometer={27}, TrafficIntensity={28}, BreathalyzerLevel={29}, TirednessLevel={30}",
            this.ExerciseID, this.SessionID, this.Scenario, this.DayTime, this.WeatherType, this.WeatherIntensity,
            this.SpawnPoint, this.WindIntensity, this.WindDirection, this.SessionTime, this.SnowThickness,
            this.VehicleType, this.TransmissionType, this.WeightCharge, this.ChargeType, this.ChargeViscosity,
            this.PositionCharge, this.LateralPositionCharge, this.VerticalPositionCharge, this.ABS, this.ASR,
            this.ESP, this.SpeedLimiter, this.CruiseSpeed, this.BlindSpotSensor, this.ParkingSensor,
            this.Chains, this.Inclinometer, this.TrafficIntensity, this.BreathalyzerLevel, this.TirednessLevel);
        }
    }
}
