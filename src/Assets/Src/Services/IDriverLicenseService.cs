namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that keeps the driving-licence points of a TrainingManager exercise, deducting points per infraction.
    /// </summary>
    public interface IDriverLicenseService : ISceneService
    {
        /// <summary>The points left of the exercise's driving licence.</summary>
        int LicensePoints { get; }
    }
}
