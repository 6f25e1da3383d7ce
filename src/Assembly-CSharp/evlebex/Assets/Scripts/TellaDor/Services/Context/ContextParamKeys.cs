/// <summary>
/// Have all the keys for the context params.
/// </summary>
public class ContextParamKeys
{
    /// <summary>
    /// Authentication type
    /// </summary>
    public const string PARAM_AUTHENTICATION_TYPE = "Authentication_Type";

    /// <summary>
    /// Exercise configuration.
    /// </summary>
    public const string PARAM_EXERCISE_CONFIGURATION = "Exercise_Configuration";

    /// <summary>
    /// Simulator hardware id.
    /// </summary>
    public const string PARAM_SIM_HWID = "Simulator_HWID";

    /// <summary>
    /// Simulator serial number
    /// </summary>
    public const string PARAM_SIM_SERIAL_NUMBER = "Simulator_Serial_Number";
    /// <summary>
    /// Simulator ip
    /// </summary>
    public const string PARAM_SIM_IP = "Simulator_IP";

    /// <summary>
    /// Socrates session id param key.
    /// </summary>
    public const string PARAM_SOCRATES_SESSIONID = "SessionID";

    /// <summary>
    /// Socrates exercise id.
    /// </summary>
    public const string PARAM_SOCRATES_EXERCISEID = "ExerciseID";

    /// <summary>
    /// Socrates exercise calification param key.
    /// </summary>
    public const string PARAM_SOCRATES_EXERCISE_CALIFICATION = "ExerciseCalification";

    /// <summary>
    /// Exercise status parameter key.
    /// </summary>
    public const string PARAM_SESSION_STATUS = "Session_Status";

    /// <summary>
    /// Exercise results param key.
    /// </summary>
    public const string PARAM_EXERCISE_RESULTS = "ExerciseResults";

    /// <summary>
    /// TMExercise param key.
    /// </summary>
    public const string PARAM_SOCRATES_TMEXERCISE = "ExerciseType";

    /// <summary>
    /// Encoded session begin time.
    /// </summary>
    public const string PARAM_BEGIN_SESSION_TIME = "SessionBeginTime";

    /// <summary>
    /// Encoded session end time.
    /// </summary>
    public const string PARAM_END_SESSION_TIME = "SessionEndTime";

    /// <summary>
    /// Replay file.
    /// </summary>
    public const string PARAM_REPLAY_FILE = "ReplayFilePath";

    /// <summary>
    /// Telemetry file.
    /// </summary>
    public const string PARAM_TELEMETRY_FILE = "TelemetryFilePath";

    /// <summary>
    /// TM file.
    /// </summary>
    public const string PARAM_TM_FILE = "TMFilePath";

    /// <summary>
    /// Evlebex Remote serial number
    /// </summary>
    public const string PARAM_REMOTE_SERIAL_NUMBER = "Remote_Serial_Number";
    /// <summary>
    /// Evlebex Remote ip
    /// </summary>
    public const string PARAM_REMOTE_IP = "Remote_IP";

    /// <summary>
    /// The values combine as bits: 1 is biometry, 2 is id and 4 is no/instructor authentication.
    /// For example, 7 = 1 | 2 | 4 and 5 = 1 | 4. New members must keep this layout.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Biometry authentication.
        /// </summary>
        BIOMETRY = 1,
        /// <summary>
        /// Id authentication.
        /// </summary>
        ID = 2,
        /// <summary>
        /// Biometry and Id authentication.
        /// </summary>
        BIOMETRY_AND_ID = 3,
        /// <summary>
        /// No authentication and instructor authentication
        /// </summary>
        NO_AUTH_INS = 4,
        /// <summary>
        /// Biometry and no authentication nor instructor authentication.
        /// </summary>
        BIOMETRY_NO_AUTH_INS = 5,
        /// <summary>
        /// Id and no authentication nor instructor authentication.
        /// </summary>
        ID_NO_AUTH_INS = 6,
        /// <summary>
        /// Biometry, id and no authentication nor instructor authentication.
        /// </summary>
        BIOMETRY_AND_ID_NO_AUTH_INS = 7
    }
}
