using TellaDor.Services.Interop;

namespace TellaDor.Services
{
    /// <summary>
    /// Handler of IInteropService.OnInteropResult: the answer to the last interop operation.
    /// </summary>
    public delegate void InteropOperationResult(IInterOpResult result);
}
