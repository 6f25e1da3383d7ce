namespace TellaDor.Services
{
    /// <summary>
    /// Kind of entity that crosses the road in front of the user vehicle (CrossingEntityMovement.Type),
    /// spawned on instructor request.
    /// </summary>
    public enum TCrossingEntityType
    {
        pedestrian,
        animal,
        bike,
        tornado
    }
}
