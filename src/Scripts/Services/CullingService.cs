/*
 * Ties a CullingManager to the scene service lifecycle. Zenject supplies the manager through
 * Construct. InitializeInScene starts culling, marks the service ready and raises OnServiceReady.
 * FinalizeInScene stops culling.
 */
using Core.CullingSystem;
using Zenject;

namespace TellaDor.Services
{
    public class CullingService : ICullingService
    {
        private CullingManager _cullingManager;
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public string ServiceName { get; private set; }
        public bool IsServiceReady { get; private set; }

        [Inject]
        private void Construct(CullingManager cullingManager)
        {
            _cullingManager = cullingManager;
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {            
            _cullingManager.InitializeCulling();
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }

        public void FinalizeInScene()
        {
            _cullingManager.FinalizeCulling();
        }

        public void OnExerciseEndInScene()
        {
        }
    }
}
