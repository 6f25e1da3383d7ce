namespace Core.CullingSystem
{
    /// <summary>
    /// What a camera (or all cameras together) sees of a culled object.
    /// </summary>
    public class CullingStatus
    {
        public bool isFrustumVisible;
        public bool isOccluded;
        public LodLevel lodLevel = LodLevel.Invalid;

        public virtual bool IsVisible()
        {
            return isFrustumVisible && !isOccluded;
        }
    }
}
