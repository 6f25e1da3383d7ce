/*
 * Holds the exercise being authored in the training manager editor and moves it between memory and
 * disk. Assigning Id picks a free folder under StreamingAssets/TrainingManager, and
 * CreateExerciseFolders makes the subfolders and an empty locution set. CreateExerciseTemplate
 * builds or reuses the ExerciseTemplate that seven section managers share. SaveExerciseTemplate
 * copies the queued resources, writes the ".tm" and ".loc" files and zips the folder.
 * LoadExerciseTemplate does the reverse: it reads a ".tm" and its locutions, registers the texts
 * for localization, localizes the goals and re-initializes the managers. ValidateExercise checks
 * the template and then each manager in a fixed order.
 */
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using TrainingManager;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorGlobalService : ITrainingManagerEditorGlobalService
    {
        #region Model

        private string _title;

        private string _description;

        private string _id;

        /// <summary>
        /// The template shared with every section manager. The Title and Description setters write
        /// into it, so they throw if used before CreateExerciseTemplate or LoadExerciseTemplate.
        /// </summary>
        private ExerciseTemplate _exerciseTemplate;

        /// <summary>
        /// Stays null until the first create or load. CreateExerciseTemplate uses that null state
        /// to decide whether the current template must be reset first.
        /// </summary>
        private ExerciseTemplateDB _templateDB;

        private TrainingManagerMode _mode;

        private bool _currentExerciseLoaded = false;

        private IConfiguration _configuration;

        private IGUIService _guiService;

        private SimulatorModes.ISimulatorModes _simModes;

        /// <summary>
        /// Folder of the current exercise, set by the Id setter or by LoadExerciseTemplate. Every
        /// folder, save, zip and delete path is built from it.
        /// </summary>
        private string _exercisePath = "";

        private DataSources _dataSources;

        /// <summary>
        /// Files queued by CopyResource. StoreResources copies them into the exercise folder on
        /// save and then empties the queue.
        /// </summary>
        private List<TMResource> _resources = new List<TMResource>();

        private ILocalizationService _localization;

        /// <summary>
        /// Key/value parameters of the exercise. It is null after Reset until AddExerciseParam or
        /// LoadExerciseTemplate creates it again.
        /// </summary>
        private List<Param> _configuredParameters;

        /// <summary>
        /// Null until CreateExerciseFolders or LoadExerciseTemplate sets it. The locution methods
        /// below use it without a null check.
        /// </summary>
        private TMExerciseLocutions _exerciseLocutions;

        /// <summary>
        /// The section managers are public and get the same _exerciseTemplate instance through
        /// Init.
        /// </summary>
        public TrainingManagerEditorSpawnPointsManager TMSpawnPointsManager;

        public TrainingManagerEditorAssetsManager TMAssetsManager;

        public TrainingManagerEditorTriggersManager TMTriggersManager;

        public TrainingManagerEditorEntitiesManager TMEntitiesManager;

        public TrainingManagerEditorGoalsManager TMGoalsManager;

        public TrainingManagerEditorUserVehicleScriptsManager TMUserVehicleScriptsManager;

        public TrainingManagerEditorRuntimeScriptsManager TMRuntimeScriptsManager;
        #endregion
        #region Public members

        public event Action OnLoadExerciseTemplateSuccess;

        public string Title
        {
            set
            {
                // The field is what CreateExerciseTemplate copies into a reused template. The
                // template is also updated at once, which needs a template to exist.
                _title = value;
                _exerciseTemplate.Title = value;
            }
        }

        public string Description
        {
            set
            {
                _description = value;
                _exerciseTemplate.Description = value;
            }
        }

        public string Id
        {
            get { return _id; }
            set
            {
                // _id keeps the assigned value, and the template's Id comes from it. The generated
                // folder name only goes into _exercisePath.
                _id = value;

                _exercisePath = SystemExercisePath();
                var productKey = _configuration.ProductModel.ProductKey;
                var country = _configuration.Country;
                var lang = _configuration.Language;

                // The counter starts at the number of subfolders already present, whatever their
                // names. Directory.GetDirectories throws if the base folder is missing, which the
                // constructor prevents.
                int noDir = Directory.GetDirectories(_exercisePath).Length;

                // Example: with 4 subfolders, product key "PK" and machine "HOST", the first try
                // is "PK_HOST_2004". If that folder exists, the loop tries "PK_HOST_2005" and so
                // on until it finds a free name. PadLeft only pads to three digits, so 1000 gives
                // "PK_HOST_21000".
                var id = productKey + "_" + Environment.MachineName + "_2" + (noDir).ToString().PadLeft(3, '0');
                while (Directory.Exists(Path.Combine(_exercisePath, id)))
                    id = productKey + "_" + Environment.MachineName + "_2" + (++noDir).ToString().PadLeft(3, '0');

                _exercisePath = Path.Combine(_exercisePath, id);
            }
        }

        public ExerciseTemplate Exercise { get { return _exerciseTemplate; } }

        public string ExercisePath { get { return _exercisePath; } }

        public TrainingManagerMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        public string ServiceName => GetType().Name;

        public bool IsServiceReady { get; private set; }

        public DataSources DataSources => _dataSources;

        #region Events

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        #endregion
        #endregion

        #region Costructors

        /// <summary>
        /// The TrainingManager base folder is created here, so that the Id setter always has a
        /// folder to list.
        /// </summary>
        public TrainingManagerEditorGlobalService(IConfiguration configuration, IGUIService GUIService, ILocalizationService localization, ISimulatorModes simModes)
        {
            _configuration = configuration;
            _guiService = GUIService;
            _localization = localization;
            _simModes = simModes;

            if (!Directory.Exists(Application.streamingAssetsPath + "/TrainingManager"))
                Directory.CreateDirectory(Application.streamingAssetsPath + "/TrainingManager");

            TMSpawnPointsManager = new TrainingManagerEditorSpawnPointsManager();
            TMAssetsManager = new TrainingManagerEditorAssetsManager();
            TMTriggersManager = new TrainingManagerEditorTriggersManager();
            TMEntitiesManager = new TrainingManagerEditorEntitiesManager();
            TMGoalsManager = new TrainingManagerEditorGoalsManager();
            TMUserVehicleScriptsManager = new TrainingManagerEditorUserVehicleScriptsManager();
            TMRuntimeScriptsManager = new TrainingManagerEditorRuntimeScriptsManager();
        }
        #endregion
        #region Public functions

        /// <summary>
        /// Hides every HUD screen and builds DataSources from the configuration and localization.
        /// In training manager mode it also turns on standalone input on the UI root, if the root
        /// has that component, and disables the GraphicRaycaster of each HUD monitor, so the
        /// monitors no longer take UI clicks.
        /// </summary>
        public void GlobalInitialization()
        {
            //Force HUD OFF.
            _guiService.HideAllScreens();

            _dataSources = new DataSources();
            _dataSources.Initialize(_configuration, _localization);

            if (_simModes.IsTrainingManagerMode())
            {
                PseudoZallavikGUIService tSim = _guiService.GetUIRoot().GetComponent<PseudoZallavikGUIService>();
                if (tSim != null)
                {
                    tSim.EnableStandaloneInput();
                }

                foreach (HUDMonitor monitor in _guiService.GetMonitors)
                {
                    monitor.GetComponent<GraphicRaycaster>().enabled = false;
                }
            }

            IsServiceReady = true;
            if (OnServiceReady != null) OnServiceReady(this);
        }

        /// <summary>
        /// Añade una nueva locución del ejercicio.
        /// En caso de existir sobreescribe su valor
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public TMText AddOrModifyExerciseLocution(string alias, string text)
        {
            // Only the empty string is rejected, and the caller gets null with nothing stored. A
            // null alias passes this check.
            if (alias == string.Empty)
                return null;

            var locution = new TMText();
            locution.Alias = alias;
            locution.Text = text;

            this.SetLocution(locution);
            return locution;
        }

        /// <summary>
        /// Añade una nueva locución del ejercico.
        /// En caso de existir sobreescribe su valor
        /// </summary>
        /// <param name="locution"></param>
        public void AddOrModifyExerciseLocution(TMText locution)
        {
            if (locution.Alias == string.Empty)
                return;

            this.SetLocution(locution);
        }

        /// <summary>
        /// Updates the locution with the same alias if one exists and adds it otherwise. It needs
        /// _exerciseLocutions to be set already.
        /// </summary>
        private void SetLocution(TMText locution)
        {
            if (_exerciseLocutions.GetLocution(locution.Alias).IsNull())
                _exerciseLocutions.AddLocution(locution);
            else
                _exerciseLocutions.ModifyLocution(locution);
        }

        /// <summary>
        /// Obtiene la locución del ejercicio identificada con el alias
        /// </summary>
        /// <param name="alias"></param>
        /// <returns></returns>
        public TMText GetLocution(string alias)
        {
            return _exerciseLocutions.GetLocution(alias);
        }

        public List<TMText> GetLocutions()
        {
            // Returns the locution object's own list, so changes made by the caller affect what is
            // saved.
            return _exerciseLocutions.Locutions;
        }

        /// <summary>
        /// Elimina la locución del ejercicio
        /// </summary>
        /// <param name="alias"></param>
        public void DeleteLocution(string alias)
        {
            _exerciseLocutions.RemoveLocution(alias);
        }

        /// <summary>
        /// Replaces the whole locution set with the file's content. FileMode.Open throws if the
        /// file is missing, and DTD processing and external resolution are off.
        /// </summary>
        private void LoadLocutions(String filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open);
            XmlRootAttribute root = new XmlRootAttribute();
            root.ElementName = "TMExerciseLocutions";
            System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(TMExerciseLocutions), root);
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(fs, settings))
            {
                _exerciseLocutions = (TMExerciseLocutions)x.Deserialize(reader);
            }
            fs.Close();
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Result codes: -1 means there is no template, 1 a missing Id, 2 a missing Title, and 0
        /// that all checks passed. Any other value is the first nonzero code returned by a manager.
        /// The order matters: if the spawn points pass and the triggers return a nonzero code, that
        /// code is returned and the assets are never checked.
        /// </summary>
        public int ValidateExercise()
        {
            if (_exerciseTemplate.IsNull())
                return -1;

            if (string.IsNullOrEmpty(_exerciseTemplate.Id))
                return 1;

            if (string.IsNullOrEmpty(_exerciseTemplate.Title))
                return 2;

            //SpawnPoints Exceptions
            int result = TMSpawnPointsManager.Validate();
            if (result != 0)
                return result;

            //Triggers Exceptions
            result = TMTriggersManager.Validate();
            if (result != 0)
                return result;

            //Assets  Exceptions
            result = TMAssetsManager.Validate();
            if (result != 0)
                return result;

            //Entities Exceptions
            result = TMEntitiesManager.Validate();
            if (result != 0)
                return result;

            //Goals Exceptions
            result = TMGoalsManager.Validate();
            if (result != 0)
                return result;

            //UserVehicle Scripts Exceptions
            result = TMUserVehicleScriptsManager.Validate();
            if (result != 0)
                return result;

            //Runtime Scripts Exceptions
            result = TMRuntimeScriptsManager.Validate();
            if (result != 0)
                return result;

            return 0;
        }

        /// <summary>
        /// Empties the content and evaluation flags of the current template but keeps the same
        /// object, so the managers initialized with it still point at it. It also drops the
        /// configured parameters, and it throws if a list on the template is null.
        /// </summary>
        private void Reset()
        {
            _title = string.Empty;
            _description = string.Empty;
            _exerciseTemplate.ExerciseTime = 0;
            _exerciseTemplate.TrainingManagerExercise.Assets.Clear();
            _exerciseTemplate.TrainingManagerExercise.Entities.Clear();
            _exerciseTemplate.TrainingManagerExercise.EvaluationModeEvaluation = false;
            _exerciseTemplate.TrainingManagerExercise.EvaluationModeObjetives = false;
            _exerciseTemplate.TrainingManagerExercise.EvaluationModePoints = false;
            _exerciseTemplate.TrainingManagerExercise.Goals.Clear();
            _exerciseTemplate.TrainingManagerExercise.Resources.Clear();
            _exerciseTemplate.TrainingManagerExercise.RuntimeScripts.Clear();
            _exerciseTemplate.TrainingManagerExercise.SpawnPoints.Clear();
            _exerciseTemplate.TrainingManagerExercise.TotalLicensePoints = 0;
            _exerciseTemplate.TrainingManagerExercise.Triggers.Clear();
            _exerciseTemplate.TrainingManagerExercise.UserVehicleScripts.Clear();
            if (!_configuredParameters.IsNull())
                _configuredParameters.Clear();
            _configuredParameters = null;
        }

        public void CreateExerciseTemplate()
        {
            // A Reset is only needed when a database already exists, that is after an earlier
            // create or load. The first call skips it, because at that point there is no template
            // to clear.
            if (!_templateDB.IsNull())
                Reset();

            // A new exercise's file holds it alone (the exercise before was kept under its own id, and saved again in this file).
            _templateDB = new ExerciseTemplateDB();

            // The managers are initialized only when a new template object is made. A reused
            // template keeps its managers, since they already hold this instance. It only gets the
            // current _id, _title and _description copied in.
            if (_exerciseTemplate.IsNull())
            {
                _exerciseTemplate = new ExerciseTemplate(_id, _title, _description);

                TMSpawnPointsManager.Init(_exerciseTemplate);
                TMAssetsManager.Init(_exerciseTemplate);
                TMTriggersManager.Init(_exerciseTemplate);
                TMEntitiesManager.Init(_exerciseTemplate);
                TMGoalsManager.Init(_exerciseTemplate);
                TMUserVehicleScriptsManager.Init(_exerciseTemplate);
                TMRuntimeScriptsManager.Init(_exerciseTemplate);
            }
            else
            {
                _exerciseTemplate.Id = _id;
                _exerciseTemplate.Title = _title;
                _exerciseTemplate.Description = _description;
            }
        }

        /// <summary>
        /// Adds the key or updates the first entry with that key. For example,
        /// ("SESSION_TIME","300") followed by ("SESSION_TIME","420") leaves one entry with the
        /// value "420".
        /// </summary>
        public void AddExerciseParam(string paramName, string value)
        {
            if (_configuredParameters.IsNull())
                _configuredParameters = new List<Param>();

            var parameter = _configuredParameters.FirstOrDefault(s => s.key == paramName);
            if (parameter == null)
            {
                parameter = new Param(paramName, value);
                _configuredParameters.Add(parameter);
                return;
            }

            parameter.value = value;
        }

        /// <summary>
        /// Obtiene el valor del parametro paramName configrado para el ejercicio
        /// </summary>
        /// <param name="paramName"></param>
        /// <returns></returns>
        public string GetExerciseParam(string paramName)
        {
            // Returns the empty string both when there are no parameters and when the key is
            // missing, so a stored empty value looks the same as a missing key.
            if (_configuredParameters.IsNull())
                return string.Empty;

            foreach (var param in _configuredParameters)
            {
                if (string.Equals(param.key, paramName))
                    return param.value;
            }

            return string.Empty;
        }

        /// <summary>
        /// Establece el modo de evaluación del ejercicio
        /// </summary>
        /// <param name="objetives"></param>
        /// <param name="points"></param>
        /// <param name="evaluation"></param>
        public void SetTrainingManagerEvaluationMode(bool objetives, bool points, bool evaluation)
        {
            _exerciseTemplate.TrainingManagerExercise.EvaluationModeObjetives = objetives;
            _exerciseTemplate.TrainingManagerExercise.EvaluationModePoints = points;
            _exerciseTemplate.TrainingManagerExercise.EvaluationModeEvaluation = evaluation;
        }

        /// <summary>
        /// Copies the list into an array on the template. A null list throws here.
        /// SaveExerciseTemplate avoids that by calling AddExerciseParam first.
        /// </summary>
        public void ConfigParamsExerciseTemplate(List<Param> parameters)
        {
            _exerciseTemplate.Parameters = parameters.ToArray();
        }

        private void CompressExercise()
        {
            // The zip is written next to the folder, for example
            // ".../TrainingManager/PK_HOST_2004.zip". Any old zip is deleted first, and DotNetZip
            // writes its status messages to Console.Out.
            var zipFilePath = _exercisePath + ".zip";
            if (File.Exists(zipFilePath))
                File.Delete(zipFilePath);

            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile(zipFilePath, Console.Out))
            {
                zip.AddDirectory(_exercisePath);
                zip.Save();
            }
        }

        public void SaveExerciseTemplate()
        {
            // Order matters here. SESSION_TIME is recorded before the parameters are copied, so it
            // reaches the template. The resources are stored before the ".tm" is written, so their
            // entries are in the file. The zip is made last, so it holds both written files.
            AddExerciseParam("SESSION_TIME", _exerciseTemplate.ExerciseTime.ToString());

            StoreResources();
            ConfigParamsExerciseTemplate(_configuredParameters);

            // The goals chosen in DataSources are added to the template just before it goes into
            // the database.
            _exerciseTemplate.TrainingManagerExercise.AddGoals(DataSources.SelectedGoals.ToList());
            _templateDB.AddTemplate(_exerciseTemplate);

            // With folder ".../F", Id "X" and language "es", this writes ".../F/X.tm" and
            // ".../F/locutions/X_es.loc". That is the layout LoadExerciseTemplate and the runtime
            // loader read back.
            var exerciseFilePath = _exercisePath + "/" + _exerciseTemplate.Id + ".tm";
            ExerciseTemplateDB.SaveExerciseTemplateFile(_templateDB, exerciseFilePath);

            var locutionsFilePath = _exercisePath + "/locutions/" + _exerciseTemplate.Id + "_" + _configuration.Language + ".loc";
            TMExerciseLocutions.SaveFile(_exerciseLocutions, locutionsFilePath);

            CompressExercise();
        }

        public void LoadExerciseTemplate(string path)
        {
            // This local variable hides the field of the same name, and it is copied into the
            // field two lines below.
            ExerciseTemplateDB _templateDB = ExerciseTemplateDB.LoadExerciseTemplateFile(path, true);

            // The exercise folder is the path up to its last separator: "a/b/X.tm" gives "a/b". A
            // path with no separator makes LastIndexOfAny return -1, and Substring throws.
            _exercisePath = path.Substring(0, path.LastIndexOfAny(new[] { '\\', '/' }));
            this._templateDB = _templateDB;
            _exerciseTemplate = _templateDB.GetTemplate();
            // The parameters are copied into a list, so AddExerciseParam can edit them without
            // touching the template's array until the next save.
            _configuredParameters = _exerciseTemplate.Parameters.IsNull() ? new List<Param>() : _exerciseTemplate.Parameters.ToList();

            var locutionsFilePath = _exercisePath + "/locutions/" + _exerciseTemplate.Id + "_" + _configuration.Language + ".loc";
            this.LoadLocutions(locutionsFilePath);
            // The loaded texts are registered with the localization service, as the runtime loader
            // does.
            _localization.AddText(_exerciseLocutions.GetLocutionsDictionary());
            // Must run after LoadLocutions, because each goal's text is looked up in the locutions
            // just read.
            this.LocalizeGoals(_exerciseTemplate.TrainingManagerExercise.Goals);

            // The managers are re-initialized with the loaded template, which replaces the
            // template they held before.
            TMSpawnPointsManager.Init(_exerciseTemplate);
            TMAssetsManager.Init(_exerciseTemplate);
            TMTriggersManager.Init(_exerciseTemplate);
            TMEntitiesManager.Init(_exerciseTemplate);
            TMGoalsManager.Init(_exerciseTemplate);
            TMUserVehicleScriptsManager.Init(_exerciseTemplate);
            TMRuntimeScriptsManager.Init(_exerciseTemplate);

            if (this.OnLoadExerciseTemplateSuccess != null)
                this.OnLoadExerciseTemplateSuccess();
        }

        public void LocalizeGoals(List<TMGoal> goals)
        {
            if (goals.IsNull())
                return;

            foreach (var goal in goals)
            {
                // Each goal's Text is replaced by the locution that has the goal's Alias.
                goal.Text = this.GetLocution(goal.Alias).Text;
            }
        }

        /// <summary>
        /// Directory.CreateDirectory also creates missing parent folders and does nothing for
        /// folders that exist. The locution set is then replaced by an empty one, which drops any
        /// locutions loaded earlier.
        /// </summary>
        public void CreateExerciseFolders()
        {
            var path = _exercisePath;
            CreateExerciseFolder(path);

            var imagesPath = _exercisePath + "/images";
            CreateExerciseFolder(imagesPath);

            var videosPath = _exercisePath + "/videos";
            CreateExerciseFolder(videosPath);

            var localsPath = _exercisePath + "/locutions";
            CreateExerciseFolder(localsPath);

            var scriptsPath = _exercisePath + "/scripts";
            CreateExerciseFolder(scriptsPath);

            _exerciseLocutions = new TMExerciseLocutions();
        }

        public void DeleteExerciseFolders()
        {
            // Deletes the exercise folder and everything in it. The zip beside the folder is not
            // removed.
            Directory.Delete(_exercisePath, true);
        }

        private void StoreResources()
        {
            // Type 0 goes to "images/", type 1 to "videos/", and any other type to the exercise
            // folder itself. For example, "C:/pics/a.png" with type 0 is copied, overwriting, to
            // "<folder>/images/a.png", and its stored Path becomes "a.png".
            foreach (var resource in _resources)
            {
                var dest = _exercisePath + "/";
                if (resource.Type == 0)
                {
                    dest += "images/";

                }
                else if (resource.Type == 1)
                {
                    dest += "videos/";
                }
                dest += Path.GetFileName(resource.Path);

                File.Copy(resource.Path, dest, true);
                resource.Path = Path.GetFileName(resource.Path);
                _exerciseTemplate.TrainingManagerExercise.AddResource(resource);

            }
            // Emptying the queue keeps a later save from copying and adding the same resources
            // again.
            _resources.Clear();
        }

        /// <summary>
        /// Only queues the file. Nothing is copied until SaveExerciseTemplate. The Id is the hash
        /// code of a new GUID.
        /// </summary>
        public void CopyResource(string fullPath, ResourceType type, bool startingItem)
        {
            var resource = new TMResource();
            resource.Id = Guid.NewGuid().GetHashCode();
            resource.Path = fullPath;
            resource.Type = (int)type;
            resource.Checksum = "Checksum";
            resource.StartingItem = startingItem;

            _resources.Add(resource);
        }

        private void CreateExerciseFolder(string path)
        {
            Directory.CreateDirectory(path);
        }

        public string[] GetParamValues(string key)
        {
            // Looks up the parameter definitions of the template for the first product exercise in
            // the configuration, and returns that parameter's allowed values. It returns null if
            // the key is not found.
            foreach (var param in _configuration.ExerciseTemplatesDB[_configuration.ProductExercises[0]].Parameters)
            {
                if (param.key == key)
                {
                    return param.values;
                }
            }
            return null;
        }

        public static string SystemExercisePath()
        {
            // The path ends with "/", and the Id setter combines the generated folder name onto
            // it.
            return Application.streamingAssetsPath + "/TrainingManager" + @"/";
        }

        public enum TrainingManagerMode
        {
            CREATE,
            EDIT,
            SIMULATION
        }
        #endregion
    }
}
