namespace TellaDor.Services.Orchestrator.Plugins
{
    public interface IServicesLoaderPlugin : IOrchestratorPlugin
    {
        void FinalizeInScene();

        void FinalizeInExercixe();
    }
}
