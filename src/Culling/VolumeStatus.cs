namespace Core.CullingSystem
{
    /// <summary>
    /// Status of a culling volume: a volume the camera is inside of always counts as visible.
    /// </summary>
    public class VolumeStatus : CullingStatus
    {
        public bool isInsideVolume;

        public override bool IsVisible()
        {
            return isInsideVolume || base.IsVisible();
        }
    }
}
