using HutongGames.PlayMaker;
using System;
using Zenject;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Action to launch a Playmaker FSM event when a environment change happens
    /// </summary>
    [ActionCategory("Environment")]
    [Tooltip("Get an environment change")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class OnEnvironmentChange : FsmStateAction
    {
        /// <summary>
        /// Environment Service injected
        /// </summary>
        private IEnvironmentService environmentService;

        /// <summary>
        /// Event triggered
        /// </summary>
        public FsmEvent Change;

        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }
        /// <summary>
        /// The handler lives only as long as the state. Every configuration change sends Change,
        /// which may move the FSM out of this state.
        /// </summary>
        public override void OnEnter()
        {
            if(ObjectUtil.IsNotNull(environmentService))
            {
                environmentService.OnEnvConfiguration += GetChanges;
            }            
        }
        /// <summary>
        /// Removing the handler on exit stops a later change from sending Change into a state that
        /// is no longer active.
        /// </summary>
        public override void OnExit()
        {
            if (ObjectUtil.IsNotNull(environmentService))
            {
                environmentService.OnEnvConfiguration -= GetChanges;
            }
        }

        private void GetChanges(IEnvironmentConfiguration environmentConfiguration)
        {
                Fsm.Event(Change);                               
        }

    }
}
