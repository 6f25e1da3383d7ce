namespace Core.CullingSystem
{
    /// <summary>
    /// An object that other geometry can hide from the camera, checked up to a distance (farther it counts as hidden).
    /// </summary>
    public interface IOccludable
    {
        bool Occludable { get; set; }
        float OccludableDistance { get; set; }
    }
}
