using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A place of a machine that can hold the cargo (e.g. the front loader bucket and the back excavator bucket of a
    /// backhoe loader). The vehicle's cargo manager shows the load of the anchor in use: when an anchor is released it
    /// keeps its load, and when it is anchored again the cargo manager gets that load back and rides on it.
    /// </summary>
    public class CargoAnchorSwitcher : MonoBehaviour
    {
        [Tooltip("Maximum load this anchor holds, kg.")]
        [SerializeField] private float payload = 1000f;

        private float keptLoadRatio;
        private bool hasKeptLoad;

        public float Payload => payload;

        public bool IsAnchored { get; private set; }

        public void Anchor(CargoManager cargoManager)
        {
            if (cargoManager == null) return;
            cargoManager.transform.SetParent(transform, false);
            if (hasKeptLoad) cargoManager.SetLoadPercentage(keptLoadRatio);
            IsAnchored = true;
        }

        public void Release(CargoManager cargoManager)
        {
            if (cargoManager == null || !IsAnchored) return;
            keptLoadRatio = cargoManager.FillLevel();
            hasKeptLoad = true;
            cargoManager.SetLoadPercentage(0f);
            IsAnchored = false;
        }
    }
}
