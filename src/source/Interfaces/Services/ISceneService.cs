namespace TellaDor.Services
{
    public interface ISceneService : IService
    {
        /// <summary>
        /// Called by the scene orchestrator (ServicesLoaderPlugin) in the order of the "initializationOrder" list.
        /// </summary>
        void InitializeInScene(IExerciseConfiguration exerciseConfiguration);

        void OnExerciseEndInScene();

        void FinalizeInScene();
    }
}
