namespace TellaDor.HUD
{
    /// <summary>
    /// The network message types of the instructor station's own actions (above the simulator's NetMessageType values).
    /// </summary>
    public enum NetServicesPorts : short
    {
        /// <summary>
        /// Instructor to simulator: an action of the instructor panel (PIPhysicsChangeNetMessage...).
        /// </summary>
        PI_ACTIONS = 180,
    }
}
