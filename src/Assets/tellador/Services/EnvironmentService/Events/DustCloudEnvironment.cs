using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The dust cloud environment event (a child of the environment events prefab): a cloud of dust that the
    /// instructor raises and clears; its GameObject shows while it is on.
    /// </summary>
    public class DustCloudEnvironment : MonoBehaviour, IEnvironmentEvent
    {
        public event EnvironmentEventDelegate.EnvEvent OnEnvEvent;

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Raises or clears the dust cloud.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            if (IsEnabled == isEnabled)
            {
                return;
            }

            IsEnabled = isEnabled;
            Debug.Log($"EnvironmentService EVENT DustCloud --> {isEnabled}");
            OnEnvEvent?.Invoke(this, isEnabled);
        }
    }
}
