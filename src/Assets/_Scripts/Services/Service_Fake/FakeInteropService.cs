using TellaDor.Configuration;
using TellaDor.Log;
using TellaDor.Services.Interop;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Servicio de pruebas que mockea la respuesta de los muñecos del SM
    /// </summary>
    public class FakeInteropService : IInteropService
    {
        /// <summary>
        /// These constants are lookup keys for the override table, not file paths. Only the login
        /// key is non-empty and used in this class.
        /// </summary>
        public const string CONFIG_INITIAL_LOGIN_RESULT_FILE_PATH = "";
        public const string CONFIG_LOGIN_RESULT_FILE_PATH = "FakeLogin";
        public const string CONFIG_LOGOUT_RESULT_FILE_PATH = "";
        public const string CONFIG_BEGIN_CLASS_RESULT_FILE_PATH = "";
        public const string CONFIG_END_CLASS_RESULT_FILE_PATH = "";
        public const string CONFIG_BEGIN_EXERCISE_RESULT_FILE_PATH = "";
        public const string CONFIG_END_EXERCISE_RESULT_FILE_PATH = "";
        public const string CONFIG_SAVE_PICTURE_RESULT_FILE_PATH = "";

        //-----------------------------------------------------------------------
        [InjectOptional]
        private List<Param> _overrideParams;

        /// <summary>
        /// Filled in GlobalInitialization. Calling GetPathForKey before that point dereferences
        /// null.
        /// </summary>
        private Dictionary<string, Param> _overrideValuesOfKeys;

        //-----------------------------------------------------------------------
        #region IZenjectInjectionDependencies
        [Inject]
        private TellaDor.Configuration.IConfiguration _configuration;

        [Inject]
        private IContextService _context;
        #endregion

        private string m_ROOT_XML_INITIAL_LOGIN_TAG;
        public string ROOT_XML_INITIAL_LOGIN_TAG
        {
            get { return m_ROOT_XML_INITIAL_LOGIN_TAG; }
            set { m_ROOT_XML_INITIAL_LOGIN_TAG = value; }
        }

        public string ServiceName
        {
            get { return GetType().ToString(); }
        }

        public bool IsServiceReady
        {
            get
            {
                return _IsServiceReady;
            }
        }

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public event InteropOperationResult OnInteropResult;

        #region IDisposable required
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// This service has no connection manager, so callers must accept null.
        /// </summary>
        public IConnectionManager ConnectionManager
        {
            get
            {
                return null;
            }
        }


        private bool _IsServiceReady = false;

        private TellaDor.Services.Interop.LoginInteropResult _beginSessionResult = null;

        /// <summary>
        /// Obtained when the service is constructed, so LogManager must already be usable at that
        /// time.
        /// </summary>
        private IExtendedLogger logger = LogManager.Instance.GetLogger();
        /// <summary>
        /// A single shared result instance. Every SendNotification hands this same object to
        /// listeners.
        /// </summary>
        private IInterOpResult result = new InterOpResult(0, "Message OK", false);

        #region MonoBehaviourLifeCycleByServiceManager
        /// <summary>
        /// Builds the override table from the injected parameters, then marks the service ready and
        /// raises OnServiceReady synchronously.
        /// </summary>
        public void GlobalInitialization()
        {
            // override Values of keys
            _overrideValuesOfKeys = new Dictionary<string, Param>();
            logger.Log("Overriding parameters from gameobject");
            if (_overrideParams != null)
            {
                foreach (Param eachOne in _overrideParams)
                {
                    logger.Log("Set new value [" + eachOne.key + "] = [" + eachOne.value + "] - [" + eachOne.values + "]");
                    // A later Param with the same key overwrites an earlier one, so the last
                    // duplicate wins.
                    _overrideValuesOfKeys[eachOne.key] = eachOne;
                }
            }

            #region START THE SERVICE WHEN READY

            // Set before the event is raised, so handlers that check IsServiceReady see true.
            _IsServiceReady = true;

            //Having subscribed listeners
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// The constructor argument is not stored. The override list arrives through the optional
        /// field injection instead.
        /// </summary>
        public FakeInteropService(
            [InjectOptional]List<Param> pathParams
        )
        {

        }

        public void CheckSystem()
        {
            SendNotification();
        }

        /// <summary>
        /// Transfers the logon information for the student or instructor to the XML file for access by the simulator control. 
        /// Logs onto functions but should not cause activity on the student screen.
        /// </summary>
        public void Login()
        {
            // The login result is built only on the first call and then cached. Later calls
            // re-raise the same object and leave the current student untouched.
            if (null == _beginSessionResult)
            {
                string ResultFilePath = GetPathForKey(CONFIG_LOGIN_RESULT_FILE_PATH);

                logger.Log("Loading fake file for BeginSession [" + ResultFilePath + "]");

                _beginSessionResult = new LoginInteropResult(0, "result_ok", false);
                _context.CurrentStudent.AgeCode = "35";
                _context.CurrentStudent.ID = "ID-20023112";
                _context.CurrentStudent.Name = "menu_guest";
                _context.CurrentStudent.ZIP = "";

                FreePracticeScreenData freePracticeScreenData = ScriptableObject.CreateInstance<FreePracticeScreenData> ( );
                // Requires at least one entry in ProductExercises. The first one is used as the
                // free-practice exercise template.
                freePracticeScreenData.ExerciseConfiguration = new ExerciseConfiguration( (IExerciseTemplate)_configuration.ExerciseTemplatesDB[ _configuration.ProductExercises[ 0 ] ] );
                _beginSessionResult.PayLoad = freePracticeScreenData;
            }

            // With no subscribers, the result is still cached for the next call.
            if (OnInteropResult != null)
            {
                OnInteropResult(_beginSessionResult);
            }
        }

        /// <summary>
        /// Logout out of functions but should not cause activity on the student screen. Typically this simulates the instructor logging out. 
        /// The Student and Instructor data fields should be cleared after calling this function.
        /// </summary>
        public void Logout()
        {
            SendNotification();
        }
        
        /// <summary>
        /// Transfers the SessionID and exercise information to simulator control. Causes the interior lights to transition and causes the instructor screen to switch into graph view.
        /// </summary>
        public void BeginExercise()
        {
            SendNotification();
        }

        /// <summary>
        /// Transfers the SessionID, KeyStrokeSequence, and Performance to the simulator control. Causes activity on the instructor screen.
        /// </summary>
        /// <param name="exerciseResults"></param>
        public void EndExercise(IExerciseResult exerciseResults)
        {
            SendNotification();
        }

        /// <summary>
        /// No se usa en el C#
        /// </summary>
        /// <param name="student"></param>
        public void SendUserPhoto(IStudent student)
        {
            SendNotification();
        }

        /// <summary>
        /// Transfers the initial screen selection to the C#.
        /// </summary>
        public void InitialLogin()
        {
            SendNotification();
        }

        /// <summary>
        /// Creates a generic message for avoid to wait on the upper layers.
        /// </summary>
        private void SendNotification()
        {
            if (OnInteropResult != null)
            {
                OnInteropResult(result);
            }
        }

        /// <summary>
        /// A key with no override always falls back to the fixed login fake file under
        /// Application.dataPath, whatever the key is.
        /// </summary>
        private string GetPathForKey(string key)
        {
            string Path = string.Empty;

            if(_overrideValuesOfKeys.ContainsKey(key))
            {
                Path = _overrideValuesOfKeys[key].value;
            }
            else
            {
                Path = Application.dataPath + "/configuration/fakes/login.xml";
            }

            return Path;
        }

        public void Register(WS ws)
        {

        }

        public void ExerciseInfoRequest()
        {
            SendNotification();
        }
    }
}
