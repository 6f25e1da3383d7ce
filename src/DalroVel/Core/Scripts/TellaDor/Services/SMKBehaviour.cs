using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Base of the simulator's behaviours: each one says what it releases when it is disabled.
    /// </summary>
    public abstract class SMKBehaviour : MonoBehaviour
    {
        public abstract void SMKOnDisable();

        private void OnDisable()
        {
            SMKOnDisable();
        }
    }
}
