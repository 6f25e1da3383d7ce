using TellaDor.Services;
using UnityEngine;

namespace TellaDor.UI.ScreenData
{
    /// <summary>
    /// What the exercise loading screen shows while the scene orchestrator loads the exercise: the
    /// orchestrator, whose load progress and completion the screen follows.
    /// </summary>
    public class SceneOrchestratorScreenData : ScriptableObject
    {
        public IOrchestrator SceneOrchestrator;
    }
}
