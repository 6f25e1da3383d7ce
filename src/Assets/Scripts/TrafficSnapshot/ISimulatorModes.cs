namespace TellaDor.SimulatorModes
{
    public interface ISimulatorModes
    {
        Mode Mode { get; set; }

        bool IsSimulationMode();

        bool IsInstructorMode();

        bool IsReplayMode();

        bool IsTestSceneMode();

        bool IsTrainingManagerMode();
    }
}
