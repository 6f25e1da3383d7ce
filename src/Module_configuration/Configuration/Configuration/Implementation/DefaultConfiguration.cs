/*
 * Resolves configuration values by layering several sources: command-line and injected overrides,
 * a SimFleet file, the product model's parameters and the default Application file. PlayerPrefs
 * can replace the result and a value domain can constrain it. Initialize must run first: it loads
 * the layers in order, reads product and country from them, then loads the product model,
 * parameter databases, exercise templates and hardware configuration before marking the service
 * ready. Typed getters parse GetStrValue's string, setters write only to PlayerPrefs, and product
 * lists are computed from the exercise templates on first use and cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using TellaDor.Log;
using Zenject;
using System.Linq;
using TellaDor.Services;

namespace TellaDor.Configuration
{
    public class DefaultConfiguration : IGlobalService, IService, IConfiguration
    {
        #region Constants
        
        public const string ROOT_XML_TAG = "Configuration";
        public const string SERVICE_NAME = "Configuration";

        public const string SIM_CONFIG_PATH = "MainConfigPath";
        public const string SIM_PRODUCT_PATH = "ProductConfigPath";

        #endregion

        #region Properties
        /// <summary>
        /// Caches for the Product* properties. Each stays unset until its property is first read,
        /// then holds that first result for the object's lifetime.
        /// </summary>
        private List<string> _productVehicles;
        private List<string> _productScenes;
        private List<string> _productExercises;
        private List<string> _productWeathers;
        /// <summary>
        /// Exercise templates keyed by exercise name, filled by LoadProductExercise from the
        /// product's exercise list.
        /// </summary>
        private Dictionary<string, ExerciseTemplate> _exerciseTemplates;

        public Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get => _exerciseTemplates; }

        public string ServiceName
        {
            get
            {
                return SERVICE_NAME;
            }
        }

        public ParamDB SimulationParametersDB { get { return _paramDB; } }
        public FoscamConfigDB FoscamConfigurationDB { get { return _foscamDB; } }
        public ParamDB OriginalSimParametersDB { get { return _originalParamDB; } }

        /// <summary>
        /// The layers read by GetStrValue and GetStrDomain alongside the product model's
        /// parameters. Overrides take precedence, then SimFleet values, then product parameters,
        /// then defaults.
        /// </summary>
        protected Dictionary<String, Param> _defaultValuesOfKeys;
        protected Dictionary<String, Param> _webservicesValuesOfKeys;
        protected Dictionary<String, Param> _overrideValuesOfKeys;

        #endregion

        private IExtendedLogger logger = LogManager.Instance.GetLogger();
        private readonly string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(IConfiguration).ToString());
        private IExtendedLogger loggerExceptions = LogManager.Instance.GetLogger();
        
        protected ParamDB _paramDB;
        protected ParamDB _originalParamDB;
        protected ConfigurationParamDB _configParamDB;
        protected ResultDB _resultDB;
        protected FoscamConfigDB _foscamDB;
        protected IConfigInstructor _configInstructor;

        /// <summary>
        /// Optional parameters bound under the "overrideParams" id. They are copied into the
        /// override layer before the command-line arguments, so an argument with the same key
        /// replaces them.
        /// </summary>
        [InjectOptional(Id = "overrideParams")]
        private List<Param> m_overrideParams;

        public void InitializeDefaultValues()
        {
            // Creates Temp relative to the process working directory, not the data folder.
            if (!Directory.Exists("Temp"))
            {
                Directory.CreateDirectory("Temp");
            }
            string path = Application.dataPath + "/configuration/Application.xml";
            string path2 = Application.dataPath + "/configuration/Application.Local.xml";
            // The local file replaces the shared one only when running in the editor and only if
            // it exists; a build always reads Application.xml.
            if (File.Exists(path2) && Application.isEditor)
            {
                path = path2;
            }
            LoadConfigFile(path, out _defaultValuesOfKeys);
            logger.Log(logTag, $"Loaded default values from {path}");
        }

        bool m_IsServiceReady = false;
        public bool IsServiceReady { get { return m_IsServiceReady; } }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public void GlobalInitialization()
        {
            // Raises the ready event only when it has subscribers.
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        /// <summary>
        /// Zenject runs this after injecting fields, so m_overrideParams is already set here, or
        /// left null if nothing was bound.
        /// </summary>
        [Inject]
        public void Initialize()
        {
            _overrideValuesOfKeys = new Dictionary<String, Param>();
            _exerciseTemplates = new Dictionary<string, ExerciseTemplate>();

            InitializeDefaultValues();
            // A failure here is logged and replaced by an empty layer, so lookups go on without
            // SimFleet values. The default file load above has no such guard.
            try
            {
                LoadConfigFile(Application.dataPath + "/configuration/products/SimFleetConfig.xml", out _webservicesValuesOfKeys);
                logger.Log(logTag, "Loaded SimFleet values from SimFleetConfig.xml file");
            }
            catch (Exception e)
            {
                logger.LogException(e);
                logger.LogWarning(logTag, "SimFleetConfig.xml doesn't exists");
                _webservicesValuesOfKeys = new Dictionary<string, Param>(1);
            }

            logger.Log(logTag, "Overriding parameters from gameobject");
            if (m_overrideParams != null)
            {
                foreach (Param item in m_overrideParams)
                {
                    logger.Log(logTag, "Set new value [" + item.key + "] = [" + item.value + "] - [" + item.values + "]");
                    _overrideValuesOfKeys[item.key] = item;
                }
            }

            logger.Log(logTag, "Overriding parameters from command line");
            // Overrides must be in place before product and country are read just below, so both
            // can be set from the command line.
            ParseCommandLineArgs();

            // Load product model
            String product = GetStrValue("Configuration_ProductModel");
            // ProductModel is still null at this point, so these lookups skip the product layer
            // and come from overrides, SimFleet values, defaults or PlayerPrefs.
            String country = GetStrValue("Configuration_Country");

            IProductModel pModel = ProductModelFromFile.Load(product, country);
            ProductModel = pModel;
            // Instructor products get an instructor configuration and the Foscam file. Other
            // products load result parameters and keep a copy of their original values. Whichever
            // branch is not taken leaves its fields null.
            if (pModel.IsPI)
            {
                _configInstructor = new ConfigInstructor(pModel.ProductInstructorVehicle, pModel.ProductInstVehicleTransmission, pModel.ProductInstVehicleBillboard);
                _foscamDB = FoscamConfigDB.LoadConfigFile(Application.dataPath + "/../FoscamConfig.xml");
            }
            else
            {
                _resultDB = ResultDB.LoadConfigFile(Application.dataPath + "/configuration/data/ResultsParameters.xml");
                _resultDB.SaveOriginalValues();
            }

            // Load param database
            LoadParamDB();

            // Needs ProductModel set above, because ProductExercises reads the product's available
            // exercises.
            LoadProductExercise();

            LoadHardwareConfiguration(product, country);

            // Set only after every load above has returned; an exception from any of them leaves
            // IsServiceReady false.
            m_IsServiceReady = true;

            logger.Log(logTag, "Configuration ready");

            //Añadimos el logger para las excepciones de Unity
            Application.logMessageReceived += (string condition, string stackTrace, LogType type) =>
            {
                //Si el tipo es excepción o error
                if (type == LogType.Exception || type == LogType.Error)
                {
                    //Volcamos la excepción
                    loggerExceptions.LogError("LogMessageReceived", $"Application.logMessageReceived -> {condition} -> {stackTrace}");
                }
            };
        }

        private void LoadProductExercise()
        {
            foreach (string exercise in ProductExercises)
            {
                // Each exercise name maps to its own file under ExercisesTemplates. A repeated
                // name in the product list makes Dictionary.Add throw ArgumentException.
                ExerciseTemplateDB DB = ExerciseTemplateDB.LoadExerciseTemplateFile(Application.dataPath + "/configuration/data/ExercisesTemplates/" + exercise + ".xml", false);
                _exerciseTemplates.Add(exercise, DB.GetTemplate(exercise));
            }
        }

        private void LoadParamDB()
        {
            _paramDB = ParamDB.LoadConfigFile(Application.dataPath + "/configuration/data/ExerciseParameters.xml");
            _configParamDB = ConfigurationParamDB.LoadConfigFile(Application.dataPath + "/configuration/data/ConfigurationParameters.xml");
            // Built from GetClonedParamByID results rather than from the loaded objects, so it
            // holds separate instances for every parameter in _paramDB.
            _originalParamDB = new ParamDB();
            List<ExerciseParam> tempList = new List<ExerciseParam>();
            foreach (ExerciseParam p in _paramDB.Parameters)
            {
                ExerciseParam newParam = _paramDB.GetClonedParamByID(p.key);
                _originalParamDB.AddParameter(newParam);
                tempList.Add(newParam);
            }
            _originalParamDB.Parameters = tempList.ToArray();
        }

        private void LoadHardwareConfiguration(string product, string country)
        {
            _HardwareConfiguration = TellaDor.Configuration.HardwareConfiguration.Load(product, country);
        }


        private void ParseCommandLineArgs()
        {
            // Reads "-key value" pairs: a token starting with '-' becomes the pending key, and the
            // next plain token becomes its value. For "app -Configuration_Language en -flag
            // -Configuration_Country es", Language becomes "en" and Country "es". "flag" is
            // dropped because another key follows it, and "app" is ignored because no key is
            // pending.
            String[] arguments = System.Environment.GetCommandLineArgs();
            logger.Log(ServiceName, $"Parsing {arguments.Length} args");

            String key = null;
            for (int i = 0; i < arguments.Length; i++)
            {
                String arg = arguments[i].Trim();

                if (arg.StartsWith("-"))
                {
                    logger.Log("Arg stored" + arg);
                    key = arg.Substring(1); // Remove '-'
                }
                else
                {
                    if (key != null)
                    {
                        logger.Log(ServiceName, $"Set value {key} to {arg}");
                        _overrideValuesOfKeys[key] = new Param(key, arg);
                    }
                    // Clearing the key means only the first plain token after a key is taken; a
                    // second one is ignored.
                    key = null;
                }
            }
        }

        protected float _ClosePopupDefaultTimeout;

        /// <summary>
        /// Parsed from the configuration on every access with invariant culture, so "2.5" reads the
        /// same under any system locale.
        /// </summary>
        public virtual float ClosePopupDefaultTimeout
        {
            get { return GetFloatValue("Configuration_ClosePopupDefaultTimeout"); }
        }

        #region PRODUCT

        protected IProductModel _ProductModel;
        public virtual IProductModel ProductModel
        {
            get { return _ProductModel; }
            private set { _ProductModel = value; }
        }
        protected IHardwareConfiguration _HardwareConfiguration;
        public IHardwareConfiguration HardwareConfiguration
        {
            get { return _HardwareConfiguration; }
            private set { _HardwareConfiguration = value; }
        }

        #endregion

        #region GENERIC CONFIGURATION

        public String Language
        {
            get { return GetStrValue("Configuration_Language"); }
        }

        public String Country
        {
            get { return GetStrValue("Configuration_Country"); }
        }

        protected NETWORK_MODE _NetworkMode = NETWORK_MODE.UNDEFINED;
        public NETWORK_MODE NetworkMode
        {
            get
            {
                // Parsed once from Configuration_NetMode and cached. A value that is not a member
                // name of NETWORK_MODE makes Enum.Parse throw, and the next access tries again
                // because the cache is still UNDEFINED.
                if (_NetworkMode == NETWORK_MODE.UNDEFINED)
                {
                    _NetworkMode = (NETWORK_MODE)Enum.Parse(typeof(NETWORK_MODE), GetStrValue("Configuration_NetMode"));
                }

                return _NetworkMode;
            }
        }

        /// <summary>
        /// Uses the same precedence as GetStrValue but on its own, so the domain can come from a
        /// different layer than the value it constrains. Returns null when no layer has the key.
        /// </summary>
        public string[] GetStrDomain(string key)
        {
            if (_overrideValuesOfKeys.ContainsKey(key))
            {
                return _overrideValuesOfKeys[key].values;
            }
            else if (_webservicesValuesOfKeys.ContainsKey(key))
            {
                return _webservicesValuesOfKeys[key].values;
            }
            else if (ProductModel != null && ProductModel.ProductParameters.ContainsKey(key))
            {
                return ProductModel.ProductParameters[key].values;
            }
            else if (_defaultValuesOfKeys.ContainsKey(key))
            {
                return _defaultValuesOfKeys[key].values;
            }
            else
            {
                logger.LogWarning(logTag, "No existe dominio para la clave " + key);
                return null;
            }
        }

        public String GetStrValue(String key)
        {
            String valor = String.Empty;

            //Primero mira en los parámetros que se pasan por línea de comandos
            if (_overrideValuesOfKeys.ContainsKey(key))
            {
                valor = _overrideValuesOfKeys[key].value;
            }
            else if (_webservicesValuesOfKeys.ContainsKey(key))
            {
                valor = _webservicesValuesOfKeys[key].value;
            }
            else if (ProductModel != null && ProductModel.ProductParameters.ContainsKey(key))
            {
                valor = ProductModel.ProductParameters[key].value;
            }
            else if (_defaultValuesOfKeys.ContainsKey(key))
            {
                valor = _defaultValuesOfKeys[key].value;
            }
            else
            {
                logger.LogWarning(logTag, "No existe valor para la clave " + key);
            }

            // A value stored in PlayerPrefs under the same key wins over every layer. When none is
            // stored, the layered value passes through unchanged.
            String userParam = PlayerPrefs.GetString(key, valor);

            //Comprobar si la clave tiene dominio, en ese caso, si no se encuentra el valor dentro del dominio poner el primero.
            string[] domain = GetStrDomain(key);
            // With domain {"es","en"}, a resolved "en" is returned as is, while "fr" becomes "es",
            // the first entry. An empty or missing domain accepts any value.
            if (domain != null && domain.Length > 0)
            {
                if (!domain.Contains(userParam))
                {
                    valor = domain[0];
                }
                else
                {
                    valor = userParam;
                }
            }
            else
            {
                valor = userParam;
            }

            return valor;
        }

        /// <summary>
        /// Requires Initialize to have set ProductModel.
        /// </summary>
        public int GetSoftwareType()
        {
            return ProductModel.ProductId;
        }

        #endregion




        public ConfigurationParamDB ConfigurationParametersDB { get { return _configParamDB; } }

        public ResultDB ResultsParametersDB { get { return _resultDB; } }

        public IConfigInstructor ConfigurationInstructor { get { return _configInstructor; } }

        public bool FeedRegistry
        {
            // Defaults to true when the value is absent or is not a valid boolean.
            get { return GetBoolValue("Debug_Feed_Registry", true); }
        }


        private bool isOtherSimulatorInstanceRunning = false;
        public bool IsOtherSimulatorInstanceRunning { get => isOtherSimulatorInstanceRunning; set => isOtherSimulatorInstanceRunning = value; }
        
        private string[] _validProcesses;
        public string[] validProcesses { get => _validProcesses; set => _validProcesses = value; }

        public float GetFloatValue(string key)
        {
            // Invariant culture keeps the decimal point as '.', matching SetFloatValue. An empty
            // or non-numeric value makes float.Parse throw FormatException.
            return float.Parse(GetStrValue(key), CultureInfo.InvariantCulture);
        }

        public int GetIntValue(string key)
        {
            var value = GetStrValue(key);
            // An empty value gives 0. Other text is parsed with the current culture and throws if
            // it is not an integer.
            if (!String.IsNullOrEmpty(value))
            {
                return int.Parse(value);
            }
            else return 0;
        }

        public bool GetBoolValue(string key, bool defaultValue)
        {
            bool to;
            // Boolean.TryParse accepts "true" or "false" in any letter case; anything else,
            // including an empty value, returns defaultValue.
            if (Boolean.TryParse(GetStrValue(key), out to))
            {
                return to;
            }
            else
            {
                return defaultValue;
            }
        }

        #region SET VALUES

        public void SetStrValue(String key, String val)
        {
            // Writes only to PlayerPrefs. Because GetStrValue checks PlayerPrefs after the layers,
            // the stored value becomes the result of later reads unless the key's domain excludes
            // it.
            PlayerPrefs.SetString(key, val);
        }

        public void SetFloatValue(String key, float val)
        {
            SetStrValue(key, val.ToString(CultureInfo.InvariantCulture));
        }

        public void SetIntValue(String key, int val)
        {
            SetStrValue(key, val.ToString());
        }

        #endregion






        #region Cosas de salida a fichero...

        #region File parameters

        public string[] ProductWeathers
        {
            get
            {
                // Weathers come only from the first template in the dictionary's enumeration,
                // unlike vehicles and scenes, which merge every template.
                if (ObjectUtil.IsNull(_productWeathers))
                {
                    _productWeathers = new List<string>();
                    List<ExerciseTemplate> ll = _exerciseTemplates.Values.ToList();
                    string[] v = ll[0].Parameters.ToList().Find(x => x.key.Equals("WEATHER_TYPE")).values;

                    // Duplicates are skipped and first-seen order is kept: {"sun","rain","sun"}
                    // yields sun, rain.
                    foreach (string w in v)
                    {
                        if (!_productWeathers.Contains(w))
                        {
                            _productWeathers.Add(w);
                        }
                    }
                }
                return _productWeathers.ToArray();
            }
        }

        public string[] ProductVehicles
        {
            get
            {
                if (ObjectUtil.IsNull(_productVehicles))
                {
                    _productVehicles = new List<string>();
                    // Merges the VEHICLE_TYPE values of all templates without duplicates, in the
                    // order they are first met.
                    foreach (ExerciseTemplate template in _exerciseTemplates.Values)
                    {
                        string[] vv = template.Parameters.ToList().Find(x => x.key.Equals("VEHICLE_TYPE")).values;

                        foreach (string v in vv)
                        {
                            if (!_productVehicles.Contains(v))
                            {
                                _productVehicles.Add(v);
                            }
                        }
                    }
                }

                return _productVehicles.ToArray();
            }
        }

        public string[] ProductScenes
        {
            get
            {
                if (ObjectUtil.IsNull(_productScenes))
                {
                    _productScenes = new List<string>();
                    foreach (ExerciseTemplate template in _exerciseTemplates.Values)
                    {
                        // Same merge as ProductVehicles, over each template's SCENARIO values.
                        string[] ss = template.Parameters.ToList().Find(x => x.key.Equals("SCENARIO")).values;

                        foreach (string s in ss)
                        {
                            if (!_productScenes.Contains(s))
                            {
                                _productScenes.Add(s);
                            }
                        }
                    }
                }
                return _productScenes.ToArray();
            }
        }

        public string[] ProductExercises
        {
            get
            {
                if (ObjectUtil.IsNull(_productExercises)) {
                   // Clones the product's array so the cached list does not share storage with the
                   // product model; each call still returns a new array.
                   var tt = _ProductModel.AvailableExercises.Clone() as string[];
                   _productExercises = tt.ToList();
                }
                return _productExercises.ToArray();
            }
        }


        #endregion

        #region File access

        private void LoadConfigFile(string configFilePath, out Dictionary<string, Param> to)
        {
            // Both the default layer and the SimFleet layer are read through this, with the
            // "Configuration" root element.
            to = ParamUtils.LoadParamFile(configFilePath, ROOT_XML_TAG);
        }

        private void SaveConfigFile(string configFilePath)
        {
            // Writes only the default layer, under the same root that LoadConfigFile reads;
            // overrides, SimFleet values and PlayerPrefs are not included. FileMode.Create
            // replaces any existing file.
            FileStream fileStream = new FileStream(configFilePath, FileMode.Create);
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Param[]), new XmlRootAttribute { ElementName = ROOT_XML_TAG });
            xmlSerializer.Serialize(fileStream, _defaultValuesOfKeys.Select(obj => obj.Value).ToArray());
            fileStream.Flush();
            fileStream.Close();
        }

        #endregion
        #endregion
    }
}
