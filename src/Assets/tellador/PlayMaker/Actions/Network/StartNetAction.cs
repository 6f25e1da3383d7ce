/*
 * Starts the network service when the state is entered and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK NetworkService")]
    public class StartNetAction : FsmStateAction
    {
        [Inject]
        private Services.INetworkService networkService;

        #region Public Methods

        public override void OnEnter()
        {
            base.OnEnter();
            Execute();
        }

        #endregion Public Methods

        #region Private Methods

        private void Execute()
        {
            // Finish is not called until StartNetwork returns.
            networkService.StartNetwork();
            Finish();
        }

        #endregion Private Methods
    }
}
