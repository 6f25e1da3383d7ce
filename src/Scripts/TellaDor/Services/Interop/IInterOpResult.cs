using TellaDor.HUD;

namespace TellaDor.Services.Interop
{
    /// <summary>
    /// The answer of the training-management server (IInteropService.OnInteropResult) to one operation:
    /// the server's return code and message, the error group and code when it failed, whether the
    /// failure has to stop the simulator, and the operation's response message (PayLoad).
    /// </summary>
    public interface IInterOpResult : IToPopupData
    {
        int ReturnCode { get; }

        string Message { get; }

        /// <summary>
        /// True when the server answered the operation with return code 0.
        /// </summary>
        bool Success { get; }

        bool HasToInterrupt { get; }

        int ErrorGroup { get; set; }

        int ErrorCode { get; set; }

        object PayLoad { get; set; }
    }
}
