using TellaDor.Services.Audio.Managers;

namespace TellaDor.Services.Audio
{
    /// <summary>
    /// Scene service that starts the sound managers of the exercise scene once it is loaded
    /// and stops them when the exercise ends.
    /// </summary>
    public interface ISceneAudioService : ISceneService
    {
        /// <summary>Adds a manager of the scene; it is started at once if the managers already are.</summary>
        void RegisterManager(BaseAudioManager manager);
    }
}
