// Stand-in for UNET's NetworkError: the error codes of the transport (reported to OnServerError/OnClientError).
namespace UnityEngine.Networking
{
    public enum NetworkError
    {
        Ok,
        WrongHost,
        WrongConnection,
        WrongChannel,
        NoResources,
        BadMessage,
        Timeout,
        MessageToLong,
        WrongOperation,
        VersionMismatch,
        CRCMismatch,
        DNSFailure,
        UsageError
    }
}
