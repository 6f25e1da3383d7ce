/*
 * Abstract base for orchestrator actions. It gives subclasses the injected orchestrator, context
 * service and configuration, plus a logger.
 */
using HutongGames.PlayMaker;
using Zenject;
using TellaDor.Log;
using TellaDor.Services;
using TellaDor.Configuration;

namespace TellaDor.PlayMaker.Actions
{
    public abstract class OrchestratorFsmStateAction : FsmStateAction
    {
        private readonly string logTag = typeof(OrchestratorFsmStateAction).ToString();

        [Inject]
        protected IOrchestrator orchestrator;

        [Inject]
        protected IContextService context;

        [Inject]
        protected IConfiguration configuration;

        /// <summary>
        /// Taken from the LogManager singleton when the action is constructed, not injected.
        /// </summary>
        protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
    }
}
