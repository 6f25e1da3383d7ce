using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Snow chains of a pickup: the chain models of the wheels (two axles, left and right), the collider that throws the
    /// snow splash, and the grip the chains give: while they are on, the tire friction peak of the vehicle is raised.
    /// The vehicle having this component is what makes it a pickup (4x4 transfer and inclinometer).
    /// </summary>
    public class Chains : MonoBehaviour
    {
        [SerializeField] private Renderer[] visualLeft = new Renderer[2];
        [SerializeField] private Renderer[] visualRight = new Renderer[2];
        [SerializeField] private Collider splashCollider;
        [Tooltip("Tire friction peak multiplier while the chains are on.")]
        [SerializeField] private float gripMultiplier = 1.5f;

        private VPVehicleController vehicleController;
        private float baseFrictionPeak;
        private float appliedFrictionPeak;
        private bool enabledChains;

        public Renderer[] GetVisualLeft => visualLeft;

        public Renderer[] GetVisualRight => visualRight;

        public Collider GetSplashCollider => splashCollider;

        /// <summary>The chains were put on (true) or taken off (false).</summary>
        public event System.Action<bool> OnChains;

        public bool EnabledChains
        {
            get { return enabledChains; }
            set
            {
                enabledChains = value;
                ApplyGrip();
                OnChains?.Invoke(value);
            }
        }

        /// <summary>The transfer case sets the tire friction of its position again (its input does each frame): the
        /// chains' grip goes back on top of it.</summary>
        private void LateUpdate()
        {
            if (enabledChains && vehicleController != null && vehicleController.tireFriction.settings.peak.y != appliedFrictionPeak)
            {
                baseFrictionPeak = vehicleController.tireFriction.settings.peak.y;
                ApplyGrip();
            }
        }

        private void ApplyGrip()
        {
            if (vehicleController == null)
            {
                vehicleController = GetComponentInParent<VPVehicleController>();
                if (vehicleController == null) return;
                baseFrictionPeak = vehicleController.tireFriction.settings.peak.y;
            }

            Vector2 peak = vehicleController.tireFriction.settings.peak;
            peak.y = baseFrictionPeak * (enabledChains ? gripMultiplier : 1f);
            vehicleController.tireFriction.settings.peak = peak;
            appliedFrictionPeak = peak.y;
        }
    }
}
