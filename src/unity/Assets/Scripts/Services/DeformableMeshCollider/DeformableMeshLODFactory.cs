/*
 * Creates a DeformableMeshLODController through the Zenject container as a component on the given
 * zone's GameObject, so its injected fields and post-inject setup run, and then assigns that zone.
 * The caller must still call InitLOD.
 */
using TellaDor.SimulationInstance.DataModel;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableMeshCollider
{
    public class DeformableMeshLODFactory : Factory<DeformableMeshZone, DeformableMeshLODController>
    {
        private DiContainer _container = null;
        public DeformableMeshLODFactory(DiContainer container)
        {
            _container = container;
        }
        public DeformableMeshLODController Create(DeformableMeshZone meshZone)
        {
            DeformableMeshLODController lOD = (DeformableMeshLODController)_container.InstantiateComponent(typeof(DeformableMeshLODController), meshZone.gameObject);
            lOD.MeshZone = meshZone;
            return lOD;
        }
    }
}
