namespace TellaDor.Common.ScenarioCommon
{
    /// <summary>
    /// Class that provides the constant values used as keys in the dictionary that controls the parameters returned by modules and the exercise results.
    /// </summary>
    public sealed class ExerciseParamKeys
    {

        #region Param KEYS

		/// <summary>
		/// Keys of the exercise parameter dictionary. Values use the *_PARAMVALUE constants further
		/// down.
		/// </summary>
		public const string PARAM_SCENARIO = "SCENARIO";				// Scenario selected in SCENARIOS_MODULE
		public const string PARAM_SPAWN_POINT = "SPAWN_POINT";         // Spawn point selected in SCENARIOS_MODULE
		public const string PARAM_SESSION_TIME = "SESSION_TIME";       // data in minutes of a practice selected in SCENARIOS_MODULE
        public const string PARAM_EXERCISE_ENV_PRESETS = "EXERCISE_ENV_PRESETS"; // List of environment changes

		public const string PARAM_DAYTIME = "DAYTIME";                 // daytime selected in ENVIRONMENT_MODULE
		
        public const string PARAM_WEATHER_TYPE = "WEATHER_TYPE";       // weather selected in ENVIRONMENT_MODULE
		public const string PARAM_WEATHER_INTENSITY = "WEATHER_INTENSITY";    // default/none, linear or reactive in ENVIRONMENT_MODULE
        public const string PARAM_WIND_INTENSITY = "WIND_INTENSITY"; // Exercise wind intensity (None / Light / Moderate / Strong)
        public const string PARAM_WIND_DIRECTION = "WIND_DIRECTION";	// Exercise wind direction (None [static] / North / East / South / West / Random)

        public const string PARAM_VEHICLE_TYPE = "VEHICLE_TYPE"; // vehicle selected in VEHICLE_MODULE

		
		public const string PARAM_TRANSMISSION_TYPE = "TRANSMISSION_TYPE";  // manual or automatic gearbox in VEHICLE_MODULE
		public const string PARAM_CHARGE_TYPE = "CHARGE_TYPE";              // charge type in VEHICLE_MODULE

        public const string PARAM_WEIGHT_CHARGE = "WEIGHT_CHARGE";      // weight charge in VEHICLE_MODULE - [MECHANICS_UPDATE]
        public const string PARAM_CHARGE_VISCOSITY = "CHARGE_VISCOSITY";    // charge viscosity in VEHICLE_MODULE
		public const string PARAM_POSITION_CHARGE = "POSITION_CHARGE";      // position cargo in  VEHICLE_MODULE    
        public const string PARAM_LAT_POSITION_CHARGE = "LAT_POSITION_CHARGE";      // [MECHANICS_UPDATE]
        public const string PARAM_VERT_POSITION_CHARGE = "VERT_POSITION_CHARGE";        // [MECHANICS_UPDATE]

		
		/// <summary>
		/// These key strings are uppercase, while the matching camelCase names below are different
		/// strings.
		/// </summary>
		public const string PARAM_ESP = "ESP";						// esp in VEHICLE_MODULE
		public const string PARAM_ASR = "ASR";				// asr in VEHICLE_MODULE
		public const string PARAM_ABS = "ABS";                      // abs in VEHICLE_MODULE
		public const string PARAM_SPEED_LIMITER = "SPEED_LIMITER";  // speedlimiter state in VEHICLE_MODULE
		public const string PARAM_CRUISE_SPEED = "CRUISE_SPEED";  // cruisespeed value in MPH in VEHICLE_MODULE
        public const string PARAM_BLIND_SPOT_SENSOR = "BLIND_SPOT_SENSOR";  // blind spot sensors in VEHICLE_MODULE
        public const string PARAM_PARKING_SENSOR = "PARKING_SENSOR"; // parking sensors in VEHICLE_MODULE
        /// <summary>
        /// The "_2" keys repeat the charge keys for a second trailer.
        /// </summary>
        public const string PARAM_WEIGHT_CHARGE_2 = "WEIGHT_CHARGE_2";  // weight charge trailer 2 in VEHICLE_MODULE
        public const string PARAM_POSITION_CHARGE_2 = "POSITION_CHARGE_2";  // position charge trailer 2 in VEHICLE_MODULE
        public const string PARAM_F_TIRES_PRESSURE = "F_TIRES_PRESSURE"; // front pressure
        public const string PARAM_R_TIRES_PRESSURE = "R_TIRES_PRESSURE"; // rear pressure
        public const string PARAM_FUEL = "FUEL"; // vehicles fuel in percentage for trucks

        public const string PARAM_PEDESTRIAN_INTENSITY = "PEDESTRIAN_INTENSITY";		// pedestrianintensity value in ENVIRONMENT_MODULE
        public const string PARAM_PEDESTRIAN_TYPE = "PEDESTRIAN_TYPE";					// pedestrian type value in ENVIRONMENT_MODULE

		public const string PARAM_TRAFFIC_INTENSITY = "TRAFFIC_INTENSITY";     // trafficInteensity value in ENVIRONMENT_MODULE
        public const string PARAM_TRAFFIC_STRESS = "TRAFFIC_STRESS";     // trafficStress value in ENVIRONMENT_MODULE


		public const string PARAM_SNOW_THICKNESS = "SNOW_THICKNESS";   // snow thickness in ENVIRONMENT_MODULE
        public const string PARAM_CHAINS = "CHAINS";       // chains truck in ENVIRONMENT MODULE
		public const string PARAM_INCLINOMETER = "INCLINOMETER";    // Inclinometer in VEHICLE_MODULE

		/// <summary>
		/// The key string is BREATHALYZER_LEVEL, which differs from the constant name. Match the
		/// string, not the name.
		/// </summary>
		public const string PARAM_BREATHALYZER = "BREATHALYZER_LEVEL";       // blood alcohol level in ENVIRONMENT_MODULE
        /// <summary>
        /// The key string is TIREDNESS_LEVEL, not TIREDNESS.
        /// </summary>
        public const string PARAM_TIREDNESS = "TIREDNESS_LEVEL";       // tiredness level in ENVIRONMENT_MODULE

		#endregion

		#region Charge Type

		/// <summary>
		/// Allowed values for PARAM_CHARGE_TYPE.
		/// </summary>
		public const string CHARGETYPE_DIVISIBLE_SOLID_PARAMVALUE = "DIVISIBLE_SOLID";
        public const string CHARGETYPE_INDIVISIBLE_SOLID_PARAMVALUE = "INDIVISIBLE_SOLID";
		public const string CHARGETYPE_DANGEROUS_LIQUID_PARAMVALUE = "DANGEROUS_LIQUID";
		public const string CHARGETYPE_LIQUID_PARAMVALUE = "LIQUID";
		public const string CHARGETYPE_LIVING_SOLID_PARAMVALUE = "LIVING_SOLID";
        public const string CHARGETYPE_PASSENGERS_PARAMVALUE = "PASSENGERS";
        public const string CHARGETYPE_GRAIN_PARAMVALUE = "GRAIN";

        #endregion

        #region Scene values

        /// <summary>
        /// Scene values are mixed case. Ordinal string comparison treats "Cityland" and "CityLand"
        /// as different.
        /// </summary>
        public const string SCENE_MOUNTAINPASS_PARAMVALUE = "MountainPass";
		public const string SCENE_HIGHWAYLAND_PARAMVALUE = "Highwayland";
		public const string SCENE_CITY_PARAMVALUE = "Cityland";
		public const string SCENE_DIRTTRACK_PARAMVALUE = "DirtTrack";
        public const string SCENE_TESTLAND_PARAMVALUE = "Testland";
		public const string SCENE_WAREHOUSE_PARAMVALUE = "Warehouse";
        /// <summary>
        /// The constant name mixes case, but the value is spelled exactly "DynamicLand".
        /// </summary>
        public const string SCENE_DynamicLand_PARAMVALUE = "DynamicLand";
        public const string SCENE_OFFROADLAND_PARAMVALUE = "OffRoadLand";
        public const string SCENE_MINELAND_PARAMVALUE = "Mineland";

        #endregion

		#region transmission type values

		/// <summary>
		/// Allowed values for PARAM_TRANSMISSION_TYPE.
		/// </summary>
		public const string TRANSMISSION_MANUAL_PARAMVALUE = "MANUAL";
		public const string TRANSMISSION_AUTOMATIC_PARAMVALUE = "AUTOMATIC";

		#endregion

		/// <summary>
		/// This is a second, camelCase name set. For example, "scenario" and "SCENARIO" are
		/// different strings and cannot stand in for each other.
		/// </summary>
		public const string SCENARIO_PARAM_VALUE = "scenario";
		public const string VEHICLETYPE_PARAM_VALUE = "vehicleType";

		public const string SPAWNPOINT_PARAM_VALUE = "spawnPoint";

		public const string TIME_PARAM_VALUE = "sessionTime";
		public const string DAYTIME_PARAM_VALUE = "dayTime";

		public const string TRANSMISSION_TYPE_PARAMVALUE = "transmissionType";

		public const string WEATHER_TYPE_PARAMVALUE = "weatherType";
		public const string WEATHER_INTENSITY_PARAMVALUE = "weatherIntensity";

        public const string WEIGHT_CHARGE_PARAMVALUE = "weightCharge";
        public const string CHARGE_VISCOSITY_PARAMVALUE = "chargeViscosity";
		public const string POSITION_CHARGE_PARAMVALUE = "positionCharge";  
        public const string LAT_POSITION_CHARGE_PARAMVALUE = "latPositionCharge";
        public const string VER_POSITION_CHARGE_PARAMVALUE = "verPositionCharge";


        public const string WIND_INTENSITY_PARAMVALUE = "windIntensity";
		public const string WIND_DIRECTION_PARAMVALUE = "windDirection";

		public const string TRAFFIC_INTENSITY_PARAMVALUE = "trafficIntensity";

		public const string PARKING_SENSOR_PARAMVALUE = "parkingSensor";
		public const string SPEED_LIMITER_PARAMVALUE = "speedLimiter";
        public const string CRUISE_SPEED_PARAMVALUE = "cruiseSpeed";
		
		/// <summary>
		/// The constant name has "SENSORY", but the string is "blindSpotSensor".
		/// </summary>
		public const string BLIND_SPOT_SENSORY_PARAMVALUE = "blindSpotSensor";

		public const string CHARGE_TYPE_PARAMVALUE = "chargeType";

		public const string ABS_PARAMVALUE = "abs";
		public const string ASR_PARAMVALUE = "asr";
		public const string ESP_PARAMVALUE = "esp";
		public const string SNOW_THICKNESS_PARAMVALUE = "snowThickness";
		public const string INCLINOMETER_PARAMVALUE = "inclinometer";
        public const string CHAINS_PARAMVALUE = "chains";

        public const string BREATHALYZER_PARAMVALUE = "breathalyzer";
        public const string TIREDNESS_PARAMVALUE = "tiredness";


		/// <summary>
		/// Longitudinal charge positions. LEFT and RIGHT are lateral, and TOP, UNIFORM and BOTTOM
		/// are vertical.
		/// </summary>
		public const string FRONT_POSITION_PARAMVALUE = "FRONT";
		public const string MIDDLE_POSITION_PARAMVALUE = "MIDDLE";
		public const string BACK_POSITION_PARAMVALUE = "BACK";

		public const string RIGHT_POSITION_PARAMVALUE = "RIGHT";
		public const string LEFT_POSITION_PARAMVALUE = "LEFT";

        public const string TOP_POSITION_PARAMVALUE = "TOP";
        public const string UNIFORM_POSITION_PARAMVALUE = "UNIFORM";
		public const string BOTTOM_POSITION_PARAMVALUE = "BOTTOM";

		/// <summary>
		/// Traffic levels are decimal strings from 0 to 1 in thirds. Parse them with an invariant
		/// culture, because a comma-decimal culture will not read "0.33".
		/// </summary>
		public const string NONE_TRAFFIC_PARAMVALUE = "0.00";
		public const string FEW_TRAFFIC_PARAMVALUE = "0.33";
		public const string MEDIUM_TRAFFIC_PARAMVALUE = "0.66";
        public const string MANY_TRAFFIC_PARAMVALUE = "1.00";

        /// <summary>
        /// The medium value is "MEDIUM", not "MID" as the constant name suggests.
        /// </summary>
        public const string VISCOSITY_LOW_PARAMVALUE = "LOW";
        public const string VISCOSITY_MID_PARAMVALUE = "MEDIUM";
        public const string VISCOSITY_HIGH_PARAMVALUE = "HIGH";

		/// <summary>
		/// Spawn points are strings "1" to "8", not integers.
		/// </summary>
		public const string SPAWNPOINT_1_PARAMVALUE = "1";
		public const string SPAWNPOINT_2_PARAMVALUE = "2";
		public const string SPAWNPOINT_3_PARAMVALUE = "3";
		public const string SPAWNPOINT_4_PARAMVALUE = "4";
		public const string SPAWNPOINT_5_PARAMVALUE = "5";
		public const string SPAWNPOINT_6_PARAMVALUE = "6";
		public const string SPAWNPOINT_7_PARAMVALUE = "7";
		public const string SPAWNPOINT_8_PARAMVALUE = "8";


		/// <summary>
		/// This is a camelCase name like the *_PARAM_VALUE set above, not an uppercase PARAM_ key.
		/// </summary>
		public const string HAS_LATERAL_ADHERENCE = "hasLateralAdherence";

        #region Traffic Proximity
        /// <summary>
        /// Ordered from nearest to farthest: 30 &lt; 50 &lt; 100.
        /// </summary>
        public const float IMMEDIATE_DISTANCE_TRAFFIC_OBSTACLE = 30f;
        public const float DIFFICULT_DISTANCE_TRAFFIC_OBSTACLE = 50.0f;
        public const float EASY_DISTANCE_TRAFFIC_OBSTACLE = 100.0f;
        #endregion

        #region vehicles textures

        /// <summary>
        /// These are texture names, not parameter values.
        /// </summary>
        public const string FOOTBACKGROUND_SCENE_PARAMS = "GP_Divfooter1";
        public const string FOOTBACKGROUND_VEHICLE_PARAMS = "GP_Divfooter2";
        public const string FOOTBACKGROUND_ADVANCED_VEHICLE_PARAMS = "GP_Divfooter3";
        public const string FOOTBACKGROUND_LIQUID_VEHICLE_PARAMS = "GP_Divfooter4";

        #endregion

        #region changing traffic

        public const string TRAFFIC_00_IMAGE = "GP_Traffic00";

        #endregion

        // Changing parameters from automatic to programmed exercise
        public const string PROGRAMMED_EXERCISE = "ProgrammedExercise";

        /// <summary>
        /// Defines a value for a scene/exercise parameter that represents "no object of the specified type" or "the parameter will not be used", depending on the context.
        /// Berfore adding a value to this constant to be used in Scene/Exercise parameters, check if the removal of the parameter won't break any functionality that expects that parameter to be present, even when empty.
        /// Value: "NONE".
        /// </summary>
        public const string NONE_PARAMVALUE = "NONE";
        /// <summary>
        /// A generic on/off value pair for parameters that are switches.
        /// </summary>
        public const string ACTIVATE_PARAMVALUE = "ACTIVATE";
        public const string DEACTIVATE_PARAMVALUE = "DEACTIVATE";

        #region Snow thickness classes

        /// <summary>
        /// The number in each constant name is the value times 100, for example 0.15 gives 15.
        /// Values are strings, so parse them with an invariant culture.
        /// </summary>
        public const string THICKNESS_SNOW_0_PARAMVALUE = "0.0";
        public const string THICKNESS_SNOW_15_PARAMVALUE = "0.15";
        public const string THICKNESS_SNOW_30_PARAMVALUE = "0.30";
        public const string THICKNESS_SNOW_40_PARAMVALUE = "0.40";

        #endregion

        #region DTO: Charge types

        /// <summary>
        /// Same string as CHARGETYPE_DIVISIBLE_SOLID_PARAMVALUE, so both match the same parameter
        /// value.
        /// </summary>
        public const string DIVISIBLE_SOLID_PARAMVALUE = "DIVISIBLE_SOLID";

        #endregion

        #region Alcohol levels

        /// <summary>
        /// "NONE" here is equal to NONE_PARAMVALUE, so a comparison cannot tell the two apart.
        /// </summary>
        public const string NONE_BREATHALYZER_PARAMVALUE = "NONE";
        public const string LOW_BREATHALYZER_PARAMVALUE = "LOW";
        public const string MEDIUM_BREATHALYZER_PARAMVALUE = "MEDIUM";
        public const string HIGH_BREATHALYZER_PARAMVALUE = "HIGH";

        #endregion

        #region tiredness levels

        /// <summary>
        /// Tiredness has no LOW level, unlike the alcohol levels above.
        /// </summary>
        public const string NONE_TIREDNESS_PARAMVALUE = "NONE";
        public const string MEDIUM_TIREDNESS_PARAMVALUE = "MEDIUM";
        public const string HIGH_TIREDNESS_PARAMVALUE = "HIGH";

        #endregion
    }
}
