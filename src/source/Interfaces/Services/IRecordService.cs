namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that records the session for its replay, one index per recorded frame.
    /// </summary>
    public interface IRecordService : ISceneService
    {
        /// <summary>
        /// Index of the frame being recorded (0 before the recording starts).
        /// </summary>
        int CurrentIndex { get; }
    }
}
