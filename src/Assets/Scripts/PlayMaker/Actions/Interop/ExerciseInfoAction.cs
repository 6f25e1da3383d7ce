/*
 * Asks the interop service for the next exercise and prepares it either as free practice or as a
 * training-manager (teaching plan) exercise. The reply handler decides the mode from ExerciseType,
 * writes scenario parameters to the context and picks an event. In the frame the event is due,
 * OnUpdate either fills an error popup or loads the exercise and stores a FreePracticeScreenData
 * in ExerciseInfoResponse before base.OnUpdate fires. A failure while loading the training-manager
 * file swaps the pending event to eventError in that same frame.
 */
using HutongGames.PlayMaker;
using ModestTree;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using TellaDor.Services.TrainingManager;
using System;
using System.Linq;
using UnityEngine;
using Zenject;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class ExerciseInfoAction : InteropFsmStateAction
    {
        /// <summary>
        /// Filled by Zenject injection and used only to load the training-manager exercise file.
        /// </summary>
        [Inject]
        private ITrainingManagerGlobalService TrainingManagerService;

        private readonly string logTag = typeof(ExerciseInfoAction).ToString();
        
        [UIHint(UIHint.Variable)]
        public FsmEvent eventSendToConfirmation;
        
        [UIHint(UIHint.Variable)]
        public FsmEvent eventError;

        [UIHint(UIHint.Variable)]
        public FsmEvent eventDownloadTMError;

        public FsmObject ExerciseInfoResponse;
        /// <summary>
        /// Payload of the last successful reply, kept so OnUpdate can read TMFilePath.
        /// </summary>
        private TellaDor.Services.ExerciseInfoResponse _exerciseInfoResponse;
        public FsmBool IsTeachingPlan;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;

        /// <summary>
        /// Kept for the popup text; it is null until a reply has arrived.
        /// </summary>
        private IInterOpResult lastInteropResult;
        private FreePracticeScreenData fpsd;

        /// <summary>
        /// Reply code that selects eventDownloadTMError instead of eventError; it is 502 by default
        /// and can be edited in the inspector.
        /// </summary>
        public int DownloadTMErrorCode = 502;

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: ExerciseInfoAction");
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.ExerciseInfoRequest();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // A fresh screen-data object is created on each entry, so nothing from an earlier run
            // is handed on.
            fpsd = ScriptableObject.CreateInstance<FreePracticeScreenData>();
        }

        public override void OnUpdate()
        {
            if (nextEvent != null &&
                !nextEventFired)
            {
                // Both error events show the same popup, using the reply's message or a fallback
                // text.
                if (nextEvent == eventError || (nextEvent == eventDownloadTMError))
                {
                    PopUpData popupData = ScriptableObject.CreateInstance<PopUpData>();
                    popupData.title = "Error";
                    popupData.message = lastInteropResult != null ? lastInteropResult.Message : "Unknown error";
                    // Looks up the variable by name in this FSM, so the popup lands in the FSM
                    // variable that the field names.
                    Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupData;
                }
                else
                {
                    // In free mode FillScheduledValues has already written the configuration to
                    // the context, so the screen data goes out as it is.
                    if (!IsTeachingPlan.Value)
                    {
                        ExerciseInfoResponse.Value = fpsd;
                    }
                    else
                    {
                        try
                        {
                            // The template name is the file name without folders and ".tm". For
                            // example, "a\\b/Ex1.tm" splits to "Ex1.tm" and becomes "Ex1".
                            ExerciseTemplate exerciseTemplate =
                                ExerciseTemplateDB.LoadExerciseTemplateFile(_exerciseInfoResponse.TMFilePath, true)
                                .GetTemplate(_exerciseInfoResponse.TMFilePath.Split('\\', '/').Last().Replace(".tm", string.Empty));

                            TrainingManagerService.LoadExercise(_exerciseInfoResponse.TMFilePath);
                            var eConfiguration = new ExerciseConfiguration(exerciseTemplate);

                            fpsd.ExerciseConfiguration = eConfiguration;


                            ExerciseInfoResponse.Value = fpsd;
                        }
                        catch (Exception)
                        {
                            //show popup error
                            var popupData = ScriptableObject.CreateInstance<PopUpData>();
                            popupData.title = "Error";
                            popupData.message = "Could not find TMFilePath: " + _exerciseInfoResponse.TMFilePath;
                            Fsm.Variables.GetFsmObject(storeInteropResultsIn.Name).Value = popupData;

                            logger.Log(logTag, "Operation ExerciseInfoAction fail");
                            logger.Log(logTag, "Info: Could not find TMFilePath: " + _exerciseInfoResponse.TMFilePath);
                            // Replaces the pending event in this same frame, so base.OnUpdate
                            // below fires eventError instead of eventSendToConfirmation.
                            nextEvent = eventError;
                        }
                    }
                }
            }
            base.OnUpdate();
        }

        void HandleOnInteropResult(IInterOpResult result)
        {
            InteropService.OnInteropResult -= HandleOnInteropResult;
            lastInteropResult = result;
            
            // The cast happens before Success is checked, so every reply, including failed ones,
            // must be an ExerciseInfoInteropResult.
            var cerr = (ExerciseInfoInteropResult)result;

            if (result.Success)
            {
                logger.Log(logTag, "Operation ExerciseInfoAction successfull");
                _exerciseInfoResponse = cerr.PayLoad as TellaDor.Services.ExerciseInfoResponse;
                // ExerciseType "1" marks a teaching plan; any other value means free practice.
                IsTeachingPlan.Value = _exerciseInfoResponse.ExerciseType.Equals("1");

                // The mode is also stored in the context, so later states can read it.
                ContextService.SetVariableValue("ExerciseType", IsTeachingPlan.Value);
                if (!IsTeachingPlan.Value)
                {
                    if (ObjectUtil.IsNotNull(_exerciseInfoResponse.ExerciseConfig))
                    {
                        FillScheduledValues(_exerciseInfoResponse.ExerciseConfig);

                        nextEvent = eventSendToConfirmation;
                    }
                    else
                    {
                        logger.Log(logTag, "Operation ExerciseInfoAction fail");
                        logger.Log(logTag, "Info: ExerciseConfig null");
                        nextEvent = eventError;
                    }
                }
                else
                {
                    // A teaching plan needs both a config and a non-empty training-manager file
                    // path; the file itself is loaded later, in OnUpdate.
                    if (ObjectUtil.IsNotNull(_exerciseInfoResponse.ExerciseConfig) && (!ObjectUtil.IsNull(_exerciseInfoResponse.TMFilePath) && !_exerciseInfoResponse.TMFilePath.IsEmpty()))
                    {
                        // Only the context parameters are written here. The configuration is built
                        // later in OnUpdate from the loaded template, not from the product's first
                        // exercise.
                        FillValuesFromTrainingManagerExercise(_exerciseInfoResponse.ExerciseConfig);
                        nextEvent = eventSendToConfirmation;
                    }
                    else
                    {
                        logger.Log(logTag, "Operation ExerciseInfoAction fail");
                        logger.Log(logTag, "Info: ExerciseConfig or TMFilePath null");
                        nextEvent = eventError;
                    }
                }
            }
            else
            {
                // Failed replies are split by return code. With the default setting, 502 gives
                // eventDownloadTMError and any other code gives eventError.
                if (result.ReturnCode == DownloadTMErrorCode)
                {
                    logger.Log(logTag, "Return code == DownloadTMErrorCode [" + DownloadTMErrorCode + "]");

                    logger.Log(logTag, "Raise " + eventDownloadTMError.Name);
                    nextEvent = eventDownloadTMError;
                }
                else
                {
                    logger.Log(logTag, "Operation ExerciseInfoAction fail");
                    logger.Log(logTag, "Raise " + eventError.Name);
                    nextEvent = eventError;
                }
            }
        }
    }
}
