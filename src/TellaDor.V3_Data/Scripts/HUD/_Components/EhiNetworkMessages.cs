namespace TellaDor.HUD
{
    /// <summary>
    /// Network messages the instructor station's (PI) HUD components send; each value is the NetMessageType it is sent as.
    /// </summary>
    public enum EhiNetworkMessages : short
    {
        /// <summary>
        /// An input action activated from the instructor station (PIEventNetMessage with the action id).
        /// </summary>
        PI_ACTIVATION = NetMessageType.PI_EVENT,
    }
}
