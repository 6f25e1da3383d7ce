using System;

namespace TellaDor.Services
{
    public interface IOrchestrator
    {
        event Action<IOrchestrator> Ready;

        event LoadProgress OnLoadProgress;

        event LoadComplete OnLoadComplete;

        event LoadFailed OnLoadFailed;

        bool OrchestratorReady { get; }

        void Init();

        void InvokeEndExercise();

        void InvokeFinalizeInScene(Action onFinalized);

        void SubscribeInitializeInScene(IInitializeInScene initializeInScene);

        void SubscribeFinalizeInExercise(IFinalizeInExercise finalizeInExercise);

        void SubscribeFinalizeInScene(IFinalizeInScene finalizeInScene);
    }
}
