namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that starts the culling system of the scene and stops it when the scene ends.
    /// </summary>
    public interface ICullingService : ISceneService
    {
    }
}
