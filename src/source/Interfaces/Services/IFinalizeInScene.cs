
/*
 * Subscribes to an orchestrator flow and provides a scene-finalization step.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInScene
    {
        void SubscribeToFlow(IOrchestrator orchestrator);

        void FinalizeInScene();
    }
}
