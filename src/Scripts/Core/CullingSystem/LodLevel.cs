namespace Core.CullingSystem {
    /// <summary>
    /// Distance bands to the camera, from the nearest to the farthest.
    /// </summary>
    public enum LodLevel {
        Invalid = -1,
        VeryNear,
        Near,
        MidNear,
        Mid,
        MidFar,
        Far,
        VeryFar,
    }
}
