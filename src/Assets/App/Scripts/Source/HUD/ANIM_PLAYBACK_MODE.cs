namespace TellaDor.HUD
{
    /// <summary>
    /// How a sprite animation of the GUI manager configuration plays its frames.
    /// </summary>
    public enum ANIM_PLAYBACK_MODE
    {
        ONCE,
        LOOP,
        PINGPONG
    }
}
