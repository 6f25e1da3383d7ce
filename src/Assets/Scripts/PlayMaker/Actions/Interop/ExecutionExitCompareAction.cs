/*
 * Compares an expected ExecutionExitCause with the one held in an ExerciseResultConfiguration and
 * sends Equal or Different. With EveryFrame off, it compares once on entry and finishes. With
 * EveryFrame on, the comparison repeats on each update.
 */
using HutongGames.PlayMaker;
using System;
using UnityEngine;
using Tooltip = HutongGames.PlayMaker.TooltipAttribute;


namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("JALTALOR Exercise")]
    public class ExecutionExitCompareAction : FsmStateAction
    {
        [RequiredField]
        public FsmObject ExerciseExitCauseResult;
        public ExecutionExitCause ExitCause;

        public bool EveryFrame;

        [Tooltip("Event sent if Exit Cause is equal")]
        public FsmEvent Equal;

        [Tooltip("Event sent if Exit Cause is different")]
        public FsmEvent Different;

        public override void Reset()
        {
            ExerciseExitCauseResult = null;
            ExitCause = ExecutionExitCause.EXERCISE_DONE;
            Equal = null;
            Different = null;
        }

        public override void OnEnter()
        {
            CompareExitCause();

            // Without Finish, PlayMaker keeps calling OnUpdate, which is how EveryFrame repeats
            // the check.
            if (!EveryFrame) Finish();
        }

        public override void OnUpdate()
        {
            CompareExitCause();
        }

        public override string ErrorCheck()
        {
            // PlayMaker shows the returned text as a setup error; an empty string means there is
            // none.
            if (FsmEvent.IsNullOrEmpty(Equal) &&
                FsmEvent.IsNullOrEmpty(Different))
            {
                return "Action sends no events!";
            }

            return "";
        }


        void CompareExitCause()
        {
            // The variable must hold an ExerciseResultConfiguration; any other object makes the
            // cast throw.
            var exerciseResult = (ExerciseResultConfiguration)ExerciseExitCauseResult.Value;

            if (ExitCause != exerciseResult.ExerciseExitCause)
            {
                // An unset event is simply not sent, so only one outcome needs to be wired.
                if (Different != null)
                {
                    Fsm.Event(Different);
                }
            }
            else
            {
                if (Equal != null)
                {
                    Fsm.Event(Equal);
                }
            }
        }
    }
}
