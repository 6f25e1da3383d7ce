/*
 * Times an exercise across one visit to its state. Entering the state calls the time manager's
 * InitializeExercise and leaving it calls FinalizeExercise. The action never calls Finish, so it
 * stays active until the FSM leaves the state.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Log;
using Zenject;
using TellaDor.SimulatorModes;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
    public class ExerciseTimeAction : FsmStateAction
    {
        [Inject]
        private SMKTimeManager _smkTimeManager;

        public override void OnEnter()
        {
            base.OnEnter();
            _smkTimeManager.InitializeExercise();
        }

        public override void OnExit()
        {
            base.OnExit();
            _smkTimeManager.FinalizeExercise();
        }
    }
}
