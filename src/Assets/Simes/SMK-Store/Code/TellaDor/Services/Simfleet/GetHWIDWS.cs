using TellaDor.Configuration;
using TellaDor.Exceptions;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// Reads the machine's hardware id (GET_HWID) through Cerberus.
    /// </summary>
    public class GetHWIDWS : SimFleetWS
    {
        public GetHWIDWS(ICerberus cerberus, ErrorResolver errorResolver, IConfiguration configuration)
            : base(cerberus, errorResolver, configuration)
        {
        }

        public override bool IsError(int errorCode)
        {
            return !cerberus.isOKNoActive(errorCode);
        }

        protected override string WriteRequest()
        {
            return string.Empty;
        }

        protected override string Request(string request)
        {
            return cerberus.GetHWID();
        }

        protected override WSResult ReadResponse(string response)
        {
            WSResult result = new WSResult(cerberus.ReadGetHWIDResponse(response), this);
            result.SetResultMessage(cerberus.GetReturnMessagefromHWID());
            return result;
        }

        protected override string RequestSummary()
        {
            return "GET_HWID";
        }

        protected override string ResponseSummary()
        {
            return "HWID " + cerberus.GetHWIDfromHWID();
        }

        protected override int ErrorOffset()
        {
            return 3100;
        }
    }
}
