/*
 * Scene component that hands its DeformableTerrain to the injected terrain service. Injection
 * subscribes it to the orchestrator's scene flow, scene initialization registers the terrain, and
 * finalization unregisters it.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
    [RequireComponent(typeof(DeformableTerrain))]
    [RequireComponent(typeof(MultiTag))]
    public class DeformableTerrainWrapper : MonoBehaviour, IInitializeInScene, IFinalizeInScene
    {
        [HideInInspector]
        public bool isInitialized = false;

        [HideInInspector]
        public int Id = 0;
        
        private IDeformableMeshesOperationsService _deformableTerrainService;

        private DeformableTerrain _defTerrain;

        /// <summary>
        /// Zenject calls this on injection, so no separate call is needed to subscribe to the flow.
        /// </summary>
        [Inject]
        private void Inject(IOrchestrator orchestrator, IDeformableMeshesOperationsService service)
        {
            _deformableTerrainService = service;
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInScene(this);
        }

        /// <summary>
        /// With no service injected it logs and returns without registering; _defTerrain is fetched
        /// here, so FinalizeInScene relies on this having run.
        /// </summary>
        public void InitializeInScene()
        {
            if (_deformableTerrainService == null)
            {
                Debug.LogError("Deformable Terrain Service is null. Terrain cannot be initialized");
                return;
            }

            _defTerrain = GetComponent<DeformableTerrain>();
            _deformableTerrainService.RegisterTerrain(_defTerrain);
        }

        public void FinalizeInScene()
        {
            _deformableTerrainService.UnregisterTerrain(_defTerrain);
        }
    }
}
