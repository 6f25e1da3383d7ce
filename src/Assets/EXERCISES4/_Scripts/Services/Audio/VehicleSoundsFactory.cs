using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Makes the audio managers of a vehicle's sounds, injected, under the object given; tells whether it could (the
    /// sounds name a prefab that Resources holds).
    /// </summary>
    public class VehicleSoundsFactory : IFactory<VehicleSounds, GameObject, bool>
    {
        private readonly DiContainer _container;

        public VehicleSoundsFactory(DiContainer container)
        {
            _container = container;
        }

        public bool Create(VehicleSounds sounds, GameObject parent)
        {
            GameObject prefab = string.IsNullOrEmpty(sounds.ManagersPrefab) ? null : Resources.Load<GameObject>(sounds.ManagersPrefab);
            if (prefab == null)
            {
                Debug.LogWarning("The vehicle sounds [" + sounds.name + "] have no managers prefab [" + sounds.ManagersPrefab + "]");
                return false;
            }

            GameObject managers = _container.InstantiatePrefab(prefab, parent.transform);
            managers.name = prefab.name;
            return true;
        }
    }
}
