using TellaDor.Configuration;
using TellaDor.Exceptions;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// Reads the simulator's serial number (GET_SERIAL_NUMBER) through Cerberus.
    /// </summary>
    public class GetSerialNumberWS : SimFleetWS
    {
        public GetSerialNumberWS(ICerberus cerberus, ErrorResolver errorResolver, IConfiguration configuration)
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
            return cerberus.GetSerial();
        }

        protected override WSResult ReadResponse(string response)
        {
            WSResult result = new WSResult(cerberus.ReadGetSerialNumberResponse(response), this);
            result.SetResultMessage(cerberus.GetReturnMessagefromSerialNumber());
            return result;
        }

        protected override string RequestSummary()
        {
            return "GET_SERIAL_NUMBER";
        }

        protected override string ResponseSummary()
        {
            return "SERIAL_NUMBER " + cerberus.GetSerialNumberfromSerialNumber();
        }

        protected override int ErrorOffset()
        {
            return 3200;
        }
    }
}
