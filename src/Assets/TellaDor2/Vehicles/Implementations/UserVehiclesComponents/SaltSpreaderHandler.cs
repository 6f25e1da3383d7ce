/*
 * Shows salt particles that follow a salt spreader's on/off state and input level. Zenject
 * injection stores the services, registers for scene initialization and subscribes to spawn
 * events, either at once or when the vehicle service becomes ready. Init(snowPlow) then gathers
 * the child particle systems and listens for status changes, and it must run before a status
 * change or spawn event arrives. While the spreader is on, a coroutine sets the particles' start
 * alpha from the spreader input once a second. FinalizeInScene undoes every subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;
using Zenject;
using TellaDor.Services.EnvironmentService;

namespace VehicleDynamics
{
    public class SaltSpreaderHandler : MonoBehaviour, IInitializeInScene, IFinalizeInScene, ISaltSpreaderHandler
    {
        private ICoroutineService _coroutineService;
        private IEnvironmentService _environmentService;
        private IVehicleService _vehicleService;
        private ISnowPlow _snowPlow;
        private ParticleSystem[] _particleSystems;
        private ISaltSpreader _saltSpreader;
        private bool _isOn;

        #region Initialization

        [Inject]
        private void Inject(IOrchestrator o, ICoroutineService coroutineService, IEnvironmentService environmentService, IVehicleService vehicleService)
        {
            _coroutineService = coroutineService;
            _environmentService = environmentService;
            _vehicleService = vehicleService;

            SubscribeToFlow(o);

            // When the service is already ready, SubscriptionToSpawn is called with null so that
            // it skips unsubscribing from OnServiceReady.
            if (vehicleService.IsServiceReady)
            {
                SubscriptionToSpawn(null);
            }
            else
            {
                vehicleService.OnServiceReady += SubscriptionToSpawn;
            }
        }

        public void Init(ISnowPlow snowPlow)
        {
            _snowPlow = snowPlow;
            _saltSpreader = snowPlow.SaltSpreader;
            // Only particle systems on active objects are collected, since includeInactive isn't
            // passed.
            _particleSystems = transform.GetComponentsInChildren<ParticleSystem>();
            _saltSpreader.OnChangeSaltSpreaderStatus += OnChangeSaltSpreaderStatus;
        }

        public void InitializeInScene()
        {
            // Returns early when Init hasn't run yet, because the particle array is only filled
            // there.
            if (_particleSystems == null) return;

            for (int i = 0; i < _particleSystems.Length; i++)
            {
                ParticleSystem particleSystem = _particleSystems[i];
                if (particleSystem == null) continue;

                var particleSystemConfiguration = particleSystem.gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
                if (particleSystemConfiguration != null && _environmentService != null)
                {
                    // Each configured system gets the current environment config at once and then
                    // every later change.
                    particleSystemConfiguration.OnEnvConfiguration(_environmentService.EnvironmentConfig);
                    _environmentService.OnEnvConfiguration += particleSystemConfiguration.OnEnvConfiguration;
                }
            }
        }

        #endregion

        #region Salt Spreader

        private void OnChangeSaltSpreaderStatus()
        {
            if (_saltSpreader.IsOn)
            {
                foreach (ParticleSystem particleSystem in _particleSystems)
                {
                    particleSystem.Play();
                }
                _coroutineService.StartCoroutine(this, UpdateParticleSystems());
            }
            else
            {
                foreach (ParticleSystem ps in _particleSystems)
                {
                    ps.Stop();
                }
                _coroutineService.StopCoroutine(this, UpdateParticleSystems());
                // Clearing _isOn ends the coroutine's loop at its next wake-up, up to one second
                // later, before any further colour change.
                _isOn = false;
            }
        }

        #endregion

        #region Update

        private IEnumerator<float> UpdateParticleSystems()
        {
            _isOn = true;

            yield return CoroutineUtils.WaitForTheNextFrame();

            while (_isOn)
            {
                foreach (ParticleSystem ps in _particleSystems)
                {
                    var main = ps.main;
                    var col = main.startColor.color;
                    // Only alpha changes: with input 0.25, a white start colour becomes (1, 1, 1,
                    // 0.25). Assigning through the main module writes the value back to the
                    // particle system.
                    col = new Color(col.r, col.g, col.b, _saltSpreader.Input);
                    main.startColor = col;
                }

                yield return CoroutineUtils.WaitForSeconds(1f);
            }
        }

        #endregion

        #region IFeaturesService

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        private void SubscriptionToSpawn(IService service)
        {
            if (ObjectUtil.IsNotNull(service))
            {
                // When the event calls this with a non-null service, the handler removes itself,
                // so it runs only once.
                _vehicleService.OnServiceReady -= SubscriptionToSpawn;
            }

            _vehicleService.OnCompletedSpawn += OnSpawn;
        }

        private void OnSpawn()
        {
            // After each spawn the particles are re-synced with the spreader's current status.
            OnChangeSaltSpreaderStatus();
        }

        #endregion

        public void FinalizeInScene()
        {
            _vehicleService.OnCompletedSpawn -= OnSpawn;

            for (int i = 0; i < _particleSystems.Length; i++)
            {
                var particleSystemConfiguration = _particleSystems[i].gameObject.GetComponent<ParticleSystemEnvironmentConfiguration>();
                if (particleSystemConfiguration != null)
                {
                    _environmentService.OnEnvConfiguration -= particleSystemConfiguration.OnEnvConfiguration;
                }
            }

            if (ObjectUtil.IsNotNull(_saltSpreader))
            {
                _saltSpreader.OnChangeSaltSpreaderStatus -= OnChangeSaltSpreaderStatus;
            }

            // Nulling the array makes a later InitializeInScene return early until Init runs
            // again.
            _particleSystems = null;
            _coroutineService.StopCoroutine(this, UpdateParticleSystems());
            _isOn = false;
        }
    }
}
