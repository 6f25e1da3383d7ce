namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// A sound manager of the exercise scene, started and stopped by the scene audio service.
    /// </summary>
    public interface ISceneAudioManager
    {
        void Init();

        void Finish();
    }
}
