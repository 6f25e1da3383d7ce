using TellaDor.SimulatorModes;

/// <summary>
/// A creator that dresses up the piece a descriptor describes (random colours, wheels, lights, particles...).
/// </summary>
public interface IDescriptorCreators
{
    /// <summary>Creates or sets what the descriptor asks for, the way the given simulator mode needs it.</summary>
    void CreateGOs(Mode mode);
}
