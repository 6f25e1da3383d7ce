/*
 * Holds rain splash particle settings and a splash budget. Start fills splashesRemaining to
 * Max_Particles, and ReplenishParticles gives a count back once one particle lifetime has passed.
 * The enable handler keeps the preset only when it is a RainyModifier.
 */
using Zenject;
using UnityEngine;
using System.Collections;

namespace TellaDor.Services.EnvironmentService
{
    public partial class RainSplashRays : MonoBehaviour
    {
        [Inject]
        IEnvironmentService _environmentService;
        public LayerMask HitLayer;
        public float DistanceLimit = 20;
        public int Max_Particles = 30;
        public int ParticlesDensity = 1;
        [Range(0.5f, 1f)]
        public float RandomSize = 0.5f;
        public ParticleSystem SplashSystem;
        int ParticlesToEmit;
        int splashesRemaining;

        [Inject]
        void Start()
        {
            splashesRemaining = Max_Particles;
        }

        RainyModifier _currentPreset;
        bool _enabled = false;

        void OnEnvironmentEnabled(IModifierEnvironment preset)
        {
            if(preset is RainyModifier)
                _currentPreset = (RainyModifier)preset;
            _enabled = false;
        }

        void OnEnvironmentDisabled(IModifierEnvironment preset)
        {
            _enabled = false;
        }

        public void OnDestroy()
        {
        }

        void Update()
        {
        }

        IEnumerator ReplenishParticles(int particles)
        {
            // Waiting one startLifetime returns the budget once the emitted splashes have lived
            // out their lifetime.
            yield return new WaitForSeconds(SplashSystem.startLifetime);
            splashesRemaining += particles;
        }

        void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(1f, 0f, 0f, 0.5f);
            // Drawn in the editor only while the object is selected, as a half-transparent red box
            // of Size at its position.
            Gizmos.DrawCube(transform.position, Size);
        }
    }
}
