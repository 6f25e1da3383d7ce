/*
 * Sets the Change flag to true whenever the environment service raises OnEnvConfiguration while
 * this state is active. The handler is added on entry and removed on exit, so changes outside the
 * state are not seen. Nothing here ever resets the flag to false.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using TellaDor.Services.EnvironmentService;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("Environment")]
    [Tooltip("Get an environment change")] // Here's how to add a tooltip to your action that you'll see in the PlayMaker editor.
    public class GetEnvironmentChange : FsmStateAction
    {
        /// <summary>
        /// Environment Service injected
        /// </summary>
        private IEnvironmentService environmentService;

        public FsmBool Change;

        [Inject]
        public void PostInject(IEnvironmentService environmentService)
        {
            this.environmentService = environmentService;
        }
        public override void OnEnter()
        {
            // Subscribing is skipped when no environment service was injected. The action does not
            // call Finish, so it keeps listening for the life of the state.
            if(ObjectUtil.IsNotNull(environmentService))
            {
                environmentService.OnEnvConfiguration += GetChanges;
            }            
        }
        public override void OnExit()
        {
            if (ObjectUtil.IsNotNull(environmentService))
            {
                environmentService.OnEnvConfiguration -= GetChanges;
            }
        }

        /// <summary>
        /// The configuration argument is not used; only the fact that a change happened is
        /// recorded.
        /// </summary>
        private void GetChanges(IEnvironmentConfiguration environmentConfiguration)
        {
            Change.Value = true;
        }

    }
}
