using TellaDor.Configuration;
using TellaDor.Exceptions;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// A SimFleet call made through Cerberus. Cerberus answers for the web-services level itself, so the call is
    /// always made; its errors are reported in the SimFleet error group.
    /// </summary>
    public abstract class SimFleetWS : WS
    {
        public const int SIMFLEET_ERROR_GROUP = 32;

        protected readonly ICerberus cerberus;

        protected SimFleetWS(ICerberus cerberus, ErrorResolver errorResolver, IConfiguration configuration)
            : base(configuration, errorResolver)
        {
            this.cerberus = cerberus;
        }

        protected override bool IsEnabled()
        {
            return true;
        }

        protected override string GetFakeRequestKey()
        {
            return string.Empty;
        }

        protected override string GetFakeResponseKey()
        {
            return string.Empty;
        }

        protected override void GetError(int internalErrorCode, string internalErrorMessage, out string groupErrorCode, out string errorCode, out string errorMessage, out bool hasToInterrupt)
        {
            int code = ErrorOffset() + System.Math.Max(internalErrorCode, 0);
            ErrorDescriptor descriptor = ErrorResolver.GetErrorDescriptor(SIMFLEET_ERROR_GROUP, code, internalErrorMessage);
            groupErrorCode = SIMFLEET_ERROR_GROUP.ToString();
            errorCode = code.ToString();
            errorMessage = descriptor.ErrorMessage;
            hasToInterrupt = descriptor.MustInterrupExecution;
        }
    }
}
