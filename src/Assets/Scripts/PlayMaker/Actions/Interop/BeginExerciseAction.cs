/*
 * Starts an exercise through the interop service and turns the asynchronous reply into a PlayMaker
 * event. ExecuteInteropOperation subscribes a one-shot handler and sends the request. The handler
 * keeps the reply in storedResult and picks EventContinue or EventError. When the error event is
 * pending, OnUpdate fills a popup before base.OnUpdate fires the event and finishes the action.
 */
using HutongGames.PlayMaker;
using TellaDor.HUD;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Services.Interop;
using System;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class BeginExerciseAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(BeginExerciseAction).ToString();

        [UIHint(UIHint.Variable)]
        public FsmEvent EventContinue;

        [UIHint(UIHint.Variable)]
        public FsmEvent EventError;

        [Tooltip("Variable with the result to view in the popup")]
        public FsmObject StoreInteropResultsIn;

        public override void OnUpdate()
        {
            // This runs before base.OnUpdate, so the popup variable is set in the same frame the
            // error event is sent. nextEventFired stops it from repeating once the event has
            // fired.
            if (nextEvent != null &&
                !nextEventFired &&
                nextEvent == EventError)
            {
                var popupData = ScriptableObject.CreateInstance<PopUpData>();
                // An interrupting error gets no buttons; any other error gets an OK button.
                popupData.buttons = storedResult.HasToInterrupt ? (int)PopUp.ButtonSet.NONE : (int)PopUp.ButtonSet.OK;
                popupData.message = storedResult.Message;
                popupData.title = "Error";
                StoreInteropResultsIn.Value = popupData;
            }
            base.OnUpdate();
        }

        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: BeginExerciseAction");
            // The handler is subscribed before BeginExercise is called, so a reply raised during
            // that call is still caught.
            InteropService.OnInteropResult += HandleOnInteropResult;
            InteropService.BeginExercise();
        }

        void HandleOnInteropResult(IInterOpResult result)
        {
            // The handler detaches itself first, so each reply is handled once.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            storedResult = result;
          
            if (result.Success)
            {
                logger.Log(logTag, "Operation BeginExerciseAction successfull");
                logger.Log(logTag, "Raise " + EventContinue.Name);
                // Local time at which the start is confirmed, formatted as "yyyy-MM-dd HH:mm:ss"
                // on a 24-hour clock.
                ContextService.SetVariableValue<string>("SessionBeginTime", String.Format("{0:yyyy-MM-dd HH:mm:ss}", DateTime.Now));
                nextEvent = EventContinue;
            }
            else
            {
                logger.Log(logTag, "Operation BeginExerciseAction fail");
                logger.Log(logTag, "Raise " + EventError.Name);
                nextEvent = EventError;
            }
        }
    }
}
