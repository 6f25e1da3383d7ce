/*
 * Starts the simulator once global services are ready. After Zenject injects the orchestrator and
 * FSM factory, it either starts right away or subscribes to the orchestrator's events and asks it
 * to initialize after a short delay. Starting means choosing one of two PlayMaker event names,
 * depending on whether training-manager files exist, and sending it to every PlayMakerFSM on the
 * simulator FSM object. A load failure is only logged.
 */
namespace TellaDor
{
    using System.Collections;
    using System.IO;
    using TellaDor.Log;
    using TellaDor.Services;
    using UnityEngine;
    using Zenject;

    public class ProductConfigurator : MonoBehaviour
    {
        public string InitialFsmEventName = "StartSimulator";
        public string InitialTmFsmEventName = "StartTMSimulator";

        private GlobalOrchestratorFromList _globalOrchestrator;
        private ProductFsmFactory _fsmFactory;
        private IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
        private readonly string logTag = typeof(ProductConfigurator).Name.ToString();
        private bool _LoadFailed;

        [Inject]
        private void Resolve(GlobalOrchestratorFromList orchestrator, ProductFsmFactory productFsmFactory)
        {
            this._globalOrchestrator = orchestrator;
            this._fsmFactory = productFsmFactory;

            if (this._globalOrchestrator.AreServiceInitialized)
            {
                this.StartSimulator();
                return;
            }

            // Handlers are attached before Initialize is requested, so a completion raised during
            // initialization is not missed.
            this._globalOrchestrator.OnInitializationComplete += this.HandleOnInitializationComplete;
            this._globalOrchestrator.OnLoadFailed += this.HandleOnLoadFailed;
            StartCoroutine(this.Initialize());
        }

        private IEnumerator Initialize()
        {
            yield return new WaitForSeconds(0.1f);
            this._globalOrchestrator.Initialize();
        }

        private void HandleOnInitializationComplete()
        {
            this._globalOrchestrator.OnInitializationComplete -= this.HandleOnInitializationComplete;
            this.StartSimulator();
        }

        private void HandleOnLoadFailed(int errorGroup, int errorCode, string reason)
        {
            this.logger.LogError(this.logTag, reason);
        }

        private void StartSimulator()
        {
            var fsmEvent = this.InitialFsmEventName;
            // Paths are relative to the working directory; e.g. a TrainingManager folder holding
            // one .tm file selects StartTMSimulator, while an empty folder keeps StartSimulator.
            if (Directory.Exists("TrainingManager"))
            {
                if (Directory.GetFiles("TrainingManager", "*.tm").Length > 0)
                {
                    fsmEvent = this.InitialTmFsmEventName;
                }
            }

            foreach (var playMakerFsm in this._fsmFactory.CreateSimulatorFsm().GetComponents<PlayMakerFSM>())
            {
                playMakerFsm.SendEvent(fsmEvent);
            }
        }
    }
}
