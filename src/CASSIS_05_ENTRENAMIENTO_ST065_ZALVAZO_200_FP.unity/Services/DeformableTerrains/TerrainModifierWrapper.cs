/*
 * Scene component that subscribes itself to the orchestrator at injection time, registers its
 * TerrainModifier with the injected terrain service when the scene initializes, and unregisters it
 * on finalization.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableTerrains
{
    [RequireComponent(typeof(TerrainModifier))]
    public class TerrainModifierWrapper : MonoBehaviour, IInitializeInScene, IFinalizeInScene
    {
        #region Vars
        private IDeformableMeshesOperationsService _deformableTerrainService;
        private TerrainModifier _modifier;
        #endregion

        #region INITIALIZATION

        [Inject]
        private void Inject(IOrchestrator orchestrator, IDeformableMeshesOperationsService deformableService)
        {
            _deformableTerrainService = deformableService;
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
            orchestrator.SubscribeFinalizeInScene(this);
        }

        /// <summary>
        /// With no service injected it logs and returns, leaving _modifier unset for
        /// FinalizeInScene.
        /// </summary>
        public void InitializeInScene()
        {
            if (_deformableTerrainService == null)
            {
                Debug.LogError("Deformable Terrain Service is null. This terrain modifier cannot be initialized");
                return;
            }

            _modifier = GetComponent<TerrainModifier>();
            _deformableTerrainService.RegisterTerrainModifier(_modifier);
        }

        /// <summary>
        /// Uses the modifier cached by InitializeInScene.
        /// </summary>
        public void FinalizeInScene()
        {
            _deformableTerrainService.UnregisterTerrainModifier(_modifier);
        }
        #endregion
    }
}
