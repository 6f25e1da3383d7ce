namespace Core.CullingSystem {
    /// <summary>
    /// Comparisons of distance levels.
    /// </summary>
    public static class CullingUtils {

        /// <summary>
        /// Whether the level is as near to the camera as the limit, or nearer.
        /// </summary>
        public static bool IsCloserOrEqual(LodLevel level, LodLevel limit) {

            return level != LodLevel.Invalid && level <= limit;
        }
    }
}
