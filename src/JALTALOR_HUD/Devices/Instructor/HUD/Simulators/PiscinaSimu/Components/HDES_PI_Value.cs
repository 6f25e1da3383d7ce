/*
 * Stores a Rewired action id, picked in the inspector from the RewiredActions constants, and a
 * pressed time that starts at 0.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_PI_Value : AbstractHComponentDescriptor
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int actionId;
        public float pressedTime = 0.0f;
    }
}
