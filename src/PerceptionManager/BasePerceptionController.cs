/*
 * Base for perception controllers; tunnel notifications do nothing unless overridden.
 */
using UnityEngine;

namespace Perception
{
    public abstract class BasePerceptionController : MonoBehaviour
    {
        public virtual void OnTunnel(bool forceOut = false)
        {
        }
    }
}
