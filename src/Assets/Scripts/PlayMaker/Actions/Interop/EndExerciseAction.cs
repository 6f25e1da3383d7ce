/*
 * Ends the exercise with the result held in the ExerciseResult variable and maps the interop reply
 * to EventContinue or EventError. A one-shot handler stores the reply and chooses the event.
 * OnUpdate builds the error popup into storeInteropResultsIn before base.OnUpdate fires the event,
 * so the error state can show it.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class EndExerciseAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(EndExerciseAction).ToString();

        [UIHint(UIHint.Variable)]
        public FsmEvent EventContinue;

        [UIHint(UIHint.Variable)]
        public FsmEvent EventError;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject storeInteropResultsIn;


        public FsmObject ExerciseResult; 

        public override void OnUpdate()
        {
            // Runs once, because nextEventFired becomes true as soon as base.OnUpdate fires the
            // event.
            if (nextEvent != null &&
                !nextEventFired &&
                nextEvent == EventError)
            {
                var popupData = ScriptableObject.CreateInstance<PopUpData>();
                // An interrupting error hides the buttons; otherwise an OK button is shown.
                popupData.buttons = storedResult.HasToInterrupt ? (int)PopUp.ButtonSet.NONE : (int)PopUp.ButtonSet.OK;
                popupData.message = storedResult.Message;
                popupData.title = "Error";
                storeInteropResultsIn.Value = popupData;
            }
            base.OnUpdate();
        }


        /// <summary>
        /// Execute the actual operation against the interop service
        /// </summary>
        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: EndExerciseAction");
            InteropService.OnInteropResult += HandleOnInteropResult;
            // The variable's value must implement IExerciseResult, or the cast throws before the
            // request is sent; a null value passes through as null.
            InteropService.EndExercise((IExerciseResult)ExerciseResult.Value);
        }

        void HandleOnInteropResult(IInterOpResult result)
        {
            // Each request gets one reply: the handler detaches itself before doing anything else.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            storedResult = result;
            if (result.Success)
            {
                logger.Log(logTag, "Operation EndExerciseAction successfull");
                logger.Log(logTag, "Raise " + EventContinue.Name);
                nextEvent = EventContinue;
            }
            else
            {
                // A failure is logged at error level, while the raised event name is logged at
                // normal level.
                logger.LogError(logTag, "Operation EndExerciseAction fail");
                logger.Log(logTag, "Raise " + EventError.Name);
                nextEvent = EventError;
            }
        }
    }
}
