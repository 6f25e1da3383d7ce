/*
 * Thin static wrappers that let services yield MovementEffects Timing waits without referencing
 * Timing directly; each returns the float that a coroutine yields.
 */
using System.Collections.Generic;
using MovementEffects;
using TellaDor.Log;

namespace TellaDor.Services
{
    public class CoroutineUtils
    {
        public static float WaitForSeconds(float waitTime)
        {
            return Timing.WaitForSeconds(waitTime);
        }

        public static float WaitUntilDone(IEnumerator<float> coroutine)
        {
            return Timing.WaitUntilDone(coroutine);
        }

        public static float WaitForTheNextFrame()
        {
            // Returns a literal 0 instead of calling into Timing.
            return 0f;
        }
    }
}
