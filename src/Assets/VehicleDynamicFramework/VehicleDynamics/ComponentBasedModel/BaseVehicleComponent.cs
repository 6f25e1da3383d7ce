/*
 * Gives a vehicle component empty lifecycle hooks to override where needed, plus lookups that
 * answer with the component itself when it matches the requested type, which is how the container
 * finds components by interface.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    public abstract class BaseVehicleComponent : MonoBehaviour, IVehicleComponent
    {
        public virtual void Init()
        {
        }

        public virtual void InjectDependencies(IContainer container)
        {
        }

        public virtual void InitWithDependencies()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void RefreshDependencies()
        {
        }

        public virtual void OnStartSpawn()
        {
        }

        public virtual void OnFinishSpawn()
        {
        }

        /// <summary>
        /// Returns this cast to T, or null when this component does not implement T;
        /// Container.GetVehicleComponent takes the first non-null answer.
        /// </summary>
        public virtual T GetVehicleComponent<T>() where T : class
        {
            return this as T;
        }

        /// <summary>
        /// Yields a one-element array when this is a T and an empty array otherwise, so Container
        /// can concatenate results without null checks.
        /// </summary>
        public virtual T[] GetVehicleComponents<T>() where T : class
        {
            if (this is T) return new[] {this as T};
            return new T[0];
        }
    }
}
