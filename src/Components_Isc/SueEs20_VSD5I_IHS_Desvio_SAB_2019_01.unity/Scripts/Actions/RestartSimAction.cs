/*
 * FSM action that restarts the application through AppQuit.RestartApp, passing the injected
 * coroutine service, then finishes.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using UnityEngine;
using Zenject;
namespace TellaDor.PlayMaker.Actions
{
    [HutongGames.PlayMaker.TooltipAttribute("Restart Simulation")]
    [ActionCategory("Restart")]
    public class RestartSimAction : FsmStateAction
    {
        [Inject]
        private ICoroutineService coroutineService;

        public override void OnEnter()
        {
            base.OnEnter();

            AppQuit.RestartApp(coroutineService);
            Finish();
        }
    }
}
