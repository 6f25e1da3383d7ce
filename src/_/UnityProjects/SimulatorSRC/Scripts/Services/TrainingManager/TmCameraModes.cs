namespace TellaDor.Services
{
    /// <summary>
    /// View modes of the Training Manager editor camera: top-down map (2D) or free flight over the scenery (3D).
    /// </summary>
    public enum TmCameraModes
    {
        Mode2D,
        Mode3D
    }
}
