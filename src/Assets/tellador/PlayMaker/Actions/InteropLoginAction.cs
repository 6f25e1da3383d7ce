/*
 * Runs the interop login and turns its result into one of three FSM events: success, scheduled
 * exercise or error. ExecuteInteropOperation creates a fresh FreePracticeScreenData and subscribes
 * to the interop result. The result handler stores the result, copies codes and message into FSM
 * variables, updates the student, session and context flags, and chooses nextEvent. On the
 * following updates, OnUpdate fills either the error popup data or the login response, depending
 * on the chosen event, and then calls the base update.
 */
using HutongGames.PlayMaker;
using RSG;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using TellaDor.UI.ScreenData;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK Interop")]
    public class LoginAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(LoginAction).ToString();

        [Tooltip("Variable with the result to view in the popup")]
        public FsmInt loginResultCode;

        // Valores de respuesta
        // Valores del grupo de error / codigo de error / mensaje
        public FsmString loginGroupErrorCode;
        public FsmString loginErrorCode;
        public FsmString loginResultMessage;

        public FsmEvent SuccessEvent;

        public FsmEvent LoginErrorEvent;

        //Evento Scheduled Exercise
        public FsmEvent ScheduledEvent;

        //Código login para evento Scheduled
        public FsmEnum LoginCode;

        //Variable para guardar información
        public FsmObject LoginResponse;

        //Varible para popup
        public FsmObject LoginError;

        /// <summary>
        /// Set by the result handler from the first product exercise. OnUpdate reads it to build
        /// the exercise configuration.
        /// </summary>
        private ExerciseTemplate _template;

        /// <summary>
        /// Created for each login run. The handler fills in the exercises, and OnUpdate attaches
        /// the configuration and publishes it.
        /// </summary>
        private FreePracticeScreenData fpsd;

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: LoginAction");
            fpsd = ScriptableObject.CreateInstance<FreePracticeScreenData>();
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.Login();
        }

        public override void OnUpdate()
        {
            // Runs only after the handler has chosen an event and while nextEventFired is still
            // false, so the output variables are filled before base.OnUpdate runs.
            if (nextEvent != null && !nextEventFired)
            {
                if (nextEvent == LoginErrorEvent)
                {
                    loginGroupErrorCode.Value = storedResult.ErrorGroup.ToString();
                    loginErrorCode.Value = storedResult.ErrorCode.ToString();

                    PopUpData popupData = ScriptableObject.CreateInstance<PopUpData>();
                    // An interrupting error shows the CANCEL button set; any other error shows OK.
                    popupData.buttons = storedResult.HasToInterrupt ? (int)PopUp.ButtonSet.CANCEL : (int)PopUp.ButtonSet.OK;
                    popupData.message = storedResult.Message;
                    popupData.title = "Error";

                    LoginError.Value = popupData;
                }
                else
                {
                    // Every non-error event is treated as success here, including ScheduledEvent,
                    // so LoginResponse gets the configuration built from _template.
                    IExerciseConfiguration exC = new ExerciseConfiguration(_template);
                    fpsd.ExerciseConfiguration = exC;
                    LoginResponse.Value = fpsd;
                }
            }

            base.OnUpdate();
        }

        #region Private Methods

        private void HandleOnInteropResult(IInterOpResult result)
        {
            // Unsubscribes first, so each Login call is handled only once.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            storedResult = result;

            // A result that is not a LoginInteropResult makes this cast throw
            // InvalidCastException.
            LoginInteropResult loginResult = (LoginInteropResult)result;
            loginResultCode.Value = result.ReturnCode;
            loginResultMessage.Value = result.Message;

            // Any non-zero value counts as failure. For example, ErrorGroup 0, ErrorCode 0 and
            // ReturnCode 3 still selects LoginErrorEvent.
            if (loginResult.ErrorCode != 0 || loginResult.ErrorGroup != 0 || loginResultCode.Value != 0)
            {
                nextEvent = LoginErrorEvent;
            }
            else
            {
                LoginResponse responseExc = loginResult.PayLoad as LoginResponse;

                // The profile is copied into the current student instead of replacing the object.
                if (ObjectUtil.IsNotNull(responseExc.StudentProfile))
                {
                    BaseStudent.CloneStudent(ContextService.CurrentStudent, responseExc.StudentProfile);
                }

                if (ObjectUtil.IsNotNull(responseExc.SessionID))
                {
                    ContextService.SetVariableValue<string>("SessionID", responseExc.SessionID);
                }

                fpsd.Exercises = responseExc.exercises;
                fpsd.FreeExercise = responseExc.freeExercise;

                // A successful login still needs a free exercise, or a scheduled exercise that has
                // a configuration. Without either, it goes to the error event.
                if (responseExc.freeExercise != null ||
                    (responseExc.scheduledExercise != null && responseExc.scheduledExercise.ExerciseConfig != null))
                {
                    // The login code picks the event. ProgrammedExercise is set false for
                    // continue, and for a scheduled login it is true only when the scheduled
                    // configuration carries a session ID.
                    switch (loginResult.loginCodes)
                    {
                        case LOGIN_CODES.LOGIN_CONTINUE:
                            nextEvent = SuccessEvent;
                            ContextService.SetVariableValue<bool>("ProgrammedExercise", false);
                            break;
                        case LOGIN_CODES.LOGIN_ERROR:
                            nextEvent = LoginErrorEvent;
                            break;
                        case LOGIN_CODES.LOGIN_SCHEDULED:
                            FillScheduledValues(responseExc.scheduledExercise.ExerciseConfig);
                            nextEvent = ScheduledEvent;
                            if (ObjectUtil.IsNotNull(responseExc.scheduledExercise.ExerciseConfig.SessionID))
                            {
                                ContextService.SetVariableValue<bool>("ProgrammedExercise", true);
                            }
                            else
                            {
                                ContextService.SetVariableValue<bool>("ProgrammedExercise", false);
                            }
                            break;
                        // Unknown codes log a warning and exit the same way as LOGIN_CONTINUE.
                        default:
                            logger.LogWarning(logTag, string.Format("Estado [{0}] no definido para la salida. Sale por Continue", loginResult.loginCodes.ToString()));
                            nextEvent = SuccessEvent;
                            break;
                    }

                    // Runs for every login code in the switch, including LOGIN_ERROR, and always
                    // uses index 0 of ProductExercises.
                    this._template = this.Configuration.ExerciseTemplatesDB[this.Configuration.ProductExercises[0]];
                }
                else
                {
                    nextEvent = LoginErrorEvent;
                }
            }
        }
        #endregion
    }
}
