/*
 * Collects every active DeformableMeshZone in the scene, keeps only those whose VehicleName
 * matches a given name if one is passed, and prepares them. Server mode injects each zone through
 * the Zenject container, calls InitZone(false), and attaches a DeformableMeshLODController through
 * the factory, starting its LOD loop. Client mode injects each zone and calls InitZone(true), with
 * no LOD controller. Dispose releases each kept zone and drops the list.
 */
using TellaDor.UI;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.DeformableMeshCollider
{
    public class DeformableMeshController : MonoBehaviour, System.IDisposable
    {
        /// <summary>
        /// Serialized, but either Initialize method replaces it with the scene search result, so
        /// inspector contents are discarded.
        /// </summary>
        [SerializeField]
        private List<DeformableMeshZone> _deformableMeshZones = null;

        public List<DeformableMeshZone> DeformableMeshZones => _deformableMeshZones;

        public void InitializeInServerMode(DiContainer container, DeformableMeshLODFactory lodFactory, string vehiclename = null)
        {
            _deformableMeshZones = Object.FindObjectsOfType<DeformableMeshZone>().ToList();

            if (ObjectUtil.IsNotNull(vehiclename))
            {
                _deformableMeshZones.RemoveAll(item => item.VehicleName != vehiclename);
            }
            
            if(ObjectUtil.IsNotNull(_deformableMeshZones) && _deformableMeshZones.Count > 0)
            {
                for (int i = 0; i < _deformableMeshZones.Count; i++)
                {
                    // Injection comes first so the zone's dependencies are set before InitZone
                    // runs.
                    container.Inject(_deformableMeshZones[i]);
                    _deformableMeshZones[i].InitZone(false);
                    DeformableMeshLODController lodController = lodFactory.Create(_deformableMeshZones[i]);
                    lodController.InitLOD();
                }
            }
        }
        public void InitializeInClientMode(DiContainer container, DeformableMeshLODFactory lodFactory, string vehiclename = null)
        {
            _deformableMeshZones = Object.FindObjectsOfType<DeformableMeshZone>().ToList();
            
            // In client mode, an empty name is treated like null and keeps every zone.
            if (!string.IsNullOrEmpty(vehiclename))
            {
                _deformableMeshZones.RemoveAll(item => item.VehicleName != vehiclename);
            }

            if (ObjectUtil.IsNotNull(_deformableMeshZones) && _deformableMeshZones.Count > 0)
            {
                for (int i = 0; i < _deformableMeshZones.Count; i++)
                {
                    container.Inject(_deformableMeshZones[i]);
                    _deformableMeshZones[i].InitZone(true);
                }
            }
        }

        public void Dispose()
        {
            foreach (DeformableMeshZone dfMesh in DeformableMeshZones)
            {
                dfMesh.Dispose();
            }

            _deformableMeshZones.Clear();
            _deformableMeshZones = null;
        }
    }
}
