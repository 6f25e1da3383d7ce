/*
 * Runs the initial login exchange and routes the FSM by its reply: back to login, to logout, to
 * the main menu, to exercise confirmation or to an error. The reply handler checks return codes
 * first. On success, it copies student and session data into the context and fills a
 * FreePracticeScreenData. In the frame the event is due, OnUpdate writes either an error popup or
 * the screen data into FSM variables before base.OnUpdate fires the event.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using UnityEngine;
using TellaDor.Configuration;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;


namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class InitialLoginAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(InitialLoginAction).ToString();

        [UIHint(UIHint.Variable)]
        public FsmInt responseResult;
      
        [UIHint(UIHint.Variable)]
        public FsmEvent eventSendToLogin;
        
        [UIHint(UIHint.Variable)]
        public FsmEvent eventSendToMainMenu;
        
        [UIHint(UIHint.Variable)]
        public FsmEvent eventSendToConfirmation;
        
        [UIHint(UIHint.Variable)]
        public FsmEvent eventError;

        [UIHint(UIHint.Variable)]
        public FsmEvent eventSendToLogout;

        /// <summary>
        /// These return codes are checked before Success, so they take priority even on a reply
        /// marked successful. 106 and 77 are defaults and can be changed in the inspector.
        /// </summary>
        public int AskForLoginCode = 106;
        public int ErrorLogoutCode = 77;
      
        public FsmObject LoginResponse;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        private TellaDor.Services.Interop.IInterOpResult lastInteropResult;
        private FreePracticeScreenData fpsd;

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: InitialLoginAction");
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.InitialLogin();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // New screen data is created on each entry, so lists from an earlier login aren't
            // carried over.
            fpsd = ScriptableObject.CreateInstance<FreePracticeScreenData>();
        }

        public override void OnUpdate()
        {
            if (nextEvent != null &&
                !nextEventFired)
            {
                if (nextEvent == eventError)
                {
                    PopUpData popupData = ScriptableObject.CreateInstance<PopUpData>();
                    popupData.title = "Error";
                    popupData.message = lastInteropResult != null ? lastInteropResult.Message : "Unknown error";
                    Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupData;
                }
                else
                {
                    // Every non-error outcome, including login and logout, gets screen data whose
                    // configuration comes from the first product exercise template, replacing
                    // anything set earlier.
                    var eConfiguration = new ExerciseConfiguration(Configuration.ExerciseTemplatesDB[Configuration.ProductExercises[0]]);
                    fpsd.ExerciseConfiguration = eConfiguration;
                    
            
                    LoginResponse.Value = fpsd;
                }
            }
            base.OnUpdate();
        }

        private void HandleOnInteropResult(TellaDor.Services.Interop.IInterOpResult result)
        {
            InteropService.OnInteropResult -= HandleOnInteropResult;
            lastInteropResult = result;
            // The cast runs before any code check, so every reply must be an
            // InitialLoginInteropResult.
            var cerr = (InitialLoginInteropResult)result;

            if (result.ReturnCode == AskForLoginCode)
            {
                logger.Log(logTag, "Return code == AskForLoginCode [" + AskForLoginCode + "]");
                logger.Log(logTag, "Raise " + eventSendToLogin.Name);
                nextEvent = eventSendToLogin;
            }
            else if (result.ReturnCode == ErrorLogoutCode)
            {
                logger.Log(logTag, "Return code == ErrorLogoutCode [" + ErrorLogoutCode + "]");
                logger.Log(logTag, "Raise " + eventSendToLogout.Name);
                nextEvent = eventSendToLogout;
            }
            else if (result.Success)
            {
                logger.Log(logTag, "Operation InitialLoginAction successfull");
                var resultPayLoad = cerr.PayLoad as LoginResponse;

                // Continues only when there is a free exercise or a scheduled exercise with a
                // config; otherwise the else-if below sends the FSM to the main menu.
                if (resultPayLoad.freeExercise != null || (resultPayLoad.scheduledExercise != null && resultPayLoad.scheduledExercise.ExerciseConfig != null))
                {
                    // To avoid PlayMaker references broken -> lazy send the values to context service
                    if (ObjectUtil.IsNotNull(resultPayLoad.StudentProfile))
                    {
                        BaseStudent.CloneStudent(ContextService.CurrentStudent, resultPayLoad.StudentProfile);
                    }
                    if (ObjectUtil.IsNotNull(resultPayLoad.SessionID))
                    {
                        ContextService.SetVariableValue<string>("SessionID", resultPayLoad.SessionID);
                    }
                    // Send values to FreePracticeExerciseScreen
                    fpsd.Exercises = resultPayLoad.exercises;
                    // Exercises and FreeExercise go into the screen data, which OnUpdate later
                    // stores in LoginResponse.
                    fpsd.FreeExercise = resultPayLoad.freeExercise;

                    // A scheduled config takes precedence over a free exercise: with both present,
                    // the FSM goes to confirmation.
                    if (resultPayLoad.scheduledExercise != null && resultPayLoad.scheduledExercise.ExerciseConfig != null)
                    {
                        FillScheduledValues(resultPayLoad.scheduledExercise.ExerciseConfig);
                        // ProgrammedExercise is true only when the scheduled config carries a
                        // session ID.
                        if ((resultPayLoad.scheduledExercise != null) &&
                            (ObjectUtil.IsNotNull(resultPayLoad.scheduledExercise.ExerciseConfig.SessionID)))
                        {
                            ContextService.SetVariableValue<bool>("ProgrammedExercise", true);
                        }
                        else 
                        {
                            ContextService.SetVariableValue<bool>("ProgrammedExercise", false);
                        }
                            
                        nextEvent = eventSendToConfirmation;
                    }
                    else
                    {
                        ContextService.SetVariableValue<bool>("ProgrammedExercise", false);
                        nextEvent = eventSendToMainMenu;
                    }
                }
                else if (resultPayLoad.freeExercise == null)
                {
                    ContextService.SetVariableValue<bool>("ProgrammedExercise", false);
                    nextEvent = eventSendToMainMenu;
                }
            }
            else
            {
                // Any other failure code ends in eventError and a popup showing the reply's
                // message.
                logger.Log(logTag, "Operation InitialLoginAction fail");
                logger.Log(logTag, "Raise " + eventError.Name);
                nextEvent = eventError;
            }
        }
    }
}
