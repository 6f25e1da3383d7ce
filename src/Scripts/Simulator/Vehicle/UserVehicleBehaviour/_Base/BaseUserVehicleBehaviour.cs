/*
 * Default base for vehicle behaviours. Every lifecycle hook is an empty virtual method that
 * subclasses override as needed. The lookup methods return the behaviour itself when it is of the
 * requested type, which lets Container search its behaviours one by one.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Vehicles
{
    public abstract class BaseUserVehicleBehaviour : MonoBehaviour, IUserVehicleBehaviour, IContainer
    {
        public virtual int Order => 0;

        public virtual void InitMyself()
        {
        }

        public virtual void InitWithDependencies(IContainer container)
        {
        }

        public virtual void ApplySerializedSettings()
        {
        }

        public virtual void ApplyParsedSettings()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnFixedUpdate()
        {
        }

        public virtual void StartSpawn()
        {
        }

        public virtual void EndSpawn()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual T GetVehicleComponent<T>() where T : class
        {
            // Null when this object is not a T.
            var targetType = this as T;
            return targetType;
        }

        public virtual T[] GetVehicleComponents<T>() where T : class
        {
            var targetType = this as T;
            // Returns zero or one element, so a container can join the results from all
            // behaviours.
            return targetType == null ? new T[0] : new[] { targetType };
        }
    }
}
