/*
 * Ends the running exercise without a result and moves the FSM on with EventContinue once the
 * interop service replies, whatever the reply says.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.Services.Interop;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Interop")]
    public class CancelExerciseAction : InteropFsmStateAction
    {
        private readonly string logTag = typeof(EndExerciseAction).ToString();
 
        [UIHint(UIHint.Variable)]
        public FsmEvent EventContinue;
 
        public FsmObject ExerciseResult;

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Execute the actual operation against the interop service
        /// </summary>
        public override void ExecuteInteropOperation()
        {
            logger.Log(logTag, "Executing Interop Operation: EndExerciseAction");
            // Removing the handler before adding it keeps a single subscription, even if the state
            // is re-entered before a reply has arrived.
            InteropService.OnInteropResult -= HandleOnInteropResult;
            InteropService.OnInteropResult += HandleOnInteropResult;
            // The inspector value is dropped here, so EndExercise is called with null.
            ExerciseResult = null;
            InteropService.EndExercise(ExerciseResult as IExerciseResult);
        }

        void HandleOnInteropResult(IInterOpResult result)
        {
            InteropService.OnInteropResult -= HandleOnInteropResult;
            // The reply's content is not checked; base.OnUpdate then fires EventContinue.
            nextEvent = EventContinue;
        }

        public override void OnExit()
        {
            base.OnExit();
            if (InteropService != null)
            {
                // Detaches the handler when the state is left before a reply, so a late reply
                // can't set nextEvent.
                InteropService.OnInteropResult -= HandleOnInteropResult;
            }
        }
    }
}
