/*
 * Per-scene coordinator of audio managers. InitializeInScene marks the service ready and hooks the
 * orchestrator's load-complete event. When that event fires, FinishInitialization creates the
 * vehicle sound logic if sound data exists and a bank is loaded, then gathers every
 * BaseAudioManager in the scene and calls Init on each. Managers that register through
 * RegisterManager, which each does from its Start, are initialised immediately once that first
 * pass has run. Duplicates are skipped in both paths, so no manager is initialised twice.
 * OnExerciseEndInScene calls Finish on every manager and stops all sounds, while FinalizeInScene
 * only empties the list.
 */
using System.Collections.Generic;
using TellaDor.Services.Audio.Managers;
using VehicleDynamics;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    public class SceneAudioService : MonoService, ISceneAudioService
    {
        [Inject] private IGlobalAudioService globalAudioService;
        [Inject] private IVehicleService vehicleService;
        [Inject] private IFactory<VehicleSounds, GameObject, bool> logicVehicleSounds;
        [Inject] IOrchestrator orchestrator;

        private List<BaseAudioManager> managers = new List<BaseAudioManager>();
        /// <summary>
        /// Becomes true after the first InitManagers pass. It decides whether RegisterManager
        /// initialises a newcomer at once or leaves it to that pass.
        /// </summary>
        private bool managersInitialized;
        
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;
        
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // When CheckInstance reports a second instance, the failure is raised at Info severity
            // and nothing else is set up.
            if (CheckInstance())
            {
                if(OnServiceFailed != null)
                    OnServiceFailed(this, ServiceFailedReason.ServiceInstancedTwice, ErrorSeverity.Info,
                        $"Service {ServiceName} has been instanced twice");
                return;
            }

            // Manager setup waits until the orchestrator signals that loading is complete.
            orchestrator.OnLoadComplete += FinishInitialization;
            
            IsServiceReady = true;
            if(ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady(this);
        }
		
        private void FinishInitialization()
        {
            // Vehicle sound logic is created only when the bank is loaded, so a missing bank
            // silently skips it.
            if (ObjectUtil.IsNotNull(vehicleService.StaticInfo.VehicleSounds) && globalAudioService.IsBankLoaded())
            {
                logicVehicleSounds.Create(vehicleService.StaticInfo.VehicleSounds, gameObject);
            }
            
            LoadManagers();
            InitManagers();
        }

        public void FinalizeInScene()
        {
            // Only drops the references; Finish on each manager is called in OnExerciseEndInScene.
            managers.Clear();
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
            FinalizeManagers();
        }

        #region Methods
        public void RegisterManager(BaseAudioManager manager)
        {
            // A manager found by the scene scan and later registered from its own Start is added
            // only once.
            if (managers.Contains(manager))
                return;

            managers.Add(manager);

            if (managersInitialized)
            {
                manager.Init();
            }
        }

        private void LoadManagers()
        {
            // Catches managers whose Start has not registered them yet.
            foreach (var manager in Object.FindObjectsOfType<BaseAudioManager>())
            {
                if (!managers.Contains(manager))
                    managers.Add(manager);
            }
        }

        private void InitManagers()
        {
            foreach (var manager in managers)
            {
                manager.Init();
            }

            managersInitialized = true;
        }

        private void FinalizeManagers()
        {
            foreach (var m in managers)
                m.Finish();
            
            globalAudioService.StopAll();
        }
        #endregion
    }
}
