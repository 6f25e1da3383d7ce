using UnityEngine.EventSystems;

namespace TellaDor.Services
{
    /// <summary>
    /// UI input module of the simulators driven by the Babel controller (every product but the instructor's PI):
    /// the controller reaches the UI through the same axes and buttons as a keyboard.
    /// </summary>
    public class BabelInputModule : StandaloneInputModule
    {
    }
}
