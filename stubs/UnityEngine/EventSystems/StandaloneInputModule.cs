// Stand-in for Unity's StandaloneInputModule: the mouse/keyboard input module and the axis and button names
// it reads; no device is read here, so each Process finds nothing to send.
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : PointerInputModule
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";
        public string cancelButton { get; set; } = "Cancel";
        public float inputActionsPerSecond { get; set; } = 10f;
        public float repeatDelay { get; set; } = 0.5f;

        public override void Process()
        {
        }
    }
}
