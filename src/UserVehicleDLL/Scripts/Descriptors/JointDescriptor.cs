/// <summary>
/// Script to handle the front and back joints of the car
/// </summary>
public class JointDescriptor : BaseVehicleDescriptor
{
    public enum Position
    {
        Front,
        Behind
    }

    [NotNull]
    public UnityEngine.Transform jointPosition;

    /// <summary>
    /// Marks which end of the car jointPosition stands for.
    /// </summary>
    public Position pos;
}
