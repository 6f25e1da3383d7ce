//Codigos de error abecedario.
/// <summary>
/// Los codigos de error se definen por grupos (module functional areas) 
/// para darles una identificación de la posible zona de código de donde provienen.
/// Los identificadores de grupo (valor en arabigo) deben ser únicos para el simulador completo y mantenerlo así.
/// </summary>
public sealed class ErrorCodes
{
    //---------------------------
    // GENERAL
    //---------------------------
    public const int GROUP_NO_ERROR = 0; //situación sin error y OK.
    /// <summary>
    /// Pairs with GROUP_NO_ERROR; both are 0, so a group and code pair of zeros reads as the
    /// no-error case.
    /// </summary>
    public const int CODE_NO_ERROR = 0;

    //---------------------------
    // PRODUCT
    //---------------------------
    public const int GROUP_PRODUCT_PROSIMULADOR = 3;
    
    //---------------------------
    // SOCRATES
    //---------------------------
    public const int GROUP_SOCRATES = 2;



    //
    // FRAMEWORK
    //

    public const int GROUP_SERVICES = 19;
    /// <summary>
    /// Code values are numbered separately inside each group, so a code only identifies an error
    /// together with its group. CODE_SERVICES_INSTANCED_TWICE, CODE_INPUT_ACTION_NOT_FOUND and
    /// CODE_FSM_KEY_REPEATED all equal 1 and are told apart only by groups 19, 20 and 22.
    /// </summary>
    public const int CODE_SERVICES_INSTANCED_TWICE = 1;

    public const int GROUP_INPUT = 20;
    public const int CODE_INPUT_ACTION_NOT_FOUND = 1;
    /// <summary>
    /// Babel initialisation failure on the input side; its output counterpart further down is
    /// CODE_OUTPUT_BABEL_INIT_ERROR, which is code 3 of group 41 rather than code 2 of group 20.
    /// </summary>
    public const int CODE_INPUT_BABEL_INIT_ERROR = 2;

    /// <summary>
    /// Bundle codes run from 1 through 11 without gaps, covering manifest, bundle, asset and scene
    /// lookups and then loading, unloading and space failures.
    /// </summary>
    public const int GROUP_BUNDLES = 21;
    public const int CODE_BUNDLES_MANIFEST_NOT_FOUND = 1;
    public const int CODE_BUNDLES_BUNDLE_NOT_FOUND = 2;
    public const int CODE_BUNDLES_ASSET_NOT_IN_BUNDLE = 3;
    public const int CODE_BUNDLES_ASSET_NOT_IN_ANY_BUNDLE = 4;
    public const int CODE_BUNDLES_SCENE_NOT_FOUND = 5;
    public const int CODE_BUNDLES_ERROR_LOADING_MANIFEST =      6;
    public const int CODE_BUNDLES_ERROR_LOADING_BUNDLE =        7;
    public const int CODE_BUNDLES_ERROR_UNLOADING_BUNDLE =      8;
    public const int CODE_BUNDLES_ERROR_ALL_ASSETS =            9;
    public const int CODE_BUNDLES_ERROR_BUNDLE_REPEATED =       10;
    public const int CODE_BUNDLES_ERROR_NOT_ENOUGH_SPACE =      11;

    /// <summary>
    /// The codes below carry the shorter CODE_FSM prefix but belong to this group, value 22.
    /// </summary>
    public const int GROUP_LEGACYFSM = 22;
    public const int CODE_FSM_KEY_REPEATED = 1;
    public const int CODE_FSM_FIRST_STATE_NOT_FOUND = 2;
    public const int CODE_FSM_LAST_STATE_NOT_FOUND = 3;

    public const int GROUP_SPAWN = 23;
    public const int CODE_SPAWN_GAMEOBJECT_NOT_FOUND = 1;
    public const int CODE_SPAWN_GAMEOBJECT_NOT_AVAILABLE = 2;
    public const int CODE_SPAWN_INVALID_PREFAB_NAME = 3;
    public const int CODE_SPAWN_POINT_NOT_FOUND = 4;

    public const int GROUP_ENTITIES_FACTORY = 24;
    public const int CODE_ENTITYFACTORY_PREFAB_NOT_FOUND = 1;

    public const int GROUP_GUI = 25;
    /// <summary>
    /// This code lacks the GUI prefix yet is code 1 of group 25, so names alone don't show the
    /// group here.
    /// </summary>
    public const int CODE_TYPE_PREFAB_NOT_DEFINED = 1;
    public const int CODE_GUI_ERR_CACHE_TYPE_HUDELEMENTS = 2;

    /// <summary>
    /// Environment codes run from 1 through 11, mixing input subscription, exercise configuration,
    /// preset, prefab and ground manager failures.
    /// </summary>
    public const int GROUP_ENVIRONMENT = 26;
    public const int CODE_ENVIRONMENT_SUBSCRIPTION_INPUTSERVICE_FAILED = 1;
    public const int CODE_ENVIRONMENT_EXERCISECONFIG_NULL = 2;
    public const int CODE_ENVIRONMENT_SET = 3;
    public const int CODE_ENVIRONMENT_LOADPRESETS = 4;
    public const int CODE_ENVIRONMENT_INITIALIZE = 5;
    public const int CODE_GROUNDMANAGER_NOT_FOUND = 6;
    public const int CODE_ENVIRONMENT_PRESET_NOT_FOUND = 7;
    public const int CODE_ENVIRONMENT_PREFAB_NULL = 8;
    public const int CODE_ENVIRONMENT_COMPONENTS = 9;
    public const int CODE_ENVIRONMENT_INITIALIZE_DB = 10;
    public const int CODE_ENVIRONMENT_GLASS_NOT_FOUND = 11;

    public const int GROUP_CAMERA = 27;
    public const int CODE_CAMERA_SUBSCRIPTION_INPUTSERVICE_FAILED = 1;
    public const int CODE_CAMERA_EXTERNAL = 2;
    public const int CODE_CAMERA_NOTIFY = 3;
    public const int CODE_CAMERA_LAYER_CONFIG_NOT_EQUAL = 4;
    public const int CODE_CAMERA_LC_NOT_FOUND = 5;
    public const int CODE_CAMERA_BEHAVIOUR_NOT_FOUND = 6;

    public const int GROUP_DATABUS = 28;
    /// <summary>
    /// Has no CODE_ prefix, but it is still code 1 of the data bus group 28.
    /// </summary>
    public const int ID_NOT_FOUND_IN_BUS = 1;

    public const int GROUP_REARVIEW = 29;
    public const int CODE_REARVIEW_CONF = 1;
    public const int CODE_REARVIEW_LIST = 2;

    /// <summary>
    /// Orchestrator codes cover scenario, exercise template, FSM name and service lookups; they are
    /// separate from the plugin group 43 further down, whose codes reuse the same small numbers.
    /// </summary>
    public const int GROUP_ORCHESTRATOR = 30;
    public const int CODE_ORCHESTRATOR_SCENARY_NAME_NOT_FOUND = 1;
    public const int CODE_ORCHESTRATOR_EXERCISE_TEMPLATE_ISNULL = 3;
    public const int CODE_ORCHESTRATOR_EXERCISE_FSM_NAME_ISNULL = 4;
    public const int CODE_ORCHESTRATOR_SERVICE_MAP_NOTFOUND = 5;
    public const int CODE_ORCHESTRATOR_SERVICE_NOTFOUND = 6;
    public const int CODE_ORCHESTRATOR_SERVICE_FAILED = 7;


    public const int GROUP_INTEROP = 31;
    /// <summary>
    /// Within the interop group, 0 means an unknown error, although CODE_NO_ERROR is also 0; only
    /// the group value tells the two apart.
    /// </summary>
    public const int CODE_INTEROP_UNKNOWN_ERROR = 0;
    public const int CODE_INTEROP_NOT_FOUND_CONNECTION_MANAGER = 1;
    public const int CODE_INTEROP_CANNOT_INSTANTIATE_CONNECTION_MANAGER = 2;
    public const int CODE_INTEROP_CANNOT_PARSE_XML = 3;
    public const int CODE_INTEROP_SIM_NOT_REGISTERED = 6; // INTEROP_REGISTER_SIMULATOR_NOT_PERFORMED
    public const int CODE_LOGIN_TIMEOUT = 5115; // INTEROP_HTTP_CONNECTION_LOGIN_TIMEOUT
    public const int CODE_SESSION_BEGIN_TIMEOUT = 5215; // INTEROP_HTTP_CONNECTION_SESSION_BEGIN_TIMEOUT
    public const int CODE_SESSION_END_TIMEOUT = 5315; // INTEROP_HTTP_CONNECTION_SESSION_END_TIMEOUT
    public const int CODE_ANONIMOUS_SESSION_NOT_ALLOWED = 5522;

    /// <summary>
    /// Codes 1 through 5 here cover XML node and parameter reading, return-code lookups and
    /// creation of the component itself.
    /// </summary>
    public const int GROUP_CERBERUS = 32;
    public const int CODE_XML_READ_NO_MATCHING_NODE_PARENT = 1;
    public const int CODE_XML_READ_TRYING_TO_REPLACE_EXISTING_PARAMETER = 2;
    public const int CODE_RETURN_CODE_NOT_FOUND = 3;
    public const int CODE_RETURN_PARAMETER_NOT_FOUND = 4;
    public const int CODE_CEBERUS_CREATION_ERROR = 5;

    public const int GROUP_SIMFLEET = 33;
    public const int CODE_GET_AUTHENTICATION_TYPE = 1;

    public const int GROUP_VEHICLE_FACTORY = 34;
    public const int CODE_COMPONENT_NOT_FOUND_IN_VEHICLE_PIECE = 1;
    public const int CODE_VEHICLEFACTORY_DATABASE_NOT_FOUND = 2;
    public const int CODE_VEHICLEFACTORY_PREFAB_NOT_FOUND = 3;

    /// <summary>
    /// Sound codes 1 to 3 are subscription failures to the input service, the bus and the
    /// descriptor, while 4 and 5 cover manager creation and a query not being ready.
    /// </summary>
    public const int GROUP_SOUND = 35;
    public const int CODE_VEHICLE_SOUND_SUBSCRIPTION_INPUTSERVICE_FAILED = 1;
    public const int CODE_VEHICLE_SOUND_SUBSCRIPTION_BUS_FAILED = 2;
    public const int CODE_VEHICLE_SOUND_SUBSCRIPTION_DESCRIPTOR_FAILED = 3;
    public const int CODE_VEHICLE_SOUND_CREATION_MANAGER = 4;
    public const int CODE_VEHICLE_SOUND_IQUERY_NOT_READY = 5;

    /// <summary>
    /// Replay codes are small for identity, list, file and reader failures (1 to 6) and jump to
    /// descending values from 899 and from 999 for extraction and zip failures.
    /// </summary>
    public const int GROUP_REPLAY = 36;
    public const int CODE_REPLAY_NO_REPLAYIDENTITY = 1;
    public const int CODE_REPLAY_NOT_IN_REPLAY_LIST = 2;
    public const int CODE_REPLAY_FILE_NOT_FOUND = 3;
    public const int CODE_REPLAY_FILE_NOT_FOUND_AFTER_DECOMPRESS = 4;
    public const int CODE_REPLAY_ERR_GETTING_REGPREFAB = 5;
    public const int CODE_REPLAY_READER_NULL = 6;
    public const int CODE_REPLAY_COULD_NOT_INIT_ZIP_FILE = 899;
    public const int CODE_REPLAY_FAILED_READING_CONTENT = 898;
    public const int CODE_REPLAY_FAILED_EXTRACT = 897;
    public const int CODE_REPLAY_ZIP_NOT_FILE = 999;
    public const int CODE_REPLAY_ZIP_NOT_ALLOC_MEMORY = 998;
    public const int CODE_REPLAY_ZIP_NOT_READ_INPUT_FILE = 997;
    public const int CODE_REPLAY_ZIP_ERR_CREATING_ZIP = 996;

    public const int GROUP_TELEMETRY = 37;
    public const int CODE_TELEMETRY_FILE_NOT_FOUND = 3;
    public const int CODE_TELEMETRY_FAILED_READING_CONTENT = 4;


    /// <summary>
    /// Groups are not declared in numeric order: 43 here comes before 7, 37 and 38 below, so look
    /// groups up by value rather than by position.
    /// </summary>
    public const int GROUP_ORCHESTRATOR_PLUGINS = 43;
    public const int CODE_ORCHESTRATOR_PLUGINS_ERROR = 1;
    public const int CODE_ORCHESTRATOR_PLUGINS_CONFIGURATION_ERROR = 2;
    public const int CODE_ORCHESTRATOR_PLUGINS_SCENES_ERROR = 3;
    public const int CODE_ORCHESTRATOR_PLUGINS_SERVICES_ERROR = 4;
    public const int CODE_ORCHESTRATOR_PLUGINS_NETBEHAVIOUR_ERROR = 4;
    public const int CODE_ORCHESTRATOR_PLUGINS_REPLAY_FILENOTFOUND = 5;
    public const int CODE_ORCHESTRATOR_PLUGINS_REPLAY_CANTOPENFILE = 6;

    //
    // SYSTEMCHECK
    //
    public const int GROUP_SYSTEMCHECK = 7;
    public const int CODE_SYSTEMCHECK_CREATION_ERROR = 1;
    public const int CODE_CHECK_SIMULATOR_INSTALLATION_ERROR = 2;

    //
    // NETWORK
    //
    public const int GROUP_NETWORK = 37;
    /// <summary>
    /// The only code in the network group, set to 999 rather than starting at 1.
    /// </summary>
    public const int CODE_NETWORK_INTERNAL_ERROR = 999;

    //
    // VEHICLE_SERVICE
    //
    public const int GROUP_VEHICLE_SERVICE = 38;
    /// <summary>
    /// Single catch-all code for the vehicle service group 38.
    /// </summary>
    public const int CODE_VEHICLE_SERVICE_UNEXPECTED_ERROR = 1;

    //
    // LOCALIZATION
    //
    public const int GROUP_LOCALIZATION = 39;
    /// <summary>
    /// Localization, stats and traffic below each define one code, and each is 1.
    /// </summary>
    public const int CODE_LOCALIZATION_FILE_NOT_FOUND = 1;

    //
    // STATS
    //
    public const int GROUP_STATS = 40;
    public const int CODE_STATS_CANNOT_SUBSCRIBE_BUS = 1;

    //
    // OUTPUT
    //
    public const int GROUP_OUTPUT_SERVICE = 41;
    /// <summary>
    /// Output codes 1 to 3 cover platform output, force feedback and Babel initialisation.
    /// </summary>
    public const int CODE_OUTPUT_PLATFORM_ERROR = 1;
    public const int CODE_FORCE_FEEDBACK_PLATFORM_ERROR = 2;
    public const int CODE_OUTPUT_BABEL_INIT_ERROR = 3;

    //
    // TRAFFIC
    //
    public const int GROUP_TRAFFIC = 42;
    public const int CODE_TRAFFIC_DB_NOT_FOUND = 1;

    //
    // TRAINING MANAGER
    //
    public const int GROUP_TRAINING_MANAGER = 50;
    /// <summary>
    /// Positive codes 1 to 3 concern empty action lists and repeated action or evaluation ids; the
    /// codes from -1 to -3 carry RUNTIME in their names, so within group 50 the sign separates the
    /// two kinds.
    /// </summary>
    public const int CODE_TM_EMPTY_SUCCESSFULL_ACTIONS = 1;
    public const int CODE_TM_ACTION_ID_EXIST = 2;
    public const int CODE_TM_EVALUATION_ID_EXIST = 3;
    public const int CODE_TM_RUNTIME_STARTING_EVALBLOCK_NULL = -1;
    public const int CODE_TM_RUNTIME_EVALBLOCK_NOT_FOUND = -2;
    public const int CODE_TM_RUNTIME_COMPLETE_DELEGATE_NULL = -3;


    //
    // TEST
    //
    public const int GROUP_TEST = 999999;
    public const int CODE_TEST_FAILED = 1;

    //
    // DYNAMICS_OBJECT
    //
    public const int GROUP_DYNAMICS_OBJECTS = 44;
    /// <summary>
    /// Declared after the test group yet numbered 44, one past the plugin group's 43.
    /// </summary>
    public const int CODE_DYNAMICS_OBJECTS_INIT_FAIL = 1;


}
