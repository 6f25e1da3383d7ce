using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Helpers for the animators driven by the replay.
    /// </summary>
    public static class AnimatorUtils
    {
        /// <summary>
        /// Readies an animator that the replay drives by hand: it keeps its parameters while disabled, so setting
        /// them on an inactive vehicle does not warn, and it does not move the vehicle by root motion.
        /// </summary>
        public static void InitAnimatorWithoutWarnings(Animator animator)
        {
            if (ObjectUtil.IsNull(animator))
                return;

            animator.keepAnimatorControllerStateOnDisable = true;
            animator.applyRootMotion = false;
        }
    }
}
