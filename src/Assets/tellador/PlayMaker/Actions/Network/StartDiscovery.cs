/*
 * Restarts network discovery when the state is entered: it stops discovery, waits 0.25 s, starts
 * discovery again with the student name, simulator status and fleet serial number, waits another
 * 0.25 s, then finishes. The coroutine delays the Finish call, so the state does not report
 * completion until both pauses have passed.
 */
using HutongGames.PlayMaker;
using System.Collections;
using UnityEngine;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("SMK NetworkService")]
    public class StartDiscovery : FsmStateAction
    {
        [Inject]
        private Services.INetworkService networkService;

        [Inject]
        private Configuration.IConfiguration configuration;

        [Inject]
        private Services.IContextService context;

        [Inject]
        private Services.ISimFleetService simfleet;

        [SerializeField]
        public SimulatorStatus simStatus;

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
            StartCoroutine(ChangeDiscovery());
        }

        private IEnumerator ChangeDiscovery()
        {
            // In the PI product the fixed name "PI" is announced instead of the current student's
            // name.
            string student = configuration.ProductModel.IsPI ? "PI" : context.CurrentStudent.Name;

            networkService.StopDiscovery();
            yield return new WaitForSeconds(0.25f);
            // The simulator status is sent as its enum name.
            networkService.StartDiscovery(student, simStatus.ToString(), simfleet.SerialNumber);
            yield return new WaitForSeconds(0.25f);

            Finish();
        }

        #endregion Private Methods
    }
}
