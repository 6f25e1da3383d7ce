using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// What the loading screen shows while the global orchestrator initializes the services.
    /// </summary>
    public class GlobalOrchestratorScreenData : ScriptableObject
    {
        public GlobalOrchestratorFromList GlobalOrchestrator;
    }
}
