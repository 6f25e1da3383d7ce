
/*
 * Subscribes to an orchestrator flow and provides an exercise-finalization step.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInExercise
    {
        void SubscribeToFlow(IOrchestrator orchestrator);

        void FinalizeInExercise();
    }
}
