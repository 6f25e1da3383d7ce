namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery presets (environment, sky, traffic, post-processing, shadows, vegetation) of the exercise's
    /// scenario and country.
    /// </summary>
    public interface ISceneryService : IService
    {
        /// <summary>
        /// The preset of type T for the exercise, or null (default) when there is none.
        /// </summary>
        T GetScenerySetting<T>();
    }
}
