
/*
 * Subscribes to an orchestrator flow and provides a scene-initialization step.
 */
namespace TellaDor.Services
{
    public interface IInitializeInScene
    {
        void SubscribeToFlow(IOrchestrator orchestrator);

        void InitializeInScene();
    }
}
