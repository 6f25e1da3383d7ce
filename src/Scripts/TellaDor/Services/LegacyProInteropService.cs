/*
 * Runs the simulator's login, initial login, exercise info, session begin/end and logout exchanges
 * as XML requests sent through a COM SOAP object with a completion callback. When webservices are
 * disabled in configuration, each reply is instead parsed from an XML file and handled at once.
 * Handlers parse the reply and store values such as SessionID, ExerciseID, TMFilePath and
 * ExerciseCalification in the context, where later requests read them. Each outcome is raised
 * through OnInteropResult. A real send marks an operation in progress, and Tick reports a timeout
 * if no handler clears it in time.
 */
using UnityEngine;
using Zenject;
using TellaDor.Log;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Services.Statistics;
using TellaDor.Services.Interop;
using System;
using TellaDor.Toolbox;

namespace TellaDor.Services
{
    /// <summary>
    /// The progress, timeout, timestamp and type fields track one operation at a time. Starting a
    /// second real send before the first answers overwrites the first one's timestamp and type, so
    /// a timeout is then measured and reported for the newer call only.
    /// </summary>
    public class LegacyProInteropService : IInteropService, ITickable
    {
        private const string SERVICE_NAME = "TellaDor.Services.LegacyProInteropService";

        /// <summary>
        /// Holds the full type name. It is used as the tag for the end-of-exercise log line, while
        /// the login and logout paths tag their logs with ServiceName instead.
        /// </summary>
        private readonly string logTag = typeof(LegacyProInteropService).ToString();

        /// <summary>
        /// Static, so one logger is shared by every instance. It is fetched from
        /// LogManager.Instance when the type is first initialized.
        /// </summary>
        private static IExtendedLogger logger = LogManager.Instance.GetLogger();

        /// <summary>
        /// Filled by Zenject field injection. These fields are only guaranteed to be set when the
        /// [Inject] method OnDependenciesResolved runs, so no request should be made before
        /// injection completes.
        /// </summary>
        [Inject] private IConfiguration _configuration;
        [Inject] private IContextService _context;
        [Inject] private ErrorResolver _errorResolver;

        /// <summary>
        /// Every outcome (success, reply error, parse error and timeout) reaches listeners only
        /// through this event, via SendNotification.
        /// </summary>
        public event InteropOperationResult OnInteropResult;

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public IConnectionManager ConnectionManager { get { return null; } }



        /// <summary>
        /// Set by RegisterExecution on a real send and cleared by the response handlers or by Tick
        /// on timeout. Tick only checks for a timeout while this is true.
        /// </summary>
        private bool isOperationInProgress;
        /// <summary>
        /// Set by Tick when the time limit passes and reset by the next RegisterExecution. The
        /// login, initial login and logout handlers check it and drop a reply that arrives after
        /// the timeout was already reported. The exercise-info and session handlers do not check
        /// it.
        /// </summary>
        private bool isOperationTimeout;
        /// <summary>
        /// Read once from configuration in OnDependenciesResolved. When true, no COM call is made
        /// and the Tick timeout never arms, because RegisterExecution is skipped.
        /// </summary>
        private bool fakeExecution;

        /// <summary>
        /// Value of UnityEngine.Time.time at the last real send, in seconds since startup. Tick
        /// subtracts it from the current time.
        /// </summary>
        private float lastOperationTimeStamp;
        /// <summary>
        /// The limit in seconds, read from configuration. Tick fires only when the elapsed time is
        /// strictly greater than this value.
        /// </summary>
        private float operationsTimeOut;

        /// <summary>
        /// Kept so that Tick can report which kind of operation timed out. Its integer value
        /// becomes the error number.
        /// </summary>
        private INTEROP_EXECUTION_TYPE lastOperationType;

        /// <summary>
        /// Sends the request for the details of the exercise named by the context variable
        /// "ExerciseID", which a scheduled login stores. The reply sets "TMFilePath" in the context
        /// and raises an ExerciseInfoInteropResult.
        /// </summary>
        public void ExerciseInfoRequest()
        {
            ExerciseInfoRequest requestMessage = new ExerciseInfoRequest();

            requestMessage.ExerciseID = _context.GetVariableValue<string>("ExerciseID"); 

            string request = XMLUtils.ConvertToString(requestMessage);

            // In the file-based path, any exception (missing file, bad XML, non-numeric code) is
            // only logged. No result is raised, so listeners waiting for this reply get nothing.
            if(!fakeExecution)
            {

                // Registered under the SESSION_BEGIN type, so a timeout of this request is
                // reported with that type's number.
                RegisterExecution(INTEROP_EXECUTION_TYPE.SESSION_BEGIN);

                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                // The reply is delivered to SocratesExerciseInfoResponse through the
                // SocratesRequestCompleted delegate. That handler is the one that clears
                // isOperationInProgress.
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(SocratesExerciseInfoResponse));
                
                logger.Log(request);
            }
            else
            {
                try
                {
                    // Reads ExerciseInfoResponse.xml from the fakes path and takes the same steps
                    // as the live handler: store TMFilePath, then build and raise the result.
                    ExerciseInfoResponse responseMessage = XMLUtils.ParseMessageFromFile<ExerciseInfoResponse>(FileNamesPaths.GetFakesPath() + "/ExerciseInfoResponse.xml");
                    _context.SetVariableValue<string>("TMFilePath", responseMessage.TMFilePath); 
                    BuildAndSentExerciseInfoResult(responseMessage);
                }
                catch (Exception e)
                {
                    logger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Turns a parsed reply into a result whose error fields follow the return code. The reply
        /// is attached as PayLoad so listeners can read its other fields.
        /// </summary>
        private void BuildAndSentExerciseInfoResult(ExerciseInfoResponse responseMessage)
        {
            IInterOpResult exerciseInfoInteropResult = new ExerciseInfoInteropResult(Int32.Parse(responseMessage.ReturnCode), responseMessage.ReturnMessage);

            exerciseInfoInteropResult.ErrorCode = int.Parse(responseMessage.ReturnCode);
            // A non-zero code is classed under the webservice error group and zero leaves both
            // fields at 0. For example, ReturnCode "3" gives ErrorCode 3 in group
            // INVOKE_WEBSERVICE, and "0" gives 0 and 0. A non-numeric code makes Int32.Parse throw
            // a FormatException to the caller.
            exerciseInfoInteropResult.ErrorGroup = exerciseInfoInteropResult.ErrorCode != 0 ? (int)ERROR_GROUP.INVOKE_WEBSERVICE : 0;

            exerciseInfoInteropResult.PayLoad = responseMessage;

            SendNotification(exerciseInfoInteropResult);
        }


        /// <summary>
        /// Callback for the live exercise-info request. Failures in parsing the XML or the return
        /// code are caught and turned into an error result, so listeners always get one
        /// notification.
        /// </summary>
        private void SocratesExerciseInfoResponse(string response)
        {
            logger.Log("DLL Exercise Info Response. Message -->  " + response);

            try
            {
                ExerciseInfoResponse responseMessage = XMLUtils.ParseMessage<ExerciseInfoResponse>(response);
                logger.Log(responseMessage);

                // Stored before the result is raised, so a listener reacting to the result can
                // already read TMFilePath from the context.
                _context.SetVariableValue<string>("TMFilePath", responseMessage.TMFilePath ); 
                BuildAndSentExerciseInfoResult(responseMessage);
            }
            catch (Exception e)
            {
                // An InvalidOperationException is classed as an XML document error. Anything else,
                // such as a FormatException from a non-numeric ReturnCode thrown inside
                // BuildAndSentExerciseInfoResult, stays a general processing error.
                int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                int errorNumber = (int)ERROR_CODES.GENERAL_PROCESSING_ERROR;

                if (e is System.InvalidOperationException)
                {
                    errorNumber = (int)ERROR_CODES.XML_DOCUMENT_ERROR;
                }

                // The message is the exception type name followed by its text. The third argument
                // is true on these error paths, as it is for every built result the code marks as
                // an exception case.
                IInterOpResult exerciseInfoInteropResult = new ExerciseInfoInteropResult(errorNumber, e.GetType().ToString() + " " + e.Message, true);
                exerciseInfoInteropResult.ErrorCode = errorNumber;
                exerciseInfoInteropResult.ErrorGroup = errorGroup;

                SendNotification(exerciseInfoInteropResult);
            }

            // Cleared after both the success and the error path, so Tick stops timing this
            // request. This handler does not look at isOperationTimeout, so a late reply is still
            // processed after a timeout was reported.
            isOperationInProgress = false;
        }

        /// <summary>
        /// Starts a session on the server for the current student and instructor. The request
        /// carries the "ExerciseID" and "SessionID" from the context, and the reply's SessionID
        /// then replaces the context value for EndExercise to use.
        /// </summary>
        public void BeginExercise()
        {
            SessionBeginRequestMessage requestMessage = new SessionBeginRequestMessage();

            requestMessage.SimulatorInfo = _context.CurrentSimulatorInfo;

            requestMessage.StudentID = _context.CurrentStudent.ID;
            requestMessage.InstructorID = _context.CurrentInstructor.ID;
            requestMessage.StudentFingerprint = _context.CurrentStudent.FingerprintTextFIR;
            requestMessage.InstructorFingerprint = _context.CurrentInstructor.FingerprintTextFIR;
            requestMessage.StudentCPF = _context.CurrentStudent.CPF;
            requestMessage.InstructorCPF = _context.CurrentInstructor.CPF;
            requestMessage.ExerciseID = _context.GetVariableValue<string>("ExerciseID"); 
            requestMessage.SessionID = _context.GetVariableValue<string>("SessionID"); 
            // Wraps the exercise parameters as they are held in the context.
            requestMessage.ExerciseConfig = new ExerciseConfig(_context.OriginalExerciseParameteres);
            
            string request = XMLUtils.ConvertToString(requestMessage);
            // As in the other requests, a real send registers the operation and hands the reply to
            // a callback, while the file path answers synchronously from SessionBeginResponse.xml.
            if(!fakeExecution)
            {

                RegisterExecution(INTEROP_EXECUTION_TYPE.SESSION_BEGIN);

                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(SocratesBeginSessionResponse));

                logger.Log(request);
            }
            else
            {
                try
                {

                    // The file-based branch stores SessionID and raises a result without setting
                    // ErrorCode or ErrorGroup, even when the code is non-zero. Exceptions here are
                    // only logged.
                    SessionBeginResponseMessage responseMessage = XMLUtils.ParseMessageFromFile<SessionBeginResponseMessage>(FileNamesPaths.GetFakesPath() + "/SessionBeginResponse.xml");
                    _context.SetVariableValue<string>("SessionID", responseMessage.SessionID); 
                    SendNotification(new BeginExerciseInteropResult(Int32.Parse(responseMessage.ReturnCode), responseMessage.ReturnMessage));
                }
                catch (Exception e)
                {
                    logger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Closes the session and uploads the results. SessionID, status and begin time come from
        /// context variables, and the reply stores "ExerciseCalification" in the context. A null
        /// exerciseResults sends the request with no ExerciseResults block.
        /// </summary>
        public void EndExercise(IExerciseResult exerciseResults)
        {

            SessionEndRequestMessage requestMessage = new SessionEndRequestMessage();

            requestMessage.SimulatorInfo = _context.CurrentSimulatorInfo;

            requestMessage.StudentID = _context.CurrentStudent.ID;
            requestMessage.InstructorID = _context.CurrentInstructor.ID;
            requestMessage.StudentFingerprint = _context.CurrentStudent.FingerprintTextFIR;
            requestMessage.InstructorFingerprint = _context.CurrentInstructor.FingerprintTextFIR;
            requestMessage.StudentCPF = _context.CurrentStudent.CPF;
            requestMessage.InstructorCPF = _context.CurrentInstructor.CPF;
            requestMessage.SessionID = _context.GetVariableValue<string>("SessionID"); 
            requestMessage.Status = _context.GetVariableValue<string>("Session_Status"); 
            requestMessage.BeginTime = _context.GetVariableValue<string>("SessionBeginTime"); 
            // End time is the local clock in a fixed "yyyy-MM-dd HH:mm:ss" form, 24-hour and with
            // no time zone.
            requestMessage.EndTime = string.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);

            if(ObjectUtil.IsNotNull(exerciseResults))
            {
                // Each field is filled only if its statistic header is in the dictionary and is
                // otherwise null. This way an exercise that never recorded a statistic, such as a
                // gear it never used, serializes with those entries empty instead of failing on a
                // missing key.
                requestMessage.ExerciseResults = new ExerciseResults
                {
                    DistanceTraveled = exerciseResults.Statistics.ContainsKey(StatisticId.DistanceTraveled.Header) ? exerciseResults.Statistics[StatisticId.DistanceTraveled.Header] : null,
                    DrivingTime = exerciseResults.Statistics.ContainsKey(StatisticId.DrivingTime.Header) ? exerciseResults.Statistics[StatisticId.DrivingTime.Header] : null,
                    Speed =  exerciseResults.Statistics.ContainsKey(StatisticId.AverageSpeed.Header) ? exerciseResults.Statistics[StatisticId.AverageSpeed.Header] : null,
                    Emissions = exerciseResults.Statistics.ContainsKey(StatisticId.AccumulateEmissions.Header) ? exerciseResults.Statistics[StatisticId.AccumulateEmissions.Header] : null,
                    Fuel = exerciseResults.Statistics.ContainsKey(StatisticId.AverageFuelConsumption.Header) ? exerciseResults.Statistics[StatisticId.AverageFuelConsumption.Header] : null,
                    Range = exerciseResults.Statistics.ContainsKey(StatisticId.Range.Header) ? exerciseResults.Statistics[StatisticId.Range.Header] : null,
                    Gears = exerciseResults.Statistics.ContainsKey(StatisticId.GearNumberOfChanges.Header) ? exerciseResults.Statistics[StatisticId.GearNumberOfChanges.Header] : null,
                    Clutches = exerciseResults.Statistics.ContainsKey(StatisticId.Clutches.Header) ? exerciseResults.Statistics[StatisticId.Clutches.Header] : null,
                    GasTime = exerciseResults.Statistics.ContainsKey(StatisticId.GasTime.Header) ? exerciseResults.Statistics[StatisticId.GasTime.Header] : null,
                    ClutchTime = exerciseResults.Statistics.ContainsKey(StatisticId.ClutchTime.Header) ? exerciseResults.Statistics[StatisticId.ClutchTime.Header] : null,
                    BrakeTime = exerciseResults.Statistics.ContainsKey(StatisticId.BrakeTime.Header) ? exerciseResults.Statistics[StatisticId.BrakeTime.Header] : null,
                    HandbrakeTime = exerciseResults.Statistics.ContainsKey(StatisticId.HandBrakeTime.Header) ? exerciseResults.Statistics[StatisticId.HandBrakeTime.Header] : null,
                    InchingPedalTime = exerciseResults.Statistics.ContainsKey(StatisticId.InchingPedalTime.Header) ? exerciseResults.Statistics[StatisticId.InchingPedalTime.Header] : null,
                    DeadmanPedalTime = exerciseResults.Statistics.ContainsKey(StatisticId.DeadManPedalTime.Header) ? exerciseResults.Statistics[StatisticId.DeadManPedalTime.Header] : null,
                    WrongGearShifts = exerciseResults.Statistics.ContainsKey(StatisticId.WrongGearShifts.Header) ? exerciseResults.Statistics[StatisticId.WrongGearShifts.Header] : null,
                    GearTimeB2 = exerciseResults.Statistics.ContainsKey(StatisticId.GearBack2Time.Header) ? exerciseResults.Statistics[StatisticId.GearBack2Time.Header] : null,
                    GearTimeB1 = exerciseResults.Statistics.ContainsKey(StatisticId.GearBack1Time.Header) ? exerciseResults.Statistics[StatisticId.GearBack1Time.Header] : null,
                    GearTime0 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear0Time.Header) ? exerciseResults.Statistics[StatisticId.Gear0Time.Header] : null,
                    GearTime1 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear1Time.Header) ? exerciseResults.Statistics[StatisticId.Gear1Time.Header] : null,
                    GearTime2 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear2Time.Header) ? exerciseResults.Statistics[StatisticId.Gear2Time.Header] : null,
                    GearTime3 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear3Time.Header) ? exerciseResults.Statistics[StatisticId.Gear3Time.Header] : null,
                    GearTime4 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear4Time.Header) ? exerciseResults.Statistics[StatisticId.Gear4Time.Header] : null,
                    GearTime5 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear5Time.Header) ? exerciseResults.Statistics[StatisticId.Gear5Time.Header] : null,
                    GearTime6 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear6Time.Header) ? exerciseResults.Statistics[StatisticId.Gear6Time.Header] : null,
                    GearTime7 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear7Time.Header) ? exerciseResults.Statistics[StatisticId.Gear7Time.Header] : null,
                    GearTime8 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear8Time.Header) ? exerciseResults.Statistics[StatisticId.Gear8Time.Header] : null,
                    GearTime9 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear9Time.Header) ? exerciseResults.Statistics[StatisticId.Gear9Time.Header] : null,
                    GearTime10 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear10Time.Header) ? exerciseResults.Statistics[StatisticId.Gear10Time.Header] : null,
                    GearTime11 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear11Time.Header) ? exerciseResults.Statistics[StatisticId.Gear11Time.Header] : null,
                    GearTime12 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear12Time.Header) ? exerciseResults.Statistics[StatisticId.Gear12Time.Header] : null,
                    GearTime13 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear13Time.Header) ? exerciseResults.Statistics[StatisticId.Gear13Time.Header] : null,
                    GearTime14 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear14Time.Header) ? exerciseResults.Statistics[StatisticId.Gear14Time.Header] : null,
                    GearTime15 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear15Time.Header) ? exerciseResults.Statistics[StatisticId.Gear15Time.Header] : null,
                    GearTime16 = exerciseResults.Statistics.ContainsKey(StatisticId.Gear16Time.Header) ? exerciseResults.Statistics[StatisticId.Gear16Time.Header] : null,
                    FuelRate = exerciseResults.Statistics.ContainsKey(StatisticId.FuelRate.Header) ? exerciseResults.Statistics[StatisticId.FuelRate.Header] : null,
                    AccumulatedConsumption = exerciseResults.Statistics.ContainsKey(StatisticId.AccumulatedConsumption.Header) ? exerciseResults.Statistics[StatisticId.AccumulatedConsumption.Header] : null,
                    SnowVol = exerciseResults.Statistics.ContainsKey(StatisticId.SnowVol.Header) ? exerciseResults.Statistics[StatisticId.SnowVol.Header] : null,
                    MaxPitching = exerciseResults.Statistics.ContainsKey(StatisticId.MaxPitching.Header) ? exerciseResults.Statistics[StatisticId.MaxPitching.Header] : null,
                    MaxRolling = exerciseResults.Statistics.ContainsKey(StatisticId.MaxRolling.Header) ? exerciseResults.Statistics[StatisticId.MaxRolling.Header] : null,
                    SandGro = exerciseResults.Statistics.ContainsKey(StatisticId.SandUnloadedInGround.Header) ? exerciseResults.Statistics[StatisticId.SandUnloadedInGround.Header] : null,
                    SandDum = exerciseResults.Statistics.ContainsKey(StatisticId.SandUnloadedInDumper.Header) ? exerciseResults.Statistics[StatisticId.SandUnloadedInDumper.Header] : null,
                    RockGro = exerciseResults.Statistics.ContainsKey(StatisticId.RockUnloadedInGround.Header) ? exerciseResults.Statistics[StatisticId.RockUnloadedInGround.Header] : null,
                    RockDum = exerciseResults.Statistics.ContainsKey(StatisticId.RockUnloadedInDumper.Header) ? exerciseResults.Statistics[StatisticId.RockUnloadedInDumper.Header] : null,
                    MatCru = exerciseResults.Statistics.ContainsKey(StatisticId.MaterialUnloadedInCrusher.Header) ? exerciseResults.Statistics[StatisticId.MaterialUnloadedInCrusher.Header] : null,
                    CargosMoved = exerciseResults.Statistics.ContainsKey(StatisticId.CargosMoved.Header) ? exerciseResults.Statistics[StatisticId.CargosMoved.Header] : null,
                    LiftDisplacement = exerciseResults.Statistics.ContainsKey(StatisticId.LiftTotalDisplacement.Header) ? exerciseResults.Statistics[StatisticId.LiftTotalDisplacement.Header] : null,
                    WheelEulerAngle = exerciseResults.Statistics.ContainsKey(StatisticId.DirectiveWheelEuler.Header) ? exerciseResults.Statistics[StatisticId.DirectiveWheelEuler.Header] : null,
                };
                // Events, infractions and goals are assigned as given, not looked up by header
                // like the statistics.
                requestMessage.ExerciseResults.events = exerciseResults.Events;
                requestMessage.ExerciseResults.infractions = exerciseResults.Infractions;
                requestMessage.ExerciseResults.goals = exerciseResults.Goals;
            }

            logger.Log(logTag, "InteropService End Exercise Request. Message --> " + requestMessage.ToString());

            // These four history-log types are handed to the converter with the message, so it is
            // told about the concrete types that can appear in the event lists.
            System.Type[] eventTypes = { typeof(DrivingErrorHistoryLog), typeof(EventHistoryLog), typeof(BreakdownHistoryLog), typeof(EnvironmentHistoryLog) };
            string request = XMLUtils.ConvertToString(requestMessage, eventTypes);
            if(!fakeExecution)
            {

                RegisterExecution(INTEROP_EXECUTION_TYPE.SESSION_END);

                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(SocratesEndSessionResponse));

                logger.Log(request);
            }
            else
            {
                try
                {
                    // The file-based branch takes the same steps as SocratesEndSessionResponse:
                    // store the grade in the context, then build and raise the EndResult.
                    SessionEndResponseMessage responseMessage = XMLUtils.ParseMessageFromFile<SessionEndResponseMessage>(FileNamesPaths.GetFakesPath() + "/SessionEndResponse.xml");
                    _context.SetVariableValue<string>("ExerciseCalification", responseMessage.ExerciseCalification); 
                    BuildAndSentEndSessionResponse(responseMessage);
                }
                catch (Exception e)
                {
                    logger.LogException(e);
                }
            }
        }

        /// <summary>
        /// Callback for session begin. It has no try/catch, so an unparsable reply or non-numeric
        /// ReturnCode throws out of the callback before isOperationInProgress is cleared. Tick
        /// would then later report a timeout.
        /// </summary>
        private void SocratesBeginSessionResponse(string response)
        {
            logger.Log("DLL Begin Exercise Response. Message -->  " + response);

            SessionBeginResponseMessage responseMessage = XMLUtils.ParseMessage<SessionBeginResponseMessage>(response);
            logger.Log(responseMessage);

            // Stored even when the reply reports an error, so the context takes whatever SessionID
            // the reply carries.
            _context.SetVariableValue<string>("SessionID", responseMessage.SessionID); 

            IInterOpResult interOpResult = new BeginExerciseInteropResult(Int32.Parse(responseMessage.ReturnCode), responseMessage.ReturnMessage);

            // This compares the raw string, not the parsed number. A code such as "00" would take
            // this branch and set ErrorCode 0 with the webservice group.
            if(responseMessage.ReturnCode != "0")
            {
                interOpResult.ErrorCode = Int32.Parse(responseMessage.ReturnCode);
                interOpResult.ErrorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
            }

            SendNotification(interOpResult);

            isOperationInProgress = false;
        }

        /// <summary>
        /// Shared by the live and file-based session-end paths. It works the same way as the other
        /// BuildAndSent methods: code 0 means no error group, non-zero means INVOKE_WEBSERVICE, and
        /// the reply is attached as PayLoad.
        /// </summary>
        private void BuildAndSentEndSessionResponse(SessionEndResponseMessage sessionEndMessage)
        {
            IInterOpResult interOpResult = new EndResult(Int32.Parse(sessionEndMessage.ReturnCode), sessionEndMessage.ReturnMessage);

            interOpResult.ErrorCode = int.Parse(sessionEndMessage.ReturnCode);
            interOpResult.ErrorGroup = interOpResult.ErrorCode != 0 ? (int)ERROR_GROUP.INVOKE_WEBSERVICE : 0;

            interOpResult.PayLoad = sessionEndMessage;

            SendNotification(interOpResult);
        }

        private void SocratesEndSessionResponse(string response)
        {
            logger.Log("DLL End Exercise Response. Message --> " + response);

            SessionEndResponseMessage responseMessage = XMLUtils.ParseMessage<SessionEndResponseMessage>(response);
            logger.Log(responseMessage);

            // Set before the result is raised, so listeners can read the grade from the context
            // when notified.
            _context.SetVariableValue<string>("ExerciseCalification", responseMessage.ExerciseCalification); 

            BuildAndSentEndSessionResponse(responseMessage);

            isOperationInProgress = false;
        }

        public void CheckSystem()
        {
        }

        /// <summary>
        /// Sends a login carrying only simulator identity, with no student or instructor data. The
        /// reply goes to HandleInitialLoginResponse and is raised as an InitialLoginInteropResult.
        /// </summary>
        public void InitialLogin()
        {
            LoginRequest loginRequest = new LoginRequest();

            // sm is shared with Login and built only once. Whichever of the two runs first decides
            // its values, and they are not refreshed if the context's simulator info changes
            // later.
            if (sm == null)
            {
                sm = ScriptableObject.CreateInstance<SimulatorInfo>();
                var _serial = _context.CurrentSimulatorInfo.SerialNumber;
                // Empty or null serial, HWID and IP values are replaced with fixed defaults here,
                // unlike Login, which copies them as they are.
                sm.SerialNumber = (string.IsNullOrEmpty(_serial) == true ? "XXXX" : _serial);
                var _HWID = _context.CurrentSimulatorInfo.HWID;
             sm.HWID = (string.IsNullOrEmpty(_HWID) == true ? "YYYY" : _HWID);
                var _IP = _context.CurrentSimulatorInfo.IP;
                sm.IP = (string.IsNullOrEmpty(_IP) == true ? "0.0.0.0" : _IP);
            }

            loginRequest.simInfo = sm;
            string request = XMLUtils.ConvertToString(loginRequest);

            logger.Log(ServiceName, string.Format("Initial Login Request [{0}]", request));

            if (!fakeExecution)
            {
                // Registered under the LOGIN type, the same as Login, so a timeout of either is
                // reported with the same number.
                RegisterExecution(INTEROP_EXECUTION_TYPE.LOGIN);

                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(HandleInitialLoginResponse));

            }
            else
            {
                try
                {
                    LoginResponse responseMessage = XMLUtils.ParseMessageFromFile<LoginResponse>(FileNamesPaths.GetFakesPath() + "/initialLoginResponse.xml");
                    BuildAndSentInitialLoginInteropResult(responseMessage);
                }
                catch (Exception e)
                {
                    // File-based failures are resolved through ErrorResolver into a descriptor.
                    // With a group of 4 and a number of 7, for example, the message would read
                    // "Error [4.7]", a newline, then the descriptor's text. Whether execution must
                    // stop is taken from the descriptor.
                    int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                    int errorNumber = (int)ERROR_CODES.GENERAL_PROCESSING_ERROR;

                    if (e is System.InvalidOperationException)
                    {
                        errorNumber = (int)ERROR_CODES.XML_DOCUMENT_ERROR;
                    }
                    ErrorDescriptor errorDescriptor = _errorResolver.GetErrorDescriptor(errorGroup, errorNumber, e.Message);
                    IInterOpResult interOpResult = new LoginInteropResult(errorNumber, string.Format("Error [{0}.{1}] \n {2}", errorGroup, errorNumber, errorDescriptor.ErrorMessage), errorDescriptor.MustInterrupExecution);
                    interOpResult.ErrorCode = errorNumber;
                    interOpResult.ErrorGroup = errorGroup;

                    SendNotification(interOpResult);
                }

            }
        }

        /// <summary>
        /// Callback for the initial login. A reply that arrives after Tick already reported a
        /// timeout is dropped, but the in-progress flag is still cleared.
        /// </summary>
        private void HandleInitialLoginResponse(string response)
        {

            if (!isOperationTimeout)
            {
                logger.Log(ServiceName, string.Format("Initial Login Response [{0}]", response));
                try
                {
                    LoginResponse responseMessage = XMLUtils.ParseMessage<LoginResponse>(response);
                    logger.Log(responseMessage);
                    BuildAndSentInitialLoginInteropResult(responseMessage);
                  
                }
                catch (Exception e)
                {
                    int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                    int errorNumber = (int)ERROR_CODES.GENERAL_PROCESSING_ERROR;
                    
                    if (e is System.InvalidOperationException)
                    {
                        errorNumber = (int)ERROR_CODES.XML_DOCUMENT_ERROR;
                    }

                    // Unlike the file-based error path, this message holds the raw exception type
                    // and text and is not resolved through ErrorResolver.
                    IInterOpResult interOpResult = new InitialLoginInteropResult(errorNumber, e.GetType().ToString() + " " + e.Message, true);
                    interOpResult.ErrorCode = errorNumber;
                    interOpResult.ErrorGroup = errorGroup;

                    SendNotification(interOpResult);
                }
            }
            isOperationInProgress = false;
        }

        /// <summary>
        /// Used for both live and file-based initial login replies. It classes the code the same
        /// way as the other builders: 0 gives no group, non-zero gives INVOKE_WEBSERVICE.
        /// </summary>
        private void BuildAndSentInitialLoginInteropResult(LoginResponse lr)
        {
            IInterOpResult interOpResult = new InitialLoginInteropResult(Int32.Parse(lr.ReturnCode), lr.ReturnMessage);
            interOpResult.ErrorCode = int.Parse(lr.ReturnCode);
            interOpResult.ErrorGroup = interOpResult.ErrorCode != 0 ? (int)ERROR_GROUP.INVOKE_WEBSERVICE : 0;

            interOpResult.PayLoad = lr;

            SendNotification(interOpResult);
        }

        /// <summary>
        /// Shared by the live logout handler and the file-based Logout path. It classes the code
        /// the same way as the other builders.
        /// </summary>
        private void BuildAndSentLogoutInteropResult(LogoutResponse lr)
        {
            IInterOpResult interOpResult = new LogoutInteropResult(Int32.Parse(lr.ReturnCode), lr.ReturnMessage);

            interOpResult.ErrorCode = int.Parse(lr.ReturnCode);
            interOpResult.ErrorGroup = interOpResult.ErrorCode != 0 ? (int)ERROR_GROUP.INVOKE_WEBSERVICE : 0;

            interOpResult.PayLoad = lr;

            SendNotification(interOpResult);
        }

        /// <summary>
        /// Cached simulator info, created on the first InitialLogin or Login call and reused by
        /// both after that.
        /// </summary>
        SimulatorInfo sm = null;

        /// <summary>
        /// Authenticates the current student and instructor. It sends their fingerprint data as FIR
        /// text, Base64 JPG and Base64 WSQ, along with their CPF. A scheduled exercise in a
        /// successful reply sets "ExerciseID" for ExerciseInfoRequest and BeginExercise.
        /// </summary>
        public void Login()
        {
            LoginRequest loginRequest = new LoginRequest();

            // If InitialLogin already ran, the defaults it substituted are reused here instead of
            // these raw context values.
            if (sm == null)
            {
                sm = ScriptableObject.CreateInstance<SimulatorInfo>();
                sm.SerialNumber = _context.CurrentSimulatorInfo.SerialNumber;
                sm.HWID = _context.CurrentSimulatorInfo.HWID;
                sm.IP = _context.CurrentSimulatorInfo.IP;
            }

            loginRequest.simInfo = sm;

            IStudent student = _context.CurrentStudent;
            IInstructor instructor = _context.CurrentInstructor;

            loginRequest.StudentFingerprint = student.FingerprintTextFIR;
            loginRequest.StudentBIO = student.FingerprintBase64JPG;
            loginRequest.StudentWSQ = student.FingerprintBase64WSQ;
            loginRequest.StudentCPF = student.CPF;
            loginRequest.InstructorFingerprint = instructor.FingerprintTextFIR;
            loginRequest.InstructorBIO = instructor.FingerprintBase64JPG;
            loginRequest.InstructorWSQ = instructor.FingerprintBase64WSQ;
            loginRequest.InstructorCPF = instructor.CPF;

            string request = XMLUtils.ConvertToString(loginRequest);
            logger.Log(ServiceName, string.Format("Login Request [{0}]", request));

            if (!fakeExecution)
            {
                RegisterExecution(INTEROP_EXECUTION_TYPE.LOGIN);

                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(HandleLoginResponse));
            }
            else
            {
                try
                {
                    LoginResponse responseMessage = XMLUtils.ParseMessageFromFile<LoginResponse>(FileNamesPaths.GetFakesPath() + "/loginResponse.xml");
                    BuildAndSentLoginInteropResult(responseMessage);
                }
                catch (Exception e)
                {
                    int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                    int errorNumber = (int)ERROR_CODES.GENERAL_PROCESSING_ERROR;

                    if (e is System.InvalidOperationException)
                    {
                        errorNumber = (int)ERROR_CODES.XML_DOCUMENT_ERROR;
                    }
                    ErrorDescriptor errorDescriptor = _errorResolver.GetErrorDescriptor(errorGroup, errorNumber, e.Message);
                    IInterOpResult interOpResult = new LoginInteropResult(errorNumber, string.Format("Error [{0}.{1}] \n {2}", errorGroup, errorNumber, errorDescriptor.ErrorMessage), errorDescriptor.MustInterrupExecution);
                    interOpResult.ErrorCode = errorNumber;
                    interOpResult.ErrorGroup = errorGroup;

                    SendNotification(interOpResult);
                }
            }
        }

        /// <summary>
        /// Callback for login. A late reply after a timeout is ignored. Parse exceptions are not
        /// caught here, so they leave isOperationInProgress set.
        /// </summary>
        private void HandleLoginResponse(string response)
        {

            if (!isOperationTimeout)
            {      
                logger.Log(ServiceName, string.Format("Login Response [{0}]", response)); 
                LoginResponse responseMessage = XMLUtils.ParseMessage<LoginResponse>(response);
                logger.Log(responseMessage);
                BuildAndSentLoginInteropResult(responseMessage);
            }
            isOperationInProgress = false;
        }

        /// <summary>
        /// Converts a login reply into a LoginInteropResult with a login code: LOGIN_SCHEDULED when
        /// the reply has a scheduled exercise, LOGIN_CONTINUE on success without one, and
        /// LOGIN_ERROR otherwise.
        /// </summary>
        private void BuildAndSentLoginInteropResult(LoginResponse lr)
        {
            LoginInteropResult loginInteropResult = null;
            // A null reply becomes code -99 with an exception flag. This lets the error branch
            // below still produce a notification without reading lr.
            if (lr == null)
            {
                loginInteropResult = new LoginInteropResult(-99, "Error parsing response", true);
            }
            else
            {
                loginInteropResult = new LoginInteropResult(Int32.Parse(lr.ReturnCode), lr.ReturnMessage);  
            }

            loginInteropResult.PayLoad = lr;

            logger.Log(ServiceName, "response.GetReturnCode() == " + (lr != null ? lr.ReturnCode : null));

            // Only this branch reads lr.scheduledExercise. A null lr is expected to reach the else
            // branch through its -99 code.
            if (loginInteropResult.ReturnCode == 0)
            {
                logger.Log(ServiceName, "Login confirmed");
                
                // The nested ExerciseConfig must be present when scheduledExercise is set, because
                // its ExerciseID is read directly.
                if (ObjectUtil.IsNotNull(lr.scheduledExercise))
                {
                    loginInteropResult.loginCodes = LOGIN_CODES.LOGIN_SCHEDULED;
                    _context.SetVariableValue<string>("ExerciseID", lr.scheduledExercise.ExerciseConfig.ExerciseID); 
                }
                else
                {
                    loginInteropResult.loginCodes = LOGIN_CODES.LOGIN_CONTINUE;
                }
            }
            else
            {
                logger.LogError(ServiceName, "Error " + loginInteropResult.ReturnCode + ": " + loginInteropResult.Message);
                
                // When lr is null there is no code to parse, so the result's own ReturnCode is
                // reused as the error code.
                loginInteropResult.ErrorCode = lr != null ? Int32.Parse(lr.ReturnCode) : loginInteropResult.ReturnCode;
                loginInteropResult.ErrorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;

                loginInteropResult.loginCodes = LOGIN_CODES.LOGIN_ERROR;
            }
            SendNotification(loginInteropResult);
        }

        /// <summary>
        /// Sends an empty logout request. The live reply goes to HandleLogoutResponse, and the
        /// file-based reply comes from logoutResponse.xml.
        /// </summary>
        public void Logout()
        {
            LogoutRequest logoutRequest = new LogoutRequest();

            string request = XMLUtils.ConvertToString(logoutRequest);
            logger.Log(ServiceName, string.Format("Logout Request [{0}]", request));
            if (!fakeExecution)
            {
                RegisterExecution(INTEROP_EXECUTION_TYPE.LOGOUT);
                SMKsocratesCOMDLL.socratesSOAP soManager = new SMKsocratesCOMDLL.socratesSOAP();
                soManager.sendSOAPMessage(request, new SMKsocratesCOMDLL.SocratesRequestCompleted(HandleLogoutResponse));
            }
            else
            {
                try
                {
                    LogoutResponse responseMessage = XMLUtils.ParseMessageFromFile<LogoutResponse>(FileNamesPaths.GetFakesPath() + "/logoutResponse.xml");
                    BuildAndSentLogoutInteropResult(responseMessage);
                }
                catch (Exception e)
                {
                    int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                    int errorNumber = (int)ERROR_CODES.GENERAL_PROCESSING_ERROR;

                    if (e is System.InvalidOperationException)
                    {
                        errorNumber = (int)ERROR_CODES.XML_DOCUMENT_ERROR;
                    }
                    ErrorDescriptor errorDescriptor = _errorResolver.GetErrorDescriptor(errorGroup, errorNumber, e.Message);
                    IInterOpResult interOpResult = new LoginInteropResult(errorNumber, string.Format("Error [{0}.{1}] \n {2}", errorGroup, errorNumber, errorDescriptor.ErrorMessage), errorDescriptor.MustInterrupExecution);
                    interOpResult.ErrorCode = errorNumber;
                    interOpResult.ErrorGroup = errorGroup;

                    SendNotification(interOpResult);
                }
            }
        }

        /// <summary>
        /// The received text is only logged. The result always reports ReturnCode "0" with an empty
        /// message, so any reply that arrives before the timeout counts as a successful logout.
        /// </summary>
        private void HandleLogoutResponse(string response)
        {

            if (!isOperationTimeout)
            {
                logger.Log(ServiceName, string.Format("Logout Response [{0}]", response));
                LogoutResponse responseMessage = new LogoutResponse();
                responseMessage.ReturnCode = "0";
                responseMessage.ReturnMessage = string.Empty;
                logger.Log(ServiceName, responseMessage);
                BuildAndSentLogoutInteropResult(responseMessage);
            }

            // Cleared even when the reply was dropped for arriving after a timeout, so a late
            // reply leaves no operation marked as pending.
            isOperationInProgress = false;
        }

        public void SendUserPhoto(IStudent student)
        {
        }

        /// <summary>
        /// Raises OnServiceReady only on the first call. Later calls see IsServiceReady already
        /// true and do nothing, so listeners that subscribe after that call are not notified.
        /// </summary>
        public void GlobalInitialization()
        {
            if (!IsServiceReady)
            {
                IsServiceReady = true;

                if (OnServiceReady != null)
                {
                    OnServiceReady(this);
                }
            }
        }

        public void Register(WS ws)
        {
            //non needed in this service
        }

        public string ServiceName
        {
            get { return SERVICE_NAME; }
        }

        /// <summary>
        /// Becomes true only through GlobalInitialization and is never reset in this class.
        /// </summary>
        public bool IsServiceReady
        {
            get;
            private set;
        }


        /// <summary>
        /// Invokes the listeners synchronously on whichever thread called it, live callbacks
        /// included. Having no subscribers silently discards the result.
        /// </summary>
        private void SendNotification(IInterOpResult result)
        {
            if (OnInteropResult != null)
            {
                OnInteropResult(result);
            }
        }
        /// <summary>
        /// Zenject calls this after field injection, so _configuration is set. The configuration is
        /// read only once, and later changes to these keys have no effect on this instance.
        /// </summary>
        [Inject]
        private void OnDependenciesResolved()
        {
            // Only the exact string "0" switches to file-based replies. Any other value, including
            // a missing or empty one, keeps real COM calls.
            fakeExecution = _configuration.GetStrValue("Configuration_EnableWebservices") == "0";
            operationsTimeOut = _configuration.GetFloatValue("Configuration_WebserviceTimeOut");
        }

        /// <summary>
        /// Arms the Tick timeout for a real send: it marks the operation in progress, clears any
        /// earlier timeout flag and records the start time and kind.
        /// </summary>
        private void RegisterExecution(INTEROP_EXECUTION_TYPE type)
        {
            isOperationInProgress = true;
            isOperationTimeout = false;
            // Time.time is Unity's scaled game time. A changed time scale or a paused game
            // therefore changes how fast the timeout elapses.
            lastOperationTimeStamp = UnityEngine.Time.time;
            lastOperationType = type;
        }

        /// <summary>
        /// Run by Zenject each frame. For example, with a limit of 30 and a send at Time.time 100,
        /// the timeout fires on the first frame after 130. It fires only once, because the
        /// in-progress flag is cleared here.
        /// </summary>
        public void Tick()
        {
            //check that the operation doesnt exceeds the limit time,
            //if so, set operation as not in progress and generate an event for the timeout
            if (isOperationInProgress && Time.time - lastOperationTimeStamp > operationsTimeOut)
            {
                // Setting the timeout flag makes the login, initial login and logout handlers
                // ignore a reply that still arrives later.
                isOperationTimeout = true;
                isOperationInProgress = false;

                int errorGroup = (int)ERROR_GROUP.INVOKE_WEBSERVICE;
                // The kind of the timed-out operation serves as the error number passed to
                // ErrorResolver along with the webservice group.
                int errorNumber = (int)lastOperationType;
                ErrorDescriptor errorDescriptor = _errorResolver.GetErrorDescriptor(errorGroup, errorNumber, "Timeout");

                // The timeout is raised as a LoginInteropResult with LOGIN_ERROR whatever
                // operation timed out. Listeners therefore get the same result type for session
                // and logout timeouts too.
                LoginInteropResult interOpResult = new LoginInteropResult(errorNumber, string.Format("Error [{0}.{1}] \n {2}", errorGroup, errorNumber, errorDescriptor.ErrorMessage), errorDescriptor.MustInterrupExecution);
                interOpResult.ErrorCode = errorNumber;
                interOpResult.ErrorGroup = errorGroup;
                interOpResult.loginCodes = LOGIN_CODES.LOGIN_ERROR;

                SendNotification(interOpResult);
            }
        }

        public void Dispose()
        {
        }
    }
}
