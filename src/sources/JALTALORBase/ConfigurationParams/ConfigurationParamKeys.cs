/*
 * Collects string constants that name settings and cached entries, so code reads and writes them
 * through one shared name instead of repeated literals. All members are public const strings.
 * Consts belong to the type, so they are read through the class name, and an instance of this
 * sealed class carries no data. A lookup matches only on the string value. When renaming, the C#
 * name can change freely, but the value must stay the same or entries stored under the old value
 * stop matching.
 */
namespace TellaDor.Common.ScenarioCommon
{
    /// <summary>
    /// Class that provides the constant values used as keys in the configuration file.
    /// </summary>
    public sealed class ConfigurationParamKeys
    {
        /// <summary>
        /// Most keys share the "Configuration_" prefix, but several further down do not, such as
        /// "TrackIRPathKey", "AvailableExercises" and "AuthenticationType". A key therefore cannot
        /// be built by adding the prefix to a short name; use the constant.
        /// </summary>
        public const string CONFIG_KEY_BRANCH = "Configuration_Branch";
        public const string CONFIG_KEY_SOUND_MODE = "Configuration_SoundMode";
        public const string CONFIG_KEY_HARDWARE_VERSION = "Configuration_HardwareVersion";
        public const string CONFIG_KEY_TELEMETRY_PATH = "Configuration_TelemetryPath";
        public const string CONFIG_KEY_CLOSE_POPUP_DEFAULT_TIMEOUT = "Configuration_ClosePopupDefaultTimeout";
        public const string CONFIG_KEY_ENABLE_CARDYNAMICS_SETTINGS = "Configuration_EnableCarDynamicsSettings";
		public const string CONFIG_KEY_ENABLE_WEBSERVICES = "Configuration_EnableWebservices";
        /// <summary>
        /// The value is "Configuration_WebserviceTimeOut", singular and with a capital O, while the
        /// enable key above uses "Webservices".
        /// </summary>
        public const string CONFIG_KEY_WEBSERVICES_TIMEOUT = "Configuration_WebserviceTimeOut";
        public const string CONFIG_KEY_HIGH_CPU = "Configuration_HighCPU";
        public const string CONFIG_KEY_INPUT_MODULE = "Configuration_InputModule";
        /// <summary>
        /// Has a different value from CONFIG_KEY_INPUT_MODULE, so the two settings are stored as
        /// separate entries.
        /// </summary>
        public const string CONFIG_KEY_INPUT_MODULE2 = "Configuration_InputModule2";
        /// <summary>
        /// The panel's aspect ratio, orthographic size, X and Y are four separate keys.
        /// </summary>
        public const string CONFIG_KEY_PANEL_ASPECT_RATIO = "Configuration_PanelAspectRatio";
        public const string CONFIG_KEY_PANEL_ORTHOGRAPHIC_SIZE = "Configuration_PanelOrthographicSize";
        public const string CONFIG_KEY_PANEL_X = "Configuration_PanelX";
        public const string CONFIG_KEY_PANEL_Y = "Configuration_PanelY";
		public const string CONFIG_KEY_SIMULATOR_ID = "Configuration_SimulatorID";
        /// <summary>
        /// The value is "Configuration_Motion", shorter than the constant name suggests, so search
        /// configuration data by this value rather than by the name.
        /// </summary>
        public const string CONFIG_KEY_MOTION_PLATFORM = "Configuration_Motion";
        public const string CONFIG_KEY_TRAFFIC = "Configuration_Traffic";
        /// <summary>
        /// Simulation, demo and inactivity times are three separate keys, and this class does not
        /// fix their units.
        /// </summary>
        public const string CONFIG_KEY_SIMULATION_TIME = "Configuration_SimulationTime";
        public const string CONFIG_KEY_DEMO_TIME = "Configuration_DemoTime";
        public const string CONFIG_KEY_INACTIVITY_TIME = "Configuration_InactivityTime";
                
        //--------[non-public-open version value keys]--------
        public const string CONFIG_KEY_AUTHENTICATION_KEY = "Configuration_AuthenticationKey";
        public const string CONFIG_KEY_DEBUG = "Configuration_Debug";
        public const string CONFIG_KEY_SHOW_VERSION = "Configuration_ShowVersion";

        // Track-IR path key
        public const string CONFIG_KEY_TRACK_IR_PATH_KEY = "TrackIRPathKey";

        // Network type - LAN or WAN
        public const string CONFIG_KEY_NETWORK_TYPE = "Configuration_NetworkType";

        // List of available exercises
        public const string CONFIG_KEY_AVAILABLE_EXERCISES = "AvailableExercises";

        // Do not restart the application if the final sequence is blocked
        public const string CONFIG_KEY_DO_NOT_RESTART_ON_FINISH = "Configuration_doNotRestartOnFinish";

        public const string CONFIG_KEY_MONITORS = "Configuration_Monitors";

        //--net--
        public const string CONFIG_KEY_NET_MODE = "Configuration_NetMode";
        /// <summary>
        /// Address and port are stored as separate entries.
        /// </summary>
        public const string CONFIG_KEY_NET_ADDRESS = "Configuration_NetAddress";
        public const string CONFIG_KEY_NET_PORT = "Configuration_NetPort";
        public const string CONFIG_KEY_ENABLE_HEAD_TRACKING = "Configuration_EnableHeadTracking";

        public const string CONFIG_KEY_QUALITY = "Configuration_Quality";
        public const string CONFIG_KEY_LANGUAGE = "Configuration_Language";
        public const string CONFIG_KEY_AVAILABLE_LANGUAGES = "Configuration_AvailableLanguages"; // The key has been updated to respect the camelCase convention. So, now it's named equal to the other plural ConfigKeys
        /// <summary>
        /// Singular and plural keys do not follow one pattern. The plural country and product keys
        /// insert "Available", and CONFIG_KEY_PRODUCT maps to "Configuration_ProductModel", so
        /// match by value.
        /// </summary>
        public const string CONFIG_KEY_COUNTRY = "Configuration_Country";
        public const string CONFIG_KEY_COUNTRIES = "Configuration_AvailableCountries";
        public const string CONFIG_KEY_PRODUCT = "Configuration_ProductModel";
        public const string CONFIG_KEY_PRODUCT_ROOT = "Configuration_ProductRoot";
        public const string CONFIG_KEY_PRODUCTS = "Configuration_AvailableProductModels";
        /// <summary>
        /// Scenarios has only the plural "Available" form here; this class has no singular scenario
        /// key.
        /// </summary>
        public const string CONFIG_KEY_SCENARIOS = "Configuration_AvailableScenarios";

        // Implementation of Atlas Proxy
        public const string CONFIG_KEY_PROXY_ATLAS_IMPL = "Configuration_ProxyAtlasImpl";

        public const string CONFIG_KEY_INITIAL_FSM_PATH = "Configuration_DefaultInitialFSM";
        public const string CONFIG_KEY_LOGIN_FSM_PATH = "Configuration_DefaultLoginFSM";

        public const string CONFIG_KEY_BUNDLE_MANIFEST_PATH = "Configuration_BundleManifest_Path"; // Ini property for bundle manifest path values.
		public const string CONFIG_KEY_COMPATIBLE_BUNDLE_PRODUCTS = "Configuration_Compatible_Bundle_Products";			

        /// <summary>
        /// This unprefixed key differs from KEY_AUTHENTICATIONTYPE ("AUTHENTICATION_TYPE") further
        /// down, and the two strings are not interchangeable.
        /// </summary>
        public const string CONFIG_KEY_AUTHENTICATION_TYPE = "AuthenticationType"; // New parameter in configuration (zero - standard password,  not zero - nick and password)

        #region VR Keys

        /// <summary>
        /// Whether VR is used and which device is used are separate entries, and the resolution is
        /// split into separate X and Y keys.
        /// </summary>
        public const string CONFIG_KEY_USES_VR = "Configuration_Uses_VR";
        public const string CONFIG_KEY_VR_DEVICE = "Configuration_VR_Device";
        public const string CONFIG_KEY_VR_RES_X = "Configuration_VR_Resolution_X";
        public const string CONFIG_KEY_VR_RES_Y = "Configuration_VR_Resolution_Y";

        #endregion
	
        #region LeapMotion Keys
        public const string CONFIG_KEY_USES_LEAPMOTION = "Configuration_Uses_LeapMotion";
        #endregion

        public const string CONFIG_KEY_LOAD_DELAY = "Configuration_Load_Delay";

        //---------------[debug keys]--------------------
        // Bitmask for keeping active debug flags
        // 0 (0001) : Detail Level 0 - Critical Errors
        // 1 (0002) : Detail Level 1 - Errors
        // 2 (0004) : Detail Level 2 - Non Critical Errors / Warnings
        // 3 (0008) : Detail Level 3 - Information
        // 4 (0010) : Detail Level 4 - Function Calls
        // 5 (0020) : Detail Level 5 - Variable Values
        // 6 (0040) : Separator
        // 7 (0080) : To be defined
        // 8 (0100) : Activate logger : *|*[NOT USED]
        // * 32,767 To activate all
        public const string DEBUG_KEY_FEED_REGISTRY = "Debug_Feed_Registry";
        // Added for security reasons. 
        public const string CONFIG_KEY_NET_WHITE_LIST = "Debug_NetworkWhiteList";
        /// <summary>
        /// Uses the "Debug_" prefix, like the other debug keys, rather than "Configuration_".
        /// </summary>
        public const string CONFIG_KEY_LOCALIZATION_DEBUG = "Debug_LocalizationTraceAll";

        // Integration Open Version
        // Keys
        public const string CONFIG_KEY_FAKE_GET_ADVERTISERS_REQUEST_KEY = "";
        public const string CONFIG_KEY_FAKE_GET_ADVERTISERS_RESPONSE_KEY = "";
        public const string CONFIG_KEY_FAKE_NOTIFY_VIEWING_REQUEST_KEY = "";
        public const string CONFIG_KEY_FAKE_NOTIFY_VIEWING_RESPONSE_KEY = "";

        public const string CONFIG_KEY_CONNECTION_MANAGER = "Configuration_ConnectionManager";

        // Hardware ID Key for test 
        public const string KEY_HARDWARE_ID = "EditorHardwareID";

        // Mandatory parameters: serial number and vehicle atlas suffixes
        public const string KEY_SERIAL_NUMBER = "Simulation_SerialNumber";
        /// <summary>
        /// Unlike KEY_SERIAL_NUMBER just above, which uses the "Simulation_" prefix, the graphics
        /// and physics suffix keys use "Configuration_", and each suffix is its own entry.
        /// </summary>
        public const string KEY_VEHICLEBUNDLE_GRAPHICS_SUFFIX = "Configuration_VehicleBundle_GraphicsSuffix";
        public const string KEY_VEHICLEBUNDLE_PHYSICS_SUFFIX = "Configuration_VehicleBundle_PhysicsSuffix";

		public const string CONFIG_KEY_FORCE_SINGLE_INSTANCE = "Configuration_ForceSingleInstance";

        #region constants

        /// <summary>
        /// Values in this region use the lower camel case "fake…Request" and "fake…Response" forms,
        /// unlike the prefixed configuration keys above.
        /// </summary>
        public const string KEY_FakeGetAdvertisersRequestKey = "fakeEndRequest";
        public const string KEY_FakeGetAdvertisersResponseKey = "fakeEndResponse";
        public const string KEY_FakeNotifyViewingsRequestKey = "fakeNotifyViewingsRequest";
        public const string KEY_FakeNotifyViewingsResponseKey = "fakeNotifyViewingsResponse";
        public const string KEY_FakeLoginRequestKey = "fakeLoginRequest";
        public const string KEY_FakeLoginResponseKey = "fakeLoginResponse";
        public const string KEY_FakeLogoutRequestKey = "fakeLogoutRequest";
        public const string KEY_FakeLogoutResponseKey = "fakeLogoutResponse";
        public const string KEY_FakeBeginRequestKey = "fakeBeginRequest";
        public const string KEY_FakeBeginResponseKey = "fakeBeginResponse";
        public const string KEY_FakeEndRequestKey = "fakeGetAdvertisersRequest";
        public const string KEY_FakeEndResponseKey = "fakeGetAdvertisersResponse";
        public const string KEY_FakeSaveStudentPictureRequestKey = "fakeSaveStudentPictureRequest";
        public const string KEY_FakeSystemCheckRequestKey = "fakeSystemCheckRequest";
        public const string KEY_FakeSystemCheckResponseKey = "fakeSystemCheckResponse";

        // Open Version
        public const string KEY_FakeCheckSimRequestKey = "fakeCheckSimRequest";
        /// <summary>
        /// Launcher and non-launcher variants are separate strings for check-sim, serial number and
        /// hardware id, so each side has its own request entry and its own response entry.
        /// </summary>
        public const string KEY_FakeCheckSimLauncherRequestKey = "fakeCheckSimLauncherRequest";
        public const string KEY_FakeGetSerialNumberLauncherRequestKey = "fakeGetSerialNumberLauncherRequest";
        public const string KEY_FakeGetSerialNumberRequestKey = "fakeGetSerialNumberRequest";
        public const string KEY_FakeGetHWIDLauncherRequestKey = "fakeGetHWIDLauncherRequest";
        public const string KEY_FakeGetHWIDRequestKey = "fakeGetHWIDRequest";

        /// <summary>
        /// Each response here pairs with the request of the same stem above, listed in the same
        /// order.
        /// </summary>
        public const string KEY_FakeCheckSimResponseKey = "fakeCheckSimResponse";
        public const string KEY_FakeCheckSimLauncherResponseKey = "fakeCheckSimLauncherResponse";
        public const string KEY_FakeGetSerialNumberLauncherResponseKey = "fakeGetSerialNumberLauncherResponse";
        public const string KEY_FakeGetSerialNumberResponseKey = "fakeGetSerialNumberResponse";
        public const string KEY_FakeGetHWIDLauncherResponseKey = "fakeGetHWIDLauncherResponse";
        public const string KEY_FakeGetHWIDResponseKey = "fakeGetHWIDResponse";

        public const string KEY_CHECKSIMRESPONSE = "CHECK_SIM_RESPONSE"; // Used in CheckSimResponse to contain the result of ckecksim3 and for future caches
        public const string KEY_GETSERIALNUMBERRESPONSE = "GET_SERIAL_NUMBER_RESPONSE"; // Used in GetSerialNumberLauncherResponse to contain the serial number stored in cache
        public const string KEY_GETHWIDRESPONSE = "GET_HWID_RESPONSE"; // Used in GetHWIDLauncherResponse to contain the hardware id stored in cache
        
        // Open Version
        public const string KEY_ERRORRESPONSE = "CHECKSIMNET4_RESPONSE";
        /// <summary>
        /// A return code and its message are two separate keys.
        /// </summary>
        public const string KEY_RETURNCODE = "RETURN_CODE";
        public const string KEY_RETURNMESSAGE = "RETURN_MESSAGE";
        /// <summary>
        /// These upper snake case values are distinct from similarly named keys above:
        /// KEY_SERIALNUMBER is not KEY_SERIAL_NUMBER ("Simulation_SerialNumber"), and KEY_HWID is
        /// not KEY_HARDWARE_ID ("EditorHardwareID").
        /// </summary>
        public const string KEY_SERIALNUMBER = "SERIAL_NUMBER";
        public const string KEY_HWID = "HWID";
        public const string KEY_ACTIVE = "ACTIVE";
        public const string KEY_AUTHENTICATIONTYPE = "AUTHENTICATION_TYPE";
        public const string KEY_BATCH = "BATCH";
        public const string KEY_UPDATE = "UPDATE";

        public const string KEY_SIMINFO = "SIM_INFO";

        #endregion

    }

}
