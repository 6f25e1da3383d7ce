using TellaDor.Configuration;
using TellaDor.Exceptions;

namespace TellaDor.Services.Simfleet
{
    /// <summary>
    /// Asks SimFleet whether this simulator may run (CHECK_SIM) through Cerberus: the answer is an error unless its
    /// code is OK and the simulator is ACTIVE.
    /// </summary>
    public class CheckSimWS : SimFleetWS
    {
        public CheckSimWS(ICerberus cerberus, ErrorResolver errorResolver, IConfiguration configuration)
            : base(cerberus, errorResolver, configuration)
        {
        }

        public override bool IsError(int errorCode)
        {
            return !cerberus.isOK(errorCode);
        }

        protected override string WriteRequest()
        {
            return cerberus.WriteCheckSimRequest();
        }

        protected override string Request(string request)
        {
            return cerberus.CheckSim(request);
        }

        protected override WSResult ReadResponse(string response)
        {
            WSResult result = new WSResult(cerberus.ReadCheckSimResponse(response), this);
            result.SetResultMessage(cerberus.GetReturnMessagefromCHECKSIM());
            return result;
        }

        protected override string RequestSummary()
        {
            return "CHECK_SIM software type " + Configuration.GetSoftwareType();
        }

        protected override string ResponseSummary()
        {
            return "CHECK_SIM active " + cerberus.IsExecutionAllowed() + ", update " + cerberus.IsUpdateAllowed();
        }

        protected override int ErrorOffset()
        {
            return 3300;
        }
    }
}
