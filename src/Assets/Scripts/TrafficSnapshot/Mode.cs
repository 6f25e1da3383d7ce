namespace TellaDor.SimulatorModes
{
    public enum Mode
    {
        Simulation,
        Instructor,
        Replay,
        TestScene,
        TrainingManager,
        Editor,
    }
}
