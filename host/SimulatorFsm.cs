using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.HUD.DataObject;
using TellaDor.PlayMaker.Actions;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The FSM prefabs of the simulator's flow (Unity assets), in their plainest working form: built from the PlayMaker
    /// actions of src, in the order and with the events that their fields imply, and PlayMaker's own actions where the
    /// flow only waits, sends or quits. A screen state shows its screen (ChangeScreenAction) or its popup (ShowPopupAction):
    /// the screen's components and the popup's buttons send the state's events.
    /// </summary>
    public static class SimulatorFsm
    {
        // Events
        public const string Continue = "CONTINUE";
        public const string Error = "ERROR";
        public const string Accept = "ACCEPT";
        public const string Back = "BACK";
        public const string Exit = "EXIT";
        public const string CpfRead = "CPF_READ";
        public const string ExerciseEnd = "EXERCISE_END";
        public const string Update = "UPDATE";

        // States of the simulator FSM
        public const string ValidationError = "ValidationError";
        public const string Mode = "Mode";
        public const string TMMode = "TM" + Mode;
        public const string InitialLogin = "InitialLogin";
        public const string LoginMenu = "LoginMenu";
        public const string LoginError = "LoginError";
        public const string MainMenu = "MainMenu";
        public const string ExerciseError = "ExerciseError";
        public const string ExerciseConfirmation = "ExerciseConfirmation";
        public const string ParseExercise = "ParseExercise";
        public const string Exercise = "Exercise";
        public const string Results = "Results";
        public const string Instructor = "Instructor";
        public const string ReplayMenu = "ReplayMenu";
        public const string Replay = "Replay";

        // Variables
        public const string PopupData = "PopupData";
        public const string SimulatorInfo = "SimulatorInfo";
        public const string Cpf = "CPF";
        public const string HeadTracking = "HeadTracking";

        /// <summary>
        /// The simulator FSM: the licence checks first (on "StartSimulator" and "StartTMSimulator"), then the login, the
        /// exercise's choice and confirmation, its load and run, its end and results, and the logout on exit. One exercise
        /// a start, as the one orchestrator that the FSM's actions hold implies: the results' accept, and a replay's exit, end
        /// the start through the logout's path (the log closed, the site's session batch, the quit).
        /// </summary>
        public static void BuildSimulator(string prefabName)
        {
            var prefab = Resources.CreatePrefab(prefabName);
            var fsm = prefab.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "Simulator";
            var popup = new FsmObject(PopupData);
            var simulatorInfo = new FsmObject(SimulatorInfo);
            var loginResponse = new FsmObject("LoginResponse");
            var screenData = new FsmObject("ScreenData");
            var exerciseResult = new FsmObject("ExerciseResult");
            var isTeachingPlan = new FsmBool("IsTeachingPlan");
            var resultsScreenData = new FsmObject("ResultsScreenData");
            var cpfScreenData = ScriptableObject.CreateInstance<CPFScreenData>();
            cpfScreenData.CpfReadFsmEventName = CpfRead;
            cpfScreenData.CpfStringContainer = Cpf;
            cpfScreenData.IsStudent = true;

            fsm.AddState("Boot");
            AddValidation(fsm, string.Empty, Mode, popup, simulatorInfo);
            AddValidation(fsm, "TM", TMMode, popup, simulatorInfo);
            fsm.AddTransition("Boot", "StartSimulator", "CheckUser");
            fsm.AddTransition("Boot", "StartTMSimulator", "TMCheckUser");
            fsm.AddState(ValidationError, new ShowPopupAction { popupData = popup });

            // A replay, an instructor station or a simulator; on the Training Manager's path a simulator parses the .tm.
            AddMode(fsm, string.Empty, InitialLogin);
            AddMode(fsm, "TM", ParseExercise);
            fsm.AddState(Instructor, Screen("InstructorMenuScreen"));

            fsm.AddState(InitialLogin, new InitialLoginAction
            {
                eventSendToLogin = Event("LOGIN"), eventSendToMainMenu = Event("MAIN_MENU"), eventSendToConfirmation = Event("CONFIRMATION"),
                eventError = Event(Error), eventSendToLogout = Event("LOGOUT"), LoginResponse = loginResponse, storeInteropResultsIn = popup,
            });
            fsm.AddTransition(InitialLogin, "LOGIN", LoginMenu);
            fsm.AddTransition(InitialLogin, "MAIN_MENU", MainMenu);
            fsm.AddTransition(InitialLogin, "CONFIRMATION", ExerciseConfirmation);
            fsm.AddTransition(InitialLogin, Error, LoginError);
            fsm.AddTransition(InitialLogin, "LOGOUT", "Logout");

            // The login screen: its CPF entry stores the CPF through the login FSM, which gets the same event.
            fsm.AddState(LoginMenu, Screen("LoginScreen", cpfScreenData));
            fsm.AddTransition(LoginMenu, CpfRead, "ReadCPF");
            fsm.AddTransition(LoginMenu, "CONFIGURATION", "Configuration");
            fsm.AddTransition(LoginMenu, Update, "LaunchUpdate");
            fsm.AddState("LaunchUpdate", new LaunchUpdateAction());
            fsm.AddState("Configuration", Screen("ConfigurationScreen"));
            fsm.AddTransition("Configuration", Accept, LoginMenu);
            fsm.AddTransition("Configuration", Back, LoginMenu);
            fsm.AddState("ReadCPF", new NextFrameEvent { sendEvent = Event(Continue) });
            fsm.AddTransition("ReadCPF", Continue, "ReadFingerprint");
            AddFingerprint(fsm);
            fsm.AddState("Login", new LoginAction
            {
                SuccessEvent = Event("MAIN_MENU"), LoginErrorEvent = Event(Error), ScheduledEvent = Event("SCHEDULED"),
                LoginResponse = loginResponse, LoginError = popup,
            });
            fsm.AddTransition("Login", "MAIN_MENU", MainMenu);
            fsm.AddTransition("Login", "SCHEDULED", "ExerciseInfo");
            fsm.AddTransition("Login", Error, LoginError);
            fsm.AddState(LoginError, new ShowPopupAction { popupData = popup, acceptEvent = Event(Accept) });
            fsm.AddTransition(LoginError, Accept, LoginMenu);

            // The main menu: the trainee chooses the exercise and its parameters (left in the context), or leaves.
            fsm.AddState(MainMenu, Screen("MainMenuScreen", loginResponse));
            fsm.AddTransition(MainMenu, Accept, ExerciseConfirmation);
            // The Training Manager editor's launch loads the simulator's scene, whose ProductConfigurator starts the FSM again.
            fsm.AddTransition(MainMenu, "StartSimulator", "BeginExercise");
            fsm.AddTransition(MainMenu, Exit, "Logout");

            fsm.AddState("ExerciseInfo", new ExerciseInfoAction
            {
                eventSendToConfirmation = Event("CONFIRMATION"), eventError = Event(Error), eventDownloadTMError = Event(Error),
                ExerciseInfoResponse = new FsmObject("ExerciseInfoResponse"), IsTeachingPlan = isTeachingPlan, storeInteropResultsIn = popup,
            });
            fsm.AddTransition("ExerciseInfo", "CONFIRMATION", "SelectConfirmMenu");
            fsm.AddTransition("ExerciseInfo", Error, ExerciseError);
            fsm.AddState("SelectConfirmMenu", new SelectConfirmMenuAction
            {
                ShowFreePracticeScreen = Event("FREE_PRACTICE"), ShowTeachingPlanScreen = Event("TEACHING_PLAN"), IsTeachingPlan = isTeachingPlan,
            });
            fsm.AddTransition("SelectConfirmMenu", "FREE_PRACTICE", ExerciseConfirmation);
            fsm.AddTransition("SelectConfirmMenu", "TEACHING_PLAN", TeachingPlanFsm.Confirmation);
            fsm.AddState(ExerciseConfirmation,
                new ContextExercisesParamsToScreenData { ScreenDataContainer = screenData }, Screen("ExerciseConfirmationScreen", screenData),
                new SessionConfirmationAction { AcceptEvent = Event(Accept), BackEvent = Event(Back), LoginResponse = loginResponse, LoginError = popup });
            fsm.AddTransition(ExerciseConfirmation, Accept, "BeginExercise");
            fsm.AddTransition(ExerciseConfirmation, Back, MainMenu);
            fsm.AddState(ExerciseError, new ShowPopupAction { popupData = popup, acceptEvent = Event(Accept) });
            fsm.AddTransition(ExerciseError, Accept, MainMenu);

            fsm.AddState("BeginExercise", new BeginExerciseAction { EventContinue = Event(Continue), EventError = Event(Error), StoreInteropResultsIn = popup });
            fsm.AddTransition("BeginExercise", Continue, "StartNetwork");
            fsm.AddTransition("BeginExercise", Error, ExerciseError);
            fsm.AddState(ParseExercise, new ParseExerciseAction { SuccessEvent = Event(Continue), ScreenData = screenData });
            fsm.AddTransition(ParseExercise, Continue, "StartNetwork");
            fsm.AddTransition(ParseExercise, FsmEvent.Finished.Name, Mode);
            fsm.AddState("StartNetwork", new StartNetAction());
            fsm.AddTransition("StartNetwork", FsmEvent.Finished.Name, "LoadExercise");
            fsm.AddState("LoadExercise", Screen("InterludeScreen"), new OrchestratorLoadExerciseAction { StartExerciseEvent = Event("LOADED") });
            fsm.AddTransition("LoadExercise", "LOADED", "StartExercise");
            fsm.AddState("StartExercise", new HeadTrackingAction { EnableHT = new FsmBool(HeadTracking) }, new SetKeyboardModeAction(),
                new EnableCamerasAction { enableCamera = true }, new StartExerciseAction { startExerciseEvent = Event("STARTED") });
            fsm.AddTransition("StartExercise", "STARTED", Exercise);

            // The exercise FSM runs the exercise and tells its end. Its results are consolidated before the scene services
            // finalize (the Training Manager's clears the exercise's goals).
            fsm.AddState(Exercise);
            fsm.AddTransition(Exercise, ExerciseEnd, "ConsolidateResult");
            fsm.AddState("ConsolidateResult", new ConsolidateExerciseResultAction { ResultObject = exerciseResult });
            fsm.AddTransition("ConsolidateResult", FsmEvent.Finished.Name, "FinalizeExercise");
            fsm.AddState("FinalizeExercise", Screen("InterludeScreen"), new OrchestratorFinalizeExerciseAction());
            fsm.AddTransition("FinalizeExercise", FsmEvent.Finished.Name, "EndExercise");
            fsm.AddState("EndExercise", new EndExerciseAction
            {
                EventContinue = Event(Continue), EventError = Event(Error), storeInteropResultsIn = popup, ExerciseResult = exerciseResult,
            });
            fsm.AddTransition("EndExercise", Continue, Results);
            fsm.AddTransition("EndExercise", Error, Results);
            fsm.AddState(Results, new ContextExercisesStatisticsToScreenData { ScreenDataContainer = screenData },
                new ContextScreenInformation { ScreenDataContainer = resultsScreenData, StatisticsScreenData = screenData, EndResults = exerciseResult },
                Screen("ResultsScreen", resultsScreenData));
            fsm.AddTransition(Results, Accept, "Logout");

            // The replay list: the chosen recording is loaded and played until the replay's exit button, which ends the start.
            fsm.AddState(ReplayMenu, Screen("ReplayMenuScreen"));
            fsm.AddTransition(ReplayMenu, Accept, "LoadReplay");
            fsm.AddTransition(ReplayMenu, "LocalReplay", "LoadReplay");
            fsm.AddState("LoadReplay", new OrchestratorLoadExerciseAction { StartExerciseEvent = Event("LOADED") });
            fsm.AddTransition("LoadReplay", "LOADED", "StartReplay");
            // The replay's screen is up as the replay starts: the instructor product's telemetry panel loads on OnGoToSimulation.
            fsm.AddState("StartReplay", Screen("ReplayScreen"), new StartExerciseAction { startExerciseEvent = Event("STARTED") });
            fsm.AddTransition("StartReplay", "STARTED", Replay);
            fsm.AddState(Replay, new WaitForExitButtonAction { ButtonEvent = Event(Exit) });
            fsm.AddTransition(Replay, Exit, "FinalizeReplay");
            fsm.AddState("FinalizeReplay", new OrchestratorFinalizeExerciseAction());
            fsm.AddTransition("FinalizeReplay", FsmEvent.Finished.Name, "CloseLog");

            fsm.AddState("Logout", new LogoutAction { eventContinue = Event(Continue), eventError = Event(Error), storeInteropResultsIn = popup });
            fsm.AddTransition("Logout", Continue, "CloseLog");
            fsm.AddTransition("Logout", Error, "CloseLog");
            fsm.AddState("CloseLog", new CloseLogAction());
            fsm.AddTransition("CloseLog", FsmEvent.Finished.Name, "SessionBatch");
            fsm.AddState("SessionBatch", new SessionBatchAction());
            fsm.AddTransition("SessionBatch", FsmEvent.Finished.Name, "Quit");
            fsm.AddState("Quit", new ApplicationQuit());
            NetworkFsm.Add(fsm);
            TeachingPlanFsm.Add(fsm, loginResponse);
            prefab.AddComponent<FsmInjector>();
            prefab.AddComponent<PIError>();
        }

        /// <summary>The licence checks: the Windows user, the installation (SystemCheck) and SimFleet (CheckSim).</summary>
        private static void AddValidation(Fsm fsm, string prefix, string next, FsmObject popup, FsmObject simulatorInfo)
        {
            fsm.AddState(prefix + "CheckUser", new CheckSMKSimUserAction { InvalidWindowsUserName = Event(Error), ErrorMessage = popup });
            fsm.AddTransition(prefix + "CheckUser", FsmEvent.Finished.Name, prefix + "SystemCheck");
            fsm.AddState(prefix + "SystemCheck", new SystemCheckAction { eventContinue = Event(Continue), eventError = Event(Error), storeInteropResultsIn = popup });
            fsm.AddTransition(prefix + "SystemCheck", Continue, prefix + "CheckSim");
            fsm.AddState(prefix + "CheckSim", new CheckSimAction
            {
                eventContinue = Event(Continue), eventError = Event(Error), storeSimulatorInfo = simulatorInfo, storeInteropResultsIn = popup,
            });
            fsm.AddTransition(prefix + "CheckSim", Continue, next);
            foreach (var state in new[] { "CheckUser", "SystemCheck", "CheckSim" })
            {
                fsm.AddTransition(prefix + state, Error, ValidationError);
            }
        }

        /// <summary>The mode's check after the validation: a replay goes to its list, an instructor's station to its menu.</summary>
        private static void AddMode(Fsm fsm, string prefix, string simulator)
        {
            fsm.AddState(prefix + Mode, new IsReplayAction { IsReplayEvent = Event("REPLAY"), IsNotReplayEvent = Event("NOT_REPLAY") });
            fsm.AddTransition(prefix + Mode, "REPLAY", ReplayMenu);
            fsm.AddTransition(prefix + Mode, "NOT_REPLAY", prefix + "IsPI");
            fsm.AddState(prefix + "IsPI", new IsPIAction { IsPIEvent = Event("PI"), IsNotPiEvent = Event("SIMULATOR") });
            fsm.AddTransition(prefix + "IsPI", "PI", Instructor);
            fsm.AddTransition(prefix + "IsPI", "SIMULATOR", simulator);
            fsm.AddTransition(prefix + "IsPI", FsmEvent.Finished.Name, simulator);
        }

        /// <summary>
        /// The trainee's fingerprint, read on the reader after the CPF and stored in the context, which the LMS's login
        /// sends with the CPF; when no finger is read the login goes with the CPF alone, for the LMS to judge.
        /// </summary>
        private static void AddFingerprint(Fsm fsm)
        {
            var fir = new FsmString("FingerprintFIR");
            var wsq = new FsmString("FingerprintWSQ");
            var jpg = new FsmString("FingerprintJPG");
            fsm.AddState("ReadFingerprint", new ReadFingerprintAction
            {
                EventSuccess = Event("FINGERPRINT_READ"), EventError = Event(Error), FingerprintFIR = fir, Fingerprint64WSQ = wsq, FingerprintBase64JPG = jpg,
            });
            fsm.AddTransition("ReadFingerprint", "FINGERPRINT_READ", "StudentFingerprint");
            fsm.AddTransition("ReadFingerprint", Error, "Login");
            fsm.AddState("StudentFingerprint", new SetContextFingerprintInfo
            {
                IsStudentFingerPrint = true, FingerprintTextFIR = fir, FingerprintBase64WSQ = wsq, FingerprintBase64JPG = jpg,
            });
            fsm.AddTransition("StudentFingerprint", FsmEvent.Finished.Name, "Login");
        }

        /// <summary>
        /// The login FSM: it keeps the CPF that the login screen's CPF entry reads and stores it in the context.
        /// </summary>
        public static void BuildLogin(string prefabName)
        {
            var prefab = Resources.CreatePrefab(prefabName);
            var fsm = prefab.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "Login";
            fsm.AddState("Idle");
            fsm.AddState("StudentCPF", new SetContextCPFInfo { IsStudentCPFCode = true, CPFStringContainer = new FsmString(Cpf) });
            fsm.AddTransition("Idle", CpfRead, "StudentCPF");
            fsm.AddTransition("StudentCPF", FsmEvent.Finished.Name, "Idle");
            prefab.AddComponent<FsmInjector>();
        }

        /// <summary>
        /// The exercise FSM: the exercise runs on its clock (SESSION_TIME) until the time is up, Escape is pressed or the
        /// instructor closes the session; then the exercise ends and the simulator FSM is told. It shows the in-game
        /// screen (the instructor's, on the instructor's station).
        /// </summary>
        public static void BuildExercise(string inGameScreen = "InGameScreen")
        {
            var prefab = Resources.CreatePrefab("ExerciseFSM");
            var fsm = prefab.AddComponent<PlayMakerFSM>().Fsm;
            fsm.Name = "Exercise";
            fsm.AddState("Run", new ExerciseTimeAction(), Screen(inGameScreen), new WaitForFSMToEndAction { TimeEndEvent = Event("TIME_END"), EscapeEndEvent = Event("ESCAPE") });
            fsm.AddState("End", new OnExerciseEnd(), new SendEvent
            {
                eventTarget = new FsmEventTarget { target = FsmEventTarget.EventTarget.BroadcastAll, excludeSelf = true }, sendEvent = Event(ExerciseEnd),
            });
            fsm.AddTransition("Run", "TIME_END", "End");
            fsm.AddTransition("Run", "ESCAPE", "End");
            prefab.AddComponent<FsmInjector>();
            TrafficScene.AddPassengersFsm(prefab);
        }

        /// <summary>The screen of the GUI shown in a state, with the screen data of a variable.</summary>
        private static ChangeScreenAction Screen(string name, FsmObject data = null)
        {
            return new ChangeScreenAction { screenName = name, screenData = data };
        }

        private static FsmEvent Event(string name)
        {
            return FsmEvent.GetFsmEvent(name);
        }
    }
}
