/*
 * Stops the network service when the state is entered and finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK NetworkService")]
    public class StopNetAction : FsmStateAction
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
            // Finish is not called until StopNetwork returns.
            networkService.StopNetwork();
            Finish();
        }

        #endregion Private Methods
    }
}
