/*
 * Tracks the ignition key position and the effective ignition state for a vehicle. When the key
 * changes, SetKeyStatus derives Status from the key, the blocked flag and the engine's current
 * rpm, then raises OnKeyStatusChange with the key value. OnStartSpawn resets both states to Off.
 * InjectDependencies must run before SetKeyStatus, because it supplies the engine and the rpm
 * threshold.
 */
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics {
    public class GenericIgnition : BaseVehicleComponent, IIgnitionController {
        public event KeyStatusChange OnKeyStatusChange;

        private float _rpmThreshold;

        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }

        private float rpmThreshold;

        private IEngine _engine;

        public override void InjectDependencies(IContainer container) {
            _engine = container.GetVehicleComponent<IEngine>();
            // The threshold is half the engine's minimum rpm. For example, a MinRpm of 800 gives
            // 400.
            rpmThreshold = _engine.MinRpm * 0.5f;
        }

        public void SetKeyStatus(IgnitionState newStatus) {
            // Repeating the current key position is ignored, including its event.
            if (newStatus == KeyStatus)
                return;
            KeyStatus = newStatus;
            // While blocked, the state depends on rpm and key. An engine spinning above the
            // threshold forces Off. A request to ignite only reaches Drive. Other key positions
            // pass through unchanged.
            if (!IsBlocked) {
                Status = KeyStatus;
            }
            else if (_engine.Rpm() > rpmThreshold) {
                Status = IgnitionState.Off;
            }
            else if (KeyStatus == IgnitionState.Ignite) {
                Status = IgnitionState.Drive;
            }
            else {
                Status = KeyStatus;
            }
            // Listeners get the key position, not the derived Status, so they can differ while the
            // ignition is blocked.
            OnKeyStatusChange?.Invoke(KeyStatus);
        }

        public override void OnStartSpawn() {
            Status = IgnitionState.Off;
            KeyStatus = IgnitionState.Off;
            OnKeyStatusChange?.Invoke(KeyStatus);
        }

        public bool IsBlocked { get; private set; }
        public void SetBlocked(bool isBlocked) {
            IsBlocked = isBlocked;
        }
    }
}
