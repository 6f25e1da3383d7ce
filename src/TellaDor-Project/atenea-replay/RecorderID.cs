namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Identifies the kind of recorder of a stream in the replay file. Written as a short at the start of every
    /// recorder stream, so the player that reads the stream back can be chosen.
    /// </summary>
    public enum RecorderID : short
    {
        CAMERAPIVOT = 1,
        AGXTRANSFORMS = 2,
        BACKHOE_TRANSFORMS = 3,
        AGXFORKLIFT = 4,
        CROSSING_ENTITY_ANIMATOR = 5,
        TRAFFIC_CRASH = 6,
        CYCLIST_ANIMATION = 7,
        TRANSFORM = 8,
        USER_VEHICLE_LIGHTS = 9,
        TRAFFIC_VEHICLE = 10,
        DEFORMABLE_MESH = 11
    }
}
