/*
 * Builds one Infractions component per Create call by instantiating an injected prefab through a
 * fresh Zenject sub-container. The new object is passed to AddTransformTo with "Events" before its
 * Infractions component is returned.
 */
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class InfractionFactory : IFactory<Infractions>
    {
        private readonly DiContainer _container;
        private readonly Infractions _infractionsPrefab;

        public InfractionFactory(DiContainer container, [Inject(Id = "infractions")] Infractions infractionsPrefab)
        {
            _container = container;
            _infractionsPrefab = infractionsPrefab;
        }

        Infractions IFactory<Infractions>.Create()
        {
            // A new sub-container is made on every call, so bindings added while instantiating
            // stay scoped to this one instance.
            var infractionInstance = _container.CreateSubContainer().InstantiatePrefab(_infractionsPrefab);
            infractionInstance.transform.AddTransformTo("Events");
            // The prefab's root GameObject is what comes back, so the component is read from it.
            return infractionInstance.GetComponent<Infractions>();
        }
    }
}
