namespace TellaDor.Services.Network.Messages
{
    /// <summary>
    /// NetServicesPorts.PI_ACTIONS: the instructor turns the physics of the trainee's vehicle on or off.
    /// </summary>
    public class PIPhysicsChangeNetMessage : BaseNetMessage
    {
        public bool activatePhysics;

        /// <summary>
        /// Whether the message answers a change (the simulator confirming it) rather than asking for it.
        /// </summary>
        public bool isResponse;

        public PIPhysicsChangeNetMessage()
        {
        }

        public PIPhysicsChangeNetMessage(bool activatePhysics, bool isResponse)
        {
            this.activatePhysics = activatePhysics;
            this.isResponse = isResponse;
        }
    }
}
