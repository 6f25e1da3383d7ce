using TellaDor.Application.Orchestrator;

namespace TellaDor.Services
{
    public interface IFinalizeInExercise
    {
        void SubscribeToFlow(IOrchestrator orchestrator);

        void FinalizeInExercise();
    }
}
