namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using TellaDor.Common.ScenarioCommon;
    using TellaDor.Configuration;
    using TellaDor.ContextData;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Localization service: the texts of the simulator in the configured language (IConfiguration.Language), by key.
    /// They are read at GlobalInitialization from [LocalizationPath]/[language].xml (by default
    /// configuration/localization/ under the application data); a language with a region ("es_ES", "es-ES") falls
    /// back to the file of its base language ("es.xml").
    /// A localization file is an XML whose elements with a "key" attribute (or "alias", as in the exercise locutions,
    /// TMExerciseLocutions) are texts: the text is the "value" (or "text") attribute, a &lt;value&gt; child or the
    /// element's own text.
    /// The texts of the loaded exercise (AddExerciseLocalizationFile) are kept apart and read with GetFromExercise.
    /// A key without text is returned as it is (the labels show their key) and logged as a warning.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        #region Events

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region Constants

        public const string LOCALIZATION_FOLDER = "/configuration/localization";
        public const string LOCALIZATION_EXTENSION = ".xml";

        #endregion

        #region Private Properties

        private const string LOG_TAG = "Localization Service";

        private static readonly string[] KEY_ATTRIBUTES = { "key", "alias" };
        private static readonly string[] TEXT_ATTRIBUTES = { "value", "text" };

        readonly TellaDor.Log.IExtendedLogger logger = Singleton<TellaDor.Log.LogManager>.Instance.GetLogger();

        [Inject]
        private IConfiguration configuration = null;

        /// <summary>Texts of the language: the file's and the ones added with AddText.</summary>
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>Texts of the loaded exercise.</summary>
        private readonly Dictionary<string, string> exerciseTexts = new Dictionary<string, string>();

        /// <summary>Keys already warned as missing, so that a label refreshed every frame does not flood the log.</summary>
        private readonly HashSet<string> missingKeys = new HashSet<string>();

        private string localizationPath;
        private bool traceAll;

        #endregion

        public string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady { get; private set; }

        /// <summary>
        /// Folder of the localization files ([language].xml), read at GlobalInitialization.
        /// </summary>
        public string LocalizationPath
        {
            get
            {
                if (string.IsNullOrEmpty(localizationPath))
                {
                    localizationPath = Application.dataPath + LOCALIZATION_FOLDER;
                }

                return localizationPath;
            }
            set { localizationPath = value; }
        }

        /// <summary>
        /// The language whose texts are loaded.
        /// </summary>
        public string Language { get; private set; }

        public void GlobalInitialization()
        {
            Language = configuration.Language;
            traceAll = IsTraceAllEnabled();

            string path = FindLanguageFile(Language);
            if (path == null)
            {
                string reason = string.Format("Localization file for language [{0}] not found in {1}", Language, LocalizationPath);
                logger.LogError(LOG_TAG, reason);
                Fail(reason);
                return;
            }

            Dictionary<string, string> fileTexts;
            try
            {
                fileTexts = LoadFile(path);
            }
            catch (Exception e)
            {
                string reason = string.Format("Localization file {0} could not be read: {1}", path, e.Message);
                logger.LogError(LOG_TAG, reason);
                Fail(reason);
                return;
            }

            foreach (var pair in fileTexts)
            {
                texts[pair.Key] = pair.Value;
            }

            missingKeys.Clear();
            logger.Log(LOG_TAG, string.Format("Loaded {0} texts of language [{1}] from {2}", fileTexts.Count, Language, path));
            IsServiceReady = true;

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        #region Texts

        public string Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            string text;
            if (texts.TryGetValue(key, out text))
            {
                Trace(key, text);
                return text;
            }

            WarnMissing(key);
            return key;
        }

        /// <summary>
        /// The text of the loaded exercise, or the language's one when the exercise has none.
        /// </summary>
        public string GetFromExercise(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            string text;
            if (exerciseTexts.TryGetValue(key, out text))
            {
                Trace(key, text);
                return text;
            }

            return Get(key);
        }

        public void AddText(string key, string text)
        {
            if (string.IsNullOrEmpty(key))
            {
                logger.LogWarning(LOG_TAG, "Text without key not added: " + text);
                return;
            }

            texts[key] = text ?? string.Empty;
            missingKeys.Remove(key);
        }

        public void AddText(Dictionary<string, string> textsWithkeys)
        {
            if (textsWithkeys == null)
            {
                return;
            }

            foreach (var pair in textsWithkeys)
            {
                AddText(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Loads the texts of an exercise (a localization file; a relative path is taken from LocalizationPath).
        /// They are added to the exercise's texts already loaded, replacing those of the same key.
        /// </summary>
        public void AddExerciseLocalizationFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                logger.LogWarning(LOG_TAG, "Exercise localization file without path");
                return;
            }

            string fullPath = Path.IsPathRooted(path) ? path : Path.Combine(LocalizationPath, path);
            if (!File.Exists(fullPath))
            {
                logger.LogWarning(LOG_TAG, "Exercise localization file not found: " + fullPath);
                return;
            }

            try
            {
                var fileTexts = LoadFile(fullPath);
                foreach (var pair in fileTexts)
                {
                    exerciseTexts[pair.Key] = pair.Value;
                }

                logger.Log(LOG_TAG, string.Format("Loaded {0} exercise texts from {1}", fileTexts.Count, fullPath));
            }
            catch (Exception e)
            {
                logger.LogError(LOG_TAG, string.Format("Exercise localization file {0} could not be read: {1}", fullPath, e.Message));
            }
        }

        #endregion

        #region Search

        /// <summary>
        /// The texts of the language whose key (KEY) or text (VALUE) matches the expression, ignoring case.
        /// </summary>
        public List<KeyValuePair<string, string>> Search(string expression, SEARCH_TYPE searchType, SEARCH_METHOD searchMethod)
        {
            var found = new List<KeyValuePair<string, string>>();
            if (expression == null)
            {
                return found;
            }

            foreach (var pair in texts)
            {
                string target = searchType == SEARCH_TYPE.KEY ? pair.Key : pair.Value;
                if (Matches(target, expression, searchMethod))
                {
                    found.Add(pair);
                }
            }

            return found;
        }

        private static bool Matches(string target, string expression, SEARCH_METHOD searchMethod)
        {
            if (target == null)
            {
                return false;
            }

            switch (searchMethod)
            {
                case SEARCH_METHOD.STARTS_WITH:
                    return target.StartsWith(expression, StringComparison.OrdinalIgnoreCase);
                case SEARCH_METHOD.ENDS_WITH:
                    return target.EndsWith(expression, StringComparison.OrdinalIgnoreCase);
                case SEARCH_METHOD.EXACT:
                    return string.Equals(target, expression, StringComparison.OrdinalIgnoreCase);
                default:
                    return target.IndexOf(expression, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        #endregion

        #region Files

        /// <summary>
        /// [LocalizationPath]/[language].xml, or the file of the base language ("es" for "es_ES"); null when none exists.
        /// </summary>
        private string FindLanguageFile(string language)
        {
            if (string.IsNullOrEmpty(language))
            {
                return null;
            }

            string path = Path.Combine(LocalizationPath, language + LOCALIZATION_EXTENSION);
            if (File.Exists(path))
            {
                return path;
            }

            int separator = language.IndexOfAny(new[] { '_', '-' });
            if (separator > 0)
            {
                path = Path.Combine(LocalizationPath, language.Substring(0, separator) + LOCALIZATION_EXTENSION);
                if (File.Exists(path))
                {
                    return path;
                }
            }

            return null;
        }

        private Dictionary<string, string> LoadFile(string path)
        {
            var fileTexts = new Dictionary<string, string>();
            var document = new XmlDocument();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (var reader = XmlReader.Create(path, settings))
            {
                document.Load(reader);
            }

            foreach (XmlNode node in document.GetElementsByTagName("*"))
            {
                var element = node as XmlElement;
                string key = FirstAttribute(element, KEY_ATTRIBUTES);
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                if (fileTexts.ContainsKey(key))
                {
                    logger.LogWarning(LOG_TAG, string.Format("Key [{0}] repeated in {1}: the last text is kept", key, path));
                }

                fileTexts[key] = TextOf(element);
            }

            return fileTexts;
        }

        private static string TextOf(XmlElement element)
        {
            foreach (string attribute in TEXT_ATTRIBUTES)
            {
                if (element.HasAttribute(attribute))
                {
                    return element.GetAttribute(attribute);
                }
            }

            XmlElement value = element["value"];
            if (value != null)
            {
                return value.InnerText;
            }

            return element.InnerText;
        }

        private static string FirstAttribute(XmlElement element, string[] names)
        {
            if (element == null)
            {
                return null;
            }

            foreach (string name in names)
            {
                if (element.HasAttribute(name))
                {
                    return element.GetAttribute(name);
                }
            }

            return null;
        }

        #endregion

        #region Log

        /// <summary>
        /// Debug_LocalizationTraceAll (1/true) logs every text given.
        /// </summary>
        private bool IsTraceAllEnabled()
        {
            string value = configuration.GetStrValue(ConfigurationParamKeys.CONFIG_KEY_LOCALIZATION_DEBUG);
            bool enabled;
            return value == "1" || (bool.TryParse(value, out enabled) && enabled);
        }

        private void Trace(string key, string text)
        {
            if (traceAll)
            {
                logger.Log(LOG_TAG, string.Format("[{0}] -> [{1}]", key, text));
            }
        }

        private void WarnMissing(string key)
        {
            if (missingKeys.Add(key) || traceAll)
            {
                logger.LogWarning(LOG_TAG, string.Format("No text for key [{0}] in language [{1}]", key, Language));
            }
        }

        private void Fail(string reason)
        {
            IsServiceReady = false;
            if (OnServiceFailed != null)
            {
                OnServiceFailed(this, ErrorCodes.GROUP_LOCALIZATION, ErrorCodes.CODE_LOCALIZATION_FILE_NOT_FOUND, reason);
            }
        }

        #endregion

        public void Dispose()
        {
            texts.Clear();
            exerciseTexts.Clear();
            missingKeys.Clear();
            IsServiceReady = false;
        }
    }
}
