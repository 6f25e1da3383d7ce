/*
 * MonoBehaviour that passes lifecycle calls on to the vehicle behaviours in its serialized
 * container and answers component lookups on their behalf. The expected order is InitMyself, which
 * builds the container's list, then InitWithDependencies, then the settings calls; update calls
 * are forwarded in container order. Spawn start and end are relayed only after the vehicle service
 * reports the vehicle ready, and Dispose detaches those handlers before disposing every behaviour.
 */
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    public class UserVehicleBehaviourManager : MonoBehaviour, IContainer
    {
        [SerializeField]
        private Container container;

        IVehicleService _vehicleService;

        [Inject]
        void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }

        public void InitMyself()
        {
            // Must come before any ForAll call or enumeration, because both read the list built
            // here.
            container.Init();
            container.ForAll(behaviour => behaviour.InitMyself());
        }
        public void InitWithDependencies()
        {
            // Passes itself as the container, so each behaviour can find its siblings through the
            // whole list.
            container.ForAll(behaviour => behaviour.InitWithDependencies(this));
            // Spawn events are hooked only once the vehicle is ready, so no behaviour sees a spawn
            // that happens before that.
            _vehicleService.SubscribeVehicleReady(HandleOnVehicleReady);
        }
        public void ApplySerializedSettings()
        {
            container.ForAll(behaviour => behaviour.ApplySerializedSettings());
        }
        public void ApplyParsedSettings()
        {
            container.ForAll(behaviour => behaviour.ApplyParsedSettings());
        }
        public void OnUpdate()
        {
            foreach (var behaviour in container)
            {
                behaviour.OnUpdate();
            }
        }
        public void OnFixedUpdate()
        {
            foreach (var behaviour in container)
            {
                behaviour.OnFixedUpdate();
            }
        }
        public void Dispose()
        {
            // Handlers are detached first so no spawn notice reaches behaviours that are being
            // disposed.
            _vehicleService.OnStartSpawn -= HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn -= HandleOnCompletedSpawn;

            foreach (var behaviour in container)
            {
                behaviour.Dispose();
            }
        }

        public T GetVehicleComponent<T>() where T : class => container.GetVehicleComponent<T>();
        public T[] GetVehicleComponents<T>() where T : class => container.GetVehicleComponents<T>();

        private void HandleOnVehicleReady()
        {
            _vehicleService.OnStartSpawn += HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
        }

        private void HandleOnCompletedSpawn()
        {
            container.ForAll(behaviour => behaviour.EndSpawn());
        }

        private void HandleOnStartSpawn()
        {
            container.ForAll(behaviour => behaviour.StartSpawn());
        }

    }
}
