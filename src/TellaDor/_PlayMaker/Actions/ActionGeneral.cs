/*
 * Two PlayMaker actions used at start-up. SystemCheckAction runs a synchronous system check call
 * on entry and routes the FSM by its return code. Zero continues; one is logged as an error but
 * still continues. Any other code builds a popup holding the error, stores it in an FSM object
 * variable and fires the error event. ParseExerciseAction loads the first training-manager file
 * found in a TrainingManager folder, records its path and template parameters in the context
 * service, and fires a success event.
 */
using System.IO;
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using TellaDor.Exceptions;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK SystemCheck")]
    public class SystemCheckAction : FsmStateAction
    {
        private readonly string logTag = typeof(SystemCheckAction).ToString();
        protected Log.IExtendedLogger logger = Singleton<Log.LogManager>.Instance.GetLogger();

        IConfiguration configuration;
        /// <summary>
        /// Field-injected and passed, together with the configuration, into the check service.
        /// </summary>
        [Inject] ErrorResolver errorresolver;

        [UIHint(UIHint.FsmEvent)] public FsmEvent eventContinue;
        [UIHint(UIHint.FsmEvent)] public FsmEvent eventError;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        [Inject]
        public void PostInject(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteSystemCheckOperation();
        }

        void ExecuteSystemCheckOperation()
        {
            var numSeconds = UnityEngine.Time.time;
            logger.Log(logTag, ">>>>>>>>>Starts systemCheck<<<<<<<<<");
            var systemCheckWS = new SystemCheckWS(configuration, errorresolver);
            var result = systemCheckWS.SynchronousExecution();
            // Example: code 0 continues; code 1 is logged and falls through to the continue path;
            // code 2 shows a popup and fires eventError.
            if (result.GetReturnCode() != 0)
            {
                logger.LogError(
                    "SystemCheck.result:" + result.GetReturnCode() + ", SystemCheck.message" + result.GetErrorMessage(),
                    "ERROR de systemCheck ");
                if (result.GetReturnCode() != 1)
                {
                    logger.Log("SystemCheck: Wrong installation");
                    var popupdata = ScriptableObject.CreateInstance<PopUpData>();
                    popupdata.title = "ERROR: " + result.GetGroupErrorCode() + "." + result.GetReturnCode();
                    popupdata.message = result.GetResultMessage();

                    // Looked up by name on this FSM's variables, so storeInteropResultsIn must
                    // name a variable that belongs to this FSM.
                    Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupdata;

                    if (ObjectUtil.IsNotNull(eventError))
                    {
                        Fsm.Event(eventError);
                    }

                    // The error path skips the duration log and Finish.
                    return;
                }
            }
            else
            {
                logger.Log(logTag, "Operation ValidateAction successfull");
                // This branch only logs; the continue event itself is sent below.
                if (eventContinue != null)
                {
                    logger.Log(logTag, "Raise " + eventContinue.Name);
                }
            }
            logger.Log(">>>>>>>>>Ends systemCheck (the process took " + (UnityEngine.Time.time - numSeconds) +
                       " seconds)");


            // Reached for return code 0 and return code 1.
            if (ObjectUtil.IsNotNull(eventContinue))
            {
                Fsm.Event(eventContinue);
            }

            Finish();
        }
    }

    [ActionCategory("SMK Training Manager")]
    [Tooltip("Load TM Exercise")]
    public class ParseExerciseAction : FsmStateAction
    {
        [Inject]
        private IContextService _contextService;

        [Inject]
        private IConfiguration _configuration;

        [Inject]
        private TellaDor.Services.TrainingManager.ITrainingManagerGlobalService _trainingManagerService;

        public FsmEvent SuccessEvent;
        public FsmObject ScreenData;

        public override void OnEnter()
        {
            // Finish is called first, so the action counts as finished even when no file is found
            // and no event is sent.
            Finish();
            // The path is relative to the working directory. The result is null when the folder is
            // missing or has no *.tm file; otherwise it is the first entry GetFiles returns.
            var filePath = Directory.Exists("TrainingManager") ? Directory.GetFiles("TrainingManager", "*.tm").FirstOrDefault() : null;
            if (filePath == null) return;

            // The context stores the full path, while LoadExercise is given the relative path.
            _contextService.SetVariableValue("TMFilePath", Path.GetFullPath(filePath));
            _trainingManagerService.LoadExercise(filePath);
            var exerciseTemplate = _contextService.CurrentExerciseConfiguration.ExerciseTemplate;

            foreach (var configurationParam in exerciseTemplate.Parameters)
            {
                // Reads the template only after LoadExercise has set the current exercise
                // configuration, keeping its starting parameter values in the context.
                _contextService.OriginalExerciseParameteres.Add(configurationParam.key, configurationParam.value);
            }

            Fsm.Event(SuccessEvent);
        }
    }
}
