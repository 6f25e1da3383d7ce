/// <summary>
/// What a mining particle emitter shows: digging into the ground, throwing the load out, pushing material, or the
/// dust raised while the machine moves.
/// </summary>
public enum TMiningParticleSystem
{
    DIGGER,
    THROWER,
    PUSHER,
    MOVEMENT
}
