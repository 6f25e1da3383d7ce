using UnityEngine;
using Engine = UnityEngine.StandIn.Engine;

namespace Program.Tests
{
    /// <summary>Keys typed on the keyboard of the UnityEngine.Input stand-in, as the host's input lines press them.</summary>
    internal static class Keys
    {
        public static void Tap(KeyCode key)
        {
            Hold(key, 2);
        }

        public static void Hold(KeyCode key, int frames)
        {
            Input.SetKey(key, true);
            Engine.Run(frames);
            Input.SetKey(key, false);
            Engine.Run(2);
        }

        /// <summary>The key to contact (it latches) and held to start for a moment.</summary>
        public static void TurnTheKey()
        {
            Tap(KeyCode.K);
            Hold(KeyCode.Return, 3);
        }
    }
}
