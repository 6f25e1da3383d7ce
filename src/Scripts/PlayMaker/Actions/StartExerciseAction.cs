using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using PlayMakerHelpers;
using TellaDor.Services;
using TellaDor.Util;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to start the exercise. 
    /// </summary>
    public class StartExerciseAction : FsmStateAction
    {
        /// <summary>
        /// Orchestrator service to check if is ready.
        /// </summary>
        [Inject]
        private IOrchestrator _orchestrator;

        [Inject]
        private GlobalOrchestratorFromList _globalOrchestrator;

        /// <summary>
        /// A boolean used internally to validate if the action is suscribed to the OnCompleteLoad event of the _orchestrator.
        /// </summary>
        private bool _subscribed;

        /// <summary>
        /// The event to send when a exercise was started
        /// </summary>
        [Tooltip("The event to send when a exercise was started")]
        public FsmEvent startExerciseEvent;

        public override void OnEnter()
        {
            base.OnEnter();
            // Is the load scene complete?
            if (_orchestrator.OrchestratorReady)
            {//Dont listen then just do it
                StartExercise();
            }           
            else
            {// Wait until load complete event
                // Records that the handler was added, so OnExit removes only what this entry
                // subscribed.
                _subscribed = true;
                _orchestrator.OnLoadComplete += OnLoadComplete;
            }
        }

        private void OnLoadComplete()
        {
            StartExercise();
        }

        /// <summary>
        /// Execute the operation to start the exercise.
        /// </summary>
        private void StartExercise()
        {
            // The simulation transition is started before the event is sent, and Finish follows
            // the event.
            _globalOrchestrator.OnGoToSimulation();
            // The event to start the exercise
            Fsm.Event(startExerciseEvent);
            Finish();
        }

        public override void OnExit()
        {
            base.OnExit();
            // Unsubscribe from the event to avoid memory leaks
            if (ObjectUtil.IsNotNull(_orchestrator) && _subscribed)
            {
                _orchestrator.OnLoadComplete -= OnLoadComplete;
            }
            // Reset so a later entry that starts at once does not try to remove a handler it never
            // added.
            _subscribed = false;
        }
    }
}
